using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LannoTo.ORDesigner.Properties;

namespace LannoTo.ORDesigner.UI
{
	partial class LicenseInputControl
	{
		private IContainer components;
		private Label labProductName;
		private Label labBigVersion;
		private Label label7;
		private Label label6;
		private TextBox txtCode;
		private Button btnValidate;
		private Button button1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labProductName = new Label();
			this.labBigVersion = new Label();
			this.label7 = new Label();
			this.label6 = new Label();
			this.txtUserName = new TextBox();
			this.txtCode = new TextBox();
			this.btnValidate = new Button();
			this.button1 = new Button();
			this.SuspendLayout();
			// 
			// labProductName
			// 
			this.labProductName.AutoSize = true;
			this.labProductName.BackColor = Color.Transparent;
			this.labProductName.Font = new Font("SimSun", 30F);
			this.labProductName.ForeColor = Color.White;
			this.labProductName.Location = new Point(40, 37);
			this.labProductName.Name = "labProductName";
			this.labProductName.Size = new Size(217, 40);
			this.labProductName.TabIndex = 18;
			this.labProductName.Text = "ORDesigner";
			// 
			// labBigVersion
			// 
			this.labBigVersion.AutoSize = true;
			this.labBigVersion.BackColor = Color.Transparent;
			this.labBigVersion.Font = new Font("SimSun", 20F);
			this.labBigVersion.ForeColor = Color.FromArgb(163, 196, 77);
			this.labBigVersion.Location = new Point(263, 46);
			this.labBigVersion.Name = "labBigVersion";
			this.labBigVersion.Size = new Size(68, 27);
			this.labBigVersion.TabIndex = 19;
			this.labBigVersion.Text = "V1.4";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.BackColor = Color.Transparent;
			this.label7.Font = new Font("SimSun", 10F);
			this.label7.Location = new Point(28, 125);
			this.label7.Name = "label7";
			this.label7.Size = new Size(84, 14);
			this.label7.TabIndex = 20;
			this.label7.Text = "User Name：";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.BackColor = Color.Transparent;
			this.label6.Font = new Font("SimSun", 10F);
			this.label6.Location = new Point(14, 150);
			this.label6.Name = "label6";
			this.label6.Size = new Size(98, 14);
			this.label6.TabIndex = 21;
			this.label6.Text = "License Key：";
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new Point(108, 122);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new Size(273, 21);
			this.txtUserName.TabIndex = 22;
			// 
			// txtCode
			// 
			this.txtCode.Location = new Point(108, 150);
			this.txtCode.Name = "txtCode";
			this.txtCode.Size = new Size(273, 21);
			this.txtCode.TabIndex = 23;
			// 
			// btnValidate
			// 
			this.btnValidate.Location = new Point(108, 183);
			this.btnValidate.Name = "btnValidate";
			this.btnValidate.Size = new Size(129, 28);
			this.btnValidate.TabIndex = 24;
			this.btnValidate.Text = "Validate Now";
			this.btnValidate.UseVisualStyleBackColor = true;
			this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
			// 
			// button1
			// 
			this.button1.Location = new Point(243, 183);
			this.button1.Name = "button1";
			this.button1.Size = new Size(138, 28);
			this.button1.TabIndex = 25;
			this.button1.Text = "Get Trival License Key";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			// 
			// LicenseInputControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = DslResources.Background;
			this.Controls.Add(this.button1);
			this.Controls.Add(this.btnValidate);
			this.Controls.Add(this.txtCode);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.labBigVersion);
			this.Controls.Add(this.labProductName);
			this.Name = "LicenseInputControl";
			this.Size = new Size(396, 229);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
