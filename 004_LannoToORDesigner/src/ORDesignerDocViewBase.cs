using System;
using Microsoft.VisualStudio.Modeling.Shell;
using LannoTo.ORDesigner.Modeling.Shell;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// The designer's view: shows the main diagram of its document once the document is loaded,
    /// and makes its document the package's document while it is the active document window.
    /// </summary>
    internal abstract class ORDesignerDocViewBase : SingleDiagramDocView
    {
        private IMonitorSelectionService monitor;

        protected ORDesignerDocViewBase(ModelingDocData docData, IServiceProvider serviceProvider)
            : base(docData, serviceProvider)
        {
            monitor = serviceProvider.GetService(typeof(IMonitorSelectionService)) as IMonitorSelectionService;
            if (monitor != null)
            {
                monitor.DocumentWindowChanged += OnDocumentWindowChanged;
            }
        }

        protected override bool LoadView()
        {
            base.LoadView();
            ORDesignerDocData docData = DocData as ORDesignerDocData;
            ORDesignerDiagram diagram = docData == null ? null : docData.MainDiagram;
            if (diagram == null)
            {
                return false;
            }
            Diagram = diagram;
            return true;
        }

        /// <summary>
        /// The package's document is the one DslUtility takes the model's framework from: the
        /// document of the view in front.
        /// </summary>
        private void OnDocumentWindowChanged(object sender, MonitorSelectionEventArgs e)
        {
            ORDesignerPackage package = DocData == null ? null : DocData.ServiceProvider as ORDesignerPackage;
            if (e.NewValue == this && package != null)
            {
                package.DocData = DocData;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && monitor != null)
            {
                monitor.DocumentWindowChanged -= OnDocumentWindowChanged;
                monitor = null;
            }
            base.Dispose(disposing);
        }
    }
}
