/*
 * Holds the process-wide service provider and exposes typed accessors over it for shell,
 * data-tools and designer services. Each accessor queries the shared provider on every read and
 * casts with as, so a service that is unavailable or of another type comes back as null. The
 * provider must be assigned through ServiceProvider before any accessor is read, since GetService
 * dereferences it directly and throws NullReferenceException while it is null.
 */
using System;
using Microsoft.VSDesigner.VSDesignerPackage;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.VSHelp;
using Microsoft.VisualStudio.Shell.Interop;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Extensibility;
using Microsoft.VisualStudio.WCFReference.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.DataTools.Interop;
using LannoTo.VSDesigner;
using IServiceProvider = System.IServiceProvider;

namespace LannoTo.ORDesigner
{
    static class Services
    {
        /// <summary>
        /// Assigned only through the ServiceProvider property; BootstrapPackage checks it to decide
        /// whether to act.
        /// </summary>
        private static IServiceProvider _ServiceProvider;

        private static void BootstrapPackage(IVsHierarchy pHier)
        {
            // A service provider is built from the hierarchy's site and asked for
            // IDataClassDesigners; the result is discarded, so the request itself is this method's
            // only effect.
            IServiceProvider localServiceProvider = new LannoTo.ORDesigner.CodeGenerator.ServiceProvider(LannoTo.ORDesigner.Common.MyProjectUtil.GetServiceProviderFromHierarchy(pHier));
            if (localServiceProvider != null)
            {
                localServiceProvider.GetService(typeof(IDataClassDesigners));
            }
        }

        public static void BootstrapPackage(global::System.IServiceProvider siteServiceProvider)
        {
            // Does nothing once the shared provider is set; otherwise passes the site's hierarchy,
            // which is null if the site does not offer one, to the private overload.
            if (_ServiceProvider == null)
            {
                IVsHierarchy hierarchy = siteServiceProvider.GetService(typeof(IVsHierarchy)) as IVsHierarchy;
                BootstrapPackage(hierarchy);
            }
        }

        public static T GetService<T>() where T : class
        {
            return ServiceProvider.GetService(typeof(T)) as T;
        }

        /// <summary>
        /// Asks for service type S and casts the result to interface T, for services registered
        /// under a separate service identifier, e.g. SVsHelp returning Help.
        /// </summary>
        public static T GetService<T, S>()
            where T : class
        {
            return ServiceProvider.GetService(typeof(S)) as T;
        }

        public static IDTAdoDotNetProviderMapper AdoDotNetProviderMapper
        {
            get
            {
                return GetService<IDTAdoDotNetProviderMapper>();
            }
        }

        public static IVsDataConnectionDialogFactory DataConnectionDialogFactory
        {
            get { return GetService<IVsDataConnectionDialogFactory>(); }
        }

        public static IVsDataProviderManager DataProviderManager
        {
            get { return GetService<IVsDataProviderManager>(); }
        }

        public static EnvDTE.DTE DTE
        {
            get { return GetService<EnvDTE.DTE>(); }
        }

        public static Help Help
        {
            get { return GetService<Help, SVsHelp>(); }
        }

        public static IDataClassDesigners IDataClassDesigners
        {
            get { return Services.GetService<IDataClassDesigners>(); }
        }

        public static IGlobalConnectionService IGlobalConnectionService
        {
            get
            {
                return GetService<IGlobalConnectionService>();
            }
        }

        public static ILocalRegistry2 ILocalRegistry2
        {
            get
            {
                return GetService<ILocalRegistry2, SLocalRegistry>();
            }
        }

        public static IOleCommandTarget IOleCommandTarget
        {
            get { return GetService<IOleCommandTarget>(); }
        }

        public static Microsoft.VisualStudio.OLE.Interop.IServiceProvider IOleServiceProvider
        {
            get
            {
                return GetService<Microsoft.VisualStudio.OLE.Interop.IServiceProvider>();
            }
        }

        public static IServiceContainer IServiceContainer
        {
            get { return GetService<IServiceContainer>(); }
        }

        public static System.Drawing.Design.IToolboxService IToolboxService
        {
            get { return GetService<System.Drawing.Design.IToolboxService>(); }
        }

        public static System.Windows.Forms.Design.IUIService IUIService
        {
            get { return GetService<System.Windows.Forms.Design.IUIService>(); }
        }

        public static IVsDebugger IVsDebugger
        {
            get { return GetService<IVsDebugger>(); }
        }

        public static IVsInvisibleEditorManager IVsInvisibleEditorManager
        {
            get { return GetService<IVsInvisibleEditorManager>(); }
        }

        public static IVsMonitorSelection IVsMonitorSelection
        {
            get { return GetService<IVsMonitorSelection>(); }
        }

        public static IVsRunningDocumentTable IVsRunningDocumentTable
        {
            get
            {
                return GetService<IVsRunningDocumentTable, SVsRunningDocumentTable>();
            }
        }

        public static IVsShell IVsShell
        {
            get { return GetService<IVsShell>(); }
        }

        public static IVsSolution IVsSolution
        {
            get { return GetService<IVsSolution>(); }
        }

        public static IVsSolutionBuildManager IVsSolutionBuildManager
        {
            get
            {
                return GetService<IVsSolutionBuildManager, SVsSolutionBuildManager>();
            }
        }

        public static IVsStatusbar IVsStatusbar
        {
            get { return GetService<IVsStatusbar>(); }
        }

        public static IVsToolbox IVsToolbox
        {
            get { return GetService<IVsToolbox>(); }
        }

        public static IVsToolbox3 IVsToolbox3
        {
            get
            {
                return GetService<IVsToolbox3, SVsToolbox>();
            }
        }

        public static IVsTrackProjectDocuments2 IVsTrackProjectDocuments2
        {
            get
            {
                return GetService<IVsTrackProjectDocuments2, SVsTrackProjectDocuments>();
            }
        }


        public static IVsUIShell IVsUIShell
        {
            get { return GetService<IVsUIShell>(); }
        }

        public static IVsUIShellOpenDocument IVsUIShellOpenDocument
        {
            get
            {
                return GetService<IVsUIShellOpenDocument, SVsUIShellOpenDocument>();
            }            
        }

        public static LannoTo.ORDesigner.CodeGenerator.ServiceProvider OLEServiceProvider
        {
            get
            {
                // A new wrapper is created around the OLE provider on each read.
                return new LannoTo.ORDesigner.CodeGenerator.ServiceProvider(IOleServiceProvider);
            }
        }

        public static IServiceProvider ServiceProvider
        {
            get { return _ServiceProvider; }
            set { _ServiceProvider = value; }
        }

        public static IVsDataExplorerConnectionManager IVsDataExplorerConnectionManager
        {
            get
            {
                return GetService<IVsDataExplorerConnectionManager>();
            }
        }

        public static global::Microsoft.VisualStudio.Shell.Design.DesignSurfaceExtension VSDesignerBootStrap()
        {
            // Requested by its concrete bootstrap type and returned as its DesignSurfaceExtension
            // base.
            return GetService<LannoTo.VSDesigner.VSDesignerPackage.VSDesignerBootStrap>();
        }
    }
}
