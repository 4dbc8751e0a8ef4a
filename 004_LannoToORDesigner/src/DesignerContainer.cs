/*
 * Hosts the diagram view on the left of a split container and, on the right, a list of the data
 * context's related methods with a watermark label. The host sets DocView so
 * UpdateMethodPaneFromSelection can reach the model root, and it assigns Designer to swap the view
 * shown in the left panel. Moving the splitter stores the pane width, measured from the right
 * edge, in DesignerOptions.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Shell;
using LannoTo.ORDesigner.Extensibility;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// The doc view's window: the diagram designer on the left and the methods pane (the data
    /// context's related methods) on the right.
    /// </summary>
    internal partial class DesignerContainer : UserControl, IView
    {
        private VSDiagramView designer;

        public DesignerContainer()
        {
            InitializeComponent();
        }

        internal ORDesignerDocView DocView { get; set; }

        internal VSDiagramView Designer
        {
            get { return designer; }
            // The old view leaves the left panel before the new one docks there, so the panel
            // holds at most one view; assigning null only removes the old one.
            set
            {
                if (designer != null)
                    splitContainer.Panel1.Controls.Remove(designer);
                designer = value;
                if (designer != null)
                {
                    designer.Dock = DockStyle.Fill;
                    splitContainer.Panel1.Controls.Add(designer);
                }
            }
        }

        /// <summary>
        /// The methods pane width, measured from the right edge; the change is saved in the options.
        /// </summary>
        internal int MethodsPaneWidth
        {
            // For a container 800 wide with the splitter at 600, the pane is 200 wide; setting 200
            // puts the splitter back at 600.
            get { return splitContainer.Width - splitContainer.SplitterDistance; }
            set
            {
                int distance = splitContainer.Width - value;
                // A width that leaves the left panel no wider than its minimum is ignored,
                // including a width larger than the whole container, which gives a negative
                // distance.
                if (distance > splitContainer.Panel1MinSize)
                    splitContainer.SplitterDistance = distance;
            }
        }

        public bool MethodsPaneVisible
        {
            get { return !splitContainer.Panel2Collapsed; }
            set { splitContainer.Panel2Collapsed = !value; }
        }

        public void SetFocusToMethodPane(bool toFirst)
        {
            lstMethods.Focus();
            // The first item is selected only when asked and when the list is not empty, since
            // index 0 does not exist in an empty list.
            if (toFirst && lstMethods.Items.Count > 0)
                lstMethods.SelectedIndex = 0;
        }

        internal void FocusDiagram()
        {
            if (designer != null)
                designer.Focus();
        }

        /// <summary>
        /// Lists the data context's related methods and selects those that are in the selection.
        /// </summary>
        internal void UpdateMethodPaneFromSelection(ICollection selectedElements)
        {
            // The list is cleared and refilled between BeginUpdate and EndUpdate, so it repaints
            // once; with no view, document or DataContext root it stays empty.
            lstMethods.BeginUpdate();
            lstMethods.Items.Clear();
            DataContext dataContext = DocView == null || DocView.DocData == null ? null : DocView.DocData.RootElement as DataContext;
            if (dataContext != null)
            {
                foreach (RelatedMethod method in dataContext.RelatedMethod)
                {
                    int index = lstMethods.Items.Add(method);
                    // Each method is looked up in the selection by equality; a null selection
                    // lists the methods with none selected.
                    if (selectedElements != null && selectedElements.Cast<object>().Contains(method))
                        lstMethods.SetSelected(index, true);
                }
            }
            lblWatermark.Visible = lstMethods.Items.Count == 0;
            lstMethods.EndUpdate();
        }

        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            DesignerOptions.MethodsPaneWidth = MethodsPaneWidth;
        }
    }
}
