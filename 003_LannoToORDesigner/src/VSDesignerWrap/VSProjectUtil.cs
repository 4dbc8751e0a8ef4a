/*
 * Gives the designer static access to Visual Studio project, hierarchy and shell helpers by two
 * routes. Some members forward to the object held in I, which is created as a
 * DefaultVSProjectUtil. The rest look up a public static member of the same name on SourceType by
 * reflection on each call and cast what it returns. SourceType is resolved once by name in
 * Assemblies.ORDesignerDsl, so every reflective member depends on that type keeping matching
 * member names and parameter lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using LannoTo.ORDesigner.Common;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace LannoTo.ORDesigner.VSDesignerWrap
{
    internal static class VSProjectUtil
    {
        private const string TypeName = "Microsoft.VisualStudio.ORDesigner.VSDesignerWrap.VSProjectUtil";
        /// <summary>
        /// Assembly.GetType with only a name returns null instead of throwing when no type matches,
        /// so a mismatch only shows up when a reflective member is first used.
        /// </summary>
        private static readonly Type SourceType = Assemblies.ORDesignerDsl.GetType(TypeName);
        /// <summary>
        /// Target of the forwarding members: CurrentProject, CurrentProjectItem,
        /// CurrentProjectItemOverride, ConvertProjectItemToHierarcy, GetProjectItemFilename and
        /// ShowDialog.
        /// </summary>
        private static IVSProjectUtil I = new DefaultVSProjectUtil();

        public static Project CurrentProject
        {
            get { return I.CurrentProject; }
        }

        public static VSProjectItem CurrentProjectItem
        {
            get { return I.CurrentProjectItem; }
        }

        public static VSProjectItem CurrentProjectItemOverride
        {
            // Write-only here: the value goes to I, and reading the current item goes through
            // CurrentProjectItem instead.
            set { I.CurrentProjectItemOverride = value; }
        }

        public static string ServerExplorerTitle
        {
            get
            {
                PropertyInfo ret = SourceType.GetProperty("ServerExplorerTitle",
                                                          BindingFlags.Public | BindingFlags.Static | BindingFlags.GetProperty);
                // The property is static, so GetValue receives null both as the instance and as
                // the index arguments.
                return (string)ret.GetValue(null, null);
            }
        }

        public static EnvDTE.ProjectItem AddChildFile(EnvDTE.ProjectItem pItem, string childFilePath)
        {
            // The GetMethod lookup is repeated on every call, and nothing is cached. Invoke passes
            // the arguments as an object array and wraps any exception the target throws in a
            // TargetInvocationException.
            MethodInfo method = SourceType.GetMethod("AddChildFile", BindingFlags.Public | BindingFlags.Static);
            object ret = method.Invoke(null, new object[] { pItem, childFilePath });
            return (EnvDTE.ProjectItem)ret;
        }

        public static EnvDTE.ProjectItem ConvertHierarcyToProjectItem(IVsHierarchy hierarchy, uint itemId)
        {
            MethodInfo method = SourceType.GetMethod("ConvertHierarcyToProjectItem", BindingFlags.Public | BindingFlags.Static);
            // itemId is boxed as a uint, so the target parameter must be a uint for Invoke to
            // accept it.
            object ret = method.Invoke(null, new object[] { hierarchy, itemId });
            return (EnvDTE.ProjectItem)ret;
        }

        public static bool ConvertProjectItemToHierarcy(EnvDTE.ProjectItem pItem, out IVsHierarchy hierarchy, out uint itemId)
        {
            // Forwarded rather than reflected, so the out parameters are filled directly and don't
            // have to be read back from an argument array.
            return I.ConvertProjectItemToHierarcy(pItem, out hierarchy, out itemId);
        }

        public static IEnumerable<EnvDTE.ProjectItem> FindAllProjectItems()
        {
            // InvokeMember lets the default binder choose among same-named overloads from the
            // arguments supplied. GetMethod with only a name throws AmbiguousMatchException when
            // more than one overload exists. Passing no arguments here selects the parameterless
            // target.
            object ret = SourceType.InvokeMember("FindAllProjectItems", BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod, null, null, null);
            return (IEnumerable<EnvDTE.ProjectItem>)ret;
        }

        public static IEnumerable<EnvDTE.ProjectItem> FindAllProjectItems(Project p)
        {
            // The runtime type of the single argument, a Project here and ProjectItems in the next
            // overload, decides which target overload the binder picks.
            object ret = SourceType.InvokeMember("FindAllProjectItems", BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod, null, null, new object[] { p });
            return (IEnumerable<EnvDTE.ProjectItem>)ret;
        }

        public static IEnumerable<EnvDTE.ProjectItem> FindAllProjectItems(EnvDTE.ProjectItems pItems)
        {
            object ret = SourceType.InvokeMember("FindAllProjectItems", BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod, null, null, new object[] { pItems });
            return (IEnumerable<EnvDTE.ProjectItem>)ret;
        }

        public static IEnumerable<Project> FindAllProjects()
        {
            MethodInfo method = SourceType.GetMethod("FindAllProjects", BindingFlags.Public | BindingFlags.Static);
            // An empty argument array matches only a parameterless target method.
            object ret = method.Invoke(null, new object[] { });
            return (IEnumerable<Project>)ret;
        }

        public static IVsHierarchy GetHierarchyFromProject(IServiceProvider sp, Project p)
        {
            MethodInfo method = SourceType.GetMethod("GetHierarchyFromProject", BindingFlags.Public | BindingFlags.Static);
            object ret = method.Invoke(null, new object[] { sp, p });
            return (IVsHierarchy)ret;
        }

        public static Project GetProjectFromHierarchy(IVsHierarchy hier)
        {
            MethodInfo method = SourceType.GetMethod("GetProjectFromHierarchy", BindingFlags.Public | BindingFlags.Static);
            object ret = method.Invoke(null, new object[] { hier });
            return (Project)ret;
        }

        public static EnvDTE.ProjectItem GetProjectItem(IVsProject project, string filename)
        {
            MethodInfo method = SourceType.GetMethod("GetProjectItem", BindingFlags.Public | BindingFlags.Static);
            object ret = method.Invoke(null, new object[] { project, filename });
            return (EnvDTE.ProjectItem)ret;
        }

        public static string GetProjectItemFilename(EnvDTE.ProjectItem pi)
        {
            return I.GetProjectItemFilename(pi);
        }

        public static Font GetShellFont(IServiceProvider sp)
        {
            MethodInfo method = SourceType.GetMethod("GetShellFont", BindingFlags.Public | BindingFlags.Static);
            object ret = method.Invoke(null, new object[] { sp });
            return (Font)ret;
        }

        public static bool IsWebProject(Project p)
        {
            MethodInfo method = SourceType.GetMethod("IsWebProject", BindingFlags.Public | BindingFlags.Static);
            object ret = method.Invoke(null, new object[] { p });
            // Unboxes the returned object, so the target has to return a bool.
            return (bool)ret;
        }

        public static DialogResult ShowDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string helpLink)
        {
            return I.ShowDialog(message, caption, buttons, icon, defaultButton, helpLink);
        }
    }
}
