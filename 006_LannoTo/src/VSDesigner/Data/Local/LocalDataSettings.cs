/*
 * Wraps an object from the VSDesigner assembly, held by the ReflectObject base, and asks it
 * through InvokeNonePublicMethod whether local data is enabled for a DTE project or for an
 * IVsProject.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;

namespace LannoTo.VSDesigner.Data.Local
{
    internal class LocalDataSettings : ReflectObject
    {
        private const string TypeName = "Microsoft.VSDesigner.Data.Local.LocalDataSettings";
        private static Type SourceType = Assemblies.VSDesigner.GetType(TypeName);

        public LocalDataSettings(object sourceObject)
            : base(sourceObject)
        {
        }

        internal bool IsLocalDataEnabled(Project project)
        {
            // The result is unboxed to bool, so a null or non-boolean return value throws.
            return (bool)InvokeNonePublicMethod("IsLocalDataEnabled", new object[]{project});
        }

        internal bool IsLocalDataEnabled(IVsProject vsProject)
        {
            return (bool) InvokeNonePublicMethod("IsLocalDataEnabled", new object[] {vsProject});
        }        
    }

}
