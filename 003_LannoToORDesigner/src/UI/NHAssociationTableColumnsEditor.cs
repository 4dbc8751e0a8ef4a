/*
 * Lets the user edit a DataClass's MemberProperty collection in a grid and writes the result back
 * to the model store in one transaction. The constructor fills one row per member and tags the row
 * with that member. On OK, tagged rows keep their members, members whose rows are gone are
 * removed, and untagged rows become new members. Cell values are then copied onto every kept or
 * new member. A row whose name cell is empty is ignored, so blanking a name deletes that member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// Edits the columns of a many-to-many association's link table: name, CLR type and server
    /// type of each; rows added or deleted add or remove columns when OK is pressed.
    /// </summary>
    internal partial class NHAssociationTableColumnsEditor : BaseVSDialog
    {
        private readonly DataClass dataClass;

        public NHAssociationTableColumnsEditor(DataClass dataClass)
        {
            InitializeComponent();
            this.dataClass = dataClass;
            foreach (MemberProperty member in dataClass.MemberProperty)
            {
                int index = columnsView.Rows.Add(member.Name, member.Type, member.ServerType);
                // The tag ties the row to its member, so OK can tell existing rows from ones the
                // user added.
                columnsView.Rows[index].Tag = member;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Skips the grid's placeholder new row and any row whose name cell is empty or not a
            // string; such rows count as deleted.
            var rows = columnsView.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow && !string.IsNullOrEmpty(row.Cells[0].Value as string)).ToList();
            using (Transaction transaction = dataClass.Store.TransactionManager.BeginTransaction())
            {
                var kept = new HashSet<MemberProperty>(rows.Select(row => row.Tag).OfType<MemberProperty>());
                // ToList takes a snapshot first, so removing members does not change the sequence
                // being enumerated.
                foreach (MemberProperty member in dataClass.MemberProperty.Where(o => !kept.Contains(o)).ToList())
                    dataClass.MemberProperty.Remove(member);
                foreach (DataGridViewRow row in rows)
                {
                    MemberProperty member = row.Tag as MemberProperty;
                    if (member == null)
                    {
                        member = new MemberProperty(dataClass.Store);
                        dataClass.MemberProperty.Add(member);
                    }
                    member.Name = (string)row.Cells[0].Value;
                    // An empty type cell falls back to System.Int32, while an empty server type
                    // stays null.
                    member.Type = row.Cells[1].Value as string ?? "System.Int32";
                    member.ServerType = row.Cells[2].Value as string;
                }
                // If anything above throws, Commit is never reached and the disposed transaction
                // keeps none of the edits.
                transaction.Commit();
            }
            DialogResult = DialogResult.OK;
        }
    }
}
