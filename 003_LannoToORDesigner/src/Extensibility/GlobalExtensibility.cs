/*
 * Holds two process-wide extender registries, one of code generators keyed by GUID and one of
 * model file extensions, and resolves a file extension to its serializer or default code generator
 * through them. LoadExtensibility must run before either lookup, since it creates both registries
 * and fills them through SetupDefaults. SetupDefaults adds one generator and four extensions that
 * all name that generator as their default. It also writes the COM class and single-file generator
 * entries for SingleFileGenerator under the local-machine Visual Studio registry key. Both lookups
 * log any exception and return null instead of throwing.
 */
using System;
using LannoTo.ORDesigner.Common;
using Node = LannoTo.ORDesigner.Common.GenericExtenders.Node;

namespace LannoTo.ORDesigner.Extensibility
{
    static class GlobalExtensibility
    {
        /// <summary>
        /// Shared by both lookups below. Both fields stay null until LoadExtensibility runs, and a
        /// lookup made before that fails on the null access inside its try block, is logged, and
        /// returns null.
        /// </summary>
        public static ExtendersCodeGen CodeGen;
        public static ExtendersFileExtensions FileExts;

        /// <summary>
        /// Resolves extension, then its node, then the DefaultCodeGenerator property, then a GUID,
        /// then a generator node, then that node's service object. For the nodes made by
        /// SetupDefaults, the property holds the ACGen node's IdName, so the lookup ends at ACGen.
        /// Every missing link, and every service that does not implement IORDesignerCodeGenerator,
        /// yields null.
        /// </summary>
        internal static IORDesignerCodeGenerator GetDefaultCodeGenerator(String extension)
        {
            IORDesignerCodeGenerator generator = null;

            try
            {
                Node node = GlobalExtensibility.FileExts[extension];
                if (node == null) return null;

                string generatorId = null;
                if (node.Properties.ContainsKey("DefaultCodeGenerator"))
                {
                    generatorId = node.Properties["DefaultCodeGenerator"];
                }
                // When the property is absent, generatorId stays null, and only an empty GUID result
                // ends the lookup here.
                Guid guid = RegistryUtils.GetGuid(generatorId);
                if (RegistryUtils.IsEmptyGuid(guid)) return null;

                // The code generator registry is indexed by the parsed GUID, not by the string
                // stored in the property.
                Node generatorNode = GlobalExtensibility.CodeGen[guid];
                if (generatorNode == null) return null;

                LannoTo.ORDesigner.CodeGenerator.ServiceProvider oLEServiceProvider = Services.OLEServiceProvider;

                // The as-cast on the next line turns a service of any other type into null instead
                // of an exception.
                object service = generatorNode.GetService(oLEServiceProvider);
                generator = service as IORDesignerCodeGenerator;

            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
            }

            return generator;
        }

        /// <summary>
        /// Unlike GetDefaultCodeGenerator, the serializer is the service of the extension node
        /// itself, and no generator lookup is involved.
        /// </summary>
        internal static IORDesignerSerializer GetSerializer(String extension)
        {
            IORDesignerSerializer serializer = null;

            try
            {
                Node node = GlobalExtensibility.FileExts[extension];
                if (node == null) return null;

                serializer = node.GetService(Services.OLEServiceProvider) as IORDesignerSerializer;
            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
            }

            return serializer;
        }

        /// <summary>
        /// The check passes when either registry is null. In that case both are replaced and the
        /// defaults, including the registry writes, are applied again. Once both exist, further
        /// calls do nothing.
        /// </summary>
        public static void LoadExtensibility()
        {
            // only load once
            if (GlobalExtensibility.CodeGen == null || GlobalExtensibility.FileExts == null)
            {
                GlobalExtensibility.CodeGen = new ExtendersCodeGen();
                GlobalExtensibility.FileExts = new ExtendersFileExtensions();
                SetupDefaults();
            }
        }

        /// <summary>
        /// Replaces the Nodes lists of both registries, so CodeGen and FileExts must already exist;
        /// LoadExtensibility creates them just before calling this.
        /// </summary>
        internal static void SetupDefaults()
        {
            Node ACGen = new Node() { IdName = "{ACF160CF-FF07-470D-B76B-2C4AE5E1985C}" };
            // The Id is parsed from the same string that the extension nodes below store as
            // DefaultCodeGenerator, which is how GetDefaultCodeGenerator reaches this node.
            ACGen.Id = RegistryUtils.GetGuid(ACGen.IdName);
            ACGen.ServiceId = new Guid("CADE3E9C-4EAB-48A1-A6D4-03FDAEAA0E14");
            ACGen.Properties = new System.Collections.Generic.Dictionary<string, string>() { { "Name", "ACGen" }, { "Description", "The original O/R Designer code generator" } };
            CodeGen.Nodes = new System.Collections.Generic.List<Node>() { ACGen };

            Node dbmlFile = new Node() { IdName = "dbml", ServiceId = new Guid("24CA1C06-4E2E-4901-9094-64C2CD565769"), Properties = new System.Collections.Generic.Dictionary<string, string>() { { "DefaultCodeGenerator", "{ACF160CF-FF07-470D-B76B-2C4AE5E1985C}" } } };
            Node l2sFile = new Node() { IdName = "l2s", ServiceId = new Guid("24CA1C06-4E2E-4901-9094-64C2CD565769"), Properties = new System.Collections.Generic.Dictionary<string, string>() { { "DefaultCodeGenerator", "{ACF160CF-FF07-470D-B76B-2C4AE5E1985C}" } } };
            Node decoFile = new Node() { IdName = "deco", ServiceId = new Guid("24CA1C06-4E2E-4901-9094-64C2CD565769"), Properties = new System.Collections.Generic.Dictionary<string, string>() { { "DefaultCodeGenerator", "{ACF160CF-FF07-470D-B76B-2C4AE5E1985C}" } } };
            Node nhibFile = new Node() { IdName = "nhib", ServiceId = new Guid("24CA1C06-4E2E-4901-9094-64C2CD565769"), Properties = new System.Collections.Generic.Dictionary<string, string>() { { "DefaultCodeGenerator", "{ACF160CF-FF07-470D-B76B-2C4AE5E1985C}" } } };
            // All four extension nodes share one ServiceId and one default generator, so
            // GetSerializer and GetDefaultCodeGenerator resolve the same way for each of them.
            FileExts.Nodes = new System.Collections.Generic.List<Node>() { dbmlFile, l2sFile, decoFile, nhibFile };

            // Register the single-file generator.
            Microsoft.Win32.RegistryKey hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                @"Software\Microsoft\VisualStudio\10.0",
                true
                );

