/*
 * A dialog that edits a colon-separated list of target project names. On load, the drop-down is
 * filled with the solution's projects, leaving out projects of one kind GUID. Each name from the
 * supplied value is then matched by name: a match moves its project from the drop-down into the
 * list box, and a name without a match goes into the list as a ListStringItem. Add and Remove move
 * projects between the two controls, and SelectProjects hands the list back as projects and plain
 * names. The form's size and location are bound to application settings.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using EnvDTE;
using LannoTo.ORDesigner.Properties;
using System.Xml.Linq;
using System.Drawing;

namespace LannoTo.ORDesigner.UI {
    public partial class TargetProjectsEditorForm : Form {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The LINQ query is deferred, so each enumeration, including each FirstOrDefault during
        /// load, queries the solution's projects again.
        /// </summary>
        private IEnumerable<EnvDTE.Project> allProjects;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancle;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ComboBox ddlProjects;
        private System.Windows.Forms.ListBox lbProjects;
        /// <summary>
        /// Kept by the constructor and read only in the Load handler, so the list box is filled
        /// when the form loads, not when it is built.
        /// </summary>
        private string targetProjectsValue;

        public TargetProjectsEditorForm(string targetProjectsValue) {
            InitializeComponent();
            this.btnOK.Text = UIStrings.Button_OK;
            this.btnCancle.Text = UIStrings.Button_Cancel;
            this.btnRemove.Text = UIStrings.Button_Remove;
            this.btnAdd.Text = UIStrings.Button_Add;
            this.Text = UIStrings.Form_TargetProjects;

            //fill the state of the project list out of the supplied targetprojects value
            this.targetProjectsValue = targetProjectsValue;

            // The handler draws matched projects by name in the form's fore colour and any other
            // item's text in red. A selected item is drawn with the system highlight colours
            // instead.
            this.lbProjects.DrawItem += new DrawItemEventHandler(lbProjects_DrawItem);
        }
        void lbProjects_DrawItem(object sender, DrawItemEventArgs e) {
            Rectangle bounds = e.Bounds;
            Graphics g = e.Graphics;
            SolidBrush brush;
            string text = null;

            object item = lbProjects.Items[e.Index];
            if (item is EnvDTE.Project) {
                brush = new SolidBrush(ForeColor);
                text = ((EnvDTE.Project)item).Name;
            } else {
                text = item.ToString();
                brush = new SolidBrush(Color.Red);
            }

            Rectangle rect = e.Bounds;
            // The drawn area is limited to ItemHeight, whatever height the event supplies.
            bounds = new Rectangle(rect.X, e.Bounds.Y, e.Bounds.Width, lbProjects.ItemHeight);

            if (lbProjects.SelectedItems.Contains(item)) {
                g.FillRectangle(SystemBrushes.Highlight, bounds);
                g.DrawString(text, Font, SystemBrushes.HighlightText, bounds);
            } else {
                g.FillRectangle(SystemBrushes.Window, bounds);
                g.DrawString(text, Font, brush, bounds);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region event handlers

        private void btnCancle_Click(object sender, EventArgs e) {
            //aborted
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void TargetProjectsEditorForm_Load(object sender, EventArgs e) {
            //build a list of the solution's projects in the available project drop down list
            //the miscellaneous files project is left out
            allProjects = (Services.DTE.Solution).Projects.Cast<EnvDTE.Project>().Where(o => (new Guid(o.Kind) != new Guid("{66A2671E-8FB5-11D2-AA7E-00C04F688DDE}")));
            foreach (var project in allProjects ) {
                AppendDropDownItem(project);
            }
            this.ddlProjects.SelectedIndex = 0;

            //add projects from the targetproject string
            if (!string.IsNullOrEmpty(targetProjectsValue)) {
                // Each name is looked up by exact, case-sensitive match on Project.Name. Empty
                // parts from doubled or trailing colons also end up in the list as unmatched
                // items.
                string[] tmp = targetProjectsValue.Split(':');

                foreach (string name in tmp) {
                    EnvDTE.Project project = allProjects.FirstOrDefault(o => string.Equals(name, o.Name));

                    if (project != null) {
                        lbProjects.Items.Add(project);
                        RemoveDropDownItem(project);
                    } else {
                        lbProjects.Items.Add(new ListStringItem(name));
                    }
                }
            }
        }

        #endregion

        #region dynamic project management

        /// <summary>
        /// The newly added item becomes the drop-down's selection, and Add is enabled because there
        /// is now at least one item to add.
        /// </summary>
        void AppendDropDownItem(object project) {
            ddlProjects.SelectedIndex = ddlProjects.Items.Add(project);
            btnAdd.Enabled = true;
        }

        /// <summary>
        /// Keeps the selection at the removed item's position, clamped to the last item: removing
        /// index 2 of 3 leaves 2 items, so maxIndex is 1 and index 1 is selected. When the
        /// drop-down empties, Add is disabled.
        /// </summary>
        void RemoveDropDownItem(object item) {
            int index = ddlProjects.Items.IndexOf(item);
            ddlProjects.Items.Remove(item);

            if (ddlProjects.Items.Count > 0) {
                int maxIndex = ddlProjects.Items.Count - 1;
                ddlProjects.SelectedIndex = (index > maxIndex) ? maxIndex : index;
            } else {
                btnAdd.Enabled = false;
            }
        }

        private void ddlProjects_SelectedIndexChanged(object sender, EventArgs e) {
        }
        private void btnAdd_Click(object sender, EventArgs e) {
            object selectedItem = ddlProjects.SelectedItem;
            lbProjects.Items.Add(selectedItem);
            RemoveDropDownItem(ddlProjects.SelectedItem);
        }

        private void btnRemove_Click(object sender, EventArgs e) {
            // The selection is copied to an array first, because removing items from the list box
            // changes SelectedItems during the loop.
            object[] items = lbProjects.SelectedItems.Cast<object>().ToArray(); 
            foreach (object item in items) {
                // Only real projects go back to the drop-down; unmatched names are dropped from
                // the list for good.
                if (item is EnvDTE.Project) {
                    AppendDropDownItem(item);
                }
                lbProjects.Items.Remove(item);
            }
        }

        public IEnumerable<object> SelectProjects {
            get {
                var item = lbProjects.Items;
                // Projects are returned as they are, and each ListStringItem is returned as its
                // raw name string, so the result mixes EnvDTE.Project objects and strings.
                return item	.Cast<object>().Select<object, object>(o=>{
                     if (o is TargetProjectsEditorForm.ListStringItem)
                         return ((TargetProjectsEditorForm.ListStringItem)o).Value;
                     return o;
                        
                     }).ToArray();
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The OK and Cancel buttons carry DialogResult values, so closing through them reports the
        /// result. The ClientSize and Location bindings write back to Settings.Default on each
        /// change, so the next form opens at the last size and place. The button captions set here
        /// are replaced by UIStrings in the constructor.
        /// </summary>
        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancle = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ddlProjects = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lbProjects = new System.Windows.Forms.ListBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnRemove);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancle);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(6, 190);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(352, 30);
            this.panel1.TabIndex = 0;
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(0, 7);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOK.Location = new System.Drawing.Point(196, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancle
            // 
            this.btnCancle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancle.Location = new System.Drawing.Point(277, 7);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(75, 23);
            this.btnCancle.TabIndex = 0;
            this.btnCancle.Text = "&Cancle";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new System.EventHandler(this.btnCancle_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ddlProjects);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(6, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(352, 30);
            this.panel2.TabIndex = 1;
            // 
            // ddlProjects
            // 
            this.ddlProjects.DisplayMember = "Name";
            this.ddlProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ddlProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlProjects.FormattingEnabled = true;
            this.ddlProjects.Location = new System.Drawing.Point(0, 0);
            this.ddlProjects.Name = "ddlProjects";
            this.ddlProjects.Size = new System.Drawing.Size(260, 20);
            this.ddlProjects.TabIndex = 6;
            this.ddlProjects.SelectedIndexChanged += new System.EventHandler(this.ddlProjects_SelectedIndexChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnAdd);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(260, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(92, 30);
            this.panel3.TabIndex = 5;
            // 
            // btnAdd
            // 
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(17, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "button1";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lbProjects
            // 
            this.lbProjects.DisplayMember = "Name";
            this.lbProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbProjects.FormattingEnabled = true;
            this.lbProjects.ItemHeight = 12;
            this.lbProjects.Location = new System.Drawing.Point(6, 36);
            this.lbProjects.Name = "lbProjects";
            this.lbProjects.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbProjects.Size = new System.Drawing.Size(352, 148);
            this.lbProjects.TabIndex = 2;
            // 
            // TargetProjectsEditorForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancle;
            this.ClientSize = global::LannoTo.ORDesigner.Properties.Settings.Default.TargetProjectsForm_ClientSize;
            this.Controls.Add(this.lbProjects);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.DataBindings.Add(new System.Windows.Forms.Binding("ClientSize", global::LannoTo.ORDesigner.Properties.Settings.Default, "TargetProjectsForm_ClientSize", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::LannoTo.ORDesigner.Properties.Settings.Default, "TargetProjectsForm_Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.Location = global::LannoTo.ORDesigner.Properties.Settings.Default.TargetProjectsForm_Location;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TargetProjectsEditorForm";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.Text = "Target Projects";
            this.Load += new System.EventHandler(this.TargetProjectsEditorForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region utility types
        /// <summary>
        /// Wraps a name that matched no project. The list boxes show the Name property, which is
        /// the raw name followed by the UIStrings.NotFound text in parentheses.
        /// </summary>
        class ListStringItem {
            public ListStringItem(string value) {
                Value = value;
            }
            public string Value { get; set; }

            public string Name {
                get {
                    return string.Format("{0} ({1})", Value, UIStrings.NotFound);
                }
            }
        }

        /// <summary>
        /// we roll our own to support active .ToString() renderers in the listitems
        /// </summary>
        private class MyListBox : ListBox {
            public MyListBox() {
                this.InitializeComponent();
            }

            /// <summary>
            /// In design mode the base drawing is used. Otherwise a selected item is filled in blue
            /// and no text is drawn, and an unselected item's text is drawn in the fore colour for
            /// a project or in red for anything else.
            /// </summary>
            protected override void OnDrawItem(DrawItemEventArgs e) {

                if (!this.DesignMode) {
                    Rectangle bounds = e.Bounds;
                    Graphics g = e.Graphics;
                    SolidBrush brush;
                    string text = null;

                    object item = this.Items[e.Index];
                    if (item is EnvDTE.Project) {
                        brush = new SolidBrush(ForeColor);
                        text = ((EnvDTE.Project)item).Name;
                    } else {
                        text = item.ToString();
                        brush = new SolidBrush(Color.Red);
                    }

                    if (this.SelectedItems.Contains(item)) {
                        g.FillRectangle(new SolidBrush(Color.Blue), bounds);
                    } else {
                        g.DrawString(text, Font, brush, bounds);
                    }
                } else {
                    base.OnDrawItem(e);
                }
            }

            private void InitializeComponent() {
                this.SuspendLayout();
                this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
                this.ResumeLayout(false);

            }
        }
        #endregion
    }
}
