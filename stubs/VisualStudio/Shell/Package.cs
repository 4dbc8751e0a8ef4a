// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using IServiceProvider = System.IServiceProvider;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// A Visual Studio package. The shell sites it through IVsPackage.SetSite, which runs
    /// Initialize. Service requests are answered from the package's own container first (where
    /// its menu command service lives), then by the shell; services added with promote are
    /// proffered to the shell as well. Commands reaching the package go to its menu command
    /// service; option pages and tool windows are created on first request and kept.
    /// </summary>
    public abstract class Package : IVsPackage, IOleServiceProvider, IServiceProvider, IServiceContainer, IOleCommandTarget, IDisposable
    {
        private static ServiceProvider globalProvider;
        private ServiceProvider provider;
        private readonly ServiceContainer services = new ServiceContainer();
        private readonly Dictionary<Guid, Type> promoted = new Dictionary<Guid, Type>();
        private readonly List<uint> profferCookies = new List<uint>();
        private readonly List<uint> editorCookies = new List<uint>();
        private readonly Dictionary<Type, DialogPage> pages = new Dictionary<Type, DialogPage>();
        private readonly Dictionary<string, ToolWindowPane> toolWindows = new Dictionary<string, ToolWindowPane>();
        private PageContainer pageContainer;
        private OleMenuCommandService menuService;

        protected Package()
        {
            ServiceCreatorCallback callback = CreateMenuService;
            services.AddService(typeof(IMenuCommandService), callback);
            services.AddService(typeof(IOleCommandTarget), callback);
        }

        public event EventHandler ToolboxInitialized;

        public event EventHandler ToolboxUpgraded;

        /// <summary>One menu command service answers both IMenuCommandService and IOleCommandTarget.</summary>
        private object CreateMenuService(IServiceContainer container, Type serviceType)
        {
            if (menuService == null)
            {
                menuService = new OleMenuCommandService(this);
            }
            return menuService;
        }

        /// <summary>A service of the shell that sited the first package.</summary>
        public static object GetGlobalService(Type serviceType)
        {
            return globalProvider == null ? null : globalProvider.GetService(serviceType);
        }

        protected virtual void Initialize()
        {
        }

        protected virtual object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }
            if (serviceType == typeof(IServiceContainer) || (typeof(Package).IsAssignableFrom(serviceType) && serviceType.IsInstanceOfType(this)))
            {
                return this;
            }
            object service = services.GetService(serviceType);
            if (service == null && provider != null)
            {
                service = provider.GetService(serviceType);
            }
            return service;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        /// <summary>The settings root: the shell's registry root, else the DefaultRegistryRoot attribute's.</summary>
        public string RegistryRoot
        {
            get
            {
                IVsShell shell = GetService(typeof(SVsShell)) as IVsShell;
                object root;
                if (shell != null && ErrorHandler.Succeeded(shell.GetProperty((int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot, out root)) && root is string)
                {
                    return (string)root;
                }
                DefaultRegistryRootAttribute attribute = (DefaultRegistryRootAttribute)Attribute.GetCustomAttribute(GetType(), typeof(DefaultRegistryRootAttribute), true);
                return attribute == null ? null : attribute.Root;
            }
        }

        public RegistryKey UserRegistryRoot
        {
            get
            {
                string root = RegistryRoot;
                return root == null ? null : Registry.CurrentUser.CreateSubKey(root);
            }
        }

        /// <summary>The package's options page of this type, created and loaded from storage on first request.</summary>
        protected DialogPage GetDialogPage(Type dialogPageType)
        {
            if (dialogPageType == null)
            {
                throw new ArgumentNullException("dialogPageType");
            }
            DialogPage page;
            if (!pages.TryGetValue(dialogPageType, out page))
            {
                page = Activator.CreateInstance(dialogPageType) as DialogPage;
                if (page == null)
                {
                    throw new ArgumentException(dialogPageType.FullName, "dialogPageType");
                }
                if (pageContainer == null)
                {
                    pageContainer = new PageContainer(this);
                }
                pageContainer.Add(page);
                page.LoadSettingsFromStorage();
                pages.Add(dialogPageType, page);
            }
            return page;
        }

        private DialogPage FindDialogPage(Predicate<ProvideOptionPageAttribute> match)
        {
            foreach (ProvideOptionPageAttribute attribute in Attribute.GetCustomAttributes(GetType(), typeof(ProvideOptionPageAttribute), true))
            {
                if (match(attribute))
                {
                    return GetDialogPage(attribute.PageType);
                }
            }
            return null;
        }

        /// <summary>The tool window of this type and instance id; created through the shell when create is true.</summary>
        public ToolWindowPane FindToolWindow(Type toolWindowType, int id, bool create)
        {
            ToolWindowPane pane;
            if (!toolWindows.TryGetValue(toolWindowType.GUID + ":" + id, out pane) && create)
            {
                pane = CreateToolWindow(toolWindowType, id);
            }
            return pane;
        }

        protected ToolWindowPane CreateToolWindow(Type toolWindowType, int id)
        {
            if (toolWindowType == null)
            {
                throw new ArgumentNullException("toolWindowType");
            }
            ToolWindowPane pane = (toolWindowType.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(toolWindowType)
                : Activator.CreateInstance(toolWindowType, (IServiceProvider)this)) as ToolWindowPane;
            if (pane == null)
            {
                throw new ArgumentException(toolWindowType.FullName, "toolWindowType");
            }
            pane.Package = this;
            IVsUIShell uiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (uiShell != null)
            {
                Guid empty = Guid.Empty;
                Guid slot = toolWindowType.GUID;
                IVsWindowFrame frame;
                ErrorHandler.ThrowOnFailure(uiShell.CreateToolWindow((uint)__VSCREATETOOLWIN.CTW_fInitNew, (uint)id, pane, ref empty, ref slot, ref empty, null, pane.Caption, null, out frame));
                pane.Frame = frame;
            }
            toolWindows[toolWindowType.GUID + ":" + id] = pane;
            pane.OnToolWindowCreated();
            return pane;
        }

        /// <summary>Registers the factory with the shell under its type's GUID.</summary>
        protected void RegisterEditorFactory(IVsEditorFactory factory)
        {
            IVsRegisterEditors registerEditors = GetService(typeof(SVsRegisterEditors)) as IVsRegisterEditors;
            if (registerEditors != null)
            {
                Guid editorGuid = factory.GetType().GUID;
                uint cookie;
                ErrorHandler.ThrowOnFailure(registerEditors.RegisterEditor(ref editorGuid, factory, out cookie));
                editorCookies.Add(cookie);
            }
        }

        #region IServiceContainer

        public void AddService(Type serviceType, object serviceInstance)
        {
            AddService(serviceType, serviceInstance, false);
        }

        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            services.AddService(serviceType, serviceInstance);
            if (promote)
            {
                Proffer(serviceType);
            }
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            AddService(serviceType, callback, false);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            services.AddService(serviceType, callback);
            if (promote)
            {
                Proffer(serviceType);
            }
        }

        public void RemoveService(Type serviceType)
        {
            services.RemoveService(serviceType);
            promoted.Remove(serviceType.GUID);
        }

        public void RemoveService(Type serviceType, bool promote)
        {
            // The promote flag is ignored here: the service leaves the container and the promoted
            // map, but its proffer cookie is not revoked until Dispose. In the real Package,
            // removing a promoted service also revokes it from the shell.
            RemoveService(serviceType);
        }

        /// <summary>Offers the service to the whole shell; the shell asks for it through QueryService.</summary>
        private void Proffer(Type serviceType)
        {
            // The shell finds a proffered service by its GUID, which a type without one lacks.
            if (serviceType.GUID == Guid.Empty)
            {
                return;
            }
            promoted[serviceType.GUID] = serviceType;
            // Before the shell sites the package, provider is null, so a promoted service is only
            // recorded in promoted and never offered to the shell, because SetSite proffers
            // nothing. The real Package offers such services to the shell when it is sited.
            IProfferService proffer = provider == null ? null : provider.GetService(typeof(SProfferService)) as IProfferService;
            if (proffer != null)
            {
                Guid guid = serviceType.GUID;
                uint cookie;
                if (ErrorHandler.Succeeded(proffer.ProfferService(ref guid, this, out cookie)))
                {
                    profferCookies.Add(cookie);
                }
            }
        }

        #endregion

        int IOleServiceProvider.QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;
            Type serviceType;
            object service = promoted.TryGetValue(guidService, out serviceType) ? GetService(serviceType) : null;
            if (service == null)
            {
                return VSConstants.E_NOINTERFACE;
            }
            IntPtr unknown = Marshal.GetIUnknownForObject(service);
            if (riid == VSConstants.IID_IUnknown)
            {
                ppvObject = unknown;
                return VSConstants.S_OK;
            }
            try
            {
                return Marshal.QueryInterface(unknown, ref riid, out ppvObject);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }

        int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            IOleCommandTarget target = services.GetService(typeof(IOleCommandTarget)) as IOleCommandTarget;
            return target == null ? (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED : target.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
        }

        int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            IOleCommandTarget target = services.GetService(typeof(IOleCommandTarget)) as IOleCommandTarget;
            return target == null ? (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED : target.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
        }

        #region IVsPackage

        int IVsPackage.SetSite(IOleServiceProvider psp)
        {
            if (psp == null)
            {
                return VSConstants.S_OK;
            }
            provider = new ServiceProvider(psp);
            if (globalProvider == null)
            {
                globalProvider = provider;
            }
            Initialize();
            return VSConstants.S_OK;
        }

        int IVsPackage.QueryClose(out int pfCanClose)
        {
            // The package always agrees to close, because this stub has no overridable QueryClose
            // hook. In the real Package, a derived package can override QueryClose to refuse.
            pfCanClose = 1;
            return VSConstants.S_OK;
        }

        int IVsPackage.Close()
        {
            Dispose();
            return VSConstants.S_OK;
        }

        /// <summary>"Category.Page" names an options page; its automation object is returned.</summary>
        int IVsPackage.GetAutomationObject(string pszPropName, out object ppDisp)
        {
            DialogPage page = pszPropName == null ? null : FindDialogPage(a => string.Equals(a.CategoryName + "." + a.PageName, pszPropName, StringComparison.OrdinalIgnoreCase));
            ppDisp = page == null ? null : page.AutomationObject;
            return page == null ? VSConstants.E_INVALIDARG : VSConstants.S_OK;
        }

        int IVsPackage.CreateTool(ref Guid rguidPersistenceSlot)
        {
            foreach (ProvideToolWindowAttribute attribute in Attribute.GetCustomAttributes(GetType(), typeof(ProvideToolWindowAttribute), true))
            {
                if (attribute.ToolType.GUID == rguidPersistenceSlot)
                {
                    FindToolWindow(attribute.ToolType, 0, true);
                    return VSConstants.S_OK;
                }
            }
            return VSConstants.E_FAIL;
        }

        int IVsPackage.ResetDefaults(uint grfFlags)
        {
            EventHandler handler = grfFlags == (uint)__VSPKGRESETFLAGS.PKGRF_TOOLBOXITEMS ? ToolboxInitialized
                : grfFlags == (uint)__VSPKGRESETFLAGS.PKGRF_TOOLBOXSETUP ? ToolboxUpgraded : null;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            return VSConstants.S_OK;
        }

        /// <summary>The options page with this GUID: its window is handed over as the page's dialog.</summary>
        int IVsPackage.GetPropertyPage(ref Guid rguidPage, VSPROPSHEETPAGE[] ppage)
        {
            Guid pageGuid = rguidPage;
            DialogPage page = FindDialogPage(a => a.PageType.GUID == pageGuid);
            if (page == null || ppage == null || ppage.Length == 0)
            {
                return VSConstants.E_INVALIDARG;
            }
            ppage[0].dwSize = (uint)Marshal.SizeOf(typeof(VSPROPSHEETPAGE));
            ppage[0].hwndDlg = page.Window.Handle;
            return VSConstants.S_OK;
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Revokes what the package gave the shell and disposes its pages and tool windows.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            IProfferService proffer = provider == null ? null : provider.GetService(typeof(SProfferService)) as IProfferService;
            foreach (uint cookie in profferCookies)
            {
                if (proffer != null)
                {
                    proffer.RevokeService(cookie);
                }
            }
            profferCookies.Clear();
            IVsRegisterEditors registerEditors = provider == null ? null : provider.GetService(typeof(SVsRegisterEditors)) as IVsRegisterEditors;
            foreach (uint cookie in editorCookies)
            {
                if (registerEditors != null)
                {
                    registerEditors.UnregisterEditor(cookie);
                }
            }
            editorCookies.Clear();
            foreach (ToolWindowPane pane in toolWindows.Values)
            {
                pane.Dispose();
            }
            toolWindows.Clear();
            if (pageContainer != null)
            {
                pageContainer.Dispose();
                pageContainer = null;
            }
            pages.Clear();
            services.Dispose();
            if (globalProvider == provider)
            {
                globalProvider = null;
            }
            provider = null;
        }

        /// <summary>Sites the options pages: what a page asks its site for, the package answers.</summary>
        private sealed class PageContainer : Container
        {
            private readonly Package package;

            internal PageContainer(Package package)
            {
                this.package = package;
            }

            protected override object GetService(Type service)
            {
                return package.GetService(service) ?? base.GetService(service);
            }
        }
    }
}
