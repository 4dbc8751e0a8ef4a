// Stand-in for Visual Studio's O/R designer assembly (Microsoft.VisualStudio.ORDesigner.Dsl), whose
// project helpers the designer calls by reflection: file extensions, the projects and project
// items of the solution, hierarchy/automation conversions, the shell font and message boxes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.ORDesigner.Common
{
    public static class MyProjectUtil
    {
        /// <summary>The extension without its dot: "Shop.l2s" gives "l2s".</summary>
        public static string GetExtension(string name)
        {
            return name == null ? null : Path.GetExtension(name).TrimStart('.');
        }
    }
}

namespace Microsoft.VisualStudio.ORDesigner.VSDesignerWrap
{
    public class DefaultVSProjectUtil
    {
        private const string WebSiteProjectKind = "{E24C65DC-7377-472b-9ABA-BC803B73C61A}";

        public string ServerExplorerTitle
        {
            get { return "Server Explorer"; }
        }

        public ProjectItem AddChildFile(ProjectItem projItem, string childFilePath)
        {
            return projItem.ProjectItems.AddFromFile(childFilePath);
        }

        /// <summary>Every project of the solution, those in solution folders included.</summary>
        public IEnumerable<Project> FindAllProjects()
        {
            DTE dte = Shell.Package.GetGlobalService(typeof(DTE)) as DTE;
            return dte == null ? Enumerable.Empty<Project>() : Expand(dte.Solution.Projects.Cast<Project>());
        }

        private static IEnumerable<Project> Expand(IEnumerable<Project> projects)
        {
            foreach (Project project in projects)
            {
                yield return project;
                if (project.ProjectItems != null)
                {
                    foreach (Project nested in Expand(project.ProjectItems.Cast<ProjectItem>().Select(i => i.SubProject).Where(p => p != null)))
                    {
                        yield return nested;
                    }
                }
            }
        }

        public IEnumerable<ProjectItem> FindAllProjectItems()
        {
            return FindAllProjects().SelectMany(FindAllProjectItems);
        }

        public IEnumerable<ProjectItem> FindAllProjectItems(Project p)
        {
            return FindAllProjectItems(p.ProjectItems);
        }

        /// <summary>The items and, under each, its nested items.</summary>
        public IEnumerable<ProjectItem> FindAllProjectItems(ProjectItems pItems)
        {
            if (pItems == null)
            {
                yield break;
            }
            foreach (ProjectItem item in pItems)
            {
                yield return item;
                foreach (ProjectItem child in FindAllProjectItems(item.ProjectItems))
                {
                    yield return child;
                }
            }
        }

        public Project GetProjectFromHierarchy(IVsHierarchy hier)
        {
            object project;
            return hier != null && ErrorHandler.Succeeded(hier.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ExtObject, out project)) ? project as Project : null;
        }

        /// <summary>The project's item for this file, or null when the file is not in the project.</summary>
        public ProjectItem GetProjectItem(IVsProject project, string filename)
        {
            int found;
            uint itemId;
            return project != null && ErrorHandler.Succeeded(project.IsDocumentInProject(filename, out found, new VSDOCUMENTPRIORITY[1], out itemId)) && found != 0
                ? VSProjectUtil.ConvertHierarcyToProjectItem(project as IVsHierarchy, itemId) : null;
        }

        public Font GetShellFont(IServiceProvider sp)
        {
            System.Windows.Forms.Design.IUIService uiService = sp == null ? null : sp.GetService(typeof(System.Windows.Forms.Design.IUIService)) as System.Windows.Forms.Design.IUIService;
            return (uiService == null ? null : uiService.Styles["DialogFont"] as Font) ?? Control.DefaultFont;
        }

        public bool IsWebProject(Project p)
        {
            return p != null && string.Equals(p.Kind, WebSiteProjectKind, StringComparison.OrdinalIgnoreCase);
        }

        public DialogResult ShowDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string helpLink)
        {
            return MessageBox.Show(message, caption, buttons, icon, defaultButton);
        }
    }

    /// <summary>The project helpers as statics, over one DefaultVSProjectUtil.</summary>
    public static class VSProjectUtil
    {
        private static readonly DefaultVSProjectUtil util = new DefaultVSProjectUtil();

        public static string ServerExplorerTitle
        {
            get { return util.ServerExplorerTitle; }
        }

        public static ProjectItem AddChildFile(ProjectItem pItem, string childFilePath) => util.AddChildFile(pItem, childFilePath);
        public static IEnumerable<ProjectItem> FindAllProjectItems() => util.FindAllProjectItems();
        public static IEnumerable<ProjectItem> FindAllProjectItems(Project p) => util.FindAllProjectItems(p);
        public static IEnumerable<ProjectItem> FindAllProjectItems(ProjectItems pItems) => util.FindAllProjectItems(pItems);
        public static IEnumerable<Project> FindAllProjects() => util.FindAllProjects();
        public static Project GetProjectFromHierarchy(IVsHierarchy hier) => util.GetProjectFromHierarchy(hier);
        public static ProjectItem GetProjectItem(IVsProject project, string filename) => util.GetProjectItem(project, filename);
        public static Font GetShellFont(IServiceProvider sp) => util.GetShellFont(sp);
        public static bool IsWebProject(Project p) => util.IsWebProject(p);

        public static ProjectItem ConvertHierarcyToProjectItem(IVsHierarchy hierarchy, uint itemId)
        {
            object item;
            return hierarchy != null && ErrorHandler.Succeeded(hierarchy.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_ExtObject, out item)) ? item as ProjectItem : null;
        }

        public static IVsHierarchy GetHierarchyFromProject(IServiceProvider sp, Project p)
        {
            IVsSolution solution = sp == null ? null : sp.GetService(typeof(SVsSolution)) as IVsSolution;
            IVsHierarchy hierarchy;
            return solution != null && p != null && ErrorHandler.Succeeded(solution.GetProjectOfUniqueName(p.UniqueName, out hierarchy)) ? hierarchy : null;
        }
    }
}
