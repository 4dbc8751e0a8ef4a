/*
 * Lists the model's classes that have no shape on this diagram. On OK it adds shapes for the
 * checked ones, plus the connectors of their associations and inheritances, in one transaction.
 * When the diagram is a sub-view of the current document view, the added classes are also written
 * into that view's list of shapes by id and name, so the view definition names them too.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// Adds classes that have no shape yet to a diagram view; a sub-view keeps them in its view
    /// definition.
    /// </summary>
    internal partial class AppendDataClassesViewForm : Form
    {
        private readonly ORDesignerDiagram diagram;

        public AppendDataClassesViewForm(ORDesignerDiagram diagram)
        {
            InitializeComponent();
            this.diagram = diagram;
            foreach (DataClass dataClass in diagram.ModelElement.Elements.OfType<DataClass>().OrderBy(o => o.Name))
            {
                // A class that already has a shape here is left out, so OK never adds a second
                // shape for it.
                if (diagram.FindShape(dataClass) == null)
                    lstDataClasses.Items.Add(dataClass);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var dataClasses = lstDataClasses.CheckedItems.Cast<DataClass>().ToList();
            using (Transaction t = diagram.Store.TransactionManager.BeginTransaction("LoadDiagram", true))
            {
                foreach (DataClass dataClass in dataClasses)
                    diagram.FixUpChildShapes(dataClass);
                // Connectors are added once both classes of a link may have shapes.
                foreach (DataClass dataClass in dataClasses)
                {
                    foreach (Association association in dataClass.AllAssociations)
                        diagram.FixUpChildShapes(association);
                    foreach (Inheritance inheritance in dataClass.AllInheritances)
                        diagram.FixUpChildShapes(inheritance);
                }
                if (t.IsActive) t.Commit();
            }
            ORDesignerDocView docView = Utility.CurrentDocView;
            // The main diagram keeps no view definition, so it is skipped. A sub-view is found by
            // matching its name to this diagram's name, and SingleOrDefault throws if two views
            // share that name.
            ViewDiagram viewDiagram = docView == null || diagram == docView.MainDiagram ? null : docView.ViewDiagrams.SingleOrDefault(o => o.Name == diagram.Name);
            if (viewDiagram != null)
            {
                foreach (DataClass dataClass in dataClasses)
                    viewDiagram.ViewShapes.Add(new ViewShape() { Id = dataClass.Id, Name = dataClass.Name });
            }
            Close();
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
