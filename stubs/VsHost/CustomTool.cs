// Stand-in for Visual Studio itself: "Run Custom Tool". The generator is found by name in the
// registry keys its package wrote (Generators\{project language's category}\NAME → CLSID →
// Assembly/Class), sited on the project item, run on the file's text, and its output written beside
// the file and nested under it in the project (moved there when the project holds it elsewhere).
// A text template goes to the text-template generator (TextTemplating.cs).
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VsHost
{
    public partial class VsShell
    {
        public const string CustomToolName = "VECodeGenerator";
        /// <summary>The class of the generator registered under this name for the category (C# by default), or null.</summary>
        public static Type FindGenerator(string name, string category = Project.CSharpGenerators)
        {
            using (RegistryKey generator = Registry.LocalMachine.OpenSubKey(RegistryRoot + @"\Generators\" + category + @"\" + name))
            {
                string clsid = generator == null ? null : generator.GetValue("CLSID") as string;
                using (RegistryKey server = clsid == null ? null : Registry.LocalMachine.OpenSubKey(RegistryRoot + @"\CLSID\" + clsid))
                {
                    return server == null ? null : Type.GetType(server.GetValue("Class") + ", " + server.GetValue("Assembly"), false);
                }
            }
        }

        /// <summary>A generator of the class, sited on the item, and the path of the file it generates beside the item.</summary>
        private IVsSingleFileGenerator NewGenerator(Type type, ProjectItem item, out string outputPath)
        {
            IVsSingleFileGenerator generator = (IVsSingleFileGenerator)Activator.CreateInstance(type);
            IObjectWithSite sited = generator as IObjectWithSite;
            if (sited != null)
            {
                sited.SetSite(new GeneratorSite(this, item));
            }
            string extension;
            Marshal.ThrowExceptionForHR(generator.DefaultExtension(out extension));
            outputPath = Path.Combine(Path.GetDirectoryName(item.Path), Path.GetFileNameWithoutExtension(item.Path) + extension);
            return generator;
        }

        /// <summary>Runs the custom tool on the file; false when it is not registered or fails.</summary>
        public bool RunCustomTool(string path)
        {
            path = Path.GetFullPath(path);
            if (IsTextTemplate(path))
            {
                return RunTextTemplate(path);
            }
            Type type = FindGenerator(CustomToolName, Dte.Project.GeneratorCategory);
            if (type == null)
            {
                WriteLine("The custom tool '" + CustomToolName + "' is not registered.");
                return false;
            }
            ProjectItem item = (ProjectItem)Dte.Solution.FindProjectItem(path) ?? (ProjectItem)Dte.Project.ProjectItems.AddFromFile(path);
            string outputPath;
            IVsSingleFileGenerator generator = NewGenerator(type, item, out outputPath);
            string ns = item.Properties.Item("CustomToolNamespace").Value as string;
            GeneratorProgress progress = new GeneratorProgress(this, path);
            IntPtr[] output = new IntPtr[1];
            uint size;
            int hr;
            try
            {
                hr = generator.Generate(path, File.ReadAllText(path), string.IsNullOrEmpty(ns) ? Dte.Project.Name : ns, output, out size, progress);
            }
            catch (Exception e)
            {
                WriteLine("The custom tool '" + CustomToolName + "' failed. " + e.Message);
                return false;
            }
            if (output[0] == IntPtr.Zero)
            {
                WriteLine("The custom tool '" + CustomToolName + "' produced no output (0x" + hr.ToString("X8") + ").");
                return false;
            }
            byte[] bytes = new byte[size];
            Marshal.Copy(output[0], bytes, 0, bytes.Length);
            Marshal.FreeCoTaskMem(output[0]);
            File.WriteAllBytes(outputPath, bytes);
            item.ProjectItems.AddFromFile(outputPath);
            int errors = progress.Errors + ErrorListErrors.FindAll(f => f == path).Count;
            WriteLine("The custom tool '" + CustomToolName + "' wrote " + outputPath + " (" + errors + " errors).");
            return hr == 0 && errors == 0;
        }
    }

    /// <summary>
    /// The site a custom tool gets: its project item, the project's code provider and the hierarchy
    /// item's services, the rest from the shell.
    /// </summary>
    public class GeneratorSite : System.IServiceProvider, IOleServiceProvider
    {
        private readonly VsShell shell;
        private readonly ProjectItem item;

        public GeneratorSite(VsShell shell, ProjectItem item)
        {
            this.shell = shell;
            this.item = item;
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IOleServiceProvider) ? this : GetService(serviceType.GUID);
        }

        private object GetService(Guid guid)
        {
            return guid == typeof(EnvDTE.ProjectItem).GUID ? item : guid == typeof(IVSMDCodeDomProvider).GUID ? new CodeDomProviderService((Project)item.ContainingProject) : shell.GetService(guid);
        }

        int IOleServiceProvider.QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            object service = GetService(guidService);
            ppvObject = service == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(service);
            return service == null ? Microsoft.VisualStudio.VSConstants.E_NOINTERFACE : 0;
        }
    }
}
