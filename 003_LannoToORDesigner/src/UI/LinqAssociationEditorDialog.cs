using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using LannoTo.CodeGenerator.ObjectModel;
using LannoTo.ORDesigner.Resources;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// The association editor of the LINQ frameworks: parent and child class, and for each key
    /// column of the parent the child column that refers to it.
    /// </summary>
    [DesignerCategory("Form")]
    internal partial class LinqAssociationEditorDialog : BaseVSDialog
    {
        private Association assoc;

        public LinqAssociationEditorDialog()
        {
            InitializeComponent();
        }

        public LinqAssociationEditorDialog(Association association)
            : this()
        {
            assoc = association;
            // An existing association keeps its ends.
            LockComboBox(comboBoxParent, assoc.Parent);
            LockComboBox(comboBoxChild, assoc.Child);
            UpdateUI();
        }

        public LinqAssociationEditorDialog(DataClass dataClass)
            : this(dataClass.DataContext)
        {
            comboBoxParent.SelectedItem = dataClass;
            UpdateUI();
        }

        public LinqAssociationEditorDialog(DataContext dc)
            : this()
        {
            foreach (DataClass dataClass in dc.Elements.OfType<DataClass>().Where(o => o.IsEntityClass))
            {
                comboBoxParent.Items.Add(dataClass);
                comboBoxChild.Items.Add(dataClass);
            }
        }

        public LinqAssociationEditorDialog(DataClass parent, DataClass child)
            : this(parent.DataContext)
        {
            LockComboBox(comboBoxParent, parent);
            LockComboBox(comboBoxChild, child);
            UpdateUI();
        }

        private static void LockComboBox(ComboBox comboBox, DataClass dataClass)
        {
            comboBox.Items.Clear();
            comboBox.Items.Add(dataClass);
            comboBox.SelectedIndex = 0;
            comboBox.Enabled = false;
        }

        /// <summary>
        /// The column names of a class: each member's Source, or its Name when Source is empty,
        /// after an empty entry that clears a cell.
        /// </summary>
        private static string[] ColumnNames(DataClass dataClass)
        {
            var names = new List<string>() { string.Empty };
            names.AddRange(dataClass.MemberProperty.Select(mp => string.IsNullOrEmpty(mp.Source) ? mp.Name : mp.Source));
            return names.ToArray();
        }

        /// <summary>
        /// One row per key column of the parent, with the child column the association stores
        /// for it (or the child column of the same name for a new association).
        /// </summary>
        private void UpdateUI()
        {
            assocView.Rows.Clear();
            DataClass parent = comboBoxParent.SelectedItem as DataClass;
            DataClass child = comboBoxChild.SelectedItem as DataClass;
            okButton.Enabled = parent != null && child != null;
            if (parent == null || child == null)
                return;
            string[] childColumns = ColumnNames(child);
            parentColumn.Items.Clear();
            parentColumn.Items.AddRange(ColumnNames(parent));
            childColumn.Items.Clear();
            childColumn.Items.AddRange(childColumns);
            string[] parentKeys = assoc != null ? Dbml.ParseKeyField(assoc.FKSource)
                : parent.MemberProperty.Where(mp => mp.PrimaryKey).Select(mp => string.IsNullOrEmpty(mp.Source) ? mp.Name : mp.Source).ToArray();
            string[] childKeys = assoc != null ? Dbml.ParseKeyField(assoc.FKTarget) : new string[0];
            for (int i = 0; i < parentKeys.Length; i++)
            {
                string childKey = i < childKeys.Length ? childKeys[i] : parentKeys[i];
                assocView.Rows.Add(parentKeys[i], childColumns.Contains(childKey) ? childKey : string.Empty);
            }
            // The cell that is being edited shows the value just added to it.
            assocView.RefreshEdit();
        }

        private void DataClass_SelectionChangeCommitted(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (assoc == null)
            {
                // The model builder hands its open transaction to UpdateAssociation, which
                // commits or rolls it back.
                assoc = ModelBuilder.AddAssociation((DataClass)comboBoxParent.SelectedItem, (DataClass)comboBoxChild.SelectedItem, true, UpdateAssociation);
            }
            else
            {
                using (Transaction transaction = assoc.Store.TransactionManager.BeginTransaction(ResourceStrings.AssocEd_TransactionMessage))
                {
                    UpdateAssociation(transaction, assoc);
                }
            }
        }

        /// <summary>
        /// Rows with both cells set give the key pairs. Keys that are primary keys at both ends
        /// make a one-to-one association, otherwise one-to-many.
        /// </summary>
        private void UpdateAssociation(Transaction transaction, Association association)
        {
            try
            {
                var rows = assocView.Rows.Cast<DataGridViewRow>()
                    .Select(row => new { Parent = row.Cells[0].Value as string, Child = row.Cells[1].Value as string })
                    .Where(o => !string.IsNullOrEmpty(o.Parent) && !string.IsNullOrEmpty(o.Child)).ToList();
                association.FKSource = Dbml.BuildKeyField(rows.Select(o => o.Parent).ToArray());
                association.FKTarget = Dbml.BuildKeyField(rows.Select(o => o.Child).ToArray());
                bool oneToOne = rows.Count > 0
                    && rows.All(o => IsPrimaryKey(association.Parent, o.Parent) && IsPrimaryKey(association.Child, o.Child));
                association.Cardinality = oneToOne ? CardinalityEnum.OneToOne : CardinalityEnum.OneToMany;
                transaction.Commit();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                ORDesigner.Common.DesignUtils.ShowMessageBox(ex.Message, this.Text, MessageBoxIcon.Error);
            }
        }

        private static bool IsPrimaryKey(DataClass dataClass, string column)
        {
            MemberProperty mp = dataClass.GetMemberProperty(column);
            return mp != null && mp.PrimaryKey;
        }
    }
}
