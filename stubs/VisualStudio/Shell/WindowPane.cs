// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell).
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using IServiceProvider = System.IServiceProvider;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// A pane hosted in a shell window frame: it shows its Window and answers service requests
    /// through the provider it was created with, menu commands through its own service, which is
    /// also the command target the shell routes the active window's commands to.
    /// </summary>
    public abstract class WindowPane : IServiceProvider, IOleCommandTarget, IDisposable
    {
        private IServiceProvider provider;
        private OleMenuCommandService menuService;
        private HelpService helpService;

        protected WindowPane(IServiceProvider provider)
        {
            this.provider = provider;
        }

        public virtual IWin32Window Window
        {
            get { return null; }
        }

        /// <summary>The pane keeps its own menu command service for the commands of its window and its help service; other services come from its provider.</summary>
        protected virtual object GetService(Type serviceType)
        {
            if (serviceType == typeof(System.ComponentModel.Design.IMenuCommandService))
            {
                return menuService ?? (menuService = new OleMenuCommandService(this));
            }
            if (serviceType == typeof(System.ComponentModel.Design.IHelpService))
            {
                return helpService ?? (helpService = new HelpService());
            }
            return provider == null ? null : provider.GetService(serviceType);
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            IOleCommandTarget target = GetService(typeof(System.ComponentModel.Design.IMenuCommandService)) as IOleCommandTarget;
            return target == null ? (int)Constants.OLECMDERR_E_NOTSUPPORTED : target.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
        }

        int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            IOleCommandTarget target = GetService(typeof(System.ComponentModel.Design.IMenuCommandService)) as IOleCommandTarget;
            return target == null ? (int)Constants.OLECMDERR_E_NOTSUPPORTED : target.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                provider = null;
            }
        }
    }

    /// <summary>
    /// A tool window's pane: the package creates it, and the shell frame shows its caption and
    /// window.
    /// </summary>
    public class ToolWindowPane : WindowPane
    {
        public ToolWindowPane()
            : base(null)
        {
        }

        public ToolWindowPane(IServiceProvider provider)
            : base(provider)
        {
        }

        public string Caption { get; set; }

        /// <summary>The shell's IVsWindowFrame holding this pane, set once created.</summary>
        public object Frame { get; set; }

        public object Package { get; set; }

        /// <summary>Runs once the shell has created the pane's frame.</summary>
        public virtual void OnToolWindowCreated()
        {
        }
    }
}
