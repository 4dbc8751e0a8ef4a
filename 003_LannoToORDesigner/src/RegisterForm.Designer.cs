namespace LannoTo.ORDesigner
{
    partial class RegisterForm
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
            this.labExpired = new System.Windows.Forms.Label();
            this.licenseInputControl = new LannoTo.ORDesigner.UI.LicenseInputControl();
            this.SuspendLayout();
            // 
            // labExpired
            // 
            this.labExpired.AutoSize = true;
            this.labExpired.Location = new System.Drawing.Point(12, 12);
            this.labExpired.Name = "labExpired";
            this.labExpired.Text = "The trial period of Visual Entity has expired. Please register to go on using the designer.";
            // 
            // licenseInputControl
            // 
            this.licenseInputControl.Location = new System.Drawing.Point(12, 40);
            this.licenseInputControl.Name = "licenseInputControl";
            this.licenseInputControl.TabIndex = 0;
            // 
            // RegisterForm
            // 
            this.ClientSize = new System.Drawing.Size(520, 290);
            this.Controls.Add(this.licenseInputControl);
            this.Controls.Add(this.labExpired);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RegisterForm";
            this.Text = "Register Visual Entity";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labExpired;
        private LannoTo.ORDesigner.UI.LicenseInputControl licenseInputControl;
    }
}
