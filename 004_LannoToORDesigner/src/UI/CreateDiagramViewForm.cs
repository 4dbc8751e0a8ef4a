/*
 * Fills a checked list with the current document's data classes, sorted by name. On OK it asks the
 * current document view to create a sub-view with the typed name and the checked classes, which
 * may be none.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// Creates a diagram sub-view of the current document: a name and the classes it shows.
    /// </summary>
    internal partial class CreateDiagramViewForm : Form
    {
        public CreateDiagramViewForm()
        {
            InitializeComponent();
            DataContext dataContext = Utility.CurrentDocView.DocData.RootElement as DataContext;
            // If the root element is not a DataContext, the list stays empty.
            if (dataContext != null)
            {
                foreach (DataClass dataClass in dataContext.Elements.OfType<DataClass>().OrderBy(o => o.Name))
                    lstDataClasses.Items.Add(dataClass);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty name keeps the dialog open with the name box focused; a name of only spaces
            // is accepted.
            if (string.IsNullOrEmpty(txtName.Text))
            {
                txtName.Focus();
                return;
            }
            Utility.CurrentDocView.CreateView(txtName.Text, lstDataClasses.CheckedItems.Cast<DataClass>());
            Close();
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
