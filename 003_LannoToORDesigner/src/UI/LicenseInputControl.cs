/*
 * Shows a license entry panel that reuses the product banner layout. It checks that a user name
 * and key were typed, then passes both to ProductLicenseProvider.Register and reports success or
 * failure in a message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using LannoTo.ORDesigner.Properties;


namespace LannoTo.ORDesigner.UI
{
	public partial class LicenseInputControl : UserControl
	{
		public TextBox txtUserName;

		public LicenseInputControl()
		{
			InitializeComponent();
			// Overrides the banner text and hides the version label set by InitializeComponent, so
			// this has to run after it.
			labProductName.Text = "License Infomation";
			labProductName.Left = 8;
			labBigVersion.Visible = false;
		}

		private void btnValidate_Click(object sender, EventArgs e)
		{
			if(string.IsNullOrEmpty(txtUserName.Text))
			{ 
				MessageBox.Show("Please input user name.");
				this.txtUserName.Focus();
				return;
			}
			if(string.IsNullOrEmpty(txtCode.Text))
			{ 
				MessageBox.Show("Please input license key.");
				this.txtCode.Focus();
				return;
			}
			bool result = ProductLicenseProvider.Register(txtUserName.Text, this.txtCode.Text);
			if(result)
			{			
				MessageBox.Show(this, DslResources.ValidateCodeSuccess, "Success", MessageBoxButtons.OK);
				return;
			}
			MessageBox.Show(this, DslResources.ValidateCodeFail, "Fail", MessageBoxButtons.OK);
		}
	}
}
