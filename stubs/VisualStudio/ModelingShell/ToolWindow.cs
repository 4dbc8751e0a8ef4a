// Stand-in for the DSL Tools tool window and dialog bases (Microsoft.VisualStudio.Modeling.Shell ToolWindow,
// DialogBase, ShellStrings, GetModelElementDisplayNameEventHandler). A tool window follows the active document view
// through IMonitorSelectionService and tells its subclass when it changes; its selection service holds what its window selects.
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;

namespace Microsoft.VisualStudio.Modeling.Shell
{
    public delegate string GetModelElementDisplayNameEventHandler(ModelElement element);

    public abstract class ToolWindow : ToolWindowPane
    {
        private IMonitorSelectionService monitor;
        private ModelingDocView currentView;
        private readonly SelectionService selection = new SelectionService();

        protected ToolWindow(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
            Caption = WindowTitle;
            selection.SelectionChanged += (sender, e) => OnSelectionChanged(e);
        }

        public abstract string WindowTitle { get; }
        protected virtual int BitmapResource { get { return 0; } }
        protected virtual int BitmapIndex { get { return 0; } }
        protected virtual bool EnableUndo { get { return false; } }
        public Font ToolWindowFont { get { return Control.DefaultFont; } }
        public object PrimarySelection { get { return selection.PrimarySelection; } }
        public int SelectionCount { get { return selection.SelectionCount; } }

        /// <summary>The window's selection: what its controls select, what the properties window shows.</summary>
        protected override object GetService(Type serviceType)
        {
            return serviceType == typeof(ISelectionService) ? selection : base.GetService(serviceType);
        }

        public IHelpService SelectionHelpService
        {
            get { return GetService(typeof(IHelpService)) as IHelpService; }
        }

        /// <summary>Once the shell has made the window: runs OnToolWindowCreate and starts following the active document.</summary>
        public override void OnToolWindowCreated()
        {
            base.OnToolWindowCreated();
            OnToolWindowCreate();
            monitor = GetService(typeof(IMonitorSelectionService)) as IMonitorSelectionService;
            if (monitor != null)
            {
                monitor.DocumentWindowChanged += OnMonitorDocumentWindowChanged;
                ChangeView(monitor.CurrentDocumentView as ModelingDocView);
            }
        }

        private void OnMonitorDocumentWindowChanged(object sender, MonitorSelectionEventArgs e)
        {
            ChangeView(e.NewValue as ModelingDocView);
        }

        private void ChangeView(ModelingDocView newView)
        {
            ModelingDocView oldView = currentView;
            currentView = newView;
            if (oldView != newView)
            {
                OnDocumentWindowChanged(oldView, newView);
            }
        }

        protected virtual void OnToolWindowCreate() { }
        protected virtual void OnDocumentWindowChanged(ModelingDocView oldView, ModelingDocView newView) { }
        protected virtual void OnSelectionChanged(EventArgs e) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && monitor != null)
            {
                monitor.DocumentWindowChanged -= OnMonitorDocumentWindowChanged;
                monitor = null;
            }
            base.Dispose(disposing);
        }
    }

    public class DialogBase : Form
    {
        public DialogBase(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; private set; }
        protected virtual string F1Keyword { get; set; }
    }

    public static class ShellStrings
    {
        public const string ModelExplorerAddElementCommandText = "Add New {0}";
        public const string ModelExplorerAddElementUndoText = "Add {0}";
        public const string ModelExplorerEmptyRoleFormat = "{0}";
        public const string ModelExplorerNodeFormat = "{0} ({1})";
        public const string ModelExplorerFullRoleFormat = "{0} : {1} ({2})";
        public const string PageSetupFitToSheetsAcrossInValid = "The number of pages across must be between 1 and {0}.";
        public const string PageSetupFitToSheetsDownInValid = "The number of pages down must be between 1 and {0}.";
        public const string PageSetupMarginsGroupBoxTextMetric = "Margins (millimeters)";
        public const string PageSetupMarginsTooLarge = "The margins are too large for the page size.";
    }
}
