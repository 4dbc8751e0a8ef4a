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
    }
}
