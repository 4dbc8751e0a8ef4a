// Stand-in for the DSL Tools document support (Microsoft.VisualStudio.Modeling.Shell DocData, ModelingDocData,
// DocView, ModelingDocView, DiagramDocView, VSDiagramView). The doc data owns the store, loads and saves its file
// through its subclass (IVsPersistDocData) and raises its events; the doc view shows the current diagram in a
// WinForms control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
    public abstract class DocData : IVsPersistDocData, IDisposable
    {
        private ModelElement rootElement;

        protected DocData(IServiceProvider serviceProvider, Guid editorFactoryId)
        {
            ServiceProvider = serviceProvider;
            EditorFactoryId = editorFactoryId;
        }

        public IServiceProvider ServiceProvider { get; private set; }
        public Guid EditorFactoryId { get; private set; }
        public string FileName { get; protected set; }
        public bool IsLoaded { get; private set; }
        public bool IsDirty { get; set; }
        public ModelElement RootElement { get { return rootElement; } }

        public event EventHandler DocumentLoaded;
        public event EventHandler DocumentReloaded;
        public event EventHandler DocumentSaved;
        public event EventHandler DocumentClosing;
        public event EventHandler DocumentClosed;

        protected void SetRootElement(ModelElement element)
        {
            rootElement = element;
        }

        /// <summary>Reads the file into the doc data; the subclass does the reading.</summary>
        protected virtual void Load(string fileName, bool isReload)
        {
        }

        /// <summary>Writes the doc data to the file; the subclass does the writing.</summary>
        protected virtual void Save(string fileName)
        {
        }

        protected virtual void OnDocumentLoaded(EventArgs e)
        {
            Raise(DocumentLoaded, e);
        }

        protected virtual void OnDocumentReloaded(EventArgs e)
        {
            Raise(DocumentReloaded, e);
        }

        protected virtual void OnDocumentSaved(EventArgs e)
        {
            Raise(DocumentSaved, e);
        }

        protected virtual void OnDocumentClosing(EventArgs e)
        {
            Raise(DocumentClosing, e);
        }

        protected virtual void OnDocumentClosed(EventArgs e)
        {
            Raise(DocumentClosed, e);
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void LoadFile(string fileName, bool isReload)
        {
            Load(fileName, isReload);
        }

        int IVsPersistDocData.GetGuidEditorType(out Guid pClassID)
        {
            pClassID = EditorFactoryId;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.IsDocDataDirty(out int pfDirty)
        {
            pfDirty = IsDirty ? 1 : 0;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
        {
            FileName = pszDocDataPath;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.LoadDocData(string pszMkDocument)
        {
            FileName = pszMkDocument;
            LoadFile(pszMkDocument, false);
            IsLoaded = true;
            IsDirty = false;
            OnDocumentLoaded(EventArgs.Empty);
            return VSConstants.S_OK;
        }

        /// <summary>Saves to the doc data's file (VSSAVE_Save) or to the new name given (Save As / Save Copy As).</summary>
        int IVsPersistDocData.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
        {
            pfSaveCanceled = 0;
            pbstrMkDocumentNew = FileName;
            Save(FileName);
            IsDirty = false;
            OnDocumentSaved(EventArgs.Empty);
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.Close()
        {
            OnDocumentClosing(EventArgs.Empty);
            Dispose();
            OnDocumentClosed(EventArgs.Empty);
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
        {
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
        {
            FileName = pszMkDocumentNew;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
        {
            pfReloadable = 1;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.ReloadDocData(uint grfFlags)
        {
            LoadFile(FileName, true);
            IsDirty = false;
            OnDocumentReloaded(EventArgs.Empty);
            return VSConstants.S_OK;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>A doc data holding its model in a store made from the domain models its subclass names.</summary>
    public abstract class ModelingDocData : DocData
    {
        private Store store;

        protected ModelingDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
            : base(serviceProvider, editorFactoryId)
        {
        }

        public Store Store
        {
            get
            {
                if (store == null)
                {
                    store = new Store(ServiceProvider);
                    store.LoadDomainModels(new List<Type>(GetDomainModels()).ToArray());
                }
                return store;
            }
        }

        protected virtual IList<Type> GetDomainModels()
        {
            return new Type[0];
        }

        /// <summary>
        /// Loads inside one transaction (not itself serializing, so the serializing transactions the loading opens
        /// resolve their monikers as they end); a reload starts from a fresh store.
        /// </summary>
        internal override void LoadFile(string fileName, bool isReload)
        {
            if (isReload && store != null)
            {
                store.Dispose();
                store = null;
            }
            using (Transaction t = Store.TransactionManager.BeginTransaction("Load " + Path.GetFileName(fileName)))
            {
                base.LoadFile(fileName, isReload);
                if (t.IsActive)
                {
                    t.Commit();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && store != null)
            {
                store.Dispose();
                store = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A document window pane over a doc data; the view is loaded once its doc data is.</summary>
    public abstract class DocView : WindowPane
    {
        protected DocView(DocData docData, IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
            DocDataBase = docData;
            docData.DocumentLoaded += OnDocDataLoaded;
        }

        internal DocData DocDataBase { get; private set; }

        /// <summary>The shell's window frame showing this view, set by the shell.</summary>
        public IVsWindowFrame Frame { get; set; }

        protected virtual bool LoadView()
        {
            return true;
        }

        internal bool Load()
        {
            return LoadView();
        }

        private void OnDocDataLoaded(object sender, EventArgs e)
        {
            LoadView();
        }

        public virtual void OnClose()
        {
            DocDataBase.DocumentLoaded -= OnDocDataLoaded;
            Dispose();
        }
    }

    public abstract class ModelingDocView : DocView
    {
        protected ModelingDocView(ModelingDocData docData, IServiceProvider serviceProvider)
            : base(docData, serviceProvider)
        {
        }

        public ModelingDocData DocData { get { return (ModelingDocData)DocDataBase; } }

        public virtual VSDiagramView CurrentDesigner { get { return null; } }

        public virtual IList SelectedElements { get { return new ArrayList(); } }

        public uint SelectionCount { get { return (uint)SelectedElements.Count; } }
    }

    /// <summary>A doc view showing diagrams: its designer is a VSDiagramView; the selection is the designer's.</summary>
    public abstract class DiagramDocView : ModelingDocView
    {
        protected DiagramDocView(ModelingDocData docData, IServiceProvider serviceProvider)
            : base(docData, serviceProvider)
        {
        }

        public virtual Diagram CurrentDiagram { get { return null; } }

        public IHelpService HelpService { get { return GetService(typeof(IHelpService)) as IHelpService; } }

        /// <summary>
        /// A new designer, its client view sited in this view; its selection changes become the site's selected
        /// components and reach OnSelectionChanged.
        /// </summary>
        public virtual VSDiagramView CreateDiagramView()
        {
            VSDiagramView view = new VSDiagramView();
            DesignerSite site = new DesignerSite(this);
            view.DiagramClientView.Site = site;
            view.Selection.Changed += (sender, e) =>
            {
                site.SetSelectedComponents(view == CurrentDesigner ? SelectedElements : new ArrayList());
                OnSelectionChanged(e);
            };
            return view;
        }

        /// <summary>The document's ISelectionService is its current designer's.</summary>
        protected override object GetService(Type serviceType)
        {
            object site = serviceType == typeof(ISelectionService) && CurrentDesigner != null ? CurrentDesigner.DiagramClientView.Site : null;
            return site != null ? ((IServiceProvider)site).GetService(serviceType) : base.GetService(serviceType);
        }

        /// <summary>
        /// The site of a designer's client view: its ISelectionService keeps the components selected in the
        /// document (what the properties window shows); other services come from the doc view.
        /// </summary>
        private sealed class DesignerSite : SelectionService, ISite
        {
            private readonly DiagramDocView view;

            public DesignerSite(DiagramDocView view)
            {
                this.view = view;
            }

            public IComponent Component { get { return null; } }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return false; } }
            public string Name { get; set; }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(ISelectionService) ? this : ((IServiceProvider)view).GetService(serviceType);
            }
        }

        /// <summary>The shapes selected in the designer; for an item of a list compartment, the item's element.</summary>
        public override IList SelectedElements
        {
            get
            {
                ArrayList list = new ArrayList();
                if (CurrentDesigner != null)
                {
                    foreach (DiagramItem item in CurrentDesigner.Selection)
                    {
                        list.Add(SelectedShapesCollection.ElementOf(item));
                    }
                }
                return list;
            }
        }

        protected virtual void OnSelectionChanged(EventArgs e) { }
        protected virtual void OnContextMenuRequested(DiagramPointEventArgs mouseArgs) { }
    }

    public class VSDiagramView : DiagramView
    {
        private DiagramWatermark watermark;

        public DiagramWatermark Watermark
        {
            get
            {
                // The watermark shows the text of the diagram the view holds when first asked for.
                if (watermark == null)
                {
                    watermark = new DiagramWatermark(DiagramClientView);
                    if (DiagramClientView.Diagram != null)
                    {
                        watermark.Text = DiagramClientView.Diagram.WatermarkText;
                    }
                }
                return watermark;
            }
        }
    }

    /// <summary>A selection of components (the first is the primary one) that tells of each change.</summary>
    internal class SelectionService : ISelectionService
    {
        private ICollection selected = new object[0];

        public event EventHandler SelectionChanging;
        public event EventHandler SelectionChanged;

        public object PrimarySelection { get { return selected.Cast<object>().FirstOrDefault(); } }
        public int SelectionCount { get { return selected.Count; } }

        public bool GetComponentSelected(object component)
        {
            return selected.Cast<object>().Contains(component);
        }

        public ICollection GetSelectedComponents()
        {
            return selected;
        }

        public void SetSelectedComponents(ICollection components)
        {
            SetSelectedComponents(components, SelectionTypes.Replace);
        }

        public void SetSelectedComponents(ICollection components, SelectionTypes selectionType)
        {
            Raise(SelectionChanging);
            selected = components ?? new object[0];
            Raise(SelectionChanged);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
