namespace LannoTo.ORDesigner.UI
{
    partial class LicenseForm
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
            this.licenseControl = new LannoTo.ORDesigner.UI.LicenseControl();
            this.licenseInputControl = new LannoTo.ORDesigner.UI.LicenseInputControl();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // licenseControl
            // 
            this.licenseControl.Location = new System.Drawing.Point(4, 4);
            this.licenseControl.Name = "licenseControl";
            this.licenseControl.TabIndex = 0;
            // 
            // licenseInputControl
            // 
            this.licenseInputControl.Location = new System.Drawing.Point(4, 240);
            this.licenseInputControl.Name = "licenseInputControl";
            this.licenseInputControl.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(404, 500);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // LicenseForm
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(492, 532);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.licenseInputControl);
            this.Controls.Add(this.licenseControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Visual Entity";
            this.ResumeLayout(false);
        }

        private LannoTo.ORDesigner.UI.LicenseControl licenseControl;
        private LannoTo.ORDesigner.UI.LicenseInputControl licenseInputControl;
        private System.Windows.Forms.Button btnClose;
    }
}
