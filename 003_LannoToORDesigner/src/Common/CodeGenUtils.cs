/*
 * Helpers for code generation inside Visual Studio. They report build errors to the Build output
 * pane as task items, add assembly references to the project that owns a project item inside a
 * batch edit, and read a CodeDomProvider's file extension to tell C# from VB. They also decide
 * whether a project item uses the designer's generator, copy validation messages into an error
 * list, and rerun a project item's custom tool. Project and item automation objects are unwrapped
 * by GetProjectObject and GetProjectItemObject, which accept only web-site or VSLangProj types, so
 * other project kinds end as failures or no-ops. Failures are logged through
 * DiagramUtils.LogError; AddBuildError and IsUsingDefaultCustomTool rethrow, while
 * AddReferenceDLLToProject turns them into a returned message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using System.CodeDom.Compiler;
using Microsoft.VisualStudio.TextTemplating;
using Microsoft.VisualStudio.Modeling.Shell;
using VSLangProj;
using System.CodeDom;
using EnvDTE;
using LannoTo.ORDesigner.UI;
using System.Diagnostics.CodeAnalysis;

namespace LannoTo.ORDesigner.Common
{
    using Microsoft.VisualStudio.Modeling;
    using System.Runtime.Versioning;
    using LannoTo.ORDesigner.CodeGenerator;
    using LannoTo.ORDesigner.Extensibility;

    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by reflection.")]
    internal class CodeGenUtils
    {
        /// <summary>
        /// Returned as the failure message by AddReferenceDLLToProject, which returns an empty
        /// string on success.
        /// </summary>
        private const string addDLLFailed = "Failed to add reference dll.";

        /// <summary>
        /// Writes one high-priority compile task item into the Build output pane, with subcategory
        /// "DECO", column -1 and the given line. It returns silently when Services.DTE is null or
        /// StringUtil.Empty reports the text or file name empty, and it logs then rethrows any
        /// exception.
        /// </summary>
        internal static void AddBuildError(string errorText, string errorDescription, string fileName, int line)
        {
            // Guard against null paremeters
            if (Services.DTE == null || StringUtil.Empty(errorText) || StringUtil.Empty(fileName))
                return;

            try
            {
                IVsOutputWindow outputWindow = Services.GetService<SVsOutputWindow>() as IVsOutputWindow;
                if (outputWindow != null)
                {
                    Guid guid = VSConstants.GUID_BuildOutputWindowPane;
                    IVsOutputWindowPane pane = null;
                    outputWindow.GetPane(ref guid, out pane);
                    if (pane != null)
                    {
                        pane.OutputTaskItemString(errorText, VSTASKPRIORITY.TP_HIGH, VSTASKCATEGORY.CAT_BUILDCOMPILE, "deco".ToUpper(), -1, fileName, (uint)line, errorDescription);
                    }
                }
            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Adds each named reference to the project containing the service provider's project item.
        /// It returns an empty string on success or for an empty collection, otherwise the failure
        /// message; a null collection throws at Count, and the outer handler catches that and also
        /// returns the failure message.
        /// </summary>
        internal static string AddReferenceDLLToProject(IServiceProvider serviceProvider, ICollection<string> referenceDLL)
        {
            try
            {
                if (referenceDLL.Count == 0)
                    return String.Empty;

                object objItem = serviceProvider.GetService(typeof(EnvDTE.ProjectItem));
                if (objItem == null)
                    return addDLLFailed;
                EnvDTE.ProjectItem projItem = (EnvDTE.ProjectItem)objItem;

                EnvDTE.Project project = projItem.ContainingProject;
                if (project == null)
                    return addDLLFailed;

                object objProject = GetProjectObject(project);
                if (objProject == null)
                    return addDLLFailed;

                // When the hierarchy supports IVsProjectBuildSystem, all additions run in one
                // batch edit, ended after the last reference or cancelled on the first exception
                // so the batch's earlier additions are discarded.
                IVsHierarchy hierarchy = (IVsHierarchy)serviceProvider.GetService(typeof(IVsHierarchy));
                IVsProjectBuildSystem build = hierarchy as IVsProjectBuildSystem;
                if (build != null)
                {
                    build.StartBatchEdit();
                }
                try
                {
                    foreach (string dll in referenceDLL)
                        AddReferenceToProjectObject(objProject, dll);
                    if (build != null)
                    {
                        build.EndBatchEdit();
                    }
                }
                catch (Exception ex)
                {
                    DiagramUtils.LogError(ex);

                    // Discard changes if an exception is thrown
                    if (build != null)
                    {
                        build.CancelBatchEdit();
                    }
                    return addDLLFailed;
                }

            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
                return addDLLFailed;
            }
            return String.Empty;
        }

        /// <summary>
        /// Web sites resolve the name through AddFromGAC, and VSLangProj projects take it through
        /// References.Add; a null or other object is left untouched.
        /// </summary>
        private static void AddReferenceToProjectObject(object projectObj, string referenceDll)
        {
            if (projectObj != null)
            {
                if (projectObj is VsWebSite.VSWebSite)
                {
                    VsWebSite.VSWebSite webSite = projectObj as VsWebSite.VSWebSite;
                    webSite.References.AddFromGAC(referenceDll);
                    return;
                }
                else if (projectObj is VSLangProj.VSProject)
                {
                    VSLangProj.VSProject library = projectObj as VSLangProj.VSProject;
                    library.References.Add(referenceDll);
                }
            }
        }

        /// <summary>
        /// Prefixes a dot to the provider's extension and drops one if the provider already
        /// supplied a dot: "cs" gives ".cs", while ".vb" first becomes "..vb" and then ".vb". A
        /// null provider gives an empty string.
        /// </summary>
        static string GetLanguageExtension(CodeDomProvider codeProvider)
        {
            if (null == codeProvider)
            {
                return String.Empty;
            }
            else
            {
                string fileExtension = "." + codeProvider.FileExtension;

                if (fileExtension.StartsWith("..", StringComparison.OrdinalIgnoreCase)) // MutliLanguages
                {
                    fileExtension = fileExtension.Substring(1);
                }

                return fileExtension;
            }
        }

        /// <summary>
        /// Returns the item's automation object only when it is a VSWebProjectItem in a web project
        /// or a VSLangProj.VSProjectItem; anything else yields null.
        /// </summary>
        private static object GetProjectItemObject(EnvDTE.ProjectItem projectItem)
        {
            object inner = projectItem.Object;

            if (MyProjectUtil.IsWebProject(projectItem.ContainingProject) && inner is VsWebSite.VSWebProjectItem)
                return inner;
            if (inner != null && inner is VSLangProj.VSProjectItem)
                return inner;

            return null;
        }

        /// <summary>
        /// Same unwrapping for projects: a VSWebSite in a web project or a VSLangProj.VSProject,
        /// otherwise null, which callers treat as failure.
        /// </summary>
        private static object GetProjectObject(EnvDTE.Project containingProject)
        {
            object obj = containingProject.Object;

            if (MyProjectUtil.IsWebProject(containingProject) && obj is VsWebSite.VSWebSite)
                return obj;
            if (obj != null && obj is VSLangProj.VSProject)
                return obj;

            return null;
        }

        /// <summary>
        /// Stops at the first message of Error severity; Warning, Information and Debug do not
        /// halt, and an empty sequence gives false.
        /// </summary>
        internal static bool HasHaltingErrors(IEnumerable<Message> errors)
        {
            foreach (Message message in errors)
            {
                if (message.Severity == Severity.Error)
                    return true;
            }
            return false;
        }

        internal static bool IsCSharpCodeProvider(CodeDomProvider provider)
        {
            return StringUtil.EqualValue(GetLanguageExtension(provider), ".cs");
        }

        /// <summary>
        /// An item named with a ".deco" ending and no CustomTool value counts as using the default
        /// tool; otherwise the value is compared with SingleFileGenerator.GENERATOR_NAME. A missing
        /// CustomTool property surfaces as ArgumentException and gives false, other exceptions are
        /// logged and rethrown, and a null item gives false.
        /// </summary>
        internal static bool IsUsingDefaultCustomTool(EnvDTE.ProjectItem projectItem)
        {
            if (projectItem != null)
            {
                try
                {
                    string tool = projectItem.Properties.Item("CustomTool").Value as string;
                    if (string.IsNullOrEmpty(tool) && projectItem.Name.EndsWith(".deco"))
                        return true;
                    return StringUtil.EqualValue(tool, SingleFileGenerator.GENERATOR_NAME, true);
                }
                catch (Exception ex)
                {
                    if (!(ex is ArgumentException)) // ArgumentException: CustomTool does not exist
                    {
                        DiagramUtils.LogError(ex);
                        throw;
                    }
                }
            }
            return false;
        }

        internal static bool IsVBCodeProvider(CodeDomProvider provider)
        {
            return StringUtil.EqualValue(GetLanguageExtension(provider), ".vb");
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        internal static void PopulateErrorListFromMessages(IEnumerable<Message> errors, VSProjectItem owner, ModelingErrorListProvider errorList)
        {
            foreach (Message message in errors)
            {
                var errorItem = MessageConverter.MessageToValidationError(message);
                if (errorItem != null)
                    ErrorListHelper.AddItem(errorItem, owner, errorList);
            }
        }

        /// <summary>
        /// Runs the custom tool through the unwrapped item object; it returns true after a
        /// VSLangProj item has run, and false for a null item or an object GetProjectItemObject
        /// rejects.
        /// </summary>
        private static bool RunCustomTool(EnvDTE.ProjectItem projectItem)
        {
            if (projectItem != null)
            {
                object inner = GetProjectItemObject(projectItem);
                if (inner == null)
                    return false;

                if (inner is VSLangProj.VSProjectItem)
                {
                    (inner as VSLangProj.VSProjectItem).RunCustomTool();
                    return true;
                }
                else if (inner is VsWebSite90.VSWebProjectItem2)
                {
                    (inner as VsWebSite90.VSWebProjectItem2).RunCustomTool();
                }
            }
            return false;
        }

        /// <summary>
        /// An empty wrapper, or one without a DTE project item, gives false without running
        /// anything.
        /// </summary>
        internal static bool RunCustomTool(VSProjectItem projectItem)
        {
            if (projectItem.IsEmpty)
                return false;
            EnvDTE.ProjectItem dItem = projectItem.ProjectItem;
            if (dItem == null)
                return false;
            return RunCustomTool(dItem);
        }
    }
}
