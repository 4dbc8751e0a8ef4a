// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell).
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using IServiceProvider = System.IServiceProvider;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// The menu command service the shell talks to through IOleCommandTarget: QueryStatus reports
    /// each command's flags, Exec invokes it; commands it does not hold go to the parent target.
    /// </summary>
    public class OleMenuCommandService : MenuCommandService, IOleCommandTarget
    {
        private const int OLECMDERR_E_NOTSUPPORTED = unchecked((int)0x80040100);
        private const int OLECMDERR_E_DISABLED = unchecked((int)0x80040101);
        private const int OLECMDF_ENABLED = 2;
        private readonly IOleCommandTarget parentTarget;

        public OleMenuCommandService(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        public OleMenuCommandService(IServiceProvider serviceProvider, IOleCommandTarget parentCommandTarget)
            : base(serviceProvider)
        {
            parentTarget = parentCommandTarget;
        }

        /// <summary>The shell shows the context menu at the screen point; its commands come back to this service.</summary>
        public override void ShowContextMenu(CommandID menuID, int x, int y)
        {
            Microsoft.VisualStudio.Shell.Interop.IVsUIShell shell = GetService(typeof(Microsoft.VisualStudio.Shell.Interop.SVsUIShell)) as Microsoft.VisualStudio.Shell.Interop.IVsUIShell;
            if (shell != null)
            {
                Guid group = menuID.Guid;
                shell.ShowContextMenu(0, ref group, menuID.ID, new[] { new Microsoft.VisualStudio.Shell.Interop.POINTS { x = (short)x, y = (short)y } }, this);
            }
        }

        /// <summary>A command this service does not hold is posted to the shell, which runs it as its own.</summary>
        public override bool GlobalInvoke(CommandID commandID)
        {
            if (base.GlobalInvoke(commandID))
            {
                return true;
            }
            Microsoft.VisualStudio.Shell.Interop.IVsUIShell shell = GetService(typeof(Microsoft.VisualStudio.Shell.Interop.SVsUIShell)) as Microsoft.VisualStudio.Shell.Interop.IVsUIShell;
            Guid group = commandID.Guid;
            object argument = null;
            return shell != null && shell.PostExecCommand(ref group, (uint)commandID.ID, 0, ref argument) == VSConstants.S_OK;
        }

        /// <summary>The command with this id, or the dynamic command whose range holds it.</summary>
        private MenuCommand Find(Guid group, int id)
        {
            MenuCommand command = FindCommand(group, id);
            if (command == null)
            {
                System.Collections.ICollection list = GetCommandList(group);
                if (list != null)
                {
                    foreach (MenuCommand candidate in list)
                    {
                        OleMenuCommand ole = candidate as OleMenuCommand;
                        if (ole != null && ole.DynamicItemMatch(id))
                        {
                            return ole;
                        }
                    }
                }
            }
            return command;
        }

        int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            for (int i = 0; i < cCmds; i++)
            {
                MenuCommand command = Find(pguidCmdGroup, (int)prgCmds[i].cmdID);
                if (command == null)
                {
                    return parentTarget != null ? parentTarget.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText) : OLECMDERR_E_NOTSUPPORTED;
                }
                // This stub ignores pCmdText, so no command text reaches the shell, unlike the
                // library's service, which writes an OleMenuCommand's Text into it when the shell
                // asks for it.
                prgCmds[i].cmdf = (uint)command.OleStatus;
            }
            return VSConstants.S_OK;
        }

        int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            MenuCommand command = Find(pguidCmdGroup, (int)nCmdID);
            if (command == null)
            {
                return parentTarget != null ? parentTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut) : OLECMDERR_E_NOTSUPPORTED;
            }
            if ((command.OleStatus & OLECMDF_ENABLED) == 0)
            {
                return OLECMDERR_E_DISABLED;
            }
            // This stub ignores nCmdexecopt and pvaOut, so a handler gets neither the execution
            // options nor an output slot; the library's service passes both to an OleMenuCommand's
            // handler in its event arguments.
            if (pvaIn != IntPtr.Zero)
            {
                command.Invoke(Marshal.GetObjectForNativeVariant(pvaIn));
            }
            else
            {
                command.Invoke();
            }
            return VSConstants.S_OK;
        }
    }
}
