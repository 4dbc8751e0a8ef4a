/*
 * Implements a Visual Studio single-file custom tool that turns a designer model file into
 * generated code, and also reacts to global symbol renames through IVsRefactorNotify. GenerateCode
 * loads the model into a DataContext and patches its namespaces and assembly name inside a store
 * transaction. It validates the model, asks the extension's code generator for result files and
 * then rolls the transaction back. It reports the collected messages, deletes stale child items,
 * writes the non-primary result files and returns the primary file's bytes as the tool output;
 * early exits return the existing output through FailWithGrace. The rename callbacks sort a rename
 * into a root-namespace or settings-property change and apply it to the owning model, either in an
 * open designer's store or by rewriting the model file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Modeling.Shell;
using EnvDTE;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.VSDesignerWrap;
using Microsoft.VSDesigner.Common;
using VSLangProj;
using VsWebSite;
using LannoTo.VSDesigner.VSDesignerPackage;
using LannoTo.ORDesigner.Resources;
using Message = LannoTo.ORDesigner.Extensibility.Message;

namespace LannoTo.ORDesigner.CodeGenerator
{
    /// <summary>
    /// Gives the generator class a fixed COM identity.
    /// </summary>
    [GuidAttribute("7C93B16C-FDFA-4abd-BFED-55BAC32CA395")]
    internal class SingleFileGenerator : BaseCodeGeneratorWithSite, IVsRefactorNotify
    {
        /// <summary>
        /// Kinds of rename this generator reacts to; Unknown makes OnBeforeGlobalSymbolRenamed
        /// return E_NOTIMPL and makes OnGlobalSymbolRenamed return 0 without touching any model.
        /// </summary>
        private enum RefactorTypeEnum
        {

            Unknown,

            RootNamespace,

            SettingsProperty
        }

        /// <summary>
        /// Values taken from the renamed symbol by GetRefactorType; only the fields that belong to
        /// the returned RefactorTypeEnum hold meaningful values.
        /// </summary>
        private struct RefactorItems
        {

            public string OldNamespace;

            public string SettingsObject;

            public string SettingsProperty;
        }

        internal static string GENERATOR_NAME = "VECodeGenerator";
        /// <summary>
        /// Static, so it is shared by every generator instance: it maps a hierarchy item ID to a
        /// file name, and IsRenameOperation compares that name against the item's current file
        /// name.
        /// </summary>
        internal static Dictionary<uint, string> oldNameCache = new Dictionary<uint, string>();

        /// <summary>
        /// Returns true only when the model was changed, which tells ChangeInMemory whether to
        /// commit and ChangeInFile whether to save. A root-namespace rename is passed to
        /// AppSettingsHelper.ReplaceRootNamespace on the connection's property reference. A
        /// settings rename changes the referenced property name.
        /// </summary>
        private static bool ChangeInDataContext(DataContext dc, RefactorTypeEnum refactorType, RefactorItems refactorItems, string newName)
        {
            switch (refactorType)
            {
                case RefactorTypeEnum.RootNamespace:
                    // Without a design connection bound to a settings property reference, there is
                    // no namespace to replace and the model stays unchanged.
                    if ((dc.DesignConnection == null) || (dc.DesignConnection.PropertyReference == null))
                    {
                        return false;
                    }
                    return AppSettingsHelper.ReplaceRootNamespace(
                        dc.DesignConnection.PropertyReference,
                        refactorItems.OldNamespace, 
                        newName);
                case RefactorTypeEnum.SettingsProperty:
                    DesignConnection designConnection = dc.DesignConnection;
                    // Both the settings object name and the property name must match, so a
                    // property with the same name on a different settings object is left alone;
                    // non-settings connections are skipped as well.
                    if ((designConnection != null) && designConnection.ApplicationSettings && (designConnection.PropertyReference != null) && (StringUtil.EqualValue(designConnection.SettingsObjectName, refactorItems.SettingsObject) && StringUtil.EqualValue(designConnection.SettingsPropertyName, refactorItems.SettingsProperty)))
                    {
                        designConnection.PropertyReference.PropertyName = newName;
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Used when no designer service is available. The model is saved back only if it loaded
        /// with zero messages and the change applied, so a model that produced any message on load,
        /// warnings included, is never rewritten.
        /// </summary>
        private static void ChangeInFile(string filename, RefactorTypeEnum refactorType, RefactorItems refactorItems, string newName)
        {
            var messages = new List<Message>();
            DataContext dc = ORDesignerSerializationHelper.LoadObjectModelFromFile(filename, messages);
            if (((dc != null) && (messages.Count <= 0)) && ChangeInDataContext(dc, refactorType, refactorItems, newName))
            {
                var result = new Microsoft.VisualStudio.Modeling.SerializationResult();
                ORDesignerSerializationHelper.Instance.SaveModel(result, dc, filename);
            }
        }

        /// <summary>
        /// The transaction name is chosen by the rename kind. When no change is made the
        /// transaction is disposed without Commit, which rolls it back and leaves the store
        /// untouched.
        /// </summary>
        private static void ChangeInMemory(DataContext dc, RefactorTypeEnum refactorType, RefactorItems refactorItems, string newName)
        {
            string transactionName = refactorType == RefactorTypeEnum.RootNamespace ? ResourceStrings.CG_UpdateRootNamespaceTransactionMessage : ResourceStrings.Trans_UpdateConnection;
            using (Microsoft.VisualStudio.Modeling.Transaction transaction = dc.Store.TransactionManager.BeginTransaction(transactionName))
            {
                if (ChangeInDataContext(dc, refactorType, refactorItems, newName))
                {
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Returns the current bytes of the generated output file, so the custom tool rewrites the
        /// same content instead of clearing it. If the file is missing or cannot be read, the
        /// exception is swallowed and an empty array is returned, which produces empty output.
        /// </summary>
        private static byte[] FailWithGrace(string generatedCodeFile)
        {
            var bytes = new byte[0];
            try
            {
                using (FileStream stream = File.OpenRead(generatedCodeFile))
                {
                    return FileUtils.StreamToBytes(stream);
                }
            }
            catch (Exception)
            {
            }
            return bytes;
        }

        /// <summary>
        /// Scans every item of the containing project, not just the parent's children, and compares
        /// each item's first file name with the full path case-insensitively; it returns the first
        /// match or null.
        /// </summary>
        private static ProjectItem FindSubordinateFile(string filename, ProjectItem parentItem)
        {
            foreach (ProjectItem item in VSProjectUtil.FindAllProjectItems(parentItem.ContainingProject))
            {
                if ((item.FileCount > 0) && StringUtil.EqualValue(item.get_FileNames(0), filename, true))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan as the other overload, but over a project chosen by the caller; the NH branch
        /// of GenerateCode uses it to look up files inside target projects.
        /// </summary>
        private static ProjectItem FindSubordinateFile(string filename, Project project)
        {
            foreach (ProjectItem item in VSProjectUtil.FindAllProjectItems(project))
            {
                if ((item.FileCount > 0) && StringUtil.EqualValue(item.get_FileNames(0), filename, true))
                {
                    return item;
                }
            }
            return null;
        }

        protected override byte[] GenerateCode(string inputFileName, string inputFileContent)
        {
            // Package services must be bootstrapped before the Services accessors used later in
            // this method and in the rename callbacks.
            Services.BootstrapPackage(SiteServiceProvider);
            // Path of the previous output, which every fallback below returns unchanged.
            string generatedCodeFile = GetGeneratedCodeFile(inputFileName);
            // While the debugger is running, generation is skipped and the existing output is
            // kept.
            if (DesignUtils.CancelIfDebugging())
            {
                return FailWithGrace(generatedCodeFile);
            }
            // Both the generator and the serializer are looked up by the input file's extension; a
            // missing one, or a site without a ProjectItem, ends the run with the existing output.
            string targetFileExtension = MyProjectUtil.GetExtension(inputFileName);
            IORDesignerCodeGenerator designerCodeGenerator = GlobalExtensibility.GetDefaultCodeGenerator(targetFileExtension);
            IORDesignerSerializer ormSerializer = GlobalExtensibility.GetSerializer(targetFileExtension);
            var parentItem = SiteServiceProvider.GetService(typeof(ProjectItem)) as ProjectItem;
            if (((designerCodeGenerator == null) || (ormSerializer == null)) || (parentItem == null))
            {
                return FailWithGrace(generatedCodeFile);
            }
            var item = new ORDesigner.Common.VSProjectItem(parentItem);
            // A rename found through oldNameCache reuses the existing output instead of
            // regenerating, as long as a file exists at the output path derived from the current
            // input name.
            if (this.IsRenameOperation(item) && File.Exists(generatedCodeFile))
            {
                return FailWithGrace(generatedCodeFile);
            }
            // assemblyNeedToProject collects references the generator asks for. muMessages gathers
            // load, validation and generation messages for the finally block below.
            List<string> assemblyNeedToProject = new List<string>();
            List<Message> muMessages = new List<Message>();

            IEnumerable<IResultFile> codeFiles = null;
            DataContext dc = null;
            try
            {
                bool loadedFromFile;
                // loadedFromFile is true when the model was read from disk rather than taken from
                // an open designer; only then does this method own the store and dispose it.
                dc = ORDesignerSerializationHelper.LoadObjectModelFromProjectItem(item, muMessages, CodeProvider, out loadedFromFile);
                if (dc != null)
                {
                    bool enableChanges = true;
                    try
                    {
                        try
                        {
                            // The helper's EnableChanges flag is saved and turned off so edits
                            // made for generation are not pushed into code files; the outer
                            // finally restores the saved value.
                            enableChanges = dc.CodeFileHelper.EnableChanges;
                            dc.CodeFileHelper.EnableChanges = false;
                            // The namespace and assembly-name patches exist only for generation.
                            // Rolling the transaction back afterwards gives a model open in a
                            // designer its original values again.
                            Microsoft.VisualStudio.Modeling.Transaction transaction = dc.Store.TransactionManager.BeginTransaction("Generate Code", true);
                            try
                            {
                                PatchNamespace(dc);
                                dc.AssemblyName = PropertiesUtility.GetAssemblyName(parentItem.ContainingProject);
                                // Namespace updates go to code files only if the helper had
                                // changes enabled. Error reporting is off during the update, and
                                // changes are switched off again once it is done.
                                if (enableChanges)
                                {
                                    dc.CodeFileHelper.EnableChanges = true;
                                    dc.CodeFileHelper.EnableErrorReporting = false;
                                    dc.CodeFileHelper.UpdateAllNamespaces();
                                    dc.CodeFileHelper.EnableErrorReporting = true;
                                    dc.CodeFileHelper.EnableChanges = false;
                                }
                                // Code is generated only for a model that validates; otherwise
                                // codeFiles stays null and the method returns the existing output.
                                if (Validation.ValidateModel(dc, inputFileName, muMessages))
                                {
                                    codeFiles = designerCodeGenerator.Generate(dc, CodeProvider, inputFileName, generatedCodeFile, FileNameSpace, assemblyNeedToProject, muMessages);
                                }
                                // If Generate throws, this line is skipped and the finally
                                // disposes the uncommitted transaction, which discards the patches
                                // just the same.
                                transaction.Rollback();
                            }
                            finally
                            {
                                if (transaction != null)
                                {
                                    transaction.Dispose();
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // The error is logged and rethrown, so the caller still sees the
                            // failure while the finally blocks restore flags and report messages.
                            DiagramUtils.LogError(exc);
                            throw;
                        }
                    }
                    finally
                    {
                        if (dc.CodeFileHelper != null)
                        {
                            dc.CodeFileHelper.EnableChanges = enableChanges;
                        }
                        // Only a store loaded from file is disposed; a model owned by an open
                        // designer must stay alive.
                        if (loadedFromFile && (dc.Store != null))
                        {
                            dc.Store.Dispose();
                            dc.Dispose();
                        }
                    }
                }
            }
            finally
            {
                var errorList = ErrorListHelper.GetErrorList(item);
                if (errorList != null)
                {
                    errorList.Clear();
                    if (muMessages.Count > 0)
                    {
                        errorList.ShowItems();
                        CodeGenUtils.PopulateErrorListFromMessages(muMessages, item, errorList);
                    }
                }
               else if (muMessages.Count > 0)
                {
                    string outputWindowText = string.Format(CultureInfo.InvariantCulture, ResourceStrings.Build_OutputWindowErrorText, new object[] { inputFileName });
                    CodeGenUtils.AddBuildError(outputWindowText, string.Format(CultureInfo.InvariantCulture, ResourceStrings.Build_ErrorWindowErrorText, new object[] { inputFileName }), inputFileName, 1);
                }
                // Stores whether the run had halting errors, so the designer service can report
                // the last validation result.
                var icache = Services.IDataClassDesigners as IValidationCache;
                if (icache != null)
                {
                    icache.SetLastValidationResult(item.ProjectItem, !CodeGenUtils.HasHaltingErrors(muMessages));
                }
            }

            // codeFiles is null when the model did not load, failed validation, or the generator
            // returned nothing.
            if (codeFiles == null)
            {
                return FailWithGrace(generatedCodeFile);
            }
           // Child items are removed before new files are written when the second dot-separated
           // part of the lower-cased name is "code" or "map", or is "designer" with a final
           // extension of cs or vb. "Model.designer.cs" splits to model, designer, cs and is
           // deleted; "Model.designer.xml" is kept; "A.B.code.cs" is kept because its second part
           // is "b".
           List<ProjectItem> list = new List<ProjectItem>();
            foreach (ProjectItem projectItem in parentItem.ProjectItems)
            {
                string path = projectItem.get_FileNames(0);
                FileInfo info = new FileInfo(path);
                string[] nameParts = info.Name.ToLower().Split(new char[] { '.' });
                if (nameParts.Length > 1)
                {
                    switch (nameParts[1])
                    {
                        case "code":
                        case "map":
                            list.Add(projectItem);
                            break;
                        case "designer":
                            {
                                string extension = nameParts[nameParts.Length - 1];
                                if ((extension == "cs") || (extension == "vb"))
                                {
                                    list.Add(projectItem);
                                }
                                break;
                            }
                    }
                }
            }
            // Deletion happens after the loop so the ProjectItems collection is not changed while
            // it is being enumerated.
            list.ForEach(delegate(ProjectItem o)
            {
                o.Delete();
            });
            // The primary file's bytes become the tool output. With no primary result the output
            // is empty, and a primary result with empty content falls back to the existing output.
            byte[] primaryContent = new byte[0];
            foreach (IResultFile file in codeFiles)
            {
                if (file.IsPrimary)
                {
                    if (string.IsNullOrEmpty(file.FileContent))
                    {
                        primaryContent = FailWithGrace(generatedCodeFile);
                        continue;
                    }
                    primaryContent = FileUtils.StringToBytes(file.FileContent, file.Encoding);
                    continue;
                }
                // For the NH framework, ".cfg.xml" results go to the listed target projects when
                // TargetProjects is set; other results go beside the model through the supplied
                // lookup and add functions. All other frameworks use HandleGeneratedFile.
                if (dc.Framework == LannoTo.CodeGenerator.Framework.NH)
                {
                    // for hibernate use
                    if (file.FileName.EndsWith(".cfg.xml", StringComparison.CurrentCultureIgnoreCase) && !string.IsNullOrEmpty(dc.TargetProjects))
                    {
                        // TargetProjects is a colon-separated list of project names, matched
                        // case-insensitively against the solution's projects. Names with no match
                        // are dropped, so "Data:Missing" writes the config only into the project
                        // named Data.
                        string[] nhProjectNameArray = dc.TargetProjects.Split(':');
                        var allProjects = ((Solution)Services.DTE.Solution).Projects.Cast<EnvDTE.Project>();

                        var nhProjectItems = nhProjectNameArray
                            .Select(o =>
                                    allProjects.FirstOrDefault(p => p.Name.Equals(o, StringComparison.CurrentCultureIgnoreCase)))
                            .Where(o => o != null);

                        foreach (var project in nhProjectItems)
                        {
                            LannoTo.ORDesigner.Extensibility.IResultFile resultFile;
                            String projectPathName;
                            Func<string, ProjectItem> findProjectItemFunc;
                            Func<string, ProjectItem> AddFileFromProjectFunc;

                            resultFile = file;
                            // The project's FullName is its project file path;
                            // HandleNHiberateGeneratedFile takes its directory, so the file lands
                            // in the project folder.
                            projectPathName = project.FullName;
                            // Lookup and add are bound to this target project, so the shared
                            // handler searches it and adds the file to it at project level.
                            findProjectItemFunc = o => FindSubordinateFile(o, project);
                            AddFileFromProjectFunc = o => ((ProjectItems)project.ProjectItems).AddFromFile(o);

                            HandleNHiberateGeneratedFile(resultFile, projectPathName, findProjectItemFunc, AddFileFromProjectFunc);
                        }
                    }
                    else
                    {
                        LannoTo.ORDesigner.Extensibility.IResultFile resultFile;
                        String projectPathName;
                        Func<string, ProjectItem> findProjectItemFunc;
                        Func<string, ProjectItem> AddFileFromProjectFunc;

                        resultFile = file;
                        // Here the parent model file's path supplies the directory, and new files
                        // are added as children of the model item.
                        projectPathName = parentItem.get_FileNames(0);
                        findProjectItemFunc = o => FindSubordinateFile(o, parentItem);
                        AddFileFromProjectFunc = o => VSProjectUtil.AddChildFile(parentItem,o);

                        HandleNHiberateGeneratedFile(resultFile, projectPathName, findProjectItemFunc, AddFileFromProjectFunc);
                    }
                    
                }
                else
                {
                    HandleGeneratedFile(file, parentItem);
                }
            }
            // References are added only when the generator requested at least one assembly.
            if (assemblyNeedToProject.Count > 0)
            {
                AddReferenceDLLsToProject(assemblyNeedToProject);
            }
            return primaryContent;
        }

        /// <summary>
        /// Path.ChangeExtension replaces only the last extension of the input name with the base
        /// class's default suffix; "Model.x" with a suffix ".y.cs" would give "Model.y.cs".
        /// </summary>
        private string GetGeneratedCodeFile(string inputFileName)
        {
            string suffix;
            DefaultExtension(out suffix);
            return Path.ChangeExtension(inputFileName, suffix);
        }

        /// <summary>
        /// Returns the parent only when the renamed item sits directly under a project item whose
        /// name ends with ".deco". In every other case it returns null and OnGlobalSymbolRenamed
        /// ignores the rename.
        /// </summary>
        private static ProjectItem GetParentRootFile(IVsHierarchy pHier, uint itemID)
        {
            ProjectItem item = VSProjectUtil.ConvertHierarcyToProjectItem(pHier, itemID);
            if (item == null)
            {
                return null;
            }
            ProjectItem parentItem = null;
            if (item.Collection.Parent != null)
            {
                parentItem = item.Collection.Parent as ProjectItem;
                if ((parentItem != null) && !parentItem.Name.EndsWith(".deco", StringComparison.OrdinalIgnoreCase))
                {
                    parentItem = null;
                }
            }
            return parentItem;
        }

        /// <summary>
        /// Calls two non-public static RenamingHelper methods through reflection. The
        /// ParameterModifier flags mark by-reference positions, and their output values are read
        /// back from the args array after the call. A root-namespace match is checked first, then a
        /// settings-property match; with neither, the result is Unknown.
        /// </summary>
        private static RefactorTypeEnum GetRefactorType(IVsHierarchy pHier, uint cRQNames, string[] rglpszRQName, string lpszNewName, out RefactorItems refactorItems)
        {
            refactorItems = new RefactorItems();
            BindingFlags invokeAttr = BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic;
            var modifiers = new ParameterModifier(2);
            modifiers[1] = true;
            // args[1] starts as the still-empty OldNamespace and receives the by-reference result
            // of the call.
            object[] args = new object[] { rglpszRQName[0], refactorItems.OldNamespace };
            object matched = typeof(RenamingHelper).InvokeMember(
                "IsRootNamespaceExpression",
                invokeAttr,
                null,
                null,
                args,
                new ParameterModifier[] { modifiers },
                CultureInfo.CurrentCulture,
                null
                );
            refactorItems.OldNamespace = args[1] as string;
            // Both conditions must hold. The reflective check has already run, so OldNamespace is
            // filled even when IsRootNamespaceRename rejects the rename.
            if (RenamingHelper.IsRootNamespaceRename(pHier, cRQNames, rglpszRQName, lpszNewName) && ((bool)matched))
            {
                return RefactorTypeEnum.RootNamespace;
            }
            modifiers = new ParameterModifier(3);
            modifiers[1] = true;
            modifiers[2] = true;
            args = new object[] { rglpszRQName[0], refactorItems.SettingsObject, refactorItems.SettingsProperty };
            matched = typeof(RenamingHelper).InvokeMember(
                "GetSettingsPropertyNames",
                invokeAttr,
                null,
                null,
                args,
                new ParameterModifier[] { modifiers },
                CultureInfo.CurrentCulture,
                null
                );
            if ((bool)matched)
            {
                // The property name comes from the by-reference result, while the settings object
                // name is taken from ParseRQName of the same qualified name.
                refactorItems.SettingsProperty = args[2] as string;
                refactorItems.SettingsObject = RenamingHelper.ParseRQName(rglpszRQName[0]);
                return RefactorTypeEnum.SettingsProperty;
            }
            return RefactorTypeEnum.Unknown;
        }

        /// <summary>
        /// Writes a result file beside the parent item's file, keeping only the file name of
        /// resultFile.FileName. Null content means the file should leave the project, so its item
        /// is deleted. Nothing happens when the name is blank or the parent is missing or has no
        /// files.
        /// </summary>
        internal void HandleGeneratedFile(IResultFile resultFile, ProjectItem parentItem)
        {
            if (!((StringUtil.EmptyOrSpace(resultFile.FileName) || (parentItem == null)) || (parentItem.FileCount < 1)))
            {
                string fileName = Path.GetFileName(resultFile.FileName);
                string path = Path.Combine(Path.GetDirectoryName(parentItem.get_FileNames(0)), fileName);
                try
                {
                    if (resultFile.FileContent != null)
                    {
                        byte[] buffer = FileUtils.StringToBytes(resultFile.FileContent, resultFile.Encoding);
                        // File.Create overwrites an existing file, so regeneration replaces the
                        // previous content.
                        using (FileStream stream = File.Create(path))
                        {
                            stream.Write(buffer, 0, buffer.Length);
                        }
                        // The file is added as a child only when no project item holds it yet, so
                        // repeated runs don't add it twice.
                        if (FindSubordinateFile(path, parentItem) == null)
                        {
                            VSProjectUtil.AddChildFile(parentItem, path);
                        }
                        // Non-source files are set to copy to the output directory if newer; a
                        // failure to set that property is ignored and the file stays in the
                        // project.
                        if (!resultFile.IsSourceFile)
                        {
                            ProjectItem projectItem = FindSubordinateFile(path, parentItem);
                            if (projectItem != null)
                            {
                                try
                                {
                                    projectItem.Properties.Item("CopyToOutputDirectory").Value = CopyToOutputDirectory.IfNewer;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        ProjectItem projectItem = FindSubordinateFile(path, parentItem);
                        if (projectItem != null)
                        {
                            projectItem.Delete();
                        }
                    }
                }
                catch (Exception)
                {
                    // On any failure, whatever file exists at the target path is deleted from disk
                    // and the exception is rethrown to GenerateCode.
                    if (!(StringUtil.EmptyOrSpace(path) || !File.Exists(path)))
                    {
                        File.Delete(path);
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Same write-or-delete logic as HandleGeneratedFile, but the caller supplies the directory
        /// source and the lookup and add functions, so one body serves both the model's folder and
        /// other projects. Unlike HandleGeneratedFile it checks only the file name, and it uses the
        /// item returned by AddFromFile directly.
        /// </summary>
        internal void HandleNHiberateGeneratedFile(IResultFile resultFile,
            string projectPathName,
            Func<string,ProjectItem > FindSubordinateFile,
            Func<string, ProjectItem> AddFromFile
            )
        {
            if (!StringUtil.EmptyOrSpace(resultFile.FileName))
            {
                string fileName = Path.GetFileName(resultFile.FileName);
                string path = Path.Combine(Path.GetDirectoryName(projectPathName), fileName);
                try
                {
                    if (resultFile.FileContent != null)
                    {
                        byte[] buffer = FileUtils.StringToBytes(resultFile.FileContent, resultFile.Encoding);
                        using (FileStream stream = File.Create(path))
                        {
                            stream.Write(buffer, 0, buffer.Length);
                        }
                        var projectItem = FindSubordinateFile(path);
                        if (projectItem == null)
                        {
                            projectItem = AddFromFile(path);
                        }
                        if (!resultFile.IsSourceFile)
                        {
                            if (projectItem != null)
                            {
                                try
                                {
                                    // Mapping files ending ".hbm.xml" become embedded resources
                                    // that are never copied; ".cfg.xml" files are always copied to
                                    // output. Other non-source files keep their default
                                    // properties, and any property failure is ignored.
                                    if (fileName.EndsWith(".hbm.xml", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        PropertiesUtility.BuildAction(projectItem.Properties, BuildAction.EmbeddedResource);
                                        PropertiesUtility.CopyToOutputDirectory(projectItem.Properties, CopyToOutputDirectory.Never);
                                    }
                                    else if (fileName.EndsWith(".cfg.xml", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        PropertiesUtility.CopyToOutputDirectory(projectItem.Properties, CopyToOutputDirectory.Always);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }


                    }
                    else
                    {
                        var projectItem = FindSubordinateFile(path);
                        if (projectItem != null)
                        {
                            projectItem.Delete();
                        }
                    }
                }
                catch (Exception)
                {
                    // As in HandleGeneratedFile, a failure deletes any file at the target path and
                    // rethrows.
                    if (!(StringUtil.EmptyOrSpace(path) || !File.Exists(path)))
                    {
                        File.Delete(path);
                    }
                    throw;
                }
            }
        }


        /// <summary>
        /// A rename is reported only when a cached name exists and differs from the item's current
        /// file name. The entry is then removed, so the rename is reported once and the next run
        /// regenerates normally; a cached name equal to the current one stays in the cache.
        /// </summary>
        private bool IsRenameOperation(ORDesigner.Common.VSProjectItem item)
        {
            SiteServiceProvider.GetService(typeof(IVsHierarchy));
            string fileName;
            if (((item.Hierarchy != null) && oldNameCache.TryGetValue(item.ItemId, out fileName)) && !StringUtil.EqualValue(VSProjectUtil.GetProjectItemFilename(item.ProjectItem), fileName, true))
            {
                oldNameCache.Remove(item.ItemId);
                return true;
            }
            return false;
        }

        public int OnAddParams(IVsHierarchy pHier, uint itemid, string lpszRQName, uint cParams, uint[] rgszParamIndexes, string[] rgszRQTypeNames, string[] rgszParamNames)
        {
            // Every parameter-refactoring callback refuses with E_NOTIMPL and attaches a message.
            SetErrorInfo(VSConstants.E_NOTIMPL, ResourceStrings.CG_ParamModNotSupported);
            return VSConstants.E_NOTIMPL;
        }

        public int OnBeforeAddParams(IVsHierarchy pHier, uint itemid, string lpszRQName, uint cParams, uint[] rgszParamIndexes, string[] rgszRQTypeNames, string[] rgszParamNames, out Array prgAdditionalCheckoutVSITEMIDs)
        {
            prgAdditionalCheckoutVSITEMIDs = null;
            SetErrorInfo(VSConstants.E_NOTIMPL, ResourceStrings.CG_ParamModNotSupported);
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Returning 0 accepts renames that GetRefactorType recognises, while E_NOTIMPL declines
        /// the rest. No extra items are requested for checkout.
        /// </summary>
        public int OnBeforeGlobalSymbolRenamed(IVsHierarchy pHier, uint itemid, uint cRQNames, string[] rglpszRQName, string lpszNewName, out Array prgAdditionalCheckoutVSITEMIDs)
        {
            prgAdditionalCheckoutVSITEMIDs = null;
            RefactorItems refactorItems;
            if (GetRefactorType(pHier, cRQNames, rglpszRQName, lpszNewName, out refactorItems) != RefactorTypeEnum.Unknown)
            {
                return 0;
            }
            return VSConstants.E_NOTIMPL;
        }

        public int OnBeforeRemoveParams(IVsHierarchy pHier, uint itemid, string lpszRQName, uint cParamIndexes, uint[] rgParamIndexes, out Array prgAdditionalCheckoutVSITEMIDs)
        {
            prgAdditionalCheckoutVSITEMIDs = null;
            SetErrorInfo(VSConstants.E_NOTIMPL, ResourceStrings.CG_ParamModNotSupported);
            return VSConstants.E_NOTIMPL;
        }

        public int OnBeforeReorderParams(IVsHierarchy pHier, uint itemid, string lpszRQName, uint cParamIndexes, uint[] rgParamIndexes, out Array prgAdditionalCheckoutVSITEMIDs)
        {
            prgAdditionalCheckoutVSITEMIDs = null;
            SetErrorInfo(VSConstants.E_NOTIMPL, ResourceStrings.CG_ParamModNotSupported);
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Always returns 0; renames that do not belong to a ".deco" item, are unrecognised, or set
        /// the namespace to its current value change nothing.
        /// </summary>
        public int OnGlobalSymbolRenamed(IVsHierarchy pHier, uint itemid, uint cRQNames, string[] rglpszRQName, string lpszNewName)
        {
            RefactorItems refactorItems;
            ProjectItem parentRootFile = GetParentRootFile(pHier, itemid);
            if (parentRootFile != null)
            {
                RefactorTypeEnum refactorType = GetRefactorType(pHier, cRQNames, rglpszRQName, lpszNewName, out refactorItems);
                if (refactorType == RefactorTypeEnum.Unknown)
                {
                    return 0;
                }
                if (StringUtil.EqualValue(refactorItems.OldNamespace, lpszNewName))
                {
                    return 0;
                }
                IDataClassDesigners idataClassDesigners = Services.IDataClassDesigners;
                if (idataClassDesigners != null)
                {
                    // Remembers whether a designer was already open. A model opened only for this
                    // change is saved and closed afterwards, so the edit reaches disk without
                    // leaving an extra designer open.
                    bool designerActive = idataClassDesigners.IsDesignerActive(parentRootFile);
                    if (idataClassDesigners.OpenModel(parentRootFile) is ModelBuilder builder)
                    {
                        DataContext objectModel = builder.ObjectModel as DataContext;
                        if (objectModel != null)
                        {
                            ChangeInMemory(objectModel, refactorType, refactorItems, lpszNewName);
                        }
                        if (!designerActive)
                        {
                            builder.Save();
                            builder.Close();
                        }
                    }
                }
                else
                {
                    // Without the designer service, the model file on disk is loaded, changed and
                    // saved directly.
                    ChangeInFile(VSProjectUtil.GetProjectItemFilename(parentRootFile), refactorType, refactorItems, lpszNewName);
                }
            }
            return 0;
        }

        public int OnRemoveParams(IVsHierarchy pHier, uint itemid, string lpszRQName, uint cParamIndexes, uint[] rgParamIndexes)
        {
            SetErrorInfo(VSConstants.E_NOTIMPL, ResourceStrings.CG_ParamModNotSupported);
            return VSConstants.E_NOTIMPL;
        }

        public int OnReorderParams(IVsHierarchy pHier, uint itemid, string lpszRQName, uint cParamIndexes, uint[] rgParamIndexes)
        {
            SetErrorInfo(VSConstants.E_NOTIMPL, ResourceStrings.CG_ParamModNotSupported);
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// A non-blank CustomToolNamespace overrides both namespaces. Otherwise only blank
        /// namespaces are filled from FileNameSpace, or set to null when FileNameSpace is blank
        /// too. With no custom namespace, ContextNamespace "A.B" stays, while a blank
        /// EntityNamespace with FileNameSpace "MyApp" becomes "MyApp"; a failed property read
        /// counts as no custom namespace.
        /// </summary>
        private void PatchNamespace(DataContext dc)
        {
            var projectItem = SiteServiceProvider.GetService(typeof(ProjectItem)) as ProjectItem;
            if (projectItem != null)
            {
                string customToolNamespace = null;
                try
                {
                    customToolNamespace = projectItem.Properties.Item("CustomToolNamespace").Value as string;
                }
                catch (Exception)
                {
                }
                if (StringUtil.EmptyOrSpace(customToolNamespace))
                {
                    if (StringUtil.EmptyOrSpace(dc.ContextNamespace))
                    {
                        dc.ContextNamespace = StringUtil.NotEmptyAfterTrim(FileNameSpace) ? FileNameSpace : null;
                    }
                    if (StringUtil.EmptyOrSpace(dc.EntityNamespace))
                    {
                        dc.EntityNamespace = StringUtil.NotEmptyAfterTrim(FileNameSpace) ? FileNameSpace : null;
                    }
                }
                else
                {
                    dc.ContextNamespace = customToolNamespace;
                    dc.EntityNamespace = customToolNamespace;
                }
            }
        }

        /// <summary>
        /// Adds the assemblies the generated code needs to the project; a failure becomes a
        /// warning of the custom tool.
        /// </summary>
        private void AddReferenceDLLsToProject(ICollection<string> referenceDLLs)
        {
            // A non-empty string means adding references failed. It is reported only when a
            // progress callback exists, with warning flag 1, level 0 and line and column 0, so it
            // attaches to the file rather than a position.
            string error = CodeGenUtils.AddReferenceDLLToProject(SiteServiceProvider, referenceDLLs);
            if (!string.IsNullOrEmpty(error) && CodeGeneratorProgress != null)
            {
                CodeGeneratorProgress.GeneratorError(1, 0, error, 0, 0);
            }
        }

        /// <summary>
        /// Attaches the message to the shell's error info so the HRESULT returned by the refactor
        /// callbacks carries an explanation; nothing is set when the IVsUIShell service is
        /// unavailable.
        /// </summary>
        private void SetErrorInfo(int hr, string errorMessage)
        {
            if (GetService(typeof(IVsUIShell)) is IVsUIShell)
            {
                ((IVsUIShell)base.GetService(typeof(IVsUIShell))).SetErrorInfo(hr, errorMessage, 0, null, null);
            }
        }
    }
}
