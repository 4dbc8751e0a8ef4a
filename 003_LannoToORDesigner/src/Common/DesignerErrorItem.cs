/*
 * Turns an exception into an entry in the modeling error list and, once modelElement is set after
 * construction, lets the user jump from the entry to that element on the designer diagram. The
 * constructor fills in the text, help keyword and line from the exception chain. OnHelp opens the
 * help topic for the keyword, and OnNavigate opens the owning project item, then selects the
 * element's shape and scrolls it into view.
 */
using System;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.VSHelp;


namespace LannoTo.ORDesigner.Common
{
    internal class DesignerErrorItem : ModelingErrorListItem
    {
        private ModelElement _modelElement;
        private VSProjectItem owner = VSProjectItem.Empty;

        public DesignerErrorItem(VSProjectItem owner, Exception ex)
        {
            this.owner = owner;
            if (ex != null)
            {
                // Falls back to ex.ToString(), which includes the type name and stack trace, when
                // StringUtil.NotEmpty rejects the message.
                Text = StringUtil.NotEmpty(ex.Message) ? ex.Message : ex.ToString();
                HelpKeyword = ex.HelpLink;
                for (; ex != null; ex = ex.InnerException)
                {
                    if (ex is XmlException)
                    {
                        Line = ((XmlException) ex).LineNumber - 1;
                    }
                }
            }
        }

        protected override void OnHelp(EventArgs e)
        {
            Help help = Services.Help;
            if (help != null && !string.IsNullOrEmpty(HelpKeyword))
            {
                try
                {
                    help.DisplayTopicFromF1Keyword(HelpKeyword);
                }
                catch (Exception ex)
                {
                    // Logs before rethrowing, so the failure is recorded and still reaches the
                    // caller with its original stack trace.
                    DiagramUtils.LogError(ex);
                    throw;
                }
            }
        }

        protected override void OnNavigate(EventArgs e)
        {
            // Does nothing, not even the base navigation, until a model element has been attached.
            if (modelElement != null)
            {
                MyProjectUtil.OpenOrActivateItem(owner, true);
                if (modelElement.Store != null)
                {
                    ORDesignerDiagram diagram = DiagramUtils.GetDiagram(modelElement);
                    ModelElement shape = DiagramUtils.GetContainingShape(modelElement);
                    ModelElement top = DiagramUtils.GetTopLevelShape(modelElement);
                    if (diagram != null)
                    {
                        // The nearest containing shape is selected, but the top-level shape is the
                        // one scrolled into view, and a DataContext at the top is not scrolled to.
                        diagram.SelectionManager.SelectModelElement(shape);
                        if (!(top is DataContext))
                        {
                            DiagramUtils.EnsureVisible(diagram,DiagramUtils.GetDiagramObject(top));
                        }
                    }
                }
                base.OnNavigate(e);
            }
        }

        internal ModelElement modelElement
        {
            get { return _modelElement; }
            set { _modelElement = value; }
        }
    }
}
