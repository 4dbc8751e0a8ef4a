using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Windows.Forms;

namespace LannoTo.ORDesigner.UI
{
    class MyDiagramClientView : DiagramClientView
    {
        public override bool PreProcessMessage(ref Message msg) {
            bool processed = false;
            // 0x100 is WM_KEYDOWN and key code 113 is F2, so only the F2 keypress is handled here.
            if (msg.Msg == 0x100 && msg.WParam.ToInt32() == 113)
            {
                processed = true;
                if (Selection.CanEditValue(this)) {
                    // Someone wants to change an immediately editable aspect of the selection.
                    Selection.EditValue(this);
                }
                else if (Selection.Count == 1) {
                    // We allow the user to rename a diagram, but don't pass the notification through 
                    // because it results in the whole diagram caption being opened for edit (not just the name).
                    processed = !(Selection.PrimaryItem.Shape is Diagram);
                }
            }

            // Messages that are not handled here pass on to the base view.
            return processed ? processed : base.PreProcessMessage(ref msg);
        }
    }
}
