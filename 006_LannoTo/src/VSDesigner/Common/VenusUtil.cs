/*
 * Wraps a non-public type in the VSDesigner assembly through reflection, so that its web-project
 * helpers can be called without a compile-time reference. Every static method looks up the
 * same-named non-public static method on SourceType, passes its own arguments in an object array,
 * and casts the returned object to the expected type. SourceType is resolved once and shared by
 * all of these methods, while instances are built through the ReflectObject base constructor from
 * the same assembly and type name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using EnvDTE;
using System.Reflection;

namespace LannoTo.VSDesigner.Common {
    /// <summary>
    /// An object representing the VenusUtil wrapper class.  This
    /// contains utility funtions for working with web projects.
    /// </summary>
    /// <remarks>
    /// This class derives from ReflectObject which can be used to invoke
    /// class members on this object.
    /// </remarks>
    internal class VenusUtil : ReflectObject {

        private const String TypeName = "Microsoft.VSDesigner.Common.VenusUtil";
        /// <summary>
        /// Resolved once during type initialization; Assembly.GetType returns null when the name is
        /// not found, and every static call below would then fail.
        /// </summary>
        static Type SourceType = Assemblies.VSDesigner.GetType(TypeName);

        internal static readonly string CODEFOLDERNAME;
        internal static readonly string DATAFOLDERNAME;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public VenusUtil() : base(Assemblies.VSDesigner, TypeName) {
        }

        internal static EnvDTE.ProjectItem GetCodeFolderProjectItem(EnvDTE.Project project) {
            // The target argument of InvokeMember is null because the methods are static, and
            // InvokeMethod makes reflection call the method rather than read a member.
            BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            object result = SourceType.InvokeMember("GetCodeFolderProjectItem", bindingFlags, null, null, new object[] {project});
            // A reference cast, so a null result comes back as null.
            return (EnvDTE.ProjectItem)result;
        }

        internal static EnvDTE.ProjectItem GetDataFolderProjectItem(EnvDTE.Project project) {
            BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            object result = SourceType.InvokeMember("GetDataFolderProjectItem", bindingFlags, null, null, new object[] {project});
            return (EnvDTE.ProjectItem)result;
        }

        internal static string GetLocalItemPath(EnvDTE.Project project, String filePath) {
            BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            object result = SourceType.InvokeMember("GetLocalItemPath", bindingFlags, null, null, new object[] {project, filePath});
            return (string)result;
        }

        internal static Boolean IsWebAppProject(EnvDTE.Project project) {
            BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            object result = SourceType.InvokeMember("IsWebAppProject", bindingFlags, null, null, new object[] {project});
            // Unboxing requires a non-null boolean result; a null result would throw here.
            return (bool)result;
        }

        internal static Boolean IsWebProject(EnvDTE.Project project) {
            BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            object result = SourceType.InvokeMember("IsWebProject", bindingFlags, null, null, new object[] { project});
            return (bool)result;
        }

        internal static Boolean IsWebSiteProject(EnvDTE.Project project) {
            BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            object result = SourceType.InvokeMember("IsWebSiteProject", bindingFlags, null, null, new object[] { project });
            return (bool)result;
        }

        internal static void WaitForGenerationComplete(EnvDTE.ProjectItem projectItem) {
            BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            // The call is synchronous, and any return value is discarded.
            SourceType.InvokeMember("WaitForGenerationComplete", bindingFlags, null, null, new object[] {projectItem});
        }
    }
}
