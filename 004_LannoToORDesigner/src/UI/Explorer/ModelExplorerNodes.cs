/*
 * Supplies the explorer tree nodes for diagram views. ExplorerExtendTreeNode takes its label from
 * the wrapped element's Name and subscribes to the element's NameChanged event, which calls
 * UpdateNodeText so the label follows renames. ExplorerDiagramNode always shows a fixed resource
 * caption, whatever element it holds. ExplorerViewNode passes its ViewDiagram to that base, so it
 * gets the rename subscription, and keeps its own typed reference for callers.
 */
using System;
using System.Windows.Forms;
using LannoTo.ORDesigner.Modeling;
using LannoTo.ORDesigner.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI.Explorer
{
    #region ExplorerExtendTreeNode

    internal abstract class ExplorerExtendTreeNode : ExplorerTreeNode
    {
        private readonly IExplorerExtendTreeNodeElement modelElement;

        protected ExplorerExtendTreeNode(IExplorerExtendTreeNodeElement modelElement) {
            this.modelElement = modelElement;

            // The handler is attached in the constructor, so every later rename of the element
            // refreshes this node's label.
            modelElement.NameChanged += OnNameChanged;
        }

        private void OnNameChanged(object sender, EventArgs e) {
            UpdateNodeText();
        }

        protected override string ProvideNodeText() {
            return modelElement.Name;
        }
    }

    #endregion

    #region ExplorerDiagramNode / ExplorerViewNode

    internal class ExplorerDiagramNode : ExplorerTreeNode
    {
        private ViewDiagrams _modelElement;

        public ExplorerDiagramNode(ViewDiagrams modelElement)
        {
            ModelElement = modelElement;
        }

        public ViewDiagrams ModelElement
        {
            get { return _modelElement; }
            private set { _modelElement = value; }
        }

        protected override string ProvideNodeText()
        {
            // The caption comes from resources rather than from the element, so every ViewDiagrams
            // node shows the same text.
            return Properties.Resources.DiagramViews;
        }
    }

    internal class ExplorerViewNode : ExplorerExtendTreeNode
    {
        public ExplorerViewNode(ViewDiagram modelElement)
            : base(modelElement) {

            // The base field is private and typed as the interface, so a typed copy is kept here
            // for the public ModelElement property.
            ModelElement = modelElement;

        }
        private ViewDiagram _modelElement;
        public ViewDiagram ModelElement
        {
            get { return _modelElement; }
            private set { _modelElement = value; }
        }

        /// <summary>
        /// This returns the same name as the base, because both fields refer to the one element
        /// passed to the constructor.
        /// </summary>
        protected override string ProvideNodeText() {
            return ModelElement.Name;
        }
    }

    #endregion
}
