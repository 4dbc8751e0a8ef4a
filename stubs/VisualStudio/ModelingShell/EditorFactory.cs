// Stand-in for the DSL Tools editor factory and error list (Microsoft.VisualStudio.Modeling.Shell
// ModelingEditorFactory, ModelingErrorListProvider, ModelingErrorListItem and the document identity the error
// list providers are kept under).
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Microsoft.VisualStudio.Modeling.Shell
{
    /// <summary>
    /// Creates the doc data (or takes the one already open) and the doc view of a document through its subclass's
    /// overrides, and hands them to the shell as IUnknown pointers.
    /// </summary>
    public abstract class ModelingEditorFactory : IVsEditorFactory
    {
        private const int E_ABORT = unchecked((int)0x80004004);
        private const int VS_E_INCOMPATIBLEDOCDATA = unchecked((int)0x80041FEA);
        private static readonly Guid LogicalViewDesigner = new Guid("7651A702-06E5-11D1-8EBD-00A0C90F26EA");
        private readonly Hashtable errorListProviders = new Hashtable();

        protected ModelingEditorFactory(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; private set; }

        /// <summary>Set by a subclass while creating to stop the editor from opening.</summary>
        protected int CancelEditorCreate { get; set; }

        public abstract ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId);

        protected abstract ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption);

        protected virtual ModelingDocData GetDocData(object existingDocData)
        {
            return existingDocData as ModelingDocData;
        }

        /// <summary>The physical view for a logical view: the designer (empty name) for the primary and designer views.</summary>
        protected virtual string MapLogicalView(Guid logicalView, object viewContext)
        {
            return logicalView == VSConstants.LOGVIEWID_Primary || logicalView == LogicalViewDesigner ? string.Empty : null;
        }

        public virtual int CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW)
        {
            ppunkDocView = IntPtr.Zero;
            ppunkDocData = IntPtr.Zero;
            pbstrEditorCaption = null;
            pguidCmdUI = GetType().GUID;
            pgrfCDW = 0;
            CancelEditorCreate = 0;
            bool existing = punkDocDataExisting != IntPtr.Zero;
            ModelingDocData docData = existing
                ? GetDocData(Marshal.GetObjectForIUnknown(punkDocDataExisting))
                : CreateDocData(pszMkDocument, pvHier, itemid);
            if (docData == null || CancelEditorCreate != 0)
            {
                return existing ? VS_E_INCOMPATIBLEDOCDATA : E_ABORT;
            }
            ModelingDocView docView = CreateDocView(docData, pszPhysicalView, out pbstrEditorCaption);
            if (docView == null || CancelEditorCreate != 0)
            {
                return E_ABORT;
            }
            if (docData.IsLoaded)
            {
                docView.Load();
            }
            ppunkDocView = Marshal.GetIUnknownForObject(docView);
            ppunkDocData = Marshal.GetIUnknownForObject(docData);
            return VSConstants.S_OK;
        }

        int IVsEditorFactory.CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW)
        {
            return CreateEditorInstance(grfCreateDoc, pszMkDocument, pszPhysicalView, pvHier, itemid, punkDocDataExisting, out ppunkDocView, out ppunkDocData, out pbstrEditorCaption, out pguidCmdUI, out pgrfCDW);
        }

        int IVsEditorFactory.MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
        {
            pbstrPhysicalView = MapLogicalView(rguidLogicalView, null);
            return pbstrPhysicalView == null ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
        }

        int IVsEditorFactory.SetSite(IOleServiceProvider psp)
        {
            return VSConstants.S_OK;
        }

        int IVsEditorFactory.Close()
        {
            return VSConstants.S_OK;
        }
    }

    /// <summary>The identity of a document in its project: hierarchy and item id.</summary>
    internal sealed class ModelingDocDataIdentity
    {
        private readonly IVsHierarchy hierarchy;
        private readonly uint itemId;

        internal ModelingDocDataIdentity(IVsHierarchy hierarchy, uint itemId)
        {
            this.hierarchy = hierarchy;
            this.itemId = itemId;
        }

        /// <summary>The document's file, as its project names it.</summary>
        internal string Document
        {
            get
            {
                string document;
                IVsProject project = hierarchy as IVsProject;
                return project != null && project.GetMkDocument(itemId, out document) == VSConstants.S_OK ? document : null;
            }
        }

        public override bool Equals(object obj)
        {
            ModelingDocDataIdentity other = obj as ModelingDocDataIdentity;
            return other != null && other.itemId == itemId && Equals(other.hierarchy, hierarchy);
        }

        public override int GetHashCode()
        {
            return (hierarchy == null ? 0 : hierarchy.GetHashCode()) ^ (int)itemId;
        }
    }

    /// <summary>The error list entries of one document; an entry without a file names the document's.</summary>
    public class ModelingErrorListProvider : ErrorListProvider
    {
        private readonly ModelingDocDataIdentity identity;

        internal ModelingErrorListProvider(IServiceProvider serviceProvider, ModelingEditorFactory editorFactory, ModelingDocDataIdentity identity)
            : base(serviceProvider)
        {
            this.identity = identity;
        }

        public void AddItem(ModelingErrorListItem item)
        {
            item.Document = item.Document ?? identity.Document;
            Tasks.Add(item);
        }

        public void Clear()
        {
            Tasks.Clear();
        }

        public void ShowItems()
        {
            Show();
        }
    }

    public class ModelingErrorListItem : ErrorTask
    {
    }
}
