/*
 * Forwards ReplaceRootNamespace to a non-public static method of that name on a type loaded from
 * the VSDesigner assembly, passing the three arguments unchanged and unboxing the result as a
 * bool.
 */
using System;
using System.Reflection;
using System.CodeDom;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.Data.Local;

namespace LannoTo.VSDesigner.VSDesignerPackage
{
    internal class AppSettingsHelper
    {
        private const string TypeName = "Microsoft.VSDesigner.VSDesignerPackage.AppSettingsHelper";
        private static readonly Type SourceType = Assemblies.VSDesigner.GetType(TypeName);

        internal static bool ReplaceRootNamespace(CodePropertyReferenceExpression codePropertyReferenceExpression, string p, string newName)
        {
            BindingFlags bindingAttr = BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Static ;
            // Exceptions thrown by the target method arrive wrapped in TargetInvocationException.
            return (bool)SourceType.InvokeMember("ReplaceRootNamespace", bindingAttr, null, null, new object[] { codePropertyReferenceExpression, p, newName });
        }
    }
}
