using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LannoTo.ORDesigner.UI
{
	public partial class Form1 : Form
	{
		
		/// <summary>
		/// Holds designer-created components so Dispose can release them.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Managed components are released only on explicit disposal, not during finalization.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(707, 440);
			this.Name = "Form1";
			this.Text = "Form1";
			this.ResumeLayout(false);
		}
		#endregion
		
		public Form1()
		{
			// Must run first so designer-set properties such as the size exist before any later
			// setup.
			InitializeComponent();
		}
	}
}
