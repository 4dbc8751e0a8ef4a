/*
 * Shows a modal dialog where the user picks an entity class and one of insert, update or delete,
 * then chooses between runtime behavior and a custom default method. The custom method is copied
 * from a method the user selects, and each of its parameters is mapped to a member property of the
 * class in a grid. Each selection handler (class, behavior type, mode, method) follows the same
 * path: it compares the new value with a previous* field, offers to save pending edits while the
 * old selection is briefly put back, calls UpdateDialog to rebuild the grid, then either records
 * the new value or reverts to the old one. The f* flags let property setters change controls in
 * code without the matching handler treating it as a user edit. SaveMapping writes the result in
 * one store transaction, either deleting the class's default method or replacing it with a fresh
 * copy whose parameter mappings come from the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using System.Diagnostics.CodeAnalysis;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Properties;
using LannoTo.ORDesigner.Resources;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// The previous* fields hold the last accepted selections. The three dirty flags record unsaved
    /// edits, and the f* flags mark changes made by code.
    /// </summary>
    [DesignerCategory("Form")]
    internal class RelatedMethodMappingEditorDialog : BaseVSDialog
    {
        /// <summary>
        /// Runtime means the class has no default method of the chosen type, and Custom means it
        /// has one; LoadConfiguration chooses the mode this way.
        /// </summary>
        public enum BehaviorMode
        {
            Runtime,
            Custom
        }

        /// <summary>
        /// Result of UpdateDialog; every caller reverts the user's new selection unless the result
        /// is Succeeded.
        /// </summary>
        private enum UpdateDialogResult
        {
            Failed,
            Aborted,
            Succeeded
        }

        /// <summary>
        /// Second grid column, read as Cells[1] by SaveMapping; its drop-down items are cleared and
        /// rebuilt on every UpdateDialog call.
        /// </summary>
        private readonly DataGridViewComboBoxColumn memberColumn = new DataGridViewComboBoxColumn();

        /// <summary>
        /// First grid column, read as Cells[0] by SaveMapping; it holds parameter names the user
        /// cannot edit.
        /// </summary>
        private readonly DataGridViewTextBoxColumn methodColumn = new DataGridViewTextBoxColumn();

        /// <summary>
        /// Backing field for isGridDirty, set when a grid drop-down changes to a different member
        /// entry.
        /// </summary>
        private bool _isGridDirty;

        /// <summary>
        /// Backing field for isMethodListDirty, set when the user, rather than code, picks a
        /// different method.
        /// </summary>
        private bool _isMethodListDirty;

        /// <summary>
        /// Backing field for isModeDirty, set when switching from Custom to Runtime while a method
        /// is selected.
        /// </summary>
        private bool _isModeDirty;

        private ComboBox behaviorList;

        private Button btnApply;

        private Button btnCancel;

        private RadioButton btnCustomize;

        private Button btnOK;

        private RadioButton btnRuntime;

        private ComboBox classList;

        private IContainer components;

        /// <summary>
        /// True while the behaviorMode setter is checking a radio button, so OnModeChanged skips
        /// its save-and-reload logic.
        /// </summary>
        private bool fChangingBehavior;

        /// <summary>
        /// True while the selectedMethod setter runs; methodList_SelectedIndexChanged then still
        /// reloads the grid but does not mark the method list dirty.
        /// </summary>
        private bool fChangingMethod;

        /// <summary>
        /// True while the methodType setter changes behaviorList, so OnBehaviorChanged ignores that
        /// change.
        /// </summary>
        private bool fChangingType;

        private Label lblBehavior;

        private Label lblClass;

        private Label lblHeader;

        /// <summary>
        /// Grid type that exposes its vertical scrollbar, which AdjustGridWidth reads to size the
        /// columns.
        /// </summary>
        private DataGridViewExposingScrollbars mappingView;

        private ComboBox methodList;

        /// <summary>
        /// Last accepted mode. Its default value is Runtime, which matches the mode the constructor
        /// checks.
        /// </summary>
        private BehaviorMode previousBehavior;

        /// <summary>
        /// Last class accepted by classList_SelectedIndexChanged, used to spot a real change and to
        /// revert a failed one.
        /// </summary>
        private DataClass previousClass;

        /// <summary>
        /// Reset to null by PopulateRelatedMethods, so the first method selected after a refill
        /// always counts as a change.
        /// </summary>
        private RelatedMethod previousMethod;

        private RelatedMethodType previousType;

        private TableLayoutPanel tableLayoutPanel1;

        private TableLayoutPanel tableLayoutPanel2;

        private Label lblRuntime;
        private ToolTip toolTip1;

        /// <summary>
        /// The dataClass argument is used only to reach its DataContext. The class list gets every
        /// entity class whose behavior can be configured, and the method list gets the context's
        /// methods. No class is selected yet, so the editing controls start disabled.
        /// </summary>
        public RelatedMethodMappingEditorDialog(DataClass dataClass)
        {
            InitializeComponent();

            // The order of these items must match the index mapping in the methodType property: 0
            // is insert, 1 is update, 2 is delete.
            this.behaviorList.Items.AddRange(new object[] { ResourceStrings.MapEd_InsertItem,
                                                            ResourceStrings.MapEd_UpdateItem,
                                                            ResourceStrings.MapEd_DeleteItem});

            F1Keyword = "Microsoft.VisualStudio.LinqSQLDesigner.ConfigureUpdateLogicDialog";

            AcceptButton = btnOK;
            CancelButton = btnCancel;

            methodList.SelectedIndexChanged += methodList_SelectedIndexChanged;
            classList.SelectedIndexChanged += classList_SelectedIndexChanged;

            mappingView.Resize += mappingView_Resize;

            btnRuntime.CheckedChanged += OnModeChanged;
            btnCustomize.CheckedChanged += OnModeChanged;

            behaviorList.SelectedIndexChanged += OnBehaviorChanged;

            // OK and Apply share one handler; only OK also closes the dialog, through its
            // DialogResult.
            btnOK.Click += OnSaveMapping;
            btnOK.DialogResult = DialogResult.OK;

            btnApply.Click += OnSaveMapping;

            btnCancel.DialogResult = DialogResult.Cancel;

            methodList.DropDownStyle = ComboBoxStyle.DropDownList;
            classList.DropDownStyle = ComboBoxStyle.DropDownList;
            behaviorList.DropDownStyle = ComboBoxStyle.DropDownList;

            // This raises OnModeChanged, but the new mode equals previousBehavior's default
            // Runtime, so only the enabling step runs. That step disables the method list and grid
            // and enables OK.
            btnRuntime.Checked = true;

            EnableDialogControls(false);

            if (dataClass != null)
            {
                foreach (DataClass cls in dataClass.DataContext.Elements)
                {
                    if (cls.IsEntityClass && cls.CanBehaviorBeConfigured())
                    {
                        classList.Items.Add(cls);
                    }
                }
                // Called with any class of the context, because PopulateRelatedMethods reads only
                // dataClass.DataContext.
                PopulateRelatedMethods(dataClass);
            }

            mappingView.ReadOnly = false;
            mappingView.AllowUserToAddRows = false;
            mappingView.AllowUserToDeleteRows = false;
            mappingView.AllowUserToOrderColumns = false;
            mappingView.RowHeadersVisible = false;
            mappingView.ColumnHeadersVisible = true;
            mappingView.AllowUserToResizeRows = false;
            mappingView.EditMode = DataGridViewEditMode.EditOnEnter;

            methodColumn.ReadOnly = true;
            methodColumn.HeaderText = ResourceStrings.MapEd_MethodColumnHeader;

            // Cell values must be MemberPropertyEntry objects, because SaveMapping casts
            // Cells[1].Value to that type.
            memberColumn.ValueType = typeof(MemberPropertyEntry);
            memberColumn.ValueMember = "Value";
            memberColumn.DisplayMember = "DisplayValue";
            memberColumn.HeaderText = ResourceStrings.MapEd_MemberColumnHeader;
            memberColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            // Column order matters: the method column must be index 0 and the member column index
            // 1.
            mappingView.Columns.Add(methodColumn);
            mappingView.Columns.Add(memberColumn);
        }

        /// <summary>
        /// The getter reads the radio buttons. The setter records previousBehavior before checking
        /// a button, so the CheckedChanged events it raises see no change to act on.
        /// </summary>
        internal BehaviorMode behaviorMode
        {
            get
            {
                if (btnCustomize.Checked)
                {
                    return BehaviorMode.Custom;
                }

                return BehaviorMode.Runtime;
            }
            set
            {
                previousBehavior = value;
                fChangingBehavior = true;

                try
                {
                    switch (value)
                    {
                        case BehaviorMode.Runtime:
                            btnRuntime.Checked = true;
                            break;

                        case BehaviorMode.Custom:
                            btnCustomize.Checked = true;
                            break;
                    }
                }
                finally
                {
                    fChangingBehavior = false;
                }
            }
        }

        /// <summary>
        /// Each of the three dirty setters writes btnApply.Enabled directly. Apply therefore
        /// follows whichever flag was set last, so SetDirtyFlags sets all three together.
        /// </summary>
        private bool isGridDirty
        {
            get
            {
                return _isGridDirty;
            }

            set
            {
                _isGridDirty = value;
                btnApply.Enabled = value;
            }
        }

        private bool isMethodListDirty
        {
            get
            {
                return _isMethodListDirty;
            }

            set
            {
                _isMethodListDirty = value;
                btnApply.Enabled = value;
            }
        }

        private bool isModeDirty
        {
            get
            {
                return _isModeDirty;
            }

            set
            {
                _isModeDirty = value;
                btnApply.Enabled = value;
            }
        }

        /// <summary>
        /// Returns None when nothing is selected (index -1). The setter records previousType first,
        /// sets no index for None, and suppresses OnBehaviorChanged through fChangingType.
        /// </summary>
        internal RelatedMethodType methodType
        {
            get
            {
                switch (behaviorList.SelectedIndex)
                {
                    case 0:
                        return RelatedMethodType.InsertMethod;
                    case 1:
                        return RelatedMethodType.UpdateMethod;
                    case 2:
                        return RelatedMethodType.DeleteMethod;
                        
                }
                return RelatedMethodType.None;
            }
            set
            {
                previousType = value;
                fChangingType = true;
                try
                {
                    switch (value)
                    {
                        case RelatedMethodType.InsertMethod:
                            behaviorList.SelectedIndex = 0;
                            break;
                        case RelatedMethodType.UpdateMethod:
                            behaviorList.SelectedIndex = 1;
                            break;
                        case RelatedMethodType.DeleteMethod:
                            behaviorList.SelectedIndex = 2;
                            break;
                    }
                }
                finally
                {
                    fChangingType = false;
                }
            }
        }

        /// <summary>
        /// Setting this raises classList_SelectedIndexChanged, which loads the class's
        /// configuration; no flag suppresses that handler.
        /// </summary>
        internal DataClass selectedClass
        {
            get
            {
                return classList.SelectedItem as DataClass;
            }
            set
            {
                classList.SelectedItem = value;
            }
        }

        /// <summary>
        /// A null value clears the selection. Any other value is looked up among the list items
        /// with ==, and a value not found leaves the current selection unchanged.
        /// </summary>
        internal RelatedMethod selectedMethod
        {
            get
            {
                return methodList.SelectedItem as RelatedMethod;
            }
            set
            {
                fChangingMethod = true;
                try
                {
                    if (value == null)
                    {
                        methodList.SelectedIndex = -1;
                    }
                    else
                    {
                        foreach (RelatedMethod available in methodList.Items)
                        {
                            if (available == value)
                            {
                                methodList.SelectedItem = available;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    fChangingMethod = false;
                }
            }
        }

        /// <summary>
        /// Splits the grid's inner width between the two columns. Example: a grid 404 wide with a
        /// visible 17-pixel scrollbar gives 404-4-18 = 382, so each column gets 191. An odd width
        /// such as 383 gives the method column the extra pixel (191 and 192).
        /// </summary>
        private void AdjustGridWidth()
        {
            int iAvailableWidth = mappingView.Width - 4;
            if (mappingView.VerticalScrollbar.Visible)
            {
                iAvailableWidth -= mappingView.VerticalScrollbar.Width + 1;
            }
            memberColumn.Width = iAvailableWidth / 2;
            methodColumn.Width = iAvailableWidth - memberColumn.Width;
        }

        //Asks user to specify whether to save any pending changes, and applies only if user has said so.
        private void AskToSaveChanges()
        {
            // The flags are cleared before asking, so answering No throws the pending edits away,
            // and the caller's revert-and-restore steps no longer see them as pending.
            SetDirtyFlags(false);
            if (DesignUtils.ShowMessageBox(
                ResourceStrings.MapEd_CancelSaveText,
                Text,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning,
                "Microsoft.VisualStudio.LinqSQLDesigner.RelatedMethods_CancelSaveMessage") == DialogResult.Yes) {
                SaveMapping();
            }
        }

        /// <summary>
        /// Before any save, the old class is put back in the list, because SaveMapping reads the
        /// class from classList.SelectedItem and must write into the class the edits belong to.
        /// Restoring the new class runs this handler again, and the flags are clear by then, so
        /// that nested call loads the class. The outer call then repeats the load.
        /// </summary>
        private void classList_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataClass selected = classList.SelectedItem as DataClass;
            RelatedMethod method = selectedMethod;

            if (selected != previousClass)
            {
                // A cleared selection disables the controls, and UpdateDialog then fails for the
                // null class, which puts previousClass back.
                bool valueChanged = (selected != null);
                EnableDialogControls(valueChanged);

                bool changesPending = (isModeDirty || isMethodListDirty || isGridDirty);
                if (valueChanged && changesPending)
                {
                    if (previousClass != null) classList.SelectedItem = previousClass; // Revert to previous selection
                    AskToSaveChanges();
                    classList.SelectedItem = selected; // Restore selection
                }

                // The method list is refilled for the class's context, and LoadConfiguration then
                // sets the mode and method from the class's existing default method.
                if (UpdateDialog(selected, method) != UpdateDialogResult.Succeeded)
                {
                    classList.SelectedItem = previousClass; // Revert to previous selection
                }
                else
                {
                    previousClass = selected;
                    PopulateRelatedMethods(selected);
                    LoadConfiguration();
                }
            }
        }

        /// <summary>
        /// Builds a new method in the store from a stored procedure, copying its procedure name and
        /// IsFunction flag. The copy is made a private default method of the dialog's current type
        /// and linked back to the source through BackingMethod.
        /// </summary>
        private RelatedMethod CloneMethod(Store store, RelatedMethod sourceMethod)
        {
            RelatedMethod method = null;
            if (sourceMethod is StoredProcedure)
            {
                StoredProcedure storedProc = sourceMethod as StoredProcedure;

                method = new StoredProcedure(store, new PropertyAssignment(StoredProcedure.DBSProcNameDomainPropertyId, storedProc.DBSProcName),
                                             new PropertyAssignment(StoredProcedure.IsFunctionDomainPropertyId, storedProc.IsFunction));
            }

            method.AccessModifier = AccessModifier.Private;
            method.IsDefault = true;
            method.IsScalar = sourceMethod.IsScalar;
            // The type comes from the dialog's behavior list, not from the source method.
            method.MethodType = methodType;
            method.BackingMethod = sourceMethod;

            // Each parameter's CLR type, database name and type, direction and name are copied.
            // The member property mapping is not copied here; SaveMapping sets it from the grid
            // afterwards.
            foreach (MethodParameter sourceParam in sourceMethod.MethodParameters)
            {
                MethodParameter param = new MethodParameter(method.Store,
                                                            new PropertyAssignment(MethodParameter.CLRTypeDomainPropertyId, sourceParam.CLRType),
                                                            new PropertyAssignment(MethodParameter.DBNameDomainPropertyId, sourceParam.DBName),
                                                            new PropertyAssignment(MethodParameter.DBTypeDomainPropertyId, sourceParam.DBType),
                                                            new PropertyAssignment(MethodParameter.DirectionDomainPropertyId, sourceParam.Direction),
                                                            new PropertyAssignment(MethodParameter.NameDomainPropertyId, sourceParam.Name));
                method.MethodParameters.Add(param);
            }

            return method;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void EnableDialogControls(bool isEnabled)
        {
            lblBehavior.Enabled = isEnabled;
            behaviorList.Enabled = isEnabled;

            btnRuntime.Enabled = isEnabled;
            lblRuntime.Enabled = isEnabled;
            btnCustomize.Enabled = isEnabled;

            mappingView.Enabled = isEnabled;
        }

        /// <summary>
        /// Replaces the class's default method of the given type: the old one is deleted, and a
        /// copy of selectedMethod is attached to the class and context and given a generated name.
        /// It creates and deletes store elements, so it runs inside SaveMapping's transaction.
        /// </summary>
        private RelatedMethod GetDefaultMethod(RelatedMethod selectedMethod, RelatedMethodType methodType, DataClass dataClass)
        {
            RelatedMethod method = dataClass.GetDefaultMethod(methodType);

            if (method != null)
            {
                method.Delete();
            }

            method = CloneMethod(dataClass.Store, selectedMethod);

            method.DataClass = dataClass;
            dataClass.DataContext.RelatedMethod.Add(method);
            method.Name = RelatedMethod.GenerateDefaultMethodName(method);

            return method;
        }

        /// <summary>
        /// Marks the grid dirty only when the editing control belongs to the current cell's row and
        /// its new entry differs (!=) from the value committed in that cell. Choosing the same
        /// entry again changes nothing.
        /// </summary>
        private void Grid_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataGridViewComboBoxEditingControl cb = sender as DataGridViewComboBoxEditingControl;
            if (cb != null && cb.SelectedIndex >= 0)
            {
                DataGridViewComboBoxCell currCell = cb.EditingControlDataGridView.CurrentCell as DataGridViewComboBoxCell;
                if (cb.EditingControlRowIndex >= 0 && currCell != null && currCell.ColumnIndex >= 0 && cb.EditingControlRowIndex == currCell.RowIndex)
                {
                    MemberPropertyEntry newEntry = cb.SelectedItem as MemberPropertyEntry;
                    MemberPropertyEntry oldEntry = currCell.Value as MemberPropertyEntry;
                    if (newEntry != null && oldEntry != null)
                    {
                        if (newEntry != oldEntry)
                        {
                            isGridDirty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Designer layout. The three resource items in methodList are cleared by
        /// PopulateRelatedMethods. The form's Location is bound to a user setting, so the dialog
        /// reopens where it was last placed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RelatedMethodMappingEditorDialog));
            this.methodList = new System.Windows.Forms.ComboBox();
            this.classList = new System.Windows.Forms.ComboBox();
            this.lblClass = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblBehavior = new System.Windows.Forms.Label();
            this.behaviorList = new System.Windows.Forms.ComboBox();
            this.btnRuntime = new System.Windows.Forms.RadioButton();
            this.btnCustomize = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mappingView = new LannoTo.ORDesigner.UI.DataGridViewExposingScrollbars();
            this.lblHeader = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblRuntime = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mappingView)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // methodList
            // 
            resources.ApplyResources(this.methodList, "methodList");
            this.methodList.FormattingEnabled = true;
            this.methodList.Items.AddRange(new object[] {
            resources.GetString("methodList.Items"),
            resources.GetString("methodList.Items1"),
            resources.GetString("methodList.Items2")});
            this.methodList.Name = "methodList";
            this.methodList.Sorted = true;
            this.methodList.MouseHover += new System.EventHandler(this.methodList_MouseHover);
            // 
            // classList
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.classList, 2);
            this.classList.DisplayMember = "Name";
            resources.ApplyResources(this.classList, "classList");
            this.classList.FormattingEnabled = true;
            this.classList.Name = "classList";
            // 
            // lblClass
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblClass, 2);
            resources.ApplyResources(this.lblClass, "lblClass");
            this.lblClass.Name = "lblClass";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // lblBehavior
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblBehavior, 2);
            resources.ApplyResources(this.lblBehavior, "lblBehavior");
            this.lblBehavior.Name = "lblBehavior";
            // 
            // behaviorList
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.behaviorList, 2);
            resources.ApplyResources(this.behaviorList, "behaviorList");
            this.behaviorList.FormattingEnabled = true;
            this.behaviorList.Name = "behaviorList";
            // 
            // btnRuntime
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.btnRuntime, 2);
            resources.ApplyResources(this.btnRuntime, "btnRuntime");
            this.btnRuntime.Name = "btnRuntime";
            this.btnRuntime.TabStop = true;
            this.btnRuntime.UseVisualStyleBackColor = true;
            // 
            // btnCustomize
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.btnCustomize, 2);
            resources.ApplyResources(this.btnCustomize, "btnCustomize");
            this.btnCustomize.Name = "btnCustomize";
            this.btnCustomize.TabStop = true;
            this.btnCustomize.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Controls.Add(this.methodList, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.mappingView, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.btnCustomize, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.lblHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblClass, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.classList, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.behaviorList, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblBehavior, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.btnRuntime, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblRuntime, 1, 6);
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // mappingView
            // 
            this.mappingView.AllowUserToAddRows = false;
            this.mappingView.AllowUserToDeleteRows = false;
            this.mappingView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.mappingView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.mappingView, "mappingView");
            this.mappingView.Name = "mappingView";
            this.mappingView.RowTemplate.Height = 23;
            this.mappingView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.mappingView_EditingControlShowing);
            // 
            // lblHeader
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblHeader, 2);
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.Name = "lblHeader";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.btnOK, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnApply, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // lblRuntime
            // 
            resources.ApplyResources(this.lblRuntime, "lblRuntime");
            this.lblRuntime.Name = "lblRuntime";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::LannoTo.ORDesigner.Properties.Settings.Default, "RelatedMethodForm_Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.Location = global::LannoTo.ORDesigner.Properties.Settings.Default.RelatedMethodForm_Location;
            this.Name = "RelatedMethodMappingEditorDialog";
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mappingView)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The context's first element is used only to reach the context. Insert is selected before
        /// the class, so selecting the class loads the insert configuration. Nothing opens for a
        /// missing or empty context.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability",
                         "CA2000:DisposeObjectsBeforeLosingScope",
                         Justification = "RelatedMethodMappingEditorDialog.Dispose is supposed to dispose it.")]
        internal static void LaunchDialog(DataContext dataContext,
                                          DataClass selectedClass)
        {
            if (dataContext != null && dataContext.Elements != null &&
                dataContext.Elements.Count > 0)
            {
                RelatedMethodMappingEditorDialog form = new RelatedMethodMappingEditorDialog(dataContext.Elements[0]);
                form.methodType = RelatedMethodType.InsertMethod;
                form.selectedClass = selectedClass;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Chooses the mode from whether the class has a default method of the current type; in
        /// Custom mode it selects that method's backing method in the list. Both property setters
        /// keep their handlers from marking the change dirty, and the final UpdateDialog rebuilds
        /// the grid for the final state.
        /// </summary>
        private void LoadConfiguration()
        {
            if (selectedClass != null)
            {
                RelatedMethod defaultMethod = selectedClass.GetDefaultMethod(methodType);
                if (defaultMethod == null)
                {
                    behaviorMode = BehaviorMode.Runtime;
                }
                else
                {
                    behaviorMode = BehaviorMode.Custom;
                    selectedMethod = defaultMethod.BackingMethod;
                }
                UpdateDialog(selectedClass, selectedMethod);
            }
        }

        /// <summary>
        /// The grid reuses one editing control across cells, so the handler is removed before it is
        /// added, which keeps a single subscription.
        /// </summary>
        private void mappingView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox cb = e.Control as ComboBox;
            if (cb != null)
            {
                cb.SelectedIndexChanged -= Grid_ComboBox_SelectedIndexChanged;
                cb.SelectedIndexChanged += Grid_ComboBox_SelectedIndexChanged;
            }
        }

        private void mappingView_Resize(object sender, EventArgs e)
        {
            AdjustGridWidth();
        }

        /// <summary>
        /// The tooltip is switched off first and switched on again only when a method is selected
        /// and its text is not empty.
        /// </summary>
        private void methodList_MouseHover(object sender, EventArgs e)
        {
            toolTip1.Active = false;

            if (methodList != null &&
                methodList.SelectedItem != null)
            {
                RelatedMethod method = this.methodList.SelectedItem as RelatedMethod;
                if (method != null)
                {
                    string s = method.ToString();

                    if (!string.IsNullOrEmpty(s))
                    {
                        toolTip1.Active = true;
                        toolTip1.SetToolTip(this.methodList, s);
                    }
                }
            }
        }

        /// <summary>
        /// Only grid edits prompt for a save here, because saving reads the grid. Before saving,
        /// the old method is put back so the grid rows still belong to it. Setting selectedMethod
        /// re-enters this handler with fChangingMethod set.
        /// </summary>
        private void methodList_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataClass dataClass = classList.SelectedItem as DataClass;
            RelatedMethod selected = selectedMethod;

            if (selected != previousMethod)
            {
                if (dataClass != null && isGridDirty)
                {
                    if (previousMethod != null) selectedMethod = previousMethod; // Revert to previous selection
                    AskToSaveChanges();
                    selectedMethod = selected; // Restore selection
                }

                if (UpdateDialog(dataClass, selected) != UpdateDialogResult.Succeeded)
                {
                    selectedMethod = previousMethod; // Revert to previous selection
                }
                else
                {
                    // A change made through the selectedMethod setter is not a user edit, so it
                    // does not enable Apply.
                    if (!fChangingMethod)
                    {
                        isMethodListDirty = true;
                    }
                    previousMethod = selected;
                }
                ValidateState();
            }
        }

        /// <summary>
        /// Before saving, the old type is put back, because SaveMapping, GetDefaultMethod and
        /// CloneMethod all read methodType. The setter's fChangingType flag keeps the revert and
        /// restore from re-entering this handler.
        /// </summary>
        private void OnBehaviorChanged(object sender, EventArgs e)
        {
            RelatedMethodType newType = methodType;
            if (!fChangingType && newType != previousType)
            {
                DataClass dataClass = classList.SelectedItem as DataClass;
                RelatedMethod method = selectedMethod;
                bool changesPending = (isModeDirty || isMethodListDirty || isGridDirty);
                if (dataClass != null)
                {
                    if (changesPending)
                    {
                        methodType = previousType; // Revert to previous selection
                        AskToSaveChanges();
                        methodType = newType; // Restore selection
                    }
                }

                if (UpdateDialog(dataClass, method) != UpdateDialogResult.Succeeded)
                {
                    methodType = previousType; // Revert to previous selection
                }
                else
                {
                    // After a new type is accepted, the method list is refilled and the class's
                    // default method for that type decides the mode and method.
                    previousType = methodType;
                    PopulateRelatedMethods(selectedClass);
                    LoadConfiguration();
                }
            }
        }

        /// <summary>
        /// The starting size becomes the minimum size. Dirty flags raised while callers set things
        /// up, for example by PopulateRelatedMethods selecting an item directly, are cleared so
        /// Apply starts disabled.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            MinimumSize = Size;
            mappingView.DoResize();
            SetDirtyFlags(false);
            base.OnLoad(e);
        }

        /// <summary>
        /// Runs for both radio buttons, since each check also unchecks the other. The second event
        /// finds newMode equal to previousBehavior and skips the reload.
        /// </summary>
        private void OnModeChanged(object sender, EventArgs e)
        {
            BehaviorMode newMode = behaviorMode;
            if (!fChangingBehavior && newMode != previousBehavior)
            {
                DataClass dataClass = classList.SelectedItem as DataClass;
                RelatedMethod method = selectedMethod;
                if (dataClass != null && isGridDirty)
                {
                    behaviorMode = previousBehavior; // Revert to previous selection
                    AskToSaveChanges();
                    behaviorMode = newMode; // Restore selection
                }

                if (UpdateDialog(dataClass, method) != UpdateDialogResult.Succeeded)
                {
                    behaviorMode = previousBehavior; // Revert to previous selection
                }
                else
                {
                    // Leaving Custom with a method selected counts as a pending change, because
                    // saving in Runtime mode deletes the class's default method.
                    if (behaviorMode == BehaviorMode.Runtime &&
                        previousBehavior == BehaviorMode.Custom &&
                        selectedMethod != null)
                    {
                        isModeDirty = true;
                    }
                    previousBehavior = behaviorMode;
                }
            }

            // This runs for programmatic mode changes too, so the method list and grid are usable
            // only in Custom mode.
            bool enabled = btnCustomize.Checked;
            methodList.Enabled = enabled;
            mappingView.Enabled = enabled;

            ValidateState();
        }

        /// <summary>
        /// Flags are cleared first, so Apply turns disabled once the save has run.
        /// </summary>
        private void OnSaveMapping(object sender, EventArgs e)
        {
            SetDirtyFlags(false);
            SaveMapping();
        }

        /// <summary>
        /// Lists every non-default method in the class's whole context, since default methods are
        /// copies made by CloneMethod. previousMethod is reset so the next selection reloads the
        /// grid.
        /// </summary>
        internal void PopulateRelatedMethods(DataClass dataClass)
        {
            this.methodList.Items.Clear();
            foreach (RelatedMethod method in dataClass.DataContext.RelatedMethod)
            {
                if (!method.IsDefault)
                {
                    methodList.Items.Add(method);
                }
            }
            if (selectedMethod != null)
            {
                if (methodList.Items.Count > 0)
                {
                    this.methodList.SelectedIndex = 0;
                }
                else
                {
                    this.methodList.SelectedIndex = -1;
                }
            }
            else
            {
                this.methodList.SelectedIndex = -1;
            }

            previousMethod = null;
        }

        /// <summary>
        /// Does nothing without a class. Runtime mode deletes the class's first default method of
        /// the current type. Custom mode replaces that method with a fresh copy of the selected one
        /// and applies each grid row to the parameter whose name matches. All of this is committed
        /// in one transaction.
        /// </summary>
        private void SaveMapping()
        {
            DataClass dataClass = classList.SelectedItem as DataClass;
            RelatedMethod method = selectedMethod;
            if (dataClass == null)
            {
                return;
            }

            using (Transaction t = dataClass.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_SetDefaultMethod))
            {
                if (behaviorMode == BehaviorMode.Runtime)
                {
                    foreach (RelatedMethod m in dataClass.RelatedMethod)
                    {
                        if (m.IsDefault && m.MethodType == methodType)
                        {
                            m.Delete();
                            break;
                        }
                    }
                }
                else
                {
                    RelatedMethod defaultMethod = GetDefaultMethod(method, methodType, dataClass);
                    foreach (DataGridViewRow row in mappingView.Rows)
                    {
                        string parameterName = (string)row.Cells[0].Value;
                        MemberPropertyEntry propertyEntry = (MemberPropertyEntry)row.Cells[1].Value;
                        MethodParameter param = null;
                        foreach (MethodParameter p in defaultMethod.MethodParameters)
                        {
                            if (StringUtil.EqualValue(p.Name, parameterName))
                            {
                                param = p;
                                break;
                            }
                        }
                        if (param != null)
                        {
                            // The none entry has no Property, so choosing it clears the
                            // parameter's mapping; Version is copied only together with a
                            // property.
                            if (propertyEntry.Property != null)
                            {
                                param.MemberProperty = propertyEntry.Property;
                                param.Version = propertyEntry.Version;
                            }
                            else
                            {
                                param.MemberProperty = null;
                            }
                        }
                    }
                }

                t.Commit();
            }
        }

        private void SetDirtyFlags(bool value)
        {
            isGridDirty = value;
            isModeDirty = value;
            isMethodListDirty = value;
        }

        /// <summary>
        /// Opens the dialog preset to a class, type and Custom mode. The mode is set after the
        /// class because selecting the class loads the class's own mode first. A default copy is
        /// shown through its backing method; otherwise the class's current default is used, and
        /// Runtime is used when there is none.
        /// </summary>
        internal static void SetRelatedMethodAsDefault(DataClass dataClass,
                                                       RelatedMethod relatedMethod,
                                                       RelatedMethodType methodType)
        {
            RelatedMethodMappingEditorDialog form = new RelatedMethodMappingEditorDialog(dataClass);
            form.methodType = methodType;
            form.selectedClass = dataClass;
            form.behaviorMode = BehaviorMode.Custom;

            if (relatedMethod != null)
            {
                form.selectedMethod = relatedMethod.BackingMethod != null ? relatedMethod.BackingMethod : relatedMethod;
            }
            else
            {
                RelatedMethod defaultMethod = null;
                if (dataClass != null)
                {
                    defaultMethod = dataClass.GetDefaultMethod(methodType);
                }
                if (defaultMethod != null)
                {
                    form.selectedMethod = defaultMethod.BackingMethod;
                }
                else
                {
                    form.behaviorMode = BehaviorMode.Runtime;
                }
            }

            form.ShowDialog();
        }

        /// <summary>
        /// Fails only for a null class. The grid is filled only in Custom mode with a method
        /// selected. The member drop-down starts with the none entry, then has one entry per member
        /// name in sorted, case-insensitive order, with the first duplicate kept. Update and delete
        /// add both a Current and an Original entry for each member.
        /// </summary>
        private UpdateDialogResult UpdateDialog(DataClass dataClass, RelatedMethod relatedMethod)
        {
            if (dataClass == null)
            {
                return UpdateDialogResult.Failed;
            }

            mappingView.Rows.Clear();
            memberColumn.Items.Clear();

            if (relatedMethod != null &&
                behaviorMode != BehaviorMode.Runtime)
            {
                MemberPropertyEntry noneEntry = new MemberPropertyEntry();
                Dictionary<string, MemberPropertyEntry> memberDict = new Dictionary<string, MemberPropertyEntry>(StringComparer.CurrentCultureIgnoreCase);

                memberColumn.Items.Add(noneEntry);

                SortedList<string, MemberProperty> memberList = new SortedList<string, MemberProperty>(StringComparer.CurrentCultureIgnoreCase);
                foreach (MemberProperty mp in dataClass.MemberProperty)
                {
                    if (!memberList.ContainsKey(mp.Name))
                    {
                        memberList.Add(mp.Name, mp);
                    }
                }
                foreach (MemberProperty prop in memberList.Values)
                {
                    if (methodType == RelatedMethodType.UpdateMethod ||
                        methodType == RelatedMethodType.DeleteMethod)
                    {
                        MemberPropertyEntry currentEntry = new MemberPropertyEntry(prop, PropertyVersion.Current);
                        memberColumn.Items.Add(currentEntry);
                        memberColumn.Items.Add(new MemberPropertyEntry(prop, PropertyVersion.Original));

                        memberDict.Add(prop.Name, currentEntry);
                    }
                    else
                    {
                        MemberPropertyEntry currentEntry = new MemberPropertyEntry(prop);
                        memberDict.Add(prop.Name, currentEntry);

                        memberColumn.Items.Add(currentEntry);
                    }
                }
                memberList = null;

                RelatedMethod defaultMethod = dataClass.GetDefaultMethod(methodType);
                // When the class's default method is a copy of this method, its parameters are
                // shown instead, because they carry the saved mappings.
                if (defaultMethod != null && defaultMethod.BackingMethod == relatedMethod)
                {
                    relatedMethod = defaultMethod;
                }

                SortedList<string, MethodParameter> paramList = new SortedList<string, MethodParameter>(StringComparer.CurrentCultureIgnoreCase);
                foreach (MethodParameter mp in relatedMethod.MethodParameters)
                {
                    if (!paramList.ContainsKey(mp.Name))
                    {
                        paramList.Add(mp.Name, mp);
                    }
                }
                // Return-direction parameters get no row. A saved mapping is matched by member
                // name and version. Otherwise a member with the same name is suggested
                // case-insensitively, so parameter "ID" maps to member "Id" (Current for update
                // and delete); failing that, the row gets the none entry.
                foreach (MethodParameter param in paramList.Values)
                {
                    if (param.Direction != ParameterDirection.Return)
                    {
                        if (param.MemberProperty != null && defaultMethod != null)
                        {
                            foreach (MemberPropertyEntry memberEntry in memberColumn.Items)
                            {
                                if (StringUtil.EqualValue(memberEntry.Name, param.MemberProperty.Name) &&
                                    (memberEntry.Version == param.Version))
                                {
                                    mappingView.Rows.Add(param.Name, memberEntry);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (memberDict.ContainsKey(param.Name))
                            {
                                mappingView.Rows.Add(param.Name, memberDict[param.Name]);
                            }
                            else
                            {
                                mappingView.Rows.Add(param.Name, noneEntry);
                            }
                        }
                    }
                }
                paramList = null;

                // Keeps room for the column header plus one row. Example: header 25 and row 23
                // give 48; with a form height of 500 and a grid height of 300 the minimum height
                // is 500-(300-48) = 248, and the current width becomes the minimum width.
                int gridDelta = mappingView.ColumnHeadersHeight + ((mappingView.Rows.Count > 0) ? mappingView.Rows[0].Height : 0);
                gridDelta = this.Height - (mappingView.Height - gridDelta);
                MinimumSize = new Size(Width, gridDelta);

                AdjustGridWidth();
            }

            return UpdateDialogResult.Succeeded;
        }

        /// <summary>
        /// OK is enabled in Runtime mode, or in Custom mode once a method is selected.
        /// </summary>
        private void ValidateState()
        {
            bool enable = false;

            // Only validate whether or not to enable OK button.
            if (behaviorMode == BehaviorMode.Runtime)
            {
                enable = true;
            }
            else if (selectedMethod != null)
            {
                enable = true;
            }

            btnOK.Enabled = enable;
        }
    }
}
