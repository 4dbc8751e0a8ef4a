using System.Windows.Forms;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// The base of the designer's modal dialogs: centred on their owner, without minimize or maximize boxes, kept off the taskbar.
    /// </summary>
    internal class BaseVSDialog : Form
    {
        public BaseVSDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }

        /// <summary>The help keyword of the dialog's topic.</summary>
        public string F1Keyword { get; set; }
    }

    /// <summary>
    /// A grid that lets its owner read its vertical scroll bar, to size the columns to the visible width.
    /// </summary>
    internal class DataGridViewExposingScrollbars : DataGridView
    {
        public ScrollBar VerticalScrollbar
        {
            get { return VerticalScrollBar; }
        }

        /// <summary>Raises Resize, so the owner lays out the columns for the current size.</summary>
        public void DoResize()
        {
            OnResize(System.EventArgs.Empty);
        }
    }
}
