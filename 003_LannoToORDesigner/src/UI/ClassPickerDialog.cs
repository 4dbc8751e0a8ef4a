/*
 * A WinForms dialog in which the user picks a parent and a child DataClass from two drop-down
 * lists filled from a DataContext. The public constructor builds the controls, stores the context,
 * takes its title and label texts from virtual properties, and fills both lists through
 * InitParentList and InitChildList, which draw on the overridable GetParentItems and
 * GetChildItems. Derived dialogs specialise it by overriding these members, and callers read the
 * result from ParentSelection and ChildSelection.
 */
namespace LannoTo.ORDesigner.UI
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    [DesignerCategory("Form")]
    [SuppressMessage("Microsoft.PerformanceBreakingChange", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    internal class ClassPickerDialog : Form
    {
        protected Button btnCancel;
        protected Button btnOK;
        protected ORComboBox childList;
        private IContainer components;
        protected DataContext dataContext;
        protected Label lblChild;
        protected Label lblHeader;
        protected Label lblParent;
        protected ORComboBox parentList;
        protected TableLayoutPanel tableLayoutPanel1;
        protected TableLayoutPanel tableLayoutPanel2;
        protected ToolTip toolTip;

        /// <summary>
        /// Builds the controls only, so dataContext stays null and both lists stay empty.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected ClassPickerDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The virtual texts and item sources are read here, so an override runs before a derived
        /// constructor's body and cannot rely on state that body sets. The parent list is filled
        /// first, which leaves OK disabled until InitChildList has also found items.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ClassPickerDialog(DataContext dataContext)
        {
            this.InitializeComponent();
            this.dataContext = dataContext;
            this.Text = this.TitleText;
            this.lblHeader.Text = this.HeaderText;
            this.lblParent.Text = this.ParentLabelText;
            this.lblChild.Text = this.ChildLabelText;
            this.CancelButton = this.btnCancel;
            this.AcceptButton = this.btnOK;
            this.parentList.ToolTip = this.toolTip;
            this.childList.ToolTip = this.toolTip;
            this.InitParentList();
            this.InitChildList();
        }

        /// <summary>
        /// The toolTip is released together with components because it was created in that
        /// container; dataContext is not disposed here.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "toolTip"), SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "dataContext")]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lazily yields each context element whose IsEntityClass is true, enumerating the elements
        /// again on every InitChildList call.
        /// </summary>
        protected virtual IEnumerable<DataClass> GetChildItems()
        {
            foreach (DataClass element in this.dataContext.Elements)
            {
                if (element.IsEntityClass)
                {
                    yield return element;
                }
            }
            yield break;
        }

        protected virtual IEnumerable<DataClass> GetParentItems()
        {
            foreach (DataClass element in this.dataContext.Elements)
            {
                if (element.IsEntityClass)
                {
                    yield return element;
                }
            }
            yield break;
        }

        /// <summary>
        /// This can be called again to rebuild the list. The first item is preselected when there
        /// are any, and the OK state is worked out again after the refill.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal void InitChildList()
        {
            this.childList.Items.Clear();
            foreach (DataClass childItem in this.GetChildItems())
            {
                this.childList.Items.Add(childItem);
            }
            if (this.childList.Items.Count > 0)
            {
                this.childList.SelectedIndex = 0;
            }
            this.UpdateOKButtonStatus();
        }

        /// <summary>
        /// Rows of tableLayoutPanel1 are: 0 header, 1 parent label, 2 parent list, 3 child label, 4
        /// child list, and 5 the OK and Cancel panel. Sizes and texts come from the form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(ClassPickerDialog));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblParent = new Label();
            this.parentList = new ORComboBox();
            this.childList = new ORComboBox();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblHeader = new Label();
            this.lblChild = new Label();
            this.toolTip = new ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            base.SuspendLayout();
            this.tableLayoutPanel1.Controls.Add(this.lblParent, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.parentList, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.childList, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblChild, 0, 3);
            manager.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            manager.ApplyResources(this.lblParent, "lblParent");
            this.lblParent.Name = "lblParent";
            manager.ApplyResources(this.parentList, "parentList");
            this.parentList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.parentList.FormattingEnabled = true;
            this.parentList.Name = "parentList";
            manager.ApplyResources(this.childList, "childList");
            this.childList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.childList.FormattingEnabled = true;
            this.childList.Name = "childList";
            manager.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.btnOK, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            manager.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.Name = "lblHeader";
            manager.ApplyResources(this.lblChild, "lblChild");
            this.lblChild.Name = "lblChild";
            manager.ApplyResources(this, "$this");
            base.Controls.Add(this.tableLayoutPanel1);
            base.Name = "ClassPickerDialog";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal void InitParentList()
        {
            this.parentList.Items.Clear();
            foreach (DataClass parentItem in this.GetParentItems())
            {
                this.parentList.Items.Add(parentItem);
            }
            if (this.parentList.Items.Count > 0)
            {
                this.parentList.SelectedIndex = 0;
            }
            this.UpdateOKButtonStatus();
        }

        /// <summary>
        /// For example, three entity classes give each list three items and enable OK, while a
        /// context with none leaves OK disabled.
        /// </summary>
        private void UpdateOKButtonStatus()
        {
            this.btnOK.Enabled = (this.parentList.Items.Count > 0) && (this.childList.Items.Count > 0);
        }

        /// <summary>
        /// Each text property returns an empty string in the base class, so labels and title stay
        /// blank unless a derived dialog overrides them.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters")]
        protected virtual string ChildLabelText
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the selected item is not a DataClass.
        /// </summary>
        public DataClass ChildSelection
        {
            get
            {
                return (this.childList.SelectedItem as DataClass);
            }
            set
            {
                this.childList.SelectedItem = value;
            }
        }

        protected virtual string HeaderText
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual string HelpKeyword
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual string ParentLabelText
        {
            get
            {
                return string.Empty;
            }
        }

        public DataClass ParentSelection
        {
            get
            {
                return (this.parentList.SelectedItem as DataClass);
            }
            set
            {
                this.parentList.SelectedItem = value;
            }
        }

        /// <summary>
        /// This is assigned to the form's Text only once, in the constructor, so a later change in
        /// an override does not update an open dialog.
        /// </summary>
        protected virtual string TitleText
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
