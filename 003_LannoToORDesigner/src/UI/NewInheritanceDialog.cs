/*
 * A modal dialog in which the user picks a base class and a derived class from a DataContext. On
 * OK it adds an inheritance link between them through ModelBuilder.AddInheritance. The base list
 * holds every entity class in the context. The derived list is rebuilt whenever the base selection
 * changes; it holds classes that have no base class yet, excluding the chosen base and its
 * ancestors. The static entry points create, show and dispose the dialog, and
 * CreateInheritanceFrom presets the base selection.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using LannoTo.ORDesigner.Resources;

namespace LannoTo.ORDesigner.UI
{
    internal class NewInheritanceDialog : Form
    {
        #region Methods (12)

        // Internal Methods (5) 

        internal static void CreateInheritance(DataContext dataContext)
        {
            // Any result other than OK leaves the model unchanged.
            using (NewInheritanceDialog dialog = new NewInheritanceDialog(dataContext))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    CreateInheritance(dialog.ParentSelection, dialog.ChildSelection);
                }
            }
        }

        internal static void CreateInheritanceFrom(DataClass dataClass)
        {
            using (NewInheritanceDialog dialog = new NewInheritanceDialog(dataClass.DataContext))
            {
                // If this changes the selected index, the handler wired in the constructor
                // rebuilds the derived list for the preset base.
                dialog.ParentSelection = dataClass;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    CreateInheritance(dialog.ParentSelection, dialog.ChildSelection);
                }
            }
        }

        internal void InitChildList()
        {
            // Cleared first, so rebuilding on each base change keeps no stale entries.
            this.childList.Items.Clear();

            foreach (DataClass entity in this.GetChildItems())
            {
                this.childList.Items.Add(entity);
            }

            if (this.childList.Items.Count > 0)
            {
                // Selecting the first entry means a non-empty list always starts with a selection.
                this.childList.SelectedIndex = 0;
            }
            UpdateOKButtonStatus();
        }

        internal void InitParentList()
        {
            this.parentList.Items.Clear();

            foreach (DataClass entity in this.GetParentItems())
            {
                this.parentList.Items.Add(entity);
            }
            if (this.parentList.Items.Count > 0)
            {
                this.parentList.SelectedIndex = 0;
            }
            UpdateOKButtonStatus();
        }

        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private static void CreateInheritance(DataClass parent, DataClass child)
        {
            Debug.Assert(parent != null, "DataClass cannot be null");
            Debug.Assert(child != null, "DataClass cannot be null");
            // The asserts fire only in debug builds. This check keeps null selections away from
            // AddInheritance in every build.
            if (parent != null && child != null)
            {
                ModelBuilder.AddInheritance(parent, child);
            }
        }

        /// <summary>
        /// Designer layout: a six-row table holding the header, the base label and list, the
        /// derived label and list, and the button row. The public constructor reassigns
        /// AcceptButton and CancelButton afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblParent = new System.Windows.Forms.Label();
            this.parentList = new LannoTo.ORDesigner.UI.ORComboBox();
            this.childList = new LannoTo.ORDesigner.UI.ORComboBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblHeader = new System.Windows.Forms.Label();
            this.lblChild = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.lblParent, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.parentList, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.childList, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblChild, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 62F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(338, 170);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblParent
            // 
            this.lblParent.Location = new System.Drawing.Point(3, 44);
            this.lblParent.Name = "lblParent";
            this.lblParent.Size = new System.Drawing.Size(302, 17);
            this.lblParent.TabIndex = 0;
            this.lblParent.Text = "Select a &base class";
            // 
            // parentList
            // 
            this.parentList.DisplayMember = "Name";
            this.parentList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.parentList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parentList.FormattingEnabled = true;
            this.parentList.Location = new System.Drawing.Point(3, 64);
            this.parentList.Name = "parentList";
            this.parentList.Size = new System.Drawing.Size(332, 20);
            this.parentList.TabIndex = 1;
            // 
            // childList
            // 
            this.childList.DisplayMember = "Name";
            this.childList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.childList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.childList.FormattingEnabled = true;
            this.childList.Location = new System.Drawing.Point(3, 109);
            this.childList.Name = "childList";
            this.childList.Size = new System.Drawing.Size(332, 20);
            this.childList.TabIndex = 2;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 87F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel2.Controls.Add(this.btnOK, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(157, 137);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(178, 33);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(3, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(90, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblHeader
            // 
            this.lblHeader.Location = new System.Drawing.Point(3, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(292, 44);
            this.lblHeader.TabIndex = 4;
            this.lblHeader.Text = "Select base and derived classes to create a new Inheritance relationship. Complete" +
   " Inheritance configuration using the Properties Window.";
            // 
            // lblChild
            // 
            this.lblChild.Location = new System.Drawing.Point(3, 89);
            this.lblChild.Name = "lblChild";
            this.lblChild.Size = new System.Drawing.Size(256, 17);
            this.lblChild.TabIndex = 5;
            this.lblChild.Text = "Select a derived class";
            // 
            // NewInheritanceDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(358, 190);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "NewInheritanceDialog";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Text = "New Inheritance";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Which derived classes are valid depends on the chosen base, so the derived list is
        /// rebuilt each time the base changes.
        /// </summary>
        private void parentList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.InitChildList();
        }

        private void UpdateOKButtonStatus()
        {
            // Checks item counts only. It relies on the Init methods selecting index 0 whenever a
            // list has items.
            this.btnOK.Enabled = this.parentList.Items.Count > 0 && this.childList.Items.Count > 0;
        }

        // Protected Methods (7) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected IEnumerable<DataClass> GetChildItems()
        {
            DataClass parentItem = this.ParentSelection;
            // With no base selected, for example when the context has no entity classes, there are
            // no derived candidates.
            if (parentItem == null)
            {
                yield break;
            }
            List<DataClass> potentialChildren = new List<DataClass>();
            potentialChildren.AddRange(dataContext.Elements);
            // The base itself and each class up its BaseClass chain are removed, so a class cannot
            // derive from itself or from one of its own ancestors. For example, with C deriving
            // from B and B from A, choosing base C excludes C, B and A.
            potentialChildren.Remove(parentItem);
            DataClass next = parentItem.BaseClass;
            while (next != null)
            {
                potentialChildren.Remove(next);
                next = next.BaseClass;
            }
            foreach (DataClass child in potentialChildren)
            {
                // A class that already has a base is never offered as a derived class.
                if (child.BaseClass == null)
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Builds only the controls: dataContext stays null, both lists stay empty and no selection
        /// handler is wired.
        /// </summary>
        protected NewInheritanceDialog()
        {
            this.InitializeComponent();
        }

        public NewInheritanceDialog(DataContext dataContext)
        {
            this.InitializeComponent();

            // Must be set before InitParentList runs, because GetParentItems enumerates
            // dataContext.Elements.
            this.dataContext = dataContext;

            this.CancelButton = this.btnCancel;
            this.AcceptButton = this.btnOK;

            this.parentList.ToolTip = this.toolTip;
            this.childList.ToolTip = this.toolTip;

            // The base list is filled first because InitChildList reads ParentSelection, which is
            // the first base once InitParentList has run.
            this.InitParentList();
            this.InitChildList();

            // Subscribed after the initial fill, so selecting index 0 in InitParentList does not
            // trigger an extra rebuild of the derived list.
            this.parentList.SelectedIndexChanged += new System.EventHandler(this.parentList_SelectedIndexChanged);
        }

        protected virtual IEnumerable<DataClass> GetParentItems()
        {
            foreach (DataClass dataClass in dataContext.Elements)
            {
                if (!dataClass.IsEntityClass)
                {
                    continue;
                }
                yield return dataClass;
            }
        }

        #endregion Methods

        #region Properties (10)

        // Public Properties (2) 

        public DataClass ChildSelection
        {
            // Returns null when nothing is selected.
            get { return this.childList.SelectedItem as DataClass; }
            set { this.childList.SelectedItem = value; }
        }

        /// <summary>
        /// The setter changes the combo box selection, so it also drives the derived-list rebuild
        /// once the handler is attached.
        /// </summary>
        public DataClass ParentSelection
        {
            get { return this.parentList.SelectedItem as DataClass; }
            set { this.parentList.SelectedItem = value; }
        }

        // Protected Properties (8) 

        protected string ChildLabelText
        {
            get { return ResourceStrings.NewInher_ChildLabel; }
        }

        protected string HeaderText
        {
            get { return ResourceStrings.NewInher_Header; }
        }

        protected string HelpKeyword
        {
            get { return "Microsoft.VisualStudio.LinqSQLDesigner.Inheritance"; }
        }

        protected string ParentLabelText
        {
            get { return ResourceStrings.NewInher_ParentLabel; }
        }

        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Button btnOK;
        protected ORComboBox childList;
        private System.ComponentModel.IContainer components;
        protected DataContext dataContext;
        protected System.Windows.Forms.Label lblChild;
        protected System.Windows.Forms.Label lblHeader;
        protected System.Windows.Forms.Label lblParent;
        protected ORComboBox parentList;
        protected System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        protected System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        protected System.Windows.Forms.ToolTip toolTip;
        protected string TitleText
        {
            get { return ResourceStrings.NewInher_Title; }
        }

        #endregion Properties

    }

}
