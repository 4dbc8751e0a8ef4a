/*
 * Looks up a type by its full name in the VSDesigner assembly and keeps it in a static field.
 */
using System;
using System.Security;

namespace LannoTo.VSDesigner.Data
{
    internal static class HostNativeMethods
    {
        private const string TypeName = "Microsoft.VisualStudio.Data.HostNativeMethods";

        private static Type SourceType = Assemblies.VSDesigner.GetType(TypeName);
    }
}
