using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.Common
{
    /// <summary>
    /// Message boxes, the debugger state and the store's transaction state, as the designer asks
    /// for them.
    /// </summary>
    internal static class DesignUtils
    {
        internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxIcon icon)
        {
            return ShowMessageBox(text, caption, MessageBoxButtons.OK, icon, null);
        }

        /// <summary>
        /// Shows the message over the shell's window; a missing caption gives the product name.
        /// </summary>
        internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string helpKeyword)
        {
            return ShowMessageBox(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, helpKeyword);
        }

        internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string helpKeyword)
        {
            if (caption == null)
            {
                caption = ApplicationInfo.ProductName;
            }
            System.Windows.Forms.Design.IUIService uiService = Services.ServiceProvider == null ? null : Services.IUIService;
            IWin32Window owner = uiService == null ? null : uiService.GetDialogOwnerWindow();
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// True while the debugger runs (break or run mode): the designer's code must not change then.
        /// </summary>
        internal static bool InDebugMode
        {
            get
            {
                Microsoft.VisualStudio.Shell.Interop.IVsDebugger debugger = Services.ServiceProvider == null ? null : Services.IVsDebugger;
                Microsoft.VisualStudio.Shell.Interop.DBGMODE[] mode = new Microsoft.VisualStudio.Shell.Interop.DBGMODE[1];
                return debugger != null && debugger.GetMode(mode) == 0 && (mode[0] & ~Microsoft.VisualStudio.Shell.Interop.DBGMODE.DBGMODE_EncMask) != Microsoft.VisualStudio.Shell.Interop.DBGMODE.DBGMODE_Design;
            }
        }

        /// <summary>
        /// True while debugging: code is then not generated.
        /// </summary>
        internal static bool CancelIfDebugging()
        {
            return InDebugMode;
        }

        internal static void ValidateArgument(object argument, string name)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        internal static string GetVSDesignerResource(string name)
        {
            return LannoTo.VSDesigner.SR.GetString(name);
        }

        internal static Transaction GetCurrentTransaction(ModelElement element)
        {
            if (element == null || element.Store == null)
            {
                return null;
            }
            return element.Store.TransactionManager.CurrentTransaction;
        }

        internal static bool IsInTransaction(ModelElement element)
        {
            return GetCurrentTransaction(element) != null;
        }

        /// <summary>
        /// True while the element's store is loading or saving a file.
        /// </summary>
        internal static bool IsSerializingTransaction(ModelElement element)
        {
            Transaction transaction = GetCurrentTransaction(element);
            return transaction != null && transaction.IsSerializing;
        }

        internal static bool IsInUndoRedoRollback(ModelElement element)
        {
            return element != null && element.Store != null && element.Store.InUndoRedoOrRollback;
        }

        /// <summary>
        /// Rolls back the transaction the element's store has open, undoing the user's action.
        /// </summary>
        internal static void AbortCurrentTransaction(ModelElement element)
        {
            Transaction transaction = GetCurrentTransaction(element);
            if (transaction != null)
            {
                transaction.Rollback();
            }
        }
    }
}
