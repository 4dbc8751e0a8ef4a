using System;
using Microsoft.VisualStudio.Modeling.Shell;
using LannoTo.ORDesigner.Modeling.Shell;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// The designer's view: shows the main diagram of its document once the document is loaded.
    /// </summary>
    internal abstract class ORDesignerDocViewBase : SingleDiagramDocView
    {
        protected ORDesignerDocViewBase(ModelingDocData docData, IServiceProvider serviceProvider)
            : base(docData, serviceProvider)
        {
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
    }
}
