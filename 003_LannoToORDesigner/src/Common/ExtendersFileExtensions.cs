/*
 * Configures GenericExtenders to read the FileExtensions extender node. Each entry's service id
 * comes from its SerializerServiceId value, and DefaultCodeGenerator is the one extra property
 * kept.
 */
using LannoTo.ORDesigner.Common;
using LannoTo.VSDesigner;

namespace LannoTo.ORDesigner.Common
{
    internal class ExtendersFileExtensions : GenericExtenders
    {
        const string BootstrapService = "SerializerServiceId";
        public const string DefaultCGProperty = "DefaultCodeGenerator";

        const string ExtendersNode = "FileExtensions";

        private static readonly string[] Properties = { DefaultCGProperty };

        public ExtendersFileExtensions()
            : base(ExtenderRoot, BootstrapService, Properties)
        {
        }

        public static string ExtenderRoot
        {
            get
            {
                // Built by RegistryUtils from the node name on every read.
                return RegistryUtils.MakeExtenderRoot(ExtendersNode);
            }
        }
    }
}
