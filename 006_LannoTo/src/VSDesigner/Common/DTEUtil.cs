using System;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace LannoTo.VSDesigner.Common
{
    /// <summary>
    /// Moves between the automation model's projects and the shell's hierarchies.
    /// </summary>
    internal static class DTEUtil
    {
        /// <summary>
        /// The automation project behind a hierarchy, or null when it has none.
        /// </summary>
        internal static EnvDTE.Project GetProject(IVsHierarchy hierarchy)
        {
            object extObject;
            if (hierarchy == null || hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ExtObject, out extObject) != 0)
            {
                return null;
            }
            return extObject as EnvDTE.Project;
        }

        /// <summary>
        /// The folder that holds the project file.
        /// </summary>
        internal static string GetProjectPath(EnvDTE.Project project)
        {
            return Path.GetDirectoryName(project.FullName);
        }

        /// <summary>
        /// The shell's project for an automation project, found in the solution by its unique name.
        /// </summary>
        internal static IVsProject GetIVsProject(IServiceProvider serviceProvider, EnvDTE.Project project)
        {
            IVsSolution solution = (IVsSolution)serviceProvider.GetService(typeof(SVsSolution));
            IVsHierarchy hierarchy;
            if (solution == null || solution.GetProjectOfUniqueName(project.UniqueName, out hierarchy) != 0)
            {
                return null;
            }
            return hierarchy as IVsProject;
        }
    }
}
