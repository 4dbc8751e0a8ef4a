namespace LannoTo.ORDesigner.Modeling.Shell
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Shell;

    /// <summary>
    /// A model element as a node in the model explorer tree: its name, and its domain class when
    /// ShowDomainClass is on.
    /// </summary>
    public class ModelElementTreeNode : ExplorerTreeNode
    {
        private readonly ModelElement modelElement;

        public ModelElementTreeNode(ModelElement modelElement)
        {
            if (modelElement == null)
            {
                throw new ArgumentNullException("modelElement");
            }
            this.modelElement = modelElement;
            ShowDomainClass = true;
        }

        public ModelElement ModelElement
        {
            get { return modelElement; }
        }

        public bool ShowDomainClass { get; set; }

        /// <summary>Gives the element's display name; without it the element's Name is shown.</summary>
        public GetModelElementDisplayNameEventHandler DisplayNameHandler { get; set; }

        protected override string ProvideNodeText()
        {
            string name = DisplayNameHandler == null ? null : DisplayNameHandler(modelElement);
            if (name == null)
            {
                DomainClassInfo.TryGetName(modelElement, out name);
            }
            if (!ShowDomainClass)
            {
                return name;
            }
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, ShellStrings.ModelExplorerNodeFormat, name, modelElement.GetDomainClass().DisplayName);
        }
    }
}
