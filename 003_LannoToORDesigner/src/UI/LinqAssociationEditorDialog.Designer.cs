namespace LannoTo.ORDesigner.UI
{
    partial class LinqAssociationEditorDialog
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
            this.labelParent = new System.Windows.Forms.Label();
            this.labelChild = new System.Windows.Forms.Label();
            this.comboBoxParent = new LannoTo.ORDesigner.UI.ORComboBox();
            this.comboBoxChild = new LannoTo.ORDesigner.UI.ORComboBox();
            this.assocView = new DataGridViewExposingScrollbars();
            this.parentColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.childColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.assocView)).BeginInit();
            this.SuspendLayout();
            // 
            // labelParent
            // 
            this.labelParent.Location = new System.Drawing.Point(8, 8);
            this.labelParent.Name = "labelParent";
            this.labelParent.Size = new System.Drawing.Size(100, 20);
            this.labelParent.Text = "&Parent Class";
            // 
            // labelChild
            // 
            this.labelChild.Location = new System.Drawing.Point(216, 8);
            this.labelChild.Name = "labelChild";
            this.labelChild.Size = new System.Drawing.Size(100, 20);
            this.labelChild.Text = "&Child Class";
            // 
            // comboBoxParent
            // 
            this.comboBoxParent.DisplayMember = "Name";
            this.comboBoxParent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParent.Location = new System.Drawing.Point(8, 30);
            this.comboBoxParent.Name = "comboBoxParent";
            this.comboBoxParent.Size = new System.Drawing.Size(200, 20);
            this.comboBoxParent.TabIndex = 0;
            this.comboBoxParent.SelectionChangeCommitted += new System.EventHandler(this.DataClass_SelectionChangeCommitted);
            // 
            // comboBoxChild
            // 
            this.comboBoxChild.DisplayMember = "Name";
            this.comboBoxChild.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChild.Location = new System.Drawing.Point(216, 30);
            this.comboBoxChild.Name = "comboBoxChild";
            this.comboBoxChild.Size = new System.Drawing.Size(200, 20);
            this.comboBoxChild.TabIndex = 1;
            this.comboBoxChild.SelectionChangeCommitted += new System.EventHandler(this.DataClass_SelectionChangeCommitted);
            // 
            // parentColumn
            // 
            this.parentColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.parentColumn.HeaderText = "Parent Properties";
            this.parentColumn.Name = "parentColumn";
            // 
            // childColumn
            // 
            this.childColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.childColumn.HeaderText = "Child Properties";
            this.childColumn.Name = "childColumn";
            // 
            // assocView
            // 
            this.assocView.AllowUserToAddRows = false;
            this.assocView.AllowUserToDeleteRows = false;
            this.assocView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.assocView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.assocView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.parentColumn, this.childColumn });
            this.assocView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.assocView.Location = new System.Drawing.Point(8, 60);
            this.assocView.Name = "assocView";
            this.assocView.RowHeadersVisible = false;
            this.assocView.Size = new System.Drawing.Size(408, 200);
            this.assocView.TabIndex = 2;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(260, 270);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(341, 270);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // LinqAssociationEditorDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(424, 302);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.assocView);
            this.Controls.Add(this.comboBoxChild);
            this.Controls.Add(this.comboBoxParent);
            this.Controls.Add(this.labelChild);
            this.Controls.Add(this.labelParent);
            this.Name = "LinqAssociationEditorDialog";
            this.Text = "Association Editor";
            ((System.ComponentModel.ISupportInitialize)(this.assocView)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelParent;
        private System.Windows.Forms.Label labelChild;
        private LannoTo.ORDesigner.UI.ORComboBox comboBoxParent;
        private LannoTo.ORDesigner.UI.ORComboBox comboBoxChild;
        private DataGridViewExposingScrollbars assocView;
        private System.Windows.Forms.DataGridViewComboBoxColumn parentColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn childColumn;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
