/*
 * Drives a WinForms dialog that creates or edits an association between two data classes in a
 * modeling store, either as a one-to-many/one-to-one key mapping or as a many-to-many mapping
 * through a link table. The constructors fill or lock the parent and child combo boxes, and
 * UpdateUI rebuilds the key grid from the current selection, the many-to-many check box and any
 * existing association. While the user edits the grid, UpdateOkButtonStatus keeps OK enabled only
 * for a consistent mapping. On OK, okButton_Click either adds a new association or runs
 * UpdateAssociation in a transaction. UpdateAssociation writes the grid back through CommitChanges
 * and closes the dialog only if the transaction commits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using LannoTo.CodeGenerator.ObjectModel;
using LannoTo.ORDesigner.Resources;
using LannoTo.VSDesigner.Data.Schema;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI {
	[DesignerCategory("Form")]
	internal class NHAssociationEditorDialog : BaseVSDialog {
		#region Fields (6)

		/// <summary>
		/// The association being edited; null means OK creates a new one, and okButton_Click
		/// assigns it once that association exists.
		/// </summary>
		private Association assoc;
		/// <summary>
		/// Parent and child combo indices last acted on, seeded in OnShown so
		/// DataClass_SelectionChangeCommited rebuilds the grid only on a real change.
		/// </summary>
		private int childSelectedIndex;
		private int parentSelectedIndex;
		private System.Windows.Forms.ToolTip toolTip;
		/// <summary>
		/// Backing store for AssociationDataClass; holds the link table class for many-to-many
		/// mappings and is created lazily when still null.
		/// </summary>
		private DataClass associationDataClass;

		#endregion Fields

		#region Constructors (6)

		private System.ComponentModel.IContainer components;
		private TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button btnEditColumns;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private ORComboBox comboBoxParent;
		private DataGridViewExposingScrollbars assocView;
		private ORComboBox comboBoxChild;
		private System.Windows.Forms.Label labelChild;
		private System.Windows.Forms.Label labelParent;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.CheckBox chkManyToMany;
		private System.Windows.Forms.TextBox txtTableName;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Every other constructor chains here, so the combo indices start at -1 (no selection) and
		/// the embedded table-picker button always exists.
		/// </summary>
		public NHAssociationEditorDialog() {
			parentSelectedIndex = -1;
			childSelectedIndex = -1;
			InitializeComponent();
			F1Keyword = "Microsoft.VisualStudio.LinqSQLDesigner.Association";
			AcceptButton = okButton;
			CancelButton = cancelButton;
			comboBoxChild.ToolTip = toolTip;
			comboBoxParent.ToolTip = toolTip;
			// A small "..." button placed inside the table-name text box; with the designer width
			// of 195, Left is 171 and the 18-pixel button ends at 189, inside the box's right
			// edge.
			Button btn = new Button { Width = 18, Height = txtTableName.Height - 4, Left = (txtTableName.Width - 24), Cursor = Cursors.Default, BackColor = this.BackColor, Visible = false, Text = "..." };
			btn.Click += (a, b) => {
				// Connects the data source before opening the table picker, which reads from its
				// schema server.
				DataContext dataContext = DiagramUtils.CurrentDataContext;
				dataContext.MyDataSource.EnsureConnected();
				NHSelectTableForm frm = new NHSelectTableForm(dataContext.MyDataSource.SchemaServer);
				var res = frm.ShowDialog();
				if (res == System.Windows.Forms.DialogResult.OK) {
					IDBSchemaTable selectedTable = frm.SelectedTable;
					// Adding the link table class and pointing the association at it happen in one
					// store transaction, so a failure rolls back both and the exception still
					// propagates.
					using (Transaction transaction = dataContext.Store.TransactionManager.BeginTransaction()) {
						try {
							DataClass dt = dataContext.ModelBuilder.AddDataTable("ManyToManyAssociationTable", selectedTable.Columns, selectedTable, selectedTable.QuotedShortName);
							// Marking the class as a non-entity keeps it out of the parent and
							// child lists, which only take entity classes.
							dt.IsEntityClass = false;
							this.txtTableName.Text = dt.Source;
							AssociationDataClass = dt;
							if (assoc != null) {
								assoc.TableName = dt.Source;
							}
							transaction.Commit();
							// Runs after the commit so the grid is rebuilt from the committed link
							// table columns.
							UpdateUI();
						}
						catch (Exception) {
							transaction.Rollback();
							throw;
						}
					}
				}
			};
			// The picker button shows only while the text box has focus and hides again on Leave.
			txtTableName.Enter += (o, args) => {
				btn.Visible = true;
			};
			txtTableName.Leave += (o, args) => {
				btn.Visible = false;
			};
			txtTableName.Controls.Add(btn);

			toolTip.SetToolTip(btn, "Select table from database.");
		}

		/// <summary>
		/// When no link table has been set, an empty DataClass is created in the selected parent's
		/// store. If no parent is selected, the current data context's store is used instead.
		/// </summary>
		private DataClass AssociationDataClass {
			get {
				// Once created or assigned, the same instance is returned on every later call, so
				// the grid, the columns editor and the saved association all share one link class.
				if (associationDataClass == null) {
					var parent = comboBoxParent.SelectedItem as DataClass;
					Store store = parent != null ? parent.Store : DiagramUtils.CurrentDataContext.Store;
					associationDataClass = new DataClass(store, new PropertyAssignment[0]);
				}
				return associationDataClass;
			}
			set {
				associationDataClass = value;
			}
		}
		public NHAssociationEditorDialog(Association association)
			: this() {
			// A null association leaves the dialog in its plain state with empty, unlocked combo
			// boxes.
			if (association != null) {
				assoc = association;
				// TableDataClass may be null here; the getter then builds an empty class on first
				// use.
				AssociationDataClass = assoc.TableDataClass;
				LockComboBox(comboBoxParent, assoc.Parent);
				LockComboBox(comboBoxChild, assoc.Child);
				// Changing Checked raises CheckedChanged, which already calls UpdateUI; the
				// explicit call below still builds the grid when the box stays unchecked.
				chkManyToMany.Checked = association.Cardinality == CardinalityEnum.ManyToMany;
				UpdateUI();
			}
		}

		public NHAssociationEditorDialog(DataClass dataClass)
			: this(dataClass.DataContext) {
			// Preselects the given class as parent but leaves both lists editable, unlike the
			// parent/child constructor.
			comboBoxParent.SelectedItem = dataClass;
			UpdateUI();
		}

		public NHAssociationEditorDialog(DataContext dc)
			: this() {
			// Only entity classes from the data context are offered, and the same set goes to both
			// the parent and child lists.
			comboBoxParent.Items.Clear();
			comboBoxChild.Items.Clear();
			foreach (var element in dc.Elements) {
				DataClass dataClass = element as DataClass;
				if (dataClass != null && dataClass.IsEntityClass) {
					comboBoxParent.Items.Add(dataClass);
					comboBoxChild.Items.Add(dataClass);
				}
			}
		}

		public NHAssociationEditorDialog(DataClass parent, DataClass child)
			: this(parent.DataContext) {
			// Both ends are fixed, so only the key mapping and the many-to-many options can be
			// edited.
			LockComboBox(comboBoxParent, parent);
			LockComboBox(comboBoxChild, child);
			UpdateUI();
		}

		#endregion Constructors

		#region Methods (17)

		// Private Methods (17) 

		private void assocView_EditingControlShowing(object sender, System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e) {
			// DataGridView reuses its editing control between cells, so the handler is removed
			// before it is added to keep exactly one subscription.
			var ctrl = e.Control as ComboBox;
			if (ctrl != null) {
				ctrl.SelectedIndexChanged -= ComboBox_SelectedIndexChanged;
				ctrl.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
			}
		}

		private void ComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			// Re-evaluates OK while a grid combo selection changes, before the new value is
			// committed to the cell.
			UpdateOkButtonStatus();
		}

		/// <summary>
		/// Rebuilds FKSource and FKTarget from the grid; both are cleared first so a failed rebuild
		/// never leaves a mix of old and new keys.
		/// </summary>
		private void CommitChanges(Association associationToCommitChange) {
			associationToCommitChange.FKTarget = "";
			associationToCommitChange.FKSource = "";
			List<string> keyListLeft = new List<string>();
			List<string> keyListRight = new List<string>();
			// In many-to-many mode column 0 holds the link table columns for the parent and column
			// 1 those for the child; blank cells are skipped, so rows ("A","B"),("","C") give left
			// [A] and right [B,C].
			if (chkManyToMany.Checked) {
				associationToCommitChange.TableName = txtTableName.Text;
				foreach (DataGridViewRow row in assocView.Rows) {
					string leftCellValue = row.Cells[0].Value as string;
					string rightCellValue = row.Cells[1].Value as string;

					if (!DslUtility.IsNullOrWhiteSpace(leftCellValue)) {
						keyListLeft.Add(leftCellValue);
					}

					if (!DslUtility.IsNullOrWhiteSpace(rightCellValue)) {
						keyListRight.Add(rightCellValue);
					}
				}
			} else {
				// In key mode the single grid column lists the child-side columns, and the parent
				// side is its primary keys in declaration order, using Source when set and Name
				// otherwise.
				foreach (DataGridViewRow row in assocView.Rows) {
					string rightCellValue = row.Cells[0].Value as string;
					if (!DslUtility.IsNullOrWhiteSpace(rightCellValue)) {
						keyListRight.Add(rightCellValue);
					}
				}
				foreach (MemberProperty mp in associationToCommitChange.Parent.MemberProperty.Where(a => a.PrimaryKey)) {
					string parentColumnName = string.IsNullOrEmpty(mp.Source) ? mp.Name : mp.Source;
					keyListLeft.Add(parentColumnName);
				}
			}
			associationToCommitChange.FKSource = Dbml.BuildKeyField(keyListLeft.ToArray());
			associationToCommitChange.FKTarget = Dbml.BuildKeyField(keyListRight.ToArray());
		}

		/// <summary>
		/// Selection changes that land on the same indices cause no rebuild, which keeps cell
		/// values the user already entered.
		/// </summary>
		private void DataClass_SelectionChangeCommited(object sender, EventArgs e) {
			if (parentSelectedIndex != comboBoxParent.SelectedIndex ||
				childSelectedIndex != comboBoxChild.SelectedIndex) {
				parentSelectedIndex = comboBoxParent.SelectedIndex;
				childSelectedIndex = comboBoxChild.SelectedIndex;
				UpdateUI();
			}
		}

		/// <summary>
		/// Produces the combo choices for the grid: an empty entry first so a cell can stay blank,
		/// then each property's Source, or its Name when Source is empty. For Id with Source "ID"
		/// and Name with no Source the result is ["", "ID", "Name"].
		/// </summary>
		private static string[] DataClassToColumnInfo(DataClass dataClass) {
			List<string> assocNames = new List<string>() { string.Empty };
			foreach (MemberProperty mp in dataClass.MemberProperty) {
				if (string.IsNullOrEmpty(mp.Source)) {
					assocNames.Add(mp.Name);
				} else {
					assocNames.Add(mp.Source);
				}
			}

			return assocNames.ToArray();
		}

		/// <summary>
		/// Returns false as soon as a column has no matching property or that property is not a
		/// primary key; an empty array yields true.
		/// </summary>
		private static bool InvolvesOnlyPrimaryKeys(string[] columns, DataClass source) {
			foreach (string column in columns) {
				MemberProperty mp = source.GetMemberProperty(column);
				if (mp == null || (mp.PrimaryKey == false)) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns the key itself when StringUtil.EqualValue finds it among the choices and an
		/// empty string otherwise, so a grid cell is never given a value outside its list.
		/// </summary>
		private static string KeyToListBoxItem(string key, string[] collection) {
			foreach (string item in collection) {
				if (ORDesigner.Common.StringUtil.EqualValue(key, item)) {
					return key;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Replaces the items with the single class, selects it and disables the control so the
		/// user cannot change that end.
		/// </summary>
		private static void LockComboBox(ComboBox comboBox, DataClass dataClass) {
			comboBox.Items.Clear();
			comboBox.Items.Add(dataClass);
			comboBox.SelectedIndex = 0;
			comboBox.Enabled = false;
		}

		private void okButton_Click(object sender, EventArgs e) {
			if (assoc == null) {
				// The values come from the combo boxes; UpdateOkButtonStatus leaves OK disabled
				// unless both hold a class.
				DataClass parent = comboBoxParent.SelectedItem as DataClass;
				DataClass child = comboBoxChild.SelectedItem as DataClass;
				// UpdateAssociation is passed as a callback; if AddAssociation invokes it before
				// returning, assoc is still null there, so its cardinality block is skipped and
				// cardinality is set below instead.
				assoc = ModelBuilder.AddAssociation(parent, child, true, UpdateAssociation);
				if (chkManyToMany.Checked) {
					assoc.Cardinality = CardinalityEnum.ManyToMany;
					assoc.TableDataClass = AssociationDataClass;
				} else {
					// Key mode becomes one-to-one only when every target column is a primary key
					// of the child and every source column a primary key of the parent; otherwise
					// it is one-to-many.
					if (InvolvesOnlyPrimaryKeys(assoc.FKTarget.Split(','), assoc.Child) && InvolvesOnlyPrimaryKeys(assoc.FKSource.Split(','), assoc.Parent)) {
						assoc.Cardinality = CardinalityEnum.OneToOne;
					} else {
						assoc.Cardinality = CardinalityEnum.OneToMany;
					}
				}
			} else {
				// UpdateAssociation either commits or rolls back this transaction, and sets
				// DialogResult only on success, so errors keep the dialog open.
				using (Transaction transaction = assoc.Store.TransactionManager.BeginTransaction(ResourceStrings.AssocEd_TransactionMessage)) {
					UpdateAssociation(transaction, assoc);
				}
			}
		}

		protected override void OnLoad(EventArgs e) {
			// Takes the designer size as the floor so the dialog can grow but not shrink below its
			// layout.
			this.MinimumSize = Size;
			base.OnLoad(e);
		}

		protected override void OnShown(EventArgs e) {
			// Seeds the cache after the constructors have finished selecting items, so the first
			// user selection is compared against the shown state.
			parentSelectedIndex = comboBoxParent.SelectedIndex;
			childSelectedIndex = comboBoxChild.SelectedIndex;
			base.OnShown(e);
		}

		private void UpdateAssociation(Transaction transaction, Association association) {
			try {
				CommitChanges(association);
				// Cardinality is set here only for the dialog's own association; leaving
				// many-to-many switches back to one-to-one or one-to-many by the same primary key
				// test as okButton_Click.
				if (association == assoc) {
					if (chkManyToMany.Checked) {
						association.Cardinality = CardinalityEnum.ManyToMany;
						association.TableDataClass = AssociationDataClass;
					} else if (association.Cardinality == CardinalityEnum.ManyToMany) {
						association.Cardinality = (InvolvesOnlyPrimaryKeys(association.FKTarget.Split(','), association.Child) && InvolvesOnlyPrimaryKeys(association.FKSource.Split(','), association.Parent)) ? CardinalityEnum.OneToOne : CardinalityEnum.OneToMany;
					}
				}

				// Everything has succeeded. Commit the transaction and close the dialog
				transaction.Commit();
				DialogResult = DialogResult.OK;
			} catch (Exception ex) {
				transaction.Rollback();

				// The two known association exceptions get their own help keywords; any other
				// failure shows a plain error box.
				if (ex is AssociationPropertyDuplicationException) {
					ORDesigner.Common.DesignUtils.ShowMessageBox(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error, "Microsoft.VisualStudio.LinqSQLDesigner.AssociationEditorPropertyDuplication");
				} else if (ex is AssociationTypeMismatchException) {
					ORDesigner.Common.DesignUtils.ShowMessageBox(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error, "Microsoft.VisualStudio.LinqSQLDesigner.AssociationEditorPropertyMismatch");
				} else {
					ORDesigner.Common.DesignUtils.ShowMessageBox(ex.Message, this.Text, MessageBoxIcon.Error);
				}
			}
		}

		private void UpdateOkButtonStatus() {
			try {
				// A missing selection makes these casts yield null and the Count access below
				// throw; the empty catch then leaves OK in its previous state.
				DataClass parent = (DataClass)comboBoxParent.SelectedItem;
				DataClass child = (DataClass)comboBoxChild.SelectedItem;
				if (Math.Min(parent.MemberProperty.Count, child.MemberProperty.Count) == 0) {
					okButton.Enabled = false;
					return;
				}
				DataGridView grid = assocView;
				int editedRow = -1;
				int editedCol = -1;
				string editedRowValue = null;
				DataGridViewCell cell = grid.CurrentCell;
				// The current combo choice is read from the editing control, since it is not yet
				// in the cell value while the user is still picking.
				if (cell != null && cell.RowIndex >= 0 && cell.ColumnIndex >= 0) {
					var comboBox = grid.EditingControl as ComboBox;
					if (comboBox != null) {
						editedRow = cell.RowIndex;
						editedCol = cell.ColumnIndex;
						editedRowValue = comboBox.SelectedItem as string;
					}
				}

				bool hasOneFullRow = false;
				bool hasHalfFullRow = false;
				foreach (DataGridViewRow row in assocView.Rows) {
					var parentCellValue = row.Cells[0].Value as string;
					var childCellValue = row.Cells.Count > 1 ? row.Cells[1].Value as string : null;
					if (editedRowValue != null && row.Index == editedRow) {
						if (editedCol == 0) {
							parentCellValue = editedRowValue;
						} else {
							childCellValue = editedRowValue;
						}
					}
					// A one-column grid (key mode) has no child cell, so the parent value stands
					// for both and any non-empty row counts as full.
					if (row.Cells.Count < 2) {
						childCellValue = parentCellValue;
					}

					if (!string.IsNullOrEmpty(parentCellValue) &&
						!string.IsNullOrEmpty(childCellValue)) {
						hasOneFullRow = true;
					} else if (!string.IsNullOrEmpty(parentCellValue) ||
							!string.IsNullOrEmpty(childCellValue)) {
						hasHalfFullRow = true;
						break;
					}
				}

				// OK is enabled only with at least one full row and no half-filled row; two-column
				// rows ("A","B"),("","") enable it, while ("A","") disables it at once through the
				// break.
				if (hasHalfFullRow || !hasOneFullRow) {
					okButton.Enabled = false;
				} else {
					okButton.Enabled = true;
				}
			} catch (Exception) {
			}
		}

		private void UpdateUI() {
			// Every call clears and re-creates the grid columns and rows, so cell edits not yet
			// saved are lost on a rebuild.
			bool isManyToMany = this.chkManyToMany.Checked;
			var onetomanyparent = comboBoxChild.SelectedItem as DataClass;
			if (isManyToMany) {
				assocView.Columns.Clear();
				txtTableName.Enabled = true;
				btnEditColumns.Enabled = true;
				var dataGridViewComboBoxColumn1 = new DataGridViewComboBoxColumn();

				dataGridViewComboBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dataGridViewComboBoxColumn1.HeaderText = "Parent Key Columns";
				assocView.Columns.Add(dataGridViewComboBoxColumn1);
				var dataGridViewComboBoxColumn2 = new DataGridViewComboBoxColumn();

				dataGridViewComboBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dataGridViewComboBoxColumn2.HeaderText = "Child Key Columns";
				assocView.Columns.Add(dataGridViewComboBoxColumn2);
				// Both columns offer the same link table column names, since each side maps onto
				// columns of that one table.
				dataGridViewComboBoxColumn1.DataSource = dataGridViewComboBoxColumn2.DataSource = DataClassToColumnInfo(AssociationDataClass);
				// One empty row per link table member property, giving room for every column of
				// the link table.
				int primaryKeyCount = AssociationDataClass.MemberProperty.Count;
				for (int index = 0; index < primaryKeyCount; index++) {
					string parentKeyValue = string.Empty;
					string childKeyValue = string.Empty;
					assocView.Rows.Add(new object[] { parentKeyValue, childKeyValue });
				}
				if (assoc != null) {
					txtTableName.Text = assoc.TableName;
					// Existing mappings are loaded in order, FKSource into the parent column and
					// FKTarget into the child column.
					string[] parentColumn = Dbml.ParseKeyField(assoc.FKSource);
					string[] childColumn = Dbml.ParseKeyField(assoc.FKTarget);
					for (int index = 0; index < Math.Max(parentColumn.Length, childColumn.Length); index++) {
						DataGridViewRow dataGridViewRow = assocView.Rows[index];
						var parentCol = dataGridViewRow.Cells[0];
						var childCol = dataGridViewRow.Cells[1];
						if (index < parentColumn.Length) {
							parentCol.Value = parentColumn[index];
						}
						if (index < childColumn.Length) {
							childCol.Value = childColumn[index];
						}
					}
				}
			} else {
				assocView.Columns.Clear();
				txtTableName.Enabled = false;

				var dataGridViewComboBoxColumn = new DataGridViewComboBoxColumn();

				// With DisplayStyle Nothing the cell draws no drop-down arrow until editing
				// starts.
				dataGridViewComboBoxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
				dataGridViewComboBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dataGridViewComboBoxColumn.HeaderText = "Key Columns";
				// The key column lists the child's columns; with no child selected the grid stays
				// empty with no columns.
				if (onetomanyparent != null) {
					dataGridViewComboBoxColumn.DataSource = DataClassToColumnInfo(onetomanyparent);
					assocView.Columns.Add(dataGridViewComboBoxColumn);
					var parentColumnInfo = DataClassToColumnInfo(onetomanyparent);
					// One row per member property of the child, prefilled from FKTarget only when
					// both FKTarget and FKSource are non-empty.
					int primaryKeyCount = onetomanyparent.MemberProperty.Count;
					string[] childKey = new string[0];
					if (assoc != null && !string.IsNullOrEmpty(assoc.FKTarget) && !string.IsNullOrEmpty(assoc.FKSource)) {
						childKey = assoc.FKTarget.Split(',');
					}
					for (int index = 0; index < primaryKeyCount; index++) {
						if (index < childKey.Length) {
							assocView.Rows.Add(new object[] { KeyToListBoxItem(childKey[index], parentColumnInfo) });
						} else {
							assocView.Rows.Add(new object[] { string.Empty });
						}
					}
					// Rechecked only here in key mode; in many-to-many mode the check happens once
					// grid combo selections change.
					UpdateOkButtonStatus();
				}
			}
		}

		#endregion Methods

		/// <summary>
		/// Switching the many-to-many mode rebuilds the grid for the other layout.
		/// </summary>
		private void chkManyToMany_CheckedChanged(object sender, EventArgs e) {
			UpdateUI();
		}

		private void btnEditColumns_Click(object sender, EventArgs e) {
			// The columns editor works on the same link class the grid reads, so after OK the
			// rebuilt rows reflect its columns.
			NHAssociationTableColumnsEditor editor = new NHAssociationTableColumnsEditor(AssociationDataClass);
			if (editor.ShowDialog() == DialogResult.OK) {
				UpdateUI();
			}
		}

		/// <summary>
		/// Releases the tool tip and other components held in the components container created by
		/// InitializeComponent.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates and lays out the controls and wires the click, selection and editing handlers
		/// the rest of the class depends on. The form's Location is data-bound to the
		/// NHAssociationEditorDialog_Location setting, both read at startup and written back as the
		/// form moves.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.panel1 = new Panel();
			this.cancelButton = new Button();
			this.okButton = new Button();
			this.btnEditColumns = new Button();
			this.tableLayoutPanel = new TableLayoutPanel();
			this.comboBoxParent = new ORComboBox();
			this.assocView = new DataGridViewExposingScrollbars();
			this.comboBoxChild = new ORComboBox();
			this.labelChild = new Label();
			this.labelParent = new Label();
			this.panel2 = new Panel();
			this.chkManyToMany = new CheckBox();
			this.txtTableName = new TextBox();
			this.label1 = new Label();
			this.panel1.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.assocView)).BeginInit();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 100);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.cancelButton);
			this.panel1.Controls.Add(this.okButton);
			this.panel1.Controls.Add(this.btnEditColumns);
			this.panel1.Dock = DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(4, 300);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(417, 34);
			this.panel1.TabIndex = 0;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.ImeMode = ImeMode.NoControl;
			this.cancelButton.Location = new System.Drawing.Point(339, 4);
			this.cancelButton.MinimumSize = new System.Drawing.Size(75, 23);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 11;
			this.cancelButton.Text = "Cancle";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.okButton.ImeMode = ImeMode.NoControl;
			this.okButton.Location = new System.Drawing.Point(258, 4);
			this.okButton.MinimumSize = new System.Drawing.Size(75, 23);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 10;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// btnEditColumns
			// 
			this.btnEditColumns.Enabled = false;
			this.btnEditColumns.ImeMode = ImeMode.NoControl;
			this.btnEditColumns.Location = new System.Drawing.Point(3, 4);
			this.btnEditColumns.MinimumSize = new System.Drawing.Size(75, 23);
			this.btnEditColumns.Name = "btnEditColumns";
			this.btnEditColumns.Size = new System.Drawing.Size(97, 23);
			this.btnEditColumns.TabIndex = 20;
			this.btnEditColumns.Text = "&Edit Columns";
			this.btnEditColumns.UseVisualStyleBackColor = true;
			this.btnEditColumns.Click += new System.EventHandler(this.btnEditColumns_Click);
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.AutoSize = true;
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel.Controls.Add(this.comboBoxParent, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.assocView, 0, 5);
			this.tableLayoutPanel.Controls.Add(this.comboBoxChild, 1, 2);
			this.tableLayoutPanel.Controls.Add(this.labelChild, 1, 1);
			this.tableLayoutPanel.Controls.Add(this.labelParent, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.panel2, 0, 0);
			this.tableLayoutPanel.Dock = DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(4, 8);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 6;
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 170F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(417, 292);
			this.tableLayoutPanel.TabIndex = 1;
			// 
			// comboBoxParent
			// 
			this.comboBoxParent.DisplayMember = "Name";
			this.comboBoxParent.Dock = DockStyle.Fill;
			this.comboBoxParent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxParent.FormattingEnabled = true;
			this.comboBoxParent.Location = new System.Drawing.Point(3, 53);
			this.comboBoxParent.Name = "comboBoxParent";
			this.comboBoxParent.Size = new System.Drawing.Size(202, 20);
			this.comboBoxParent.TabIndex = 2;
			this.comboBoxParent.SelectionChangeCommitted += new System.EventHandler(this.DataClass_SelectionChangeCommited);
			// 
			// assocView
			// 
			this.assocView.AllowUserToAddRows = false;
			this.assocView.AllowUserToDeleteRows = false;
			this.assocView.AllowUserToResizeRows = false;
			this.assocView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.assocView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.tableLayoutPanel.SetColumnSpan(this.assocView, 2);
			this.assocView.Dock = DockStyle.Fill;
			this.assocView.EditMode = DataGridViewEditMode.EditOnEnter;
			this.assocView.Location = new System.Drawing.Point(3, 104);
			this.assocView.Name = "assocView";
			this.assocView.RowHeadersVisible = false;
			this.assocView.RowTemplate.Height = 23;
			this.assocView.Size = new System.Drawing.Size(411, 185);
			this.assocView.TabIndex = 5;
			this.assocView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.assocView_EditingControlShowing);
			// 
			// comboBoxChild
			// 
			this.comboBoxChild.DisplayMember = "Name";
			this.comboBoxChild.Dock = DockStyle.Fill;
			this.comboBoxChild.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxChild.FormattingEnabled = true;
			this.comboBoxChild.Location = new System.Drawing.Point(211, 53);
			this.comboBoxChild.Name = "comboBoxChild";
			this.comboBoxChild.Size = new System.Drawing.Size(203, 20);
			this.comboBoxChild.TabIndex = 3;
			this.comboBoxChild.SelectionChangeCommitted += new System.EventHandler(this.DataClass_SelectionChangeCommited);
			// 
			// labelChild
			// 
			this.labelChild.Location = new System.Drawing.Point(211, 30);
			this.labelChild.Name = "labelChild";
			this.labelChild.Size = new System.Drawing.Size(100, 20);
			this.labelChild.TabIndex = 1;
			this.labelChild.Text = "&Child Class";
			// 
			// labelParent
			// 
			this.labelParent.Location = new System.Drawing.Point(3, 30);
			this.labelParent.Name = "labelParent";
			this.labelParent.Size = new System.Drawing.Size(100, 20);
			this.labelParent.TabIndex = 0;
			this.labelParent.Text = "&Parent Class";
			// 
			// panel2
			// 
			this.tableLayoutPanel.SetColumnSpan(this.panel2, 2);
			this.panel2.Controls.Add(this.chkManyToMany);
			this.panel2.Controls.Add(this.txtTableName);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Dock = DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(3, 3);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(411, 24);
			this.panel2.TabIndex = 7;
			// 
			// chkManyToMany
			// 
			this.chkManyToMany.AutoSize = true;
			this.chkManyToMany.Location = new System.Drawing.Point(281, 4);
			this.chkManyToMany.Name = "chkManyToMany";
			this.chkManyToMany.Size = new System.Drawing.Size(96, 16);
			this.chkManyToMany.TabIndex = 2;
			this.chkManyToMany.Text = "Many To Many";
			this.chkManyToMany.UseVisualStyleBackColor = true;
			this.chkManyToMany.CheckedChanged += new System.EventHandler(this.chkManyToMany_CheckedChanged);
			// 
			// txtTableName
			// 
			this.txtTableName.Enabled = false;
			this.txtTableName.Location = new System.Drawing.Point(65, 0);
			this.txtTableName.Name = "txtTableName";
			this.txtTableName.Size = new System.Drawing.Size(195, 21);
			this.txtTableName.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.ImeMode = ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(0, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(69, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "&TableName";
			// 
			// NHAssociationEditorDialog
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(425, 338);
			this.Controls.Add(this.tableLayoutPanel);
			this.Controls.Add(this.panel1);
			this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::LannoTo.ORDesigner.Properties.Settings.Default, "NHAssociationEditorDialog_Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.Location = global::LannoTo.ORDesigner.Properties.Settings.Default.NHAssociationEditorDialog_Location;
			this.Name = "NHAssociationEditorDialog";
			this.Padding = new System.Windows.Forms.Padding(4, 8, 4, 4);
			this.Text = "Association Editor";
			this.panel1.ResumeLayout(false);
			this.tableLayoutPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.assocView)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion Windows Form Designer generated code
	}
}
