/*
 * Wraps Visual Studio automation (EnvDTE) and shell interop calls for project items: adding a file
 * under an item, finding items by name, folder path or full path, resolving the current project or
 * selection, checking project files out of source control, and reading item properties and project
 * type GUIDs. Checkout runs from CheckOutProjectAndFiles through
 * CheckOutProjectItemsAndItsContainingProject, which gathers paths with GetCheckoutList, to
 * CheckOutFiles, which calls QueryEditFiles and throws CheckoutException on refusal. Folder
 * lookups go from FindProjectItem to FindProjectItemsForFolder to FindProjectItemForSingleFolder,
 * one path segment at a time. All members are static, and the only shared state is the
 * CurrentProject override that GetCurrentProject consults first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;   // CheckoutException
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Design.Serialization;  // DocData
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.VSDesignerPackage;
using LannoTo.VSDesigner;
using IServiceProvider = System.IServiceProvider;
using ManifestResources = LannoTo.VSDesigner.SR;

namespace LannoTo.ORDesigner.Common
{
    /// <summary>
    /// Utility class to work with a project item in automation.
    /// </summary>
    internal class ProjectItemUtil
    {
        // project guids for sql
        private static readonly Guid sqlClrProjectGuid = new Guid("{C252FEB5-A946-4202-B1D4-9916A0590387}");

        // query edit result flags
        private const uint queryEditCanceledFlag = 32u;
        /// <summary>
        /// Both flag constants are tested as bit masks against the out flags of QueryEditFiles; the
        /// reloaded bit sets CheckOutFiles' reloaded result only after an edit is allowed.
        /// </summary>
        private const uint queryEditReloadedFlag = 512u;

        // loaded projects in the solution, including visible virtual projects
        private const uint enumProjectsFlags = 9u;

        #region Public methods
        /// <summary>
        /// A null item yields null; otherwise the file is added to the item's own child collection,
        /// so it appears nested beneath that item.
        /// </summary>
        internal static ProjectItem AddChildFile(EnvDTE.ProjectItem projItem, String childFilePath)
        {
            if (projItem == null)
            {
                return null;
            }
            return AddChildFile(projItem.ProjectItems, childFilePath);
        }

        /// <summary>
        /// Non-throwing overload: a failure to add the file gives a null result instead of an
        /// exception.
        /// </summary>
        internal static ProjectItem AddChildFile(EnvDTE.ProjectItems projItems, String childFilePath)
        {
            return AddChildFile(projItems, childFilePath, false);
        }

        /// <summary>
        /// Makes sure the file exists on disk, looks it up in projItems by file name, and adds it
        /// with AddFromFileCopy only when the lookup finds nothing; returns the found or added
        /// item, or null when adding fails and throwOnError is false.
        /// </summary>
        internal static ProjectItem AddChildFile(EnvDTE.ProjectItems projItems, String childFilePath, Boolean throwOnError)
        {
            if (projItems == null)
            {
                return null;
            }

            ProjectItem childProjectItem = null;

            // Try to get file from project
            try
            {
                // Create file if not already exists
                //
                if (!File.Exists(childFilePath))
                {
                    // CreateEmptyFile swallows its own errors, so a file that cannot be created
                    // surfaces later as an AddFromFileCopy failure.
                    CreateEmptyFile(childFilePath);
                }

                // Only the bare name is matched, within this one collection: for
                // "C:\proj\Data\Model.cs" the lookup is Item("Model.cs"). An absent item makes
                // Item throw, and the empty catch turns that into a null result so that the add
                // step below runs.
                childProjectItem = projItems.Item(System.IO.Path.GetFileName(childFilePath));
            }
            catch // Shouldn't throw exception here
            {
            }

            // Add child file if not already exists
            if (childProjectItem == null)
            {
                try
                {
                    // Copies the file into the project and returns the new item.
                    childProjectItem = projItems.AddFromFileCopy(childFilePath);
                }
                catch
                {
                    if (throwOnError)
                    {
                        // A bare throw rethrows the original exception with its stack trace.
                        throw;
                    }
                }
            }

            return childProjectItem;
        }

        /// <summary>
        /// Determine if a project item support code generation
        /// </summary>
        /// <param name="projItem">
        /// Project item to get property value from.
        /// </param>
        /// <remarks>
        /// Website project may not be able to convert to chinese windows, so don't specify custom tool.
        /// </remarks>
        internal static Boolean CanGenerateCode(EnvDTE.ProjectItem projItem)
        {
            // The checks run left to right and stop at the first false one. Website projects are
            // always excluded; for other items the result is true when a CustomTool property can
            // be read at all, whatever its value.
            return
                projItem != null &&
                projItem.ContainingProject != null && !VenusUtil.IsWebSiteProject(projItem.ContainingProject) &&
                projItem.Properties != null &&
                GetProperty("CustomTool", projItem) != null;
        }

        /// <summary>
        /// Check out file if not already checked out, report error if failed.
        /// </summary>
        /// <param name="serviceProvider">
        /// The service provider to use.
        /// </param>
        /// <param name="path">
        /// The file to checkout.
        /// </param>
        /// <param name="catchAndReportError">
        /// Specifies if error should be reported.
        /// </param>
        internal static Boolean CheckOutFile(IServiceProvider serviceProvider, String path, Boolean catchAndReportError)
        {
            try
            {
                // The DocData is disposed as soon as the checkout call returns or throws.
                using (DocData docData = new DocData(serviceProvider, path))
                {
                    docData.CheckoutFile(serviceProvider);
                }
            }
            catch (Exception ex)
            {
                // With reporting off, the exception reaches the caller unchanged; with it on, an
                // error dialog is shown and the method returns false instead of throwing.
                if (!catchAndReportError)
                {
                    throw;
                }
                ErrorReport.ShowError(serviceProvider,
                    ManifestResources.GetString("CM_CheckOutFailedError", ex.Message),
                    "CM_CheckOutFailedErrorTitle",
                    "CM_CheckOutFailedError",
                    ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check out files if not already checked out.
        /// </summary>
        /// <param name="serviceProvider">
        /// The service provider to use.
        /// </param>
        /// <param name="checkoutFileList">
        /// The files to checkout.
        /// </param>
        internal static void CheckOutFiles(IServiceProvider serviceProvider, IList<String> checkoutFileList)
        {
            Boolean reloaded = false;
            // The reloaded result is discarded by this overload.
            CheckOutFiles(serviceProvider, checkoutFileList, out reloaded);
        }

        /// <summary>
        /// Check out files if not already checked out.
        /// </summary>
        /// <param name="serviceProvider">
        /// The service provider to use.
        /// </param>
        /// <param name="checkoutFileList">
        /// The files to checkout.
        /// </param>
        /// <param name="reloaded">
        /// [out]Whether any of the files reloaded.
        /// </param>
        internal static void CheckOutFiles(IServiceProvider serviceProvider, IList<String> checkoutFileList, out Boolean reloaded)
        {
            reloaded = false;

            // A null provider, a null list or an empty list does nothing and leaves reloaded
            // false.
            if (serviceProvider != null && checkoutFileList != null && checkoutFileList.Count > 0)
            {
                IVsTextManager textManager = serviceProvider.GetService(typeof(VsTextManagerClass)) as IVsTextManager;

                if (textManager != null)
                {
                    // Filter the files & docs to query
                    IList<String> qeqsList = new List<String>();
                    Int32 temporary;
                    Int32 status;

                    foreach (String p in checkoutFileList)
                    {
                        // The text manager's SCC status decides which files need a query: a zero
                        // status skips the path, and a nonzero one queues it. The second out value
                        // is not used.
                        NativeMethods.ThrowOnFailure(textManager.GetBufferSccStatus2(p, out status, out temporary));
                        if (status != 0)
                        {
                            qeqsList.Add(p);
                        }
                    }

                    // Query files for editing
                    if (qeqsList != null && qeqsList.Count > 0)
                    {
                        // If the query-edit service is unavailable, the queued files are not
                        // queried and no exception is raised.
                        IVsQueryEditQuerySave2 queryEditQuerySave =
                            serviceProvider.GetService(typeof(SVsQueryEditQuerySave)) as IVsQueryEditQuerySave2;

                        if (queryEditQuerySave != null)
                        {
                            string[] documents = new String[qeqsList.Count];
                            qeqsList.CopyTo(documents, 0);

                            uint result, outFlags;

                            // One call covers every queued file. The per-file flags array is
                            // allocated only because the call requires it and is never read
                            // afterwards.
                            NativeMethods.ThrowOnFailure(queryEditQuerySave.QueryEditFiles(
                                // EditFlags
                                (uint)tagVSQueryEditFlags.QEF_AllowInMemoryEdits,
                                // Number of elements in the array
                                documents.Length,
                                // Array of paths
                                documents,
                                // Placeholder for array of flags on a per file basis
                                (new uint[documents.Length]),
                                // no editInfo structure
                                (VSQEQS_FILE_ATTRIBUTE_DATA[])null,
                                // Result of the checkout
                                out result,
                                // Additional flags
                                out outFlags));

                            // Any result other than QER_EditOK throws. If the canceled bit is set
                            // in outFlags, CheckoutException.Canceled is thrown; otherwise a
                            // general CheckoutException is thrown. In both cases reloaded stays
                            // false.
                            if (result != (uint)tagVSQueryEditResult.QER_EditOK)
                            {
                                if ((outFlags & queryEditCanceledFlag) != 0)
                                {
                                    throw CheckoutException.Canceled;
                                }
                                throw new CheckoutException();
                            }

                            // For example, if outFlags contains the 512 bit together with others,
                            // the masked value equals the constant and reloaded becomes true.
                            if ((outFlags & queryEditReloadedFlag) == queryEditReloadedFlag)
                            {
                                reloaded = true;
                            }
                        }
                    }
                }
            }
        }

        internal static void CheckOutProjectAndFiles(IServiceProvider serviceProvider, ProjectItem projItem, out Boolean reloaded)
        {
            // Wraps the single item in a one-element list so the shared path below handles it.
            ProjectItemUtil.CheckOutProjectItemsAndItsContainingProject(
                serviceProvider,
                new List<EnvDTE.ProjectItem> { projItem },
                out reloaded);
        }

        /// <summary>
        /// Every item is validated before any checkout, so one invalid entry throws
        /// InternalException and nothing is checked out. For each item, the project file, the
        /// item's file and the files of its direct children (not deeper descendants) are gathered
        /// and then checked out in one QueryEditFiles call.
        /// </summary>
        internal static void CheckOutProjectItemsAndItsContainingProject(
            IServiceProvider serviceProvider, IList<ProjectItem> projItems, out Boolean reloaded)
        {

            reloaded = false;

            if (serviceProvider == null)
            {
                throw new LannoTo.VSDesigner.Common.InternalException("null serviceProvider");
            }
            if (projItems == null)
            {
                throw new LannoTo.VSDesigner.Common.InternalException("Invalid projItems");
            }
            foreach (EnvDTE.ProjectItem projItem in projItems)
            {
                if (projItem == null || projItem.ContainingProject == null)
                {
                    throw new LannoTo.VSDesigner.Common.InternalException("Invalid projItem");
                }
            }

            // An empty list skips the text manager lookup, and reloaded stays false.
            if (projItems.Count > 0)
            {
                // Get the project files to be checkout
                IVsTextManager textManager = serviceProvider.GetService(typeof(VsTextManagerClass)) as IVsTextManager;

                if (textManager != null)
                {
                    IList<String> checkoutList = new List<String>();

                    foreach (EnvDTE.ProjectItem projItem in projItems)
                    {
                        // Gathering order is project, item, children. Several items in the same
                        // project add the project file only once, because GetCheckoutList skips
                        // paths already in the list.
                        ProjectItemUtil.GetCheckoutList(textManager, checkoutList, projItem.ContainingProject);
                        ProjectItemUtil.GetCheckoutList(textManager, checkoutList, projItem);
                        if (projItem.ProjectItems != null)
                        {
                            foreach (EnvDTE.ProjectItem childItem in projItem.ProjectItems)
                            {
                                ProjectItemUtil.GetCheckoutList(textManager, checkoutList, childItem);
                            }
                        }
                    }

                    // When every gathered path has a zero SCC status, nothing is queried and
                    // reloaded stays false.
                    if (checkoutList.Count > 0)
                    {
                        // Now check out the files. DO NOT set focus if already visible, because we are just checking out
                        // the files, and SCC prompt should just keep activated.
                        CheckOutFiles(serviceProvider, checkoutList, out reloaded);
                    }
                }
            }
        }

        /// <summary>
        /// Create empty file
        /// </summary>
        /// <remarks>
        /// This won't throw
        /// </remarks>
        internal static void CreateEmptyFile(String filePath)
        {
            try
            {
                // With append set to false, an existing file at the path is truncated to zero
                // length rather than kept.
                using (StreamWriter streamWriter = new StreamWriter(filePath, false, System.Text.Encoding.UTF8))
                {
                    streamWriter.Flush();
                }
            }
            catch (Exception)
            {
            }
        }

        internal static ProjectItem FindProjectItem(ProjectItems projectItems, String fileName)
        {
            // A name with a directory part is resolved relative to projectItems. For
            // "Data\Model.cs", the folder "Data" is found first and its items are searched for
            // "Model.cs". A folder that cannot be resolved throws ApplicationException instead of
            // returning null.
            String folderName = System.IO.Path.GetDirectoryName(fileName);
            if (StringUtil.NotEmptyAfterTrim(folderName))
            {
                // FindProjectItemsForFolder returns null if folder cannot be found
                // (such as the folder is off the project hierarchy)
                ProjectItems parentPrjItemCollection = FindProjectItemsForFolder(projectItems, folderName);
                if (parentPrjItemCollection == null)
                {
                    throw new System.ApplicationException(VSDesigner.SR.GetString("CM_FolderNotFound", folderName));
                }
                projectItems = parentPrjItemCollection;
                fileName = System.IO.Path.GetFileName(fileName);
            }

            foreach (ProjectItem projItem in projectItems)
            {
                // Workaround for WebService project.
                // [IsPhysicalFile]=>[False] [IsPhysicalFolder]=>[False]
                // {6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C} = vsProjectItemKindPhysicalFile
                if (projItem.Kind == EnvDTE.Constants.vsProjectItemKindPhysicalFile && projItem.FileCount > 0)
                {
                    // FileNames is 1-based, so index 1 is the item's first file, and only its
                    // file-name portion is compared.
                    String currentFileName = System.IO.Path.GetFileName(projItem.get_FileNames((Int16)1));
                    if (StringUtil.EqualValue(fileName, currentFileName, true))
                    {
                        return projItem;
                    }
                }
            }

            return null;
        }

        internal static ProjectItem FindProjectItemByFilePath(ProjectItems projectItems, String filePath)
        {
            System.Collections.ArrayList matchingProjectItemList = new System.Collections.ArrayList();

            // Every match anywhere in the tree is collected first, so the result can be checked
            // for uniqueness.
            FindProjectItemsByFilePath(filePath, projectItems, matchingProjectItemList);
            if (matchingProjectItemList.Count > 1)
            {
                // Two or more items with the same path throw instead of returning one of them.
                throw new Exception(VSDesigner.SR.GetString("ValidationManager_MultipleProjectItems", filePath));
            }
            if (matchingProjectItemList.Count == 0)
            {
                return null;
            }
            return matchingProjectItemList[0] as ProjectItem;
        }

        /// <summary>
        /// Searches only the direct children of projectItems, and the first physical folder whose
        /// name matches wins.
        /// </summary>
        private static ProjectItem FindProjectItemForSingleFolder(ProjectItems projectItems, String folderName)
        {
            foreach (ProjectItem projItem in projectItems)
            {
                if (projItem.Kind == EnvDTE.Constants.vsProjectItemKindPhysicalFolder &&
                    StringUtil.EqualValue(projItem.Name, folderName, true))
                {
                    return projItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Recursively look for a matching file.
        /// </summary>
        internal static void FindProjectItemsByFilePath(String filePath, ProjectItems projectItems, ArrayList matchingProjectItemList)
        {
            // A null or empty collection ends the recursion.
            if (projectItems != null && projectItems.Count > 0)
            {
                foreach (ProjectItem projItem in projectItems)
                {
                    // FileNames is 1-based, so the loop runs from 1 to FileCount inclusive. An
                    // item that has several matching file names is added once per match, which
                    // FindProjectItemByFilePath then treats as multiple items.
                    for (short i = 1; i <= projItem.FileCount; i++)
                    {
                        if (StringUtil.EqualValue(filePath, projItem.get_FileNames(i), true))
                        {
                            matchingProjectItemList.Add(projItem);
                        }
                    }

                    // See if it's a collection and if so, recurse
                    FindProjectItemsByFilePath(filePath, projItem.ProjectItems, matchingProjectItemList);
                }
            }
        }

        /// <summary>
        /// Walks the path one segment at a time, splitting on the platform directory separator. For
        /// "A\B", the items of folder A are searched for folder B, and B's items are returned. A
        /// segment that matches no folder returns null, and a blank path returns projectItems
        /// unchanged.
        /// </summary>
        internal static ProjectItems FindProjectItemsForFolder(ProjectItems projectItems, String relativePath)
        {
            ProjectItems currentProjectItems = projectItems;

            if (StringUtil.NotEmptyAfterTrim(relativePath))
            {
                foreach (String folderName in relativePath.Split(System.IO.Path.DirectorySeparatorChar))
                {
                    ProjectItem projItem = FindProjectItemForSingleFolder(currentProjectItems, folderName);
                    if (projItem == null)
                    {
                        return null;
                    }
                    currentProjectItems = projItem.ProjectItems;
                }
            }

            return currentProjectItems;
        }

        public static uint GetActiveItem(System.IServiceProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            // The result stays VSITEMID_NIL when the selection service is unavailable.
            uint itemid = VSConstants.VSITEMID_NIL;

            IVsMonitorSelection vsMonitorSelection = provider.GetService(typeof(IVsMonitorSelection)) as IVsMonitorSelection;

            if (vsMonitorSelection != null)
            {
                IntPtr ppHier = IntPtr.Zero;
                IntPtr ppSC = IntPtr.Zero;

                try
                {
                    IVsMultiItemSelect multiItemSelect;
                    // GetCurrentSelection returns COM pointers that the caller must release. The
                    // finally block releases them even when ThrowOnFailure throws, and only the
                    // item id is kept.
                    NativeMethods.ThrowOnFailure(vsMonitorSelection.GetCurrentSelection(
                        out ppHier, out itemid, out multiItemSelect, out ppSC));
                }
                finally
                {
                    // Release the returned hierarchy
                    if (ppHier != IntPtr.Zero)
                    {
                        Marshal.Release(ppHier);
                    }
                    // Release the returned selection container
                    if (ppSC != IntPtr.Zero)
                    {
                        Marshal.Release(ppSC);
                    }
                }
            }
            return itemid;
        }

        /// <summary>
        /// Accepts an EnvDTE.ProjectItem or an EnvDTE.Project; any other object produces no path
        /// and is ignored. GetFileFullPath throws for an item without a usable path, which aborts
        /// the whole gathering loop in the caller.
        /// </summary>
        static void GetCheckoutList(IVsTextManager textManager, IList<String> checkoutList, Object item)
        {
            String itemFile = null;
            if (item is EnvDTE.ProjectItem)
            {
                itemFile = ProjectItemUtil.GetFileFullPath((EnvDTE.ProjectItem)item);
            }
            else if (item is EnvDTE.Project)
            {
                itemFile = ((EnvDTE.Project)item).FullName;
            }

            if (!StringUtil.EmptyOrSpace(itemFile))
            {
                Int32 status;
                Int32 temporaryField;

                NativeMethods.ThrowOnFailure(textManager.GetBufferSccStatus2(itemFile, out status, out temporaryField));
                // The Contains check keeps the list free of duplicates when several items share a
                // project or a file.
                if (status != 0 && !checkoutList.Contains(itemFile))
                {
                    checkoutList.Add(itemFile);
                }
            }
        }

        internal static EnvDTE.Project GetCurrentProject()
        {
            return GetCurrentProject(true);
        }
        /// <summary>
        /// A static field shared by all callers. While it is non-null, GetCurrentProject returns it
        /// without consulting the shell selection; setting it back to null restores selection-based
        /// lookup.
        /// </summary>
        static EnvDTE.Project currentProject = null;
        internal static EnvDTE.Project CurrentProject
        {
            get { return currentProject; }
            set { currentProject = value; }
        }

        /// <summary>
        /// Without an override, the current project is the owner of the hierarchy in the current
        /// shell selection. A missing selection service or a throwing GetCurrentSelection returns
        /// null quietly. Other exceptions, for example from DTEUtil.GetProject, are logged and
        /// become NoCurrentProjectException when throwException is true.
        /// </summary>
        internal static EnvDTE.Project GetCurrentProject(bool throwException)
        {
            if (currentProject != null)
                return currentProject;

            EnvDTE.Project project = null;
            try
            {
                IVsMonitorSelection monitorSelection = VSDesignerPackage.ServiceProvider.GetService(typeof(IVsMonitorSelection)) as IVsMonitorSelection;

                if (monitorSelection == null)
                {
                    return project;
                }

                IntPtr hierPointer = IntPtr.Zero;
                IVsMultiItemSelect multiInterface = null;
                IntPtr containerPointer = IntPtr.Zero;
                uint itemid = VSConstants.VSITEMID_NIL;

                try
                {
                    monitorSelection.GetCurrentSelection(out hierPointer, out itemid, out multiInterface, out containerPointer);
                }
                catch
                {
                    return project;
                }
                finally
                {
                    if (containerPointer != IntPtr.Zero)
                    {
                        Marshal.Release(containerPointer);
                    }

                    if (hierPointer != IntPtr.Zero)
                    {
                        // The managed wrapper is created before the raw pointer is released, and
                        // the wrapper holds its own COM reference, so hier remains usable after
                        // the release.
                        IVsHierarchy hier = Marshal.GetObjectForIUnknown(hierPointer) as IVsHierarchy;

                        Marshal.Release(hierPointer);
                        hierPointer = IntPtr.Zero;

                        // This runs inside the finally block, so an exception from GetProject is
                        // handled by the outer catch and logged.
                        project = DTEUtil.GetProject(hier);
                    }
                }
            }
            catch (Exception e)
            {
                DiagramUtils.LogError(e);
                if (throwException)
                {
                    throw new NoCurrentProjectException();
                }
            }

            return project;
        }

        /// <summary>
        /// Gets the current project hierarchy.
        /// </summary>
        /// <returns>The top level hierarchy for the selection session or null if any error occurs.</returns>
        internal static IVsHierarchy GetCurrentProjectHierarchy()
        {
            // Uses the same selection query as GetCurrentProject, but every failure returns null
            // with nothing logged or thrown, and the CurrentProject override is ignored.
            IVsHierarchy hierarchy = null;
            try
            {
                IVsMonitorSelection monitorSelection = VSDesignerPackage.ServiceProvider.GetService(typeof(IVsMonitorSelection)) as IVsMonitorSelection;
                if (null == monitorSelection)
                {
                    return hierarchy;
                }

                IntPtr hierarchyPointer = IntPtr.Zero;
                IntPtr containerPointer = IntPtr.Zero;
                uint itemid = VSConstants.VSITEMID_NIL;
                IVsMultiItemSelect multiItem = null;
                try
                {
                    monitorSelection.GetCurrentSelection(out hierarchyPointer, out itemid, out multiItem, out containerPointer);
                }
                catch
                {
                    return hierarchy;
                }
                finally
                {
                    if (IntPtr.Zero != containerPointer)
                    {
                        Marshal.Release(containerPointer);
                    }

                    if (IntPtr.Zero != hierarchyPointer)
                    {
                        hierarchy = Marshal.GetObjectForIUnknown(hierarchyPointer) as IVsHierarchy;
                        Marshal.Release(hierarchyPointer);
                        hierarchyPointer = IntPtr.Zero;
                    }
                }
            }
            catch
            {
            }
            return hierarchy;
        }

        /// <summary>
        /// Prefers the FullPath property value and falls back to the first FileNames entry. It
        /// throws when both give null or when the result is an empty string, and a null item throws
        /// ArgumentNullException.
        /// </summary>
        internal static String GetFileFullPath(ProjectItem projItem)
        {
            if (projItem == null)
            {
                throw new ArgumentNullException("ProjectItem");
            }

            String filePath = null;

            Property fullPath = GetProperty("FullPath", projItem);
            if (fullPath != null)
            {
                Object pathObject = fullPath.Value;
                if (pathObject != null)
                {
                    filePath = pathObject.ToString();
                }
            }

            if (filePath == null)
            {
                try
                {
                    // FileNames is 1-based, so index 1 is the first file.
                    filePath = projItem.get_FileNames((Int16)1);
                }
                catch (Exception)
                {
                    // AutomationUtil.get_FileNames() may throw Exception
                }
            }

            if (filePath == null || filePath.Length == 0)
            {
                throw new Exception("Could not get full-path to file being edited.");
            }

            return filePath;
        }

        /// <summary>
        /// Get the item id corresponding to a project item
        /// </summary>
        internal static uint GetItemId(IVsProject project, ProjectItem projectItem)
        {
            // Returns the project's item id for the item's file, or 0 when IsDocumentInProject
            // reports the file is absent. Resolving the path through GetFileFullPath may throw
            // before the shell is called.
            Int32 find = 0;
            uint itemidDoc = 0;
            VSDOCUMENTPRIORITY[] priority = new VSDOCUMENTPRIORITY[1];

            NativeMethods.ThrowOnFailure(project.IsDocumentInProject(
                GetFileFullPath(projectItem),
                out find,
                priority,
                out itemidDoc));

            if (find != 0)
            {
                return itemidDoc;
            }
            return 0;
        }

        /// <summary>
        /// Enumerates solution hierarchies one at a time through IVsSolution, converts each one to
        /// a DTE project, and returns the first whose name matches. Returns null when the service
        /// or enumerator is missing or nothing matches.
        /// </summary>
        internal static EnvDTE.Project GetProjectByName(String projName)
        {
            IVsSolution solution =
                (IVsSolution)VSDesignerPackage.ServiceProvider.GetService(typeof(IVsSolution));
            if (solution != null)
            {
                IEnumHierarchies enumHierarchies = null;
                Guid empty = Guid.Empty;

                NativeMethods.ThrowOnFailure(solution.GetProjectEnum(enumProjectsFlags, ref empty, out enumHierarchies));
                if (enumHierarchies == null)
                {
                    return null;
                }

                enumHierarchies.Reset();

                IVsHierarchy[] hierarchies = new IVsHierarchy[1];
                uint fetched;

                do
                {
                    // Fetches one hierarchy per call; the loop ends once a call fetches nothing.
                    if (enumHierarchies.Next(1, hierarchies, out fetched) == VSConstants.S_OK && fetched == 1)
                    {
                        EnvDTE.Project proj = DTEUtil.GetProject(hierarchies[0]);
                        if (StringUtil.EqualValue(proj.Name, projName, true))
                        {
                            return proj;
                        }
                    }
                }
                while (fetched > 0);
            }
            return null;
        }

        /// <summary>
        /// DTE-based alternative that iterates solution.Projects. A null solution or a blank name
        /// throws ArgumentNullException, and no match returns null.
        /// </summary>
        internal static EnvDTE.Project GetProjectByName(Solution solution, String projectName)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            if (StringUtil.EmptyOrSpace(projectName))
            {
                throw new ArgumentNullException("projectName");
            }

            foreach (EnvDTE.Project project in solution.Projects)
            {
                if (StringUtil.EqualValue(project.Name, projectName, true))
                {
                    return project;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the set of projects guids of the project given by a hierarchy.
        /// </summary>
        /// <param name="vsHierarchy">The Visual Studio hierarchy to get project type guids for.</param>
        /// <returns>An array of type guids supported by the project.</returns>
        /// <remarks>For aggregatable projects first project is the type of the most concrete project, 
        /// for non-aggregatable projects the array will have single element only.
        /// </remarks>
        internal static String[] GetProjectGuids(IVsHierarchy vsHierarchy)
        {
            if (vsHierarchy == null)
            {
                throw new ArgumentNullException("vsHierarchy");
            }

            // Get the list of GUIDs from the project
            String[] projectGuids = null;

            // Aggregatable projects report one semicolon-separated string. For example, "{A};{B}"
            // splits into "{A}" and "{B}". Entries are not trimmed, so blank or padded entries can
            // occur, and ProjectContainsGuid skips the blank ones.
            IVsAggregatableProject aggregatableProject = vsHierarchy as IVsAggregatableProject;

            if (aggregatableProject != null)
            {
                String listOfProjectGuids = null;
                if (NativeMethods.Succeeded(aggregatableProject.GetAggregateProjectTypeGuids(out listOfProjectGuids)))
                {
                    projectGuids = listOfProjectGuids.Split(new Char[] { ';' });
                }
            }

            // Fallback when the hierarchy is not aggregatable or the call failed: the class id
            // from IPersist becomes a one-element array. If both sources fail, the result is null.
            if (projectGuids == null)
            {
                Guid projectProperty;
                IPersist persist = vsHierarchy as IPersist;

                if (persist != null && NativeMethods.Succeeded(persist.GetClassID(out projectProperty)))
                {
                    projectGuids = new String[] { projectProperty.ToString() };
                }
            }

            return projectGuids;
        }

        /// <summary>
        /// Finds the file's item id, asks the project for that item's context service provider, and
        /// requests the automation ProjectItem from it. Returns null when the file is absent, the
        /// id is 0, or no context is returned.
        /// </summary>
        internal static ProjectItem GetProjectitem(IVsProject project, String filename)
        {
            Int32 found = 0;
            uint itemId = 0;
            VSDOCUMENTPRIORITY[] priority = new VSDOCUMENTPRIORITY[1];
            NativeMethods.ThrowOnFailure(project.IsDocumentInProject(filename, out found, priority, out itemId));

            if (found != 0 && itemId != 0)
            {
                Microsoft.VisualStudio.OLE.Interop.IServiceProvider site = null;
                NativeMethods.ThrowOnFailure(project.GetItemContext(itemId, out site));

                if (site != null)
                {
                    // Wraps the OLE service provider so it can be queried with a managed Type.
                    CodeGenerator.ServiceProvider serviceProvider = new CodeGenerator.ServiceProvider(site);
                    return serviceProvider.GetService(typeof(ProjectItem)) as ProjectItem;
                }
            }

            // Can not find project item
            return null;
        }

        /// <summary>
        /// Get a project item property value
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property to get.
        /// </param>
        /// <param name="projItem">
        /// Project item to get property value from.
        /// </param>
        internal static Property GetProperty(String propertyName, ProjectItem projItem)
        {
            // Returns null for a null item, a missing Properties collection, or a property the
            // project type does not expose (the two swallowed exception types). Any other
            // exception propagates.
            Property retValue = null;
            if (projItem != null)
            {
                EnvDTE.Properties properties = projItem.Properties;
                if (properties == null)
                    return retValue;

                try
                {
                    retValue = properties.Item(propertyName);
                }
                // project type MakefileProj doesn't have property "CustomTool"
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                //
                // MSBuild project property for managed C++ Project : "CustomTool", 
                // cause exception "Parameter does not exist" when you call Properties.Item("CustomTool").
                catch (System.ArgumentException)
                {
                }
            }

            return retValue;
        }

        /// <summary>
        /// Looks only at the parent's immediate items and compares them with ==, so a grandchild
        /// gives false. A parent without a child collection also gives false.
        /// </summary>
        internal static Boolean IsDirectChild(ProjectItem parent, ProjectItem child)
        {
            if (parent.ProjectItems != null)
            {
                foreach (ProjectItem sibling in parent.ProjectItems)
                {
                    if (sibling == child)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        internal static Boolean IsSqlProject(IVsHierarchy vsHierarchy)
        {
            // True when the SQL CLR project type GUID appears among the hierarchy's project type
            // GUIDs.
            return ProjectContainsGuid(vsHierarchy, sqlClrProjectGuid);
        }

        /// <summary>
        /// Only a physical-file item with a collection can qualify, and the test is made on its
        /// parent item. If the parent has a WebReference property, the answer is whether that value
        /// is non-blank. Otherwise the parent is tested the same way, so the climb continues only
        /// while parents are themselves physical files. A parent that is a project rather than an
        /// item gives false.
        /// </summary>
        internal static Boolean IsWebReferenceItem(ProjectItem item)
        {
            // it is a treeview when the project item.kind == Folder. So we have to check the collection

            if ((item.Collection != null) && (item.Kind == EnvDTE.Constants.vsProjectItemKindPhysicalFile))
            {
                item = item.Collection.Parent as ProjectItem;
                if (item != null)
                {
                    Property p = ProjectItemUtil.GetProperty("WebReference", item);

                    if (p != null)
                    {
                        String s = p.Value as String;
                        return StringUtil.NotEmptyAfterTrim(s);
                    }

                    return IsWebReferenceItem(item);
                }
            }
            return false;
        }

        /// <summary>
        /// An item already open in viewKind is activated; otherwise it is opened and focused. Open
        /// failures are swallowed, so the caller cannot tell whether a window appeared, and a null
        /// item does nothing.
        /// </summary>
        internal static void OpenOrActivate(ProjectItem projItem, String viewKind)
        {
            if (projItem != null)
            {
                // Check if already open
                if (projItem.Document != null && projItem.get_IsOpen(viewKind))
                {
                    // activated
                    projItem.Document.Activate();
                }
                else
                {
                    try
                    {
                        Window window = projItem.Open(viewKind);
                        if (window != null)
                        {
                            window.SetFocus();
                        }
                    }
                    catch
                    {
                        // Cannot open
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Blank entries are skipped. A non-blank entry that is not a valid GUID string makes the
        /// Guid constructor throw FormatException, which propagates. A null hierarchy throws
        /// ArgumentNullException from GetProjectGuids.
        /// </summary>
        internal static Boolean ProjectContainsGuid(IVsHierarchy vsHierarchy, Guid guid)
        {
            String[] projectGuids = GetProjectGuids(vsHierarchy);

            if (projectGuids != null)
            {
                foreach (String projectType in projectGuids)
                {
                    if (!StringUtil.Empty(projectType.Trim()))
                    {
                        Guid typeAsGuid = new Guid(projectType);
                        if (typeAsGuid.Equals(guid))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        #endregion
    }
}
