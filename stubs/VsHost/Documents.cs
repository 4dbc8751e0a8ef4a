// Stand-in for Visual Studio itself: editor registration, opening and saving documents, the
// running document table, query edit/save (always allowed), track-project-documents events and
// the solution's events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VsHost
{
    public partial class VsShell : IVsRegisterEditors, IVsRunningDocumentTable, IVsQueryEditQuerySave2, IVsTrackProjectDocuments2, IVsSolution
    {
        private const uint CEF_OPENFILE = 2;
        private const uint VSITEMID_NIL = 0xFFFFFFFF;
        private readonly Dictionary<uint, KeyValuePair<Guid, IVsEditorFactory>> editors = new Dictionary<uint, KeyValuePair<Guid, IVsEditorFactory>>();
        private readonly Dictionary<uint, WindowFrame> documents = new Dictionary<uint, WindowFrame>();
        private readonly Dictionary<uint, IVsTrackProjectDocumentsEvents2> trackSinks = new Dictionary<uint, IVsTrackProjectDocumentsEvents2>();
        private readonly Dictionary<uint, IVsSolutionEvents> solutionSinks = new Dictionary<uint, IVsSolutionEvents>();

        /// <summary>The registration attributes of the loaded packages with this type name.</summary>
        public IEnumerable<Attribute> Registrations(string attributeName)
        {
            return packages.Values.SelectMany(p => Registrations(p, attributeName));
        }

        public static IEnumerable<Attribute> Registrations(IVsPackage package, string attributeName)
        {
            return Attribute.GetCustomAttributes(package.GetType(), true).Where(a => a.GetType().Name == attributeName);
        }

        public static object Value(Attribute attribute, string property)
        {
            return attribute.GetType().GetProperty(property).GetValue(attribute, null);
        }

        /// <summary>
        /// Opens the file in the editor registered for its extension: the factory creates the doc
        /// data and doc view, the doc data is entered in the running document table and loaded,
        /// and the view is shown in a document frame (when show is false the frame is made but not
        /// shown). A file with no registered editor opens in a plain text window.
        /// </summary>
        public WindowFrame OpenDocument(string path, bool show = true)
        {
            path = Path.GetFullPath(path);
            WindowFrame open = documents.Values.FirstOrDefault(f => string.Equals(f.Document, path, StringComparison.OrdinalIgnoreCase));
            if (open != null)
            {
                if (show)
                {
                    ((IVsWindowFrame)open).Show();
                }
                return open;
            }
            Attribute registration = Registrations("ProvideEditorExtensionAttribute")
                .FirstOrDefault(a => string.Equals((string)Value(a, "Extension"), Path.GetExtension(path), StringComparison.OrdinalIgnoreCase));
            Guid editorGuid = registration == null ? Guid.Empty : ((Type)Value(registration, "FactoryType")).GUID;
            IVsEditorFactory factory = editors.Values.Where(e => e.Key == editorGuid).Select(e => e.Value).FirstOrDefault();
            if (factory == null)
            {
                return OpenTextDocument(path, show);
            }
            EnvDTE.ProjectItem item = Dte.Solution.FindProjectItem(path);
            IntPtr docViewPointer, docDataPointer;
            string caption;
            Guid commandUI;
            int flags;
            // Unlike Visual Studio, which passes the project's hierarchy and the file's item id to
            // the editor factory, this stub passes no hierarchy, VSITEMID_NIL and no existing doc
            // data.
            Marshal.ThrowExceptionForHR(factory.CreateEditorInstance(CEF_OPENFILE, path, null, null, VSITEMID_NIL, IntPtr.Zero,
                out docViewPointer, out docDataPointer, out caption, out commandUI, out flags));
            object docView = Marshal.GetObjectForIUnknown(docViewPointer);
            object docData = Marshal.GetObjectForIUnknown(docDataPointer);
            Marshal.Release(docViewPointer);
            Marshal.Release(docDataPointer);
            WindowFrame frame = new WindowFrame(this, Path.GetFileName(path) + caption, docView) { Document = path, DocData = docData };
            System.Reflection.PropertyInfo frameProperty = docView.GetType().GetProperty("Frame", typeof(IVsWindowFrame));
            if (frameProperty != null)
            {
                frameProperty.SetValue(docView, frame, null);
            }
            uint cookie = nextCookie++;
            documents[cookie] = frame;
            IVsPersistDocData persist = docData as IVsPersistDocData;
            if (persist != null)
            {
                persist.SetUntitledDocPath(path);
                try
                {
                    Marshal.ThrowExceptionForHR(persist.LoadDocData(path));
                }
                catch
                {
                    // A document that does not load leaves the running document table: opening it again loads it again.
                    documents.Remove(cookie);
                    throw;
                }
            }
            if (show)
            {
                ((IVsWindowFrame)frame).Show();
            }
            return frame;
        }

        /// <summary>
        /// Saves the frame's doc data (a plain text document has no edits: its file is current),
        /// then runs the item's custom tool (a text template's too) as the shell does on save.
        /// </summary>
        public void SaveDocument(WindowFrame frame)
        {
            string newName;
            int cancelled = 0;
            IVsPersistDocData persist = frame.DocData as IVsPersistDocData;
            if (persist != null)
            {
                Marshal.ThrowExceptionForHR(persist.SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out newName, out cancelled));
            }
            WriteLine("Saved " + frame.Document + ".");
            ProjectItem item = Dte.Solution.FindProjectItem(frame.Document) as ProjectItem;
            if (cancelled == 0 && item != null && (IsTextTemplate(frame.Document) || !string.IsNullOrEmpty(item.Properties.Item("CustomTool").Value as string)))
            {
                RunCustomTool(frame.Document);
            }
        }

        /// <summary>Tells the files' editor factories and the advised sinks that files were added to the project.</summary>
        public void OnAfterAddFiles(string[] files)
        {
            Array.ForEach(files, NotifyItemAdded);
            foreach (IVsTrackProjectDocumentsEvents2 sink in trackSinks.Values.ToArray())
            {
                // The sinks get a null project and default flags here, where Visual Studio passes
                // the project that holds the files and its add flags.
                sink.OnAfterAddFilesEx(1, files.Length, new IVsProject[1], new[] { 0 }, files, new VSADDFILEFLAGS[files.Length]);
            }
        }

        /// <summary>Renames the file's open document and tells its editor factory and the advised sinks that it was renamed in the project.</summary>
        public void OnAfterRenameFile(string oldName, string newName)
        {
            OnItemRenamed(oldName, newName);
            foreach (IVsTrackProjectDocumentsEvents2 sink in trackSinks.Values.ToArray())
            {
                // As with adding files, the sinks get a null project and default rename flags
                // rather than the project Visual Studio would pass.
                sink.OnAfterRenameFiles(1, 1, new IVsProject[1], new[] { 0 }, new[] { oldName }, new[] { newName }, new VSRENAMEFILEFLAGS[1]);
            }
        }

        int IVsRegisterEditors.RegisterEditor(ref Guid rguidEditor, IVsEditorFactory pVsPF, out uint pdwCookie)
        {
            pdwCookie = nextCookie++;
            editors[pdwCookie] = new KeyValuePair<Guid, IVsEditorFactory>(rguidEditor, pVsPF);
            pVsPF.SetSite(this);
            return 0;
        }

        int IVsRegisterEditors.UnregisterEditor(uint dwCookie)
        {
            KeyValuePair<Guid, IVsEditorFactory> editor;
            if (editors.TryGetValue(dwCookie, out editor))
            {
                editor.Value.Close();
                editors.Remove(dwCookie);
            }
            return 0;
        }

        int IVsRunningDocumentTable.FindAndLockDocument(uint dwRDTLockType, string pszMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData, out uint pdwCookie)
        {
            // The lock type is ignored and no lock count is kept; unlike Visual Studio, this stub
            // returns no hierarchy and VSITEMID_NIL as the item id, even for a document it finds.
            KeyValuePair<uint, WindowFrame> entry = documents.FirstOrDefault(d => string.Equals(d.Value.Document, pszMkDocument, StringComparison.OrdinalIgnoreCase));
            ppHier = null;
            pitemid = VSITEMID_NIL;
            pdwCookie = entry.Key;
            ppunkDocData = entry.Value == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(entry.Value.DocData);
            return entry.Value == null ? 1 : 0;
        }

        int IVsQueryEditQuerySave2.QueryEditFiles(uint rgfQueryEdit, int cFiles, string[] rgpszMkDocuments, uint[] rgrgf, VSQEQS_FILE_ATTRIBUTE_DATA[] rgFileInfo, out uint pfEditVerdict, out uint prgfMoreInfo)
        {
            // Every edit is allowed here, whatever the files' read-only or source-control state,
            // where Visual Studio may check files out, prompt or refuse the edit.
            pfEditVerdict = (uint)tagVSQueryEditResult.QER_EditOK;
            prgfMoreInfo = 0;
            return 0;
        }

        int IVsTrackProjectDocuments2.AdviseTrackProjectDocumentsEvents(IVsTrackProjectDocumentsEvents2 pEventSink, out uint pdwCookie)
        {
            pdwCookie = nextCookie++;
            trackSinks[pdwCookie] = pEventSink;
            return 0;
        }

        int IVsSolution.AdviseSolutionEvents(IVsSolutionEvents pSink, out uint pdwCookie)
        {
            pdwCookie = nextCookie++;
            solutionSinks[pdwCookie] = pSink;
            return 0;
        }

        /// <summary>
        /// These running-document-table members throw NotImplementedException, where Visual Studio
        /// implements each of them.
        /// </summary>
        int IVsRunningDocumentTable.RegisterAndLockDocument(uint grfRDTLockType, string pszMkDocument, IVsHierarchy pHier, uint itemid, IntPtr punkDocData, out uint pdwCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.LockDocument(uint grfRDTLockType, uint dwCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.UnlockDocument(uint grfRDTLockType, uint dwCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.RenameDocument(string pszMkDocumentOld, string pszMkDocumentNew, IntPtr pHier, uint itemidNew) => throw new NotImplementedException();
        int IVsRunningDocumentTable.AdviseRunningDocTableEvents(IVsRunningDocTableEvents pSink, out uint pdwCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.UnadviseRunningDocTableEvents(uint dwCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.GetDocumentInfo(uint docCookie, out uint pgrfRDTFlags, out uint pdwReadLocks, out uint pdwEditLocks, out string pbstrMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData) => throw new NotImplementedException();
        int IVsRunningDocumentTable.NotifyDocumentChanged(uint dwCookie, uint grfDocChanged) => throw new NotImplementedException();
        int IVsRunningDocumentTable.NotifyOnAfterSave(uint dwCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.GetRunningDocumentsEnum(out IEnumRunningDocuments ppenum) => throw new NotImplementedException();
        int IVsRunningDocumentTable.SaveDocuments(uint grfSaveOpts, IVsHierarchy pHier, uint itemid, uint docCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.NotifyOnBeforeSave(uint dwCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.RegisterDocumentLockHolder(uint grfRDLH, uint dwCookie, IVsDocumentLockHolder pLockHolder, out uint pdwLHCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.UnregisterDocumentLockHolder(uint dwLHCookie) => throw new NotImplementedException();
        int IVsRunningDocumentTable.ModifyDocumentFlags(uint docCookie, uint grfFlags, int fSet) => throw new NotImplementedException();
        /// <summary>
        /// These query-save members throw NotImplementedException in this stub, while Visual Studio
        /// implements them.
        /// </summary>
        int IVsQueryEditQuerySave2.DeclareReloadableFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo) => throw new NotImplementedException();
        int IVsQueryEditQuerySave2.DeclareUnreloadableFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo) => throw new NotImplementedException();
        int IVsQueryEditQuerySave2.OnAfterSaveUnreloadableFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo) => throw new NotImplementedException();
        int IVsQueryEditQuerySave2.IsReloadable(string pszMkDocument, out int pbResult) => throw new NotImplementedException();
        int IVsQueryEditQuerySave2.BeginQuerySaveBatch() => throw new NotImplementedException();
        int IVsQueryEditQuerySave2.EndQuerySaveBatch() => throw new NotImplementedException();
        int IVsQueryEditQuerySave2.QuerySaveFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo, out uint pdwQSResult) => throw new NotImplementedException();
        int IVsQueryEditQuerySave2.QuerySaveFiles(uint rgfQuerySave, int cFiles, string[] rgpszMkDocuments, uint[] rgrgf, VSQEQS_FILE_ATTRIBUTE_DATA[] rgFileInfo, out uint pdwQSResult) => throw new NotImplementedException();
        /// <summary>
        /// These track-project-documents members, including unadvising a sink, throw
        /// NotImplementedException, unlike Visual Studio.
        /// </summary>
        int IVsTrackProjectDocuments2.BeginBatch() => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.EndBatch() => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.Flush() => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnQueryAddFiles(IVsProject pProject, int cFiles, string[] rgpszMkDocuments, VSQUERYADDFILEFLAGS[] rgFlags, VSQUERYADDFILERESULTS[] pSummaryResult, VSQUERYADDFILERESULTS[] rgResults) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterAddFilesEx(IVsProject pProject, int cFiles, string[] rgpszMkDocuments, VSADDFILEFLAGS[] rgFlags) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterAddFiles(IVsProject pProject, int cFiles, string[] rgpszMkDocuments) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterAddDirectoriesEx(IVsProject pProject, int cDirectories, string[] rgpszMkDocuments, VSADDDIRECTORYFLAGS[] rgFlags) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterAddDirectories(IVsProject pProject, int cDirectories, string[] rgpszMkDocuments) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterRemoveFiles(IVsProject pProject, int cFiles, string[] rgpszMkDocuments, VSREMOVEFILEFLAGS[] rgFlags) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterRemoveDirectories(IVsProject pProject, int cDirectories, string[] rgpszMkDocuments, VSREMOVEDIRECTORYFLAGS[] rgFlags) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnQueryRenameFiles(IVsProject pProject, int cFiles, string[] rgszMkOldNames, string[] rgszMkNewNames, VSQUERYRENAMEFILEFLAGS[] rgFlags, VSQUERYRENAMEFILERESULTS[] pSummaryResult, VSQUERYRENAMEFILERESULTS[] rgResults) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnQueryRenameFile(IVsProject pProject, string pszMkOldName, string pszMkNewName, VSRENAMEFILEFLAGS flags, out int pfRenameCanContinue) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterRenameFiles(IVsProject pProject, int cFiles, string[] rgszMkOldNames, string[] rgszMkNewNames, VSRENAMEFILEFLAGS[] rgFlags) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterRenameFile(IVsProject pProject, string pszMkOldName, string pszMkNewName, VSRENAMEFILEFLAGS flags) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnQueryRenameDirectories(IVsProject pProject, int cDirs, string[] rgszMkOldNames, string[] rgszMkNewNames, VSQUERYRENAMEDIRECTORYFLAGS[] rgFlags, VSQUERYRENAMEDIRECTORYRESULTS[] pSummaryResult, VSQUERYRENAMEDIRECTORYRESULTS[] rgResults) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterRenameDirectories(IVsProject pProject, int cDirs, string[] rgszMkOldNames, string[] rgszMkNewNames, VSRENAMEDIRECTORYFLAGS[] rgFlags) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnQueryAddDirectories(IVsProject pProject, int cDirectories, string[] rgpszMkDocuments, VSQUERYADDDIRECTORYFLAGS[] rgFlags, VSQUERYADDDIRECTORYRESULTS[] pSummaryResult, VSQUERYADDDIRECTORYRESULTS[] rgResults) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnQueryRemoveFiles(IVsProject pProject, int cFiles, string[] rgpszMkDocuments, VSQUERYREMOVEFILEFLAGS[] rgFlags, VSQUERYREMOVEFILERESULTS[] pSummaryResult, VSQUERYREMOVEFILERESULTS[] rgResults) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnQueryRemoveDirectories(IVsProject pProject, int cDirectories, string[] rgpszMkDocuments, VSQUERYREMOVEDIRECTORYFLAGS[] rgFlags, VSQUERYREMOVEDIRECTORYRESULTS[] pSummaryResult, VSQUERYREMOVEDIRECTORYRESULTS[] rgResults) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.OnAfterSccStatusChanged(IVsProject pProject, int cFiles, string[] rgpszMkDocuments, uint[] rgdwSccStatus) => throw new NotImplementedException();
        int IVsTrackProjectDocuments2.UnadviseTrackProjectDocumentsEvents(uint dwCookie) => throw new NotImplementedException();
        /// <summary>
        /// These solution members throw NotImplementedException in this stub, where Visual Studio
        /// implements them.
        /// </summary>
        int IVsSolution.GetProjectEnum(uint grfEnumFlags, ref Guid rguidEnumOnlyThisType, out IEnumHierarchies ppenum) => throw new NotImplementedException();
        int IVsSolution.CreateProject(ref Guid rguidProjectType, string lpszMoniker, string lpszLocation, string lpszName, uint grfCreateFlags, ref Guid iidProject, out IntPtr ppProject) => throw new NotImplementedException();
        int IVsSolution.GenerateUniqueProjectName(string lpszRoot, out string pbstrProjectName) => throw new NotImplementedException();
        int IVsSolution.GetProjectOfGuid(ref Guid rguidProjectID, out IVsHierarchy ppHierarchy) => throw new NotImplementedException();
        int IVsSolution.GetGuidOfProject(IVsHierarchy pHierarchy, out Guid pguidProjectID) => throw new NotImplementedException();
        int IVsSolution.SaveSolutionElement(uint grfSaveOpts, IVsHierarchy pHier, uint docCookie) => throw new NotImplementedException();
        int IVsSolution.CloseSolutionElement(uint grfCloseOpts, IVsHierarchy pHier, uint docCookie) => throw new NotImplementedException();
        int IVsSolution.GetProjectOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) => throw new NotImplementedException();
        int IVsSolution.GetProjrefOfProject(IVsHierarchy pHierarchy, out string pbstrProjref) => throw new NotImplementedException();
        int IVsSolution.GetProjectInfoOfProjref(string pszProjref, int propid, out object pvar) => throw new NotImplementedException();
        int IVsSolution.AddVirtualProject(IVsHierarchy pHierarchy, uint grfAddVPFlags) => throw new NotImplementedException();
        int IVsSolution.GetItemOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out uint pitemid, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) => throw new NotImplementedException();
        int IVsSolution.GetProjrefOfItem(IVsHierarchy pHierarchy, uint itemid, out string pbstrProjref) => throw new NotImplementedException();
        int IVsSolution.GetItemInfoOfProjref(string pszProjref, int propid, out object pvar) => throw new NotImplementedException();
        /// <summary>The folder project's hierarchy, asked by its unique name.</summary>
        int IVsSolution.GetProjectOfUniqueName(string pszUniqueName, out IVsHierarchy ppHierarchy)
        {
            // Only the single project Dte.Project is known here, while Visual Studio looks through
            // every project loaded in the solution.
            ppHierarchy = pszUniqueName == Dte.Project.UniqueName ? Dte.Project.Hierarchy : null;
            return ppHierarchy == null ? E_FAIL : 0;
        }
        /// <summary>
        /// The remaining solution members, including unadvising solution events, throw
        /// NotImplementedException, where Visual Studio implements them.
        /// </summary>
        int IVsSolution.GetUniqueNameOfProject(IVsHierarchy pHierarchy, out string pbstrUniqueName) => throw new NotImplementedException();
        int IVsSolution.GetProperty(int propid, out object pvar) => throw new NotImplementedException();
        int IVsSolution.SetProperty(int propid, object var) => throw new NotImplementedException();
        int IVsSolution.OpenSolutionFile(uint grfOpenOpts, string pszFilename) => throw new NotImplementedException();
        int IVsSolution.QueryEditSolutionFile(out uint pdwEditResult) => throw new NotImplementedException();
        int IVsSolution.CreateSolution(string lpszLocation, string lpszName, uint grfCreateFlags) => throw new NotImplementedException();
        int IVsSolution.GetProjectFactory(uint dwReserved, Guid[] pguidProjectType, string pszMkProject, out IVsProjectFactory ppProjectFactory) => throw new NotImplementedException();
        int IVsSolution.GetProjectTypeGuid(uint dwReserved, string pszMkProject, out Guid pguidProjectType) => throw new NotImplementedException();
        int IVsSolution.OpenSolutionViaDlg(string pszStartDirectory, int fDefaultToAllProjectsFilter) => throw new NotImplementedException();
        int IVsSolution.AddVirtualProjectEx(IVsHierarchy pHierarchy, uint grfAddVPFlags, ref Guid rguidProjectID) => throw new NotImplementedException();
        int IVsSolution.QueryRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved, out int pfRenameCanContinue) => throw new NotImplementedException();
        int IVsSolution.OnAfterRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved) => throw new NotImplementedException();
        int IVsSolution.RemoveVirtualProject(IVsHierarchy pHierarchy, uint grfRemoveVPFlags) => throw new NotImplementedException();
        int IVsSolution.CreateNewProjectViaDlg(string pszExpand, string pszSelect, uint dwReserved) => throw new NotImplementedException();
        int IVsSolution.GetVirtualProjectFlags(IVsHierarchy pHierarchy, out uint pgrfAddVPFlags) => throw new NotImplementedException();
        int IVsSolution.GenerateNextDefaultProjectName(string pszBaseName, string pszLocation, out string pbstrProjectName) => throw new NotImplementedException();
        int IVsSolution.GetProjectFilesInSolution(uint grfGetOpts, uint cProjects, string[] rgbstrProjectNames, out uint pcProjectsFetched) => throw new NotImplementedException();
        int IVsSolution.CanCreateNewProjectAtLocation(int fCreateNewSolution, string pszFullProjectFilePath, out int pfCanCreate) => throw new NotImplementedException();
        int IVsSolution.UnadviseSolutionEvents(uint dwCookie) => throw new NotImplementedException();
        int IVsSolution.GetSolutionInfo(out string pbstrSolutionDirectory, out string pbstrSolutionFile, out string pbstrUserOptsFile) => throw new NotImplementedException();
    }
}
