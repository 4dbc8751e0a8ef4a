// Stand-in for the data designer's refactoring helper (Microsoft.VSDesigner.Common.RenamingHelper):
// reads the RQNames a rename reports, such as "Ns(NsName(MyApp))" for a namespace and
// "Prop(Agg(NsName(MyApp),NsName(Properties),AggName(Settings,TypeVarCnt(0))),PropName(Conn))"
// for a settings property.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VSDesigner.Common
{
    public static class RenamingHelper
    {
        private static readonly Regex NamespacePart = new Regex(@"NsName\(([^(),]+)\)");
        private static readonly Regex TypePart = new Regex(@"AggName\(([^(),]+)");
        private static readonly Regex PropertyPart = new Regex(@"PropName\(([^(),]+)\)");

        /// <summary>True when the one name renamed is the project's root namespace.</summary>
        public static bool IsRootNamespaceRename(IVsHierarchy hierarchy, uint cRQNames, string[] rglpszRQName, string newName)
        {
            string oldNamespace;
            object rootNamespace;
            return cRQNames == 1 && IsRootNamespaceExpression(rglpszRQName[0], out oldNamespace) && hierarchy != null
                && ErrorHandler.Succeeded(hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_DefaultNamespace, out rootNamespace))
                && string.Equals(oldNamespace, rootNamespace as string, StringComparison.Ordinal);
        }

        /// <summary>The full name of the type that owns the property named: "MyApp.Properties.Settings".</summary>
        public static string ParseRQName(string rqName)
        {
            Match type = TypePart.Match(rqName);
            string ns = string.Join(".", NamespacePart.Matches(rqName).Cast<Match>().Select(m => m.Groups[1].Value));
            return type.Success ? (ns.Length > 0 ? ns + "." : string.Empty) + type.Groups[1].Value : ns;
        }

        private static bool IsRootNamespaceExpression(string rqName, out string oldNamespace)
        {
            oldNamespace = null;
            if (rqName == null || !rqName.StartsWith("Ns(", StringComparison.Ordinal))
            {
                return false;
            }
            oldNamespace = ParseRQName(rqName);
            return oldNamespace.Length > 0;
        }

        /// <summary>True for a property of a Settings class; gives the class and the property.</summary>
        private static bool GetSettingsPropertyNames(string rqName, out string settingsObject, out string settingsProperty)
        {
            settingsObject = settingsProperty = null;
            Match type = rqName == null ? Match.Empty : TypePart.Match(rqName);
            Match property = rqName == null ? Match.Empty : PropertyPart.Match(rqName);
            if (rqName == null || !rqName.StartsWith("Prop(", StringComparison.Ordinal) || !type.Success || type.Groups[1].Value != "Settings" || !property.Success)
            {
                return false;
            }
            settingsObject = ParseRQName(rqName);
            settingsProperty = property.Groups[1].Value;
            return true;
        }
    }
}
