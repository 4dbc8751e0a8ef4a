/*
 * Lists the schema server's tables sorted by name, leaving out views, and exposes the user's
 * choice through SelectedTable. OK is enabled only while an item is selected, and double-clicking
 * a selected item also closes the form with OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LannoTo.VSDesigner.Data.Schema;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// Picks the table of a many-to-many association from the tables of the schema.
    /// </summary>
    internal partial class NHSelectTableForm : Form
    {
        public NHSelectTableForm(IDBSchemaServer schemaServer)
        {
            InitializeComponent();
            foreach (IDBSchemaTable table in schemaServer.Tables.Where(o => !o.IsView).OrderBy(o => o.Name))
                lstTables.Items.Add(table);
        }

        internal IDBSchemaTable SelectedTable
        {
            // Null when nothing is selected; the cast holds because only IDBSchemaTable items are
            // added.
            get { return (IDBSchemaTable)lstTables.SelectedItem; }
        }

        private void lstTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = lstTables.SelectedItem != null;
        }

        private void lstTables_DoubleClick(object sender, EventArgs e)
        {
            if (lstTables.SelectedItem != null)
                DialogResult = DialogResult.OK;
        }
    }
}
