// Stand-in for Visual Studio itself: the UI shell (SVsUIShell) with message boxes, the dialog
// owner and tool windows, and the window frames that hold tool windows and document views.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VsHost
{
    public partial class VsShell : IVsUIShell
    {
        private readonly Dictionary<Guid, WindowFrame> toolWindows = new Dictionary<Guid, WindowFrame>();

        /// <summary>The main window; null when the shell runs without one (--custom-tool).</summary>
        public MainForm Window { get; set; }

        int IVsUIShell.ShowMessageBox(uint dwCompRole, ref Guid rclsidComp, string pszTitle, string pszText, string pszHelpFile, uint dwHelpContextID, OLEMSGBUTTON msgbtn, OLEMSGDEFBUTTON msgdefbtn, OLEMSGICON msgicon, int fSysAlert, out int pnResult)
        {
            string text = string.IsNullOrEmpty(pszTitle) ? pszText : pszTitle + Environment.NewLine + Environment.NewLine + pszText;
            // With no main window the text goes to the log and the result is always OK, whatever
            // buttons were asked for, where Visual Studio shows a dialog.
            if (Window == null)
            {
                WriteLine(text);
                pnResult = (int)DialogResult.OK;
                return 0;
            }
            MessageBoxIcon icon = msgicon == OLEMSGICON.OLEMSGICON_CRITICAL ? MessageBoxIcon.Error : msgicon == OLEMSGICON.OLEMSGICON_WARNING ? MessageBoxIcon.Warning
                : msgicon == OLEMSGICON.OLEMSGICON_QUERY ? MessageBoxIcon.Question : MessageBoxIcon.Information;
            MessageBoxDefaultButton defaultButton = msgdefbtn == OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND ? MessageBoxDefaultButton.Button2
                : msgdefbtn == OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_THIRD ? MessageBoxDefaultButton.Button3 : MessageBoxDefaultButton.Button1;
            // OLEMSGBUTTON and MessageBoxButtons number the same button sets alike.
            pnResult = (int)MessageBox.Show(Window, text, "Visual Studio", (MessageBoxButtons)(int)msgbtn, icon, defaultButton);
            return 0;
        }

        int IVsUIShell.GetDialogOwnerHwnd(out IntPtr phwnd)
        {
            // Without a main window this stub gives a zero handle, where Visual Studio gives its
            // main window.
            phwnd = Window == null ? IntPtr.Zero : Window.Handle;
            return 0;
        }

        int IVsUIShell.SetWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
            return 0;
        }

        int IVsUIShell.SetErrorInfo(int hr, string pszDescription, uint dwReserved, string pszHelpKeyword, string pszSource)
        {
            // The error is only logged; Visual Studio keeps it for ReportErrorInfo and
            // GetErrorInfo, which throw in this stub.
            WriteLine("Error 0x" + hr.ToString("X8") + ": " + pszDescription);
            return 0;
        }

        int IVsUIShell.CreateToolWindow(uint grfCTW, uint dwToolWindowId, object punkTool, ref Guid rclsidTool, ref Guid rguidPersistenceSlot, ref Guid rguidAutoActivate, IOleServiceProvider psp, string pszCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame)
        {
            // The creation flags, tool window id, position and service provider are ignored in
            // this stub.
            WindowFrame frame = new WindowFrame(this, pszCaption, punkTool);
            toolWindows[rguidPersistenceSlot] = frame;
            ppWindowFrame = frame;
            return 0;
        }

        int IVsUIShell.FindToolWindow(uint grfFTW, ref Guid rguidPersistenceSlot, out IVsWindowFrame ppWindowFrame)
        {
            WindowFrame frame;
            // grfFTW is ignored, so the force-create flag, with which Visual Studio creates a
            // missing tool window, creates nothing here.
            toolWindows.TryGetValue(rguidPersistenceSlot, out frame);
            ppWindowFrame = frame;
            return frame == null ? E_FAIL : 0;
        }

        /// <summary>
        /// These members throw NotImplementedException in this stub, where Visual Studio implements
        /// them.
        /// </summary>
        int IVsUIShell.GetToolWindowEnum(out IEnumWindowFrames ppenum) => throw new NotImplementedException();
        int IVsUIShell.GetDocumentWindowEnum(out IEnumWindowFrames ppenum) => throw new NotImplementedException();
        int IVsUIShell.CreateDocumentWindow(uint grfCDW, string pszMkDocument, IVsUIHierarchy pUIH, uint itemid, IntPtr punkDocView, IntPtr punkDocData, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidCmdUI, IOleServiceProvider psp, string pszOwnerCaption, string pszEditorCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame) => throw new NotImplementedException();
        int IVsUIShell.ReportErrorInfo(int hr) => throw new NotImplementedException();
        int IVsUIShell.EnableModeless(int fEnable) => throw new NotImplementedException();
        int IVsUIShell.SaveDocDataToFile(VSSAVEFLAGS grfSave, object pPersistFile, string pszUntitledPath, out string pbstrDocumentNew, out int pfCanceled) => throw new NotImplementedException();
        int IVsUIShell.SetupToolbar(IntPtr hwnd, IVsToolWindowToolbar ptwt, out IVsToolWindowToolbarHost pptwth) => throw new NotImplementedException();
        int IVsUIShell.SetForegroundWindow() => throw new NotImplementedException();
        int IVsUIShell.TranslateAcceleratorAsACmd(MSG[] pMsg) => throw new NotImplementedException();
        int IVsUIShell.UpdateCommandUI(int fImmediateUpdate) => throw new NotImplementedException();
        int IVsUIShell.UpdateDocDataIsDirtyFeedback(uint docCookie, int fDirty) => throw new NotImplementedException();
        int IVsUIShell.RefreshPropertyBrowser(int dispid) => throw new NotImplementedException();
        /// <summary>A shell command posted by a package runs once the current one is done: the Properties window is shown.</summary>
        int IVsUIShell.PostExecCommand(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, ref object pvaIn)
        {
            // Only the Properties window command is handled; Visual Studio posts any command.
            if (Window == null || !new System.ComponentModel.Design.CommandID(pguidCmdGroup, (int)nCmdID).Equals(System.ComponentModel.Design.StandardCommands.PropertiesWindow))
            {
                return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
            }
            Window.BeginInvoke((Action)Window.ShowProperties);
            return 0;
        }

        /// <summary>A context menu of the visible commands the target holds; a chosen one is executed through the target.</summary>
        int IVsUIShell.ShowContextMenu(uint dwCompRole, ref Guid rclsidActive, int nMenuId, POINTS[] pos, IOleCommandTarget pCmdTrgtActive)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            // nMenuId is ignored: the menu lists the target's own commands, where Visual Studio
            // shows the menu that id names.
            foreach (System.ComponentModel.Design.MenuCommand command in MainForm.AllCommands(pCmdTrgtActive as System.ComponentModel.Design.MenuCommandService))
            {
                Guid group = command.CommandID.Guid;
                uint id = (uint)command.CommandID.ID;
                OLECMD[] status = { new OLECMD { cmdID = id } };
                pCmdTrgtActive.QueryStatus(ref group, 1, status, IntPtr.Zero);
                if ((status[0].cmdf & 16) == 0 && command.Supported)
                {
                    menu.Items.Add(MainForm.CommandText(command)).Click += (s, e) => pCmdTrgtActive.Exec(ref group, id, 0, IntPtr.Zero, IntPtr.Zero);
                }
            }
            menu.Show(new System.Drawing.Point(pos[0].x, pos[0].y));
            return 0;
        }
        int IVsUIShell.SetMRUComboText(ref Guid pguidCmdGroup, uint dwCmdID, string lpszText, int fAddToList) => throw new NotImplementedException();
        int IVsUIShell.SetToolbarVisibleInFullScreen(Guid[] pguidCmdGroup, uint dwToolbarId, int fVisibleInFullScreen) => throw new NotImplementedException();
        int IVsUIShell.FindToolWindowEx(uint grfFTW, ref Guid rguidPersistenceSlot, uint dwToolWinId, out IVsWindowFrame ppWindowFrame) => throw new NotImplementedException();
        int IVsUIShell.GetAppName(out string pbstrAppName) => throw new NotImplementedException();
        int IVsUIShell.GetVSSysColor(VSSYSCOLOR dwSysColIndex, out uint pdwRGBval) => throw new NotImplementedException();
        int IVsUIShell.SetMRUComboTextW(Guid[] pguidCmdGroup, uint dwCmdID, string pwszText, int fAddToList) => throw new NotImplementedException();
        int IVsUIShell.PostSetFocusMenuCommand(ref Guid pguidCmdGroup, uint nCmdID) => throw new NotImplementedException();
        int IVsUIShell.GetCurrentBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) => throw new NotImplementedException();
        int IVsUIShell.AddNewBFNavigationItem(IVsWindowFrame pWindowFrame, string bstrData, object punk, int fReplaceCurrent) => throw new NotImplementedException();
        int IVsUIShell.OnModeChange(DBGMODE dbgmodeNew) => throw new NotImplementedException();
        int IVsUIShell.GetErrorInfo(out string pbstrErrText) => throw new NotImplementedException();
        int IVsUIShell.GetOpenFileNameViaDlg(VSOPENFILENAMEW[] pOpenFileName) => throw new NotImplementedException();
        int IVsUIShell.GetSaveFileNameViaDlg(VSSAVEFILENAMEW[] pSaveFileName) => throw new NotImplementedException();
        int IVsUIShell.GetDirectoryViaBrowseDlg(VSBROWSEINFOW[] pBrowse) => throw new NotImplementedException();
        int IVsUIShell.CenterDialogOnWindow(IntPtr hwndDialog, IntPtr hwndParent) => throw new NotImplementedException();
        int IVsUIShell.GetPreviousBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) => throw new NotImplementedException();
        int IVsUIShell.GetNextBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) => throw new NotImplementedException();
        int IVsUIShell.GetURLViaDlg(string pszDlgTitle, string pszStaticLabel, string pszHelpTopic, out string pbstrURL) => throw new NotImplementedException();
        int IVsUIShell.RemoveAdjacentBFNavigationItem(RemoveBFDirection rdDir) => throw new NotImplementedException();
        int IVsUIShell.RemoveCurrentNavigationDupes(RemoveBFDirection rdDir) => throw new NotImplementedException();
    }

    /// <summary>
    /// A frame holding a tool window or a document view: Show puts the pane's window on a tab of
    /// the main window, DocView hands out the pane.
    /// </summary>
    public class WindowFrame : IVsWindowFrame
    {
        private readonly VsShell shell;

        public WindowFrame(VsShell shell, string caption, object pane)
        {
            this.shell = shell;
            Caption = caption;
            Pane = pane;
        }

        public string Caption { get; private set; }

        public object Pane { get; private set; }

        /// <summary>The document shown in this frame, when it is a document window.</summary>
        public string Document { get; set; }

        public object DocData { get; set; }

        public Control Control { get; private set; }

        /// <summary>
        /// The pane's window: an IVsWindowPane creates it under the parent, a managed pane hands
        /// out its Window control.
        /// </summary>
        public Control CreateControl(Control parent)
        {
            if (Control == null)
            {
                IVsWindowPane windowPane = Pane as IVsWindowPane;
                if (windowPane != null)
                {
                    IntPtr hwnd;
                    windowPane.SetSite(shell);
                    windowPane.CreatePaneWindow(parent.Handle, 0, 0, parent.Width, parent.Height, out hwnd);
                    Control = Control.FromHandle(hwnd);
                }
                if (Control == null)
                {
                    System.Reflection.PropertyInfo window = Pane.GetType().GetProperties().FirstOrDefault(p => p.Name == "Window" && typeof(IWin32Window).IsAssignableFrom(p.PropertyType));
                    Control = window == null ? null : window.GetValue(Pane, null) as Control;
                }
            }
            return Control;
        }

        int IVsWindowFrame.Show()
        {
            if (shell.Window != null)
            {
                shell.Window.ShowFrame(this);
            }
            if (Document != null)
            {
                shell.ActivateDocument(this);
            }
            return 0;
        }

        /// <summary>Puts the pane's window on its tab, leaving the selected tab and the active document as they are.</summary>
        int IVsWindowFrame.ShowNoActivate()
        {
            if (shell.Window != null)
            {
                shell.Window.ShowFrame(this, false);
            }
            return 0;
        }

        int IVsWindowFrame.CloseFrame(uint grfSaveOptions)
        {
            if (shell.Window != null)
            {
                shell.Window.CloseFrame(this);
            }
            // grfSaveOptions is ignored, so closing never saves or prompts, as Visual Studio can.
            shell.DocumentClosed(this);
            return 0;
        }

        int IVsWindowFrame.GetProperty(int propid, out object pvar)
        {
            // Only the document view is answered; Visual Studio also answers other frame
            // properties, such as the caption.
            pvar = propid == (int)__VSFPROPID.VSFPROPID_DocView ? Pane : null;
            return pvar == null ? Microsoft.VisualStudio.VSConstants.E_FAIL : 0;
        }

        int IVsWindowFrame.IsVisible() => throw new NotImplementedException();
        int IVsWindowFrame.SetFramePos(VSSETFRAMEPOS dwSFP, ref Guid rguidRelativeTo, int x, int y, int cx, int cy) => throw new NotImplementedException();
        int IVsWindowFrame.GetFramePos(VSSETFRAMEPOS[] pdwSFP, out Guid pguidRelativeTo, out int px, out int py, out int pcx, out int pcy) => throw new NotImplementedException();
        int IVsWindowFrame.SetProperty(int propid, object var) => throw new NotImplementedException();
        int IVsWindowFrame.GetGuidProperty(int propid, out Guid pguid) => throw new NotImplementedException();
        int IVsWindowFrame.SetGuidProperty(int propid, ref Guid rguid) => throw new NotImplementedException();
        int IVsWindowFrame.QueryViewInterface(ref Guid riid, out IntPtr ppv) => throw new NotImplementedException();
        int IVsWindowFrame.IsOnScreen(out int pfOnScreen) => throw new NotImplementedException();
        int IVsWindowFrame.Hide() => throw new NotImplementedException();
    }
}
