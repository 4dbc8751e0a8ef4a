// Stand-in for Visual Studio itself: the open-document service (SVsUIShellOpenDocument), which
// hands out the editor factory registered under an editor type.
using System;
using System.Linq;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VsHost
{
    public partial class VsShell : IVsUIShellOpenDocument
    {
        int IVsUIShellOpenDocument.GetStandardEditorFactory(uint dwReserved, ref Guid pguidEditorType, string pszMkDocument, ref Guid rguidLogicalView, out string pbstrPhysicalView, out IVsEditorFactory ppEF)
        {
            Guid editorType = pguidEditorType;
            // The file name is ignored here, so an empty editor type matches only a factory
            // registered under the empty guid, unlike Visual Studio, which then picks the default
            // editor for the document.
            ppEF = editors.Values.Where(e => e.Key == editorType).Select(e => e.Value).FirstOrDefault();
            pbstrPhysicalView = null;
            return ppEF == null ? E_FAIL : ppEF.MapLogicalView(ref rguidLogicalView, out pbstrPhysicalView);
        }

        int IVsUIShellOpenDocument.OpenDocumentViaProject(string pszMkDocument, ref Guid rguidLogicalView, out IServiceProvider ppSP, out IVsUIHierarchy ppHier, out uint pitemid, out IVsWindowFrame ppWindowFrame) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.OpenStandardEditor(uint grfOpenStandard, string pszMkDocument, ref Guid rguidLogicalView, string pszOwnerCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, IServiceProvider psp, out IVsWindowFrame ppWindowFrame) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.OpenStandardPreviewer(uint ospOpenDocPreviewer, string pszURL, VSPREVIEWRESOLUTION resolution, uint dwReserved) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.MapLogicalView(ref Guid rguidEditorType, ref Guid rguidLogicalView, out string pbstrPhysicalView) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.OpenSpecificEditor(uint grfOpenSpecific, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, string pszOwnerCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, IServiceProvider pSPHierContext, out IVsWindowFrame ppWindowFrame) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.InitializeEditorInstance(uint grfIEI, IntPtr punkDocView, IntPtr punkDocData, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, string pszOwnerCaption, string pszEditorCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, IServiceProvider pSPHierContext, ref Guid rguidCmdUI, out IVsWindowFrame ppWindowFrame) => throw new NotImplementedException();
        /// <summary>Open when a document window shows the file; that window's frame is handed out.</summary>
        int IVsUIShellOpenDocument.IsDocumentOpen(IVsUIHierarchy pHierCaller, uint itemidCaller, string pszMkDocument, ref Guid rguidLogicalView, uint grfIDO, out IVsUIHierarchy ppHierOpen, uint[] pitemidOpen, out IVsWindowFrame ppWindowFrame, out int pfOpen)
        {
            ppWindowFrame = documents.Values.FirstOrDefault(f => string.Equals(f.Document, pszMkDocument, StringComparison.OrdinalIgnoreCase));
            // The hierarchy and item id of the open document are not filled in, and the logical
            // view and flags are ignored, whereas Visual Studio returns the owning hierarchy and
            // item.
            ppHierOpen = null;
            pfOpen = ppWindowFrame == null ? 0 : 1;
            return 0;
        }
        int IVsUIShellOpenDocument.IsDocumentInAProject(string pszMkDocument, out IVsUIHierarchy ppUIH, out uint pitemid, out IServiceProvider ppSP, out int pDocInProj) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.IsSpecificDocumentViewOpen(IVsUIHierarchy pHierCaller, uint itemidCaller, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, uint grfIDO, out IVsUIHierarchy ppHierOpen, out uint pitemidOpen, out IVsWindowFrame ppWindowFrame, out int pfOpen) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.OpenDocumentViaProjectWithSpecific(string pszMkDocument, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, out IServiceProvider ppSP, out IVsUIHierarchy ppHier, out uint pitemid, out IVsWindowFrame ppWindowFrame) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.OpenCopyOfStandardEditor(IVsWindowFrame pWindowFrame, ref Guid rguidLogicalView, out IVsWindowFrame ppNewWindowFrame) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.GetFirstDefaultPreviewer(out string pbstrDefBrowserPath, out int pfIsInternalBrowser, out int pfIsSystemBrowser) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.SearchProjectsForRelativePath(uint grfRPS, string pszRelPath, string[] rgbstrAbsolutePaths) => throw new NotImplementedException();
        int IVsUIShellOpenDocument.AddStandardPreviewer(string pszExePath, string pszDisplayName, int fUseDDE, string pszDDEService, string pszDDETopicOpenURL, string pszDDEItemOpenURL, string pszDDETopicActivate, string pszDDEItemActivate, uint aspAddPreviewerFlags) => throw new NotImplementedException();
    }
}
