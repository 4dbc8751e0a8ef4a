namespace LannoTo.ORDesigner.UI
{
    partial class UpdateModelForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateModelForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.btnCancle = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabAdd = new System.Windows.Forms.TabPage();
            this.trvAdd = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabRefresh = new System.Windows.Forms.TabPage();
            this.trvRefresh = new System.Windows.Forms.TreeView();
            this.tabRemove = new System.Windows.Forms.TabPage();
            this.trvRemove = new System.Windows.Forms.TreeView();
            this.tabSQL = new System.Windows.Forms.TabPage();
            this.txtSQL = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabAdd.SuspendLayout();
            this.tabRefresh.SuspendLayout();
            this.tabRemove.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBox1);
            this.panel1.Controls.Add(this.btnCancle);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 306);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(542, 40);
            this.panel1.TabIndex = 0;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = global::LannoTo.ORDesigner.Properties.Settings.Default.UpdateModelDialog_DotNotShow;
            this.checkBox1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::LannoTo.ORDesigner.Properties.Settings.Default, "UpdateModelDialog_DotNotShow", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox1.Location = new System.Drawing.Point(13, 15);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(294, 16);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "Update directly,don't show this dialog again.";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // btnCancle
            // 
            this.btnCancle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancle.Location = new System.Drawing.Point(455, 11);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(80, 23);
            this.btnCancle.TabIndex = 0;
            this.btnCancle.Text = "&Cancle";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new System.EventHandler(this.btnCancle_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(363, 11);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabAdd);
            this.tabControl.Controls.Add(this.tabRefresh);
            this.tabControl.Controls.Add(this.tabRemove);
            this.tabControl.Controls.Add(this.tabSQL);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tabControl.ImageList = this.imageList1;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(542, 306);
            this.tabControl.TabIndex = 1;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabAdd
            // 
            this.tabAdd.Controls.Add(this.trvAdd);
            this.tabAdd.Location = new System.Drawing.Point(4, 23);
            this.tabAdd.Name = "tabAdd";
            this.tabAdd.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdd.Size = new System.Drawing.Size(534, 279);
            this.tabAdd.TabIndex = 0;
            this.tabAdd.Text = "Add";
            this.tabAdd.UseVisualStyleBackColor = true;
            // 
            // trvAdd
            // 
            this.trvAdd.CheckBoxes = true;
            this.trvAdd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvAdd.ImageIndex = 0;
            this.trvAdd.ImageList = this.imageList1;
            this.trvAdd.Location = new System.Drawing.Point(3, 3);
            this.trvAdd.Name = "trvAdd";
            this.trvAdd.SelectedImageIndex = 0;
            this.trvAdd.Size = new System.Drawing.Size(528, 273);
            this.trvAdd.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Tables.gif");
            this.imageList1.Images.SetKeyName(1, "Views.gif");
            this.imageList1.Images.SetKeyName(2, "Table.gif");
            this.imageList1.Images.SetKeyName(3, "View.gif");
            this.imageList1.Images.SetKeyName(4, "Column.gif");
            // 
            // tabRefresh
            // 
            this.tabRefresh.Controls.Add(this.trvRefresh);
            this.tabRefresh.Location = new System.Drawing.Point(4, 23);
            this.tabRefresh.Name = "tabRefresh";
            this.tabRefresh.Padding = new System.Windows.Forms.Padding(3);
            this.tabRefresh.Size = new System.Drawing.Size(534, 279);
            this.tabRefresh.TabIndex = 1;
            this.tabRefresh.Text = "Refresh";
            this.tabRefresh.UseVisualStyleBackColor = true;
            // 
            // trvRefresh
            // 
            this.trvRefresh.CheckBoxes = true;
            this.trvRefresh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvRefresh.ImageIndex = 0;
            this.trvRefresh.ImageList = this.imageList1;
            this.trvRefresh.Location = new System.Drawing.Point(3, 3);
            this.trvRefresh.Name = "trvRefresh";
            this.trvRefresh.SelectedImageIndex = 0;
            this.trvRefresh.Size = new System.Drawing.Size(528, 273);
            this.trvRefresh.StateImageList = null;
            this.trvRefresh.TabIndex = 0;
            // 
            // tabRemove
            // 
            this.tabRemove.Controls.Add(this.trvRemove);
            this.tabRemove.Location = new System.Drawing.Point(4, 23);
            this.tabRemove.Name = "tabRemove";
            this.tabRemove.Size = new System.Drawing.Size(534, 279);
            this.tabRemove.TabIndex = 2;
            this.tabRemove.Text = "Remove";
            this.tabRemove.UseVisualStyleBackColor = true;
            // 
            // trvRemove
            // 
            this.trvRemove.CheckBoxes = true;
            this.trvRemove.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvRemove.ImageIndex = 0;
            this.trvRemove.ImageList = this.imageList1;
            this.trvRemove.Location = new System.Drawing.Point(0, 0);
            this.trvRemove.Name = "trvRemove";
            this.trvRemove.SelectedImageIndex = 0;
            this.trvRemove.Size = new System.Drawing.Size(534, 279);
            this.trvRemove.TabIndex = 0;
            // 
            // tabSQL
            // 
            this.tabSQL.Controls.Add(this.txtSQL);
            this.tabSQL.Location = new System.Drawing.Point(4, 23);
            this.tabSQL.Name = "tabSQL";
            this.tabSQL.Padding = new System.Windows.Forms.Padding(3);
            this.tabSQL.Size = new System.Drawing.Size(534, 279);
            this.tabSQL.TabIndex = 3;
            this.tabSQL.Text = "Executed SQL";
            this.tabSQL.UseVisualStyleBackColor = true;
            // 
            // txtSQL
            // 
            this.txtSQL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSQL.Multiline = true;
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.ReadOnly = true;
            this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtSQL.TabIndex = 0;
            // 
            // UpdateModelForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancle;
            this.ClientSize = new System.Drawing.Size(542, 346);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panel1);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::LannoTo.ORDesigner.Properties.Settings.Default, "UpdateModelDialogLocation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.Location = global::LannoTo.ORDesigner.Properties.Settings.Default.UpdateModelDialogLocation;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateModelForm";
            this.Text = "Update Model Dialog";
            this.Load += new System.EventHandler(this.UpdateModelForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabAdd.ResumeLayout(false);
            this.tabRefresh.ResumeLayout(false);
            this.tabRemove.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabAdd;
        private System.Windows.Forms.TreeView trvAdd;
        private System.Windows.Forms.TabPage tabRefresh;
        private System.Windows.Forms.TreeView trvRefresh;
        private System.Windows.Forms.TabPage tabRemove;
        private System.Windows.Forms.TreeView trvRemove;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button btnCancle;
        private System.Windows.Forms.TabPage tabSQL;
        private System.Windows.Forms.TextBox txtSQL;
    }
}