            // When this key does not exist, nothing is written to the registry; the extender lists
            // above are set either way.
            if (hkey != null)
            {
                Microsoft.Win32.RegistryKey clsid = hkey.OpenSubKey(@"CLSID\{EBC99FD2-F3F2-4144-A72E-4492D668996A}", true);

                // Each key is opened for writing first and created only if missing. If creation
                // returns null, the method returns early and the later keys stay unwritten.
                if (clsid == null)
                {
                    clsid = hkey.CreateSubKey(@"CLSID\{EBC99FD2-F3F2-4144-A72E-4492D668996A}");
                    if (clsid == null)
                    {
                        return;
                    }
                }

                // The CLSID key records the assembly identity string and the full type name of
                // SingleFileGenerator, plus the path of mscoree.dll as loaded in this process.
                string assembly = typeof(CodeGenerator.SingleFileGenerator).Assembly.ToString();
                clsid.SetValue("Assembly", assembly);
                clsid.SetValue("Class", typeof(CodeGenerator.SingleFileGenerator).FullName);
                clsid.SetValue("InprocServer32", GetMscoreePath());
                clsid.SetValue("ThreadingModel", "Both");

                // The generator is registered under two Generators subkeys with identical values,
                // so it is found by GENERATOR_NAME under either GUID.
                string keyName = @"Generators\{164B10B9-B200-11D0-8C61-00A0C91E29D5}\" + CodeGenerator.SingleFileGenerator.GENERATOR_NAME;

                Microsoft.Win32.RegistryKey generator = hkey.OpenSubKey(keyName, true);
                if (generator == null)
                {
                    generator = hkey.CreateSubKey(keyName);
                    if (generator == null)
                    {
                        return;
                    }
                }

                generator.SetValue("CLSID", "{EBC99FD2-F3F2-4144-A72E-4492D668996A}");
                generator.SetValue("GeneratesDesignTimeSource", 1);

                keyName = @"Generators\{FAE04EC1-301F-11D3-BF4B-00C04F79EFBC}\" + CodeGenerator.SingleFileGenerator.GENERATOR_NAME;
                generator = hkey.OpenSubKey(keyName, true);
                if (generator == null)
                {
                    generator = hkey.CreateSubKey(keyName);
                    if (generator == null)
                    {
                        return;
                    }
                }

                generator.SetValue("CLSID", "{EBC99FD2-F3F2-4144-A72E-4492D668996A}");
                generator.SetValue("GeneratesDesignTimeSource", 1);
            }
        }

        /// <summary>
        /// Scans the modules loaded in the current process for mscoree.dll by name, ignoring case,
        /// and returns its full path. When the module is not loaded or the enumeration throws, the
        /// result is an empty string.
        /// </summary>
        private static string GetMscoreePath()
        {
            try
            {
                foreach (System.Diagnostics.ProcessModule module in System.Diagnostics.Process.GetCurrentProcess().Modules)
                {
                    if (String.Compare(module.ModuleName, "mscoree.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return module.FileName;
                    }
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Code-generator registry. It hands GenericExtenders its root key, the name of the property
    /// holding each node's service id, and the property names Name and Description.
    /// </summary>
    class ExtendersCodeGen : GenericExtenders
    {
        public ExtendersCodeGen()
            : base(ExtenderRoot, BootstrapService, Properties)
        {
        }
        /// <summary>
        /// Declared after the constructor, but as a static field it is already initialized when the
        /// constructor passes it to the base class.
        /// </summary>
        private static readonly string[] Properties = new String[] { "Name", "Description" };

        private const string BootstrapService = "ServiceId";
        public const string DescriptionProperty = "Description";

        private const string ExtendersNode = "CodeGenerators";
        public const string NameProperty = "Name";

        /// <summary>
        /// Computed on every read from the CodeGenerators node name rather than stored.
        /// </summary>
        public static string ExtenderRoot
        {
            get
            {
                return RegistryUtils.MakeExtenderRoot(ExtendersNode);
            }
        }
    }
}
