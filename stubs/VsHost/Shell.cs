// Stand-in for Visual Studio itself: the shell's service provider, package loading (SVsShell),
// proffered services, and the start that creates the add-in, calls OnConnection and opens the project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VsHost
{
    /// <summary>
    /// The shell: answers QueryService for the services it implements (by their service GUIDs,
    /// which the interop assemblies share with the interfaces), the DTE and the services packages
    /// proffer; loads packages by GUID and the add-in by its class name.
    /// </summary>
    public partial class VsShell : IOleServiceProvider, IVsShell, IProfferService
    {
        public const string RegistryRoot = @"Software\Microsoft\VisualStudio\10.0";
        public const string AddInClass = "LannoTo.ORDesigner.ORDesignerLoader, LannoTo.ORDesigner";
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();
        private readonly Dictionary<uint, KeyValuePair<Guid, IOleServiceProvider>> proffered = new Dictionary<uint, KeyValuePair<Guid, IOleServiceProvider>>();
        private readonly Dictionary<Guid, IVsPackage> packages = new Dictionary<Guid, IVsPackage>();
        private uint nextCookie = 1;
        private IDTExtensibility2 addIn;

        static VsShell()
        {
            // EnvDTE asked for by name (the T4 directive processor asks for 8.0) is the interop
            // assembly its types are forwarded to, as the shell binds it.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                string.Equals(new AssemblyName(e.Name).Name, "EnvDTE", StringComparison.OrdinalIgnoreCase) ? typeof(EnvDTE.DTE).Assembly : null;
        }

        public VsShell(string solutionFolder)
        {
            Dte = new Dte(this, solutionFolder);
            foreach (Type service in new[] { typeof(SVsShell), typeof(SProfferService), typeof(SVsUIShell), typeof(SVsRegisterEditors), typeof(SVsRunningDocumentTable),
                typeof(SVsQueryEditQuerySave), typeof(SVsTrackProjectDocuments), typeof(SVsSolution), typeof(SVsOutputWindow), typeof(SVsErrorList), typeof(SLocalRegistry), typeof(SVsUIShellOpenDocument), typeof(SVsShellMonitorSelection) })
            {
                services[service.GUID] = this;
            }
            services[typeof(SDTE).GUID] = Dte;
            // Server Explorer's data connections, the data providers, their ADO.NET names and the connection dialog, as the data framework serves them.
            services[typeof(Microsoft.VisualStudio.Data.Core.IVsDataProviderManager).GUID] = new Microsoft.VisualStudio.Data.Services.DataProviderManager();
            services[typeof(Microsoft.VisualStudio.DataTools.Interop.IDTAdoDotNetProviderMapper).GUID] = new ProviderMapper(new Microsoft.VisualStudio.Data.Services.DataProviderManager());
            services[typeof(Microsoft.VisualStudio.Data.Services.IVsDataConnectionManager).GUID] = new Microsoft.VisualStudio.Data.Services.DataConnectionManager();
            services[typeof(Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnectionManager).GUID] = new Microsoft.VisualStudio.Data.Services.DataExplorerConnectionManager();
            services[typeof(Microsoft.VisualStudio.Data.Services.IVsDataConnectionDialogFactory).GUID] = new Microsoft.VisualStudio.Data.Services.DataConnectionDialogFactory();
            services[typeof(Microsoft.VSDesigner.VSDesignerPackage.IGlobalConnectionService).GUID] = new Microsoft.VSDesigner.VSDesignerPackage.GlobalConnectionService();
            // The data designer package is part of the shell: it is sited with the shell's services.
            Microsoft.VSDesigner.VSDesignerPackage.VSDesignerPackage.ServiceProvider = new Microsoft.VisualStudio.Shell.ServiceProvider(this);
            CreateBuildPane();
        }

        /// <summary>Where the shell writes what it reports (the output window's text).</summary>
        public Action<string> Log = Console.Write;

        public Dte Dte { get; private set; }

        /// <summary>The packages loaded so far.</summary>
        public IEnumerable<IVsPackage> Packages
        {
            get { return packages.Values; }
        }

        public void WriteLine(string text)
        {
            Log(text + Environment.NewLine);
        }

        /// <summary>Creates the add-in by its registered class name and connects it, as the shell does at start.</summary>
        public bool Start()
        {
            try
            {
                // This machine only: the add-in's update check reads a file beside the host, and
                // any other web request goes to a closed local port.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9/", false);
                Type.GetType("LannoTo.ORDesigner.Const, LannoTo.ORDesigner", true).GetField("ProductCheckUpdateUrl")
                    .SetValue(null, new Uri(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lastestversion.txt")).AbsoluteUri);
                // Visual Studio's setup makes its registry root; the add-in registers its generator under it.
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey(RegistryRoot).Close();
                Type type = Type.GetType(AddInClass, true);
                // The product's setup writes its install folder (the add-in's, with its Templates).
                using (Microsoft.Win32.RegistryKey product = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"SOFTWARE\Decode10"))
                {
                    product.SetValue("InstallPath", System.IO.Path.GetDirectoryName(new Uri(type.Assembly.CodeBase).LocalPath));
                }
                addIn = (IDTExtensibility2)Activator.CreateInstance(type);
                Array custom = new object[0];
                addIn.OnConnection(Dte, ext_ConnectMode.ext_cm_Startup, null, ref custom);
                addIn.OnStartupComplete(ref custom);
                WriteLine("Add-in " + type.FullName + " connected; packages loaded: " + packages.Count + ".");
                return true;
            }
            catch (Exception e)
            {
                WriteLine("The add-in could not be loaded: " + e);
                return false;
            }
            finally
            {
                // Then the solution's project opens with the folder's files as its items.
                AddFolderItems();
            }
        }

        public void Shutdown()
        {
            if (addIn != null)
            {
                Array custom = new object[0];
                addIn.OnBeginShutdown(ref custom);
                addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            }
            foreach (IVsPackage package in packages.Values)
            {
                package.Close();
            }
        }

        /// <summary>The service registered under this GUID: the shell's own, else one a package proffered.</summary>
        public object GetService(Guid guid)
        {
            object service;
            if (services.TryGetValue(guid, out service))
            {
                return service;
            }
            foreach (KeyValuePair<Guid, IOleServiceProvider> entry in proffered.Values)
            {
                IntPtr unknown;
                Guid iid = IID_IUnknown;
                if (entry.Key == guid && entry.Value.QueryService(ref guid, ref iid, out unknown) == 0 && unknown != IntPtr.Zero)
                {
                    service = Marshal.GetObjectForIUnknown(unknown);
                    Marshal.Release(unknown);
                    return service;
                }
            }
            return null;
        }

        int IOleServiceProvider.QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;
            object service = GetService(guidService);
            if (service == null)
            {
                return E_NOINTERFACE;
            }
            IntPtr unknown = Marshal.GetIUnknownForObject(service);
            if (riid == IID_IUnknown)
            {
                ppvObject = unknown;
                return 0;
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

        /// <summary>Finds the package class by its [Guid] in the loaded assemblies, creates it and sites it (which initializes it).</summary>
        int IVsShell.LoadPackage(ref Guid guidPackage, out IVsPackage ppPackage)
        {
            if (packages.TryGetValue(guidPackage, out ppPackage))
            {
                return 0;
            }
            Guid guid = guidPackage;
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                .FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(IVsPackage).IsAssignableFrom(t) && Attribute.IsDefined(t, typeof(GuidAttribute)) && t.GUID == guid);
            if (type == null)
            {
                WriteLine("No package with GUID " + guid.ToString("B") + " is installed.");
                return E_FAIL;
            }
            try
            {
                IVsPackage package = (IVsPackage)Activator.CreateInstance(type);
                packages[guid] = package;
                package.SetSite(this);
                ppPackage = package;
                WriteLine("Package " + type.FullName + " loaded.");
                return 0;
            }
            catch (Exception e)
            {
                WriteLine("Package " + type.FullName + " failed to load: " + e);
                packages.Remove(guid);
                return E_FAIL;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        int IVsShell.GetProperty(int propid, out object pvar)
        {
            pvar = propid == (int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot ? RegistryRoot : null;
            return pvar == null ? E_FAIL : 0;
        }

        int IProfferService.ProfferService(ref Guid rguidService, IOleServiceProvider psp, out uint pdwCookie)
        {
            pdwCookie = nextCookie++;
            proffered[pdwCookie] = new KeyValuePair<Guid, IOleServiceProvider>(rguidService, psp);
            return 0;
        }

        int IProfferService.RevokeService(uint dwCookie)
        {
            proffered.Remove(dwCookie);
            return 0;
        }

        int IVsShell.GetPackageEnum(out IEnumPackages ppenum) => throw new NotImplementedException();
        int IVsShell.SetProperty(int propid, object var) => throw new NotImplementedException();
        int IVsShell.AdviseBroadcastMessages(IVsBroadcastMessageEvents pSink, out uint pdwCookie) => throw new NotImplementedException();
        int IVsShell.UnadviseBroadcastMessages(uint dwCookie) => throw new NotImplementedException();
        int IVsShell.AdviseShellPropertyChanges(IVsShellPropertyEvents pSink, out uint pdwCookie) => throw new NotImplementedException();
        int IVsShell.UnadviseShellPropertyChanges(uint dwCookie) => throw new NotImplementedException();
        int IVsShell.LoadPackageString(ref Guid guidPackage, uint resid, out string pbstrOut) => throw new NotImplementedException();
        int IVsShell.LoadUILibrary(ref Guid guidPackage, uint dwExFlags, out IntPtr phinstOut) => throw new NotImplementedException();
        int IVsShell.IsPackageInstalled(ref Guid guidPackage, out int pfInstalled) => throw new NotImplementedException();
        int IVsShell.IsPackageLoaded(ref Guid guidPackage, out IVsPackage ppPackage) => throw new NotImplementedException();
    }
}
