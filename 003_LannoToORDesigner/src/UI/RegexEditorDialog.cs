/*
 * Modal dialog for editing a validation regular expression, either typed by hand or copied from a
 * list of ready-made patterns. The list starts with "(Custom)" and then gets the shared canned
 * entries, shown by their description. Picking any entry past the first copies its pattern into
 * the text box. Pressing OK stores the text box contents in RegularExpression, which the caller
 * reads after the dialog closes. Cancel leaves the value as it was.
 */
namespace LannoTo.ORDesigner.UI {
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Collections.Generic;

	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class RegexEditorDialog : Form {
		#region Helper Classes

		/// <summary>
		/// A list entry: its ToString gives the description, which is the text the ListBox shows,
		/// while Expression holds the pattern that is copied.
		/// </summary>
		private class CannedExpression {
			public string Description;
			public string Expression;

			public CannedExpression(string description, string expression) {
				Description = description;
				Expression = expression;
			}
			public override string ToString() {
				return Description;
			}
		}
		private class RegExpEntry {
			public string Format;
			public string Name;
			public RegExpEntry(string name, string format) {
				Name = name;
				Format = format;
			}
		}

		#endregion
		/// <summary>
		///    Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Static, so the list is built once and then shared by every dialog instance.
		/// </summary>
		private static List<CannedExpression> cannedExpressions;
		private bool firstActivate;
		private bool settingValue;
		private System.ComponentModel.ISite site;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox txtExpression;
		private System.Windows.Forms.Label lblExpression;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label lblStandardExpressions;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ListBox lstStandardExpressions;

		public RegexEditorDialog(ISite site) {
			firstActivate = true;
			this.site = site;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			lstStandardExpressions.Items.AddRange(CannedExpressions.ToArray());

			// These DialogResult values make each button close the dialog and return its result.
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdOK.DialogResult = DialogResult.OK;

			settingValue = false;
			RegularExpression = string.Empty;
		}
		protected void lstStandardExpressions_SelectedIndexChanged(object sender, EventArgs e) {
			// Index 0 is never copied, so picking the first entry leaves the text box unchanged.
			// settingValue stays true while the text box is filled, which blocks a nested handler
			// run.
			if (!settingValue && lstStandardExpressions.SelectedIndex >= 1) {
				CannedExpression expr = (CannedExpression)lstStandardExpressions.SelectedItem;
				settingValue = true;
				txtExpression.Text = expr.Expression;
				settingValue = false;
			}
		}
		protected void cmdOK_Click(object sender, EventArgs e) {
			// Runs before the dialog closes, so the caller sees the text exactly as it was typed
			// or copied.
			RegularExpression = txtExpression.Text;
		}

		private List<CannedExpression> CannedExpressions {
			get {
				// Built on the first read and never rebuilt, so any later additions must go inside
				// this block.
				if (cannedExpressions == null) {
					cannedExpressions = new List<CannedExpression>();
					cannedExpressions.Add(new CannedExpression("Internet e-mail address", @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"));
					cannedExpressions.Add(new CannedExpression("Internet URL", @"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?"));
				}
				return cannedExpressions;
			}
		}

		public string RegularExpression { get; set; }

		#region Private Methods

		/// <summary>
		///    Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			panel1 = new System.Windows.Forms.Panel();
			cmdCancel = new System.Windows.Forms.Button();
			cmdOK = new System.Windows.Forms.Button();
			panel2 = new System.Windows.Forms.Panel();
			txtExpression = new System.Windows.Forms.TextBox();
			lblExpression = new System.Windows.Forms.Label();
			panel4 = new System.Windows.Forms.Panel();
			lblStandardExpressions = new System.Windows.Forms.Label();
			panel3 = new System.Windows.Forms.Panel();
			lstStandardExpressions = new System.Windows.Forms.ListBox();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			panel4.SuspendLayout();
			panel3.SuspendLayout();
			this.SuspendLayout();
			//
			// panel1
			//
			panel1.Controls.Add(cmdCancel);
			panel1.Controls.Add(cmdOK);
			panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel1.Location = new System.Drawing.Point(15, 177);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(323, 37);
			panel1.TabIndex = 5;
			//
			// cmdCancel
			//
			cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			cmdCancel.Location = new System.Drawing.Point(244, 9);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.Size = new System.Drawing.Size(75, 23);
			cmdCancel.TabIndex = 12;
			cmdCancel.Text = "&Cancle";
			//
			// cmdOK
			//
			cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			cmdOK.Location = new System.Drawing.Point(163, 9);
			cmdOK.Name = "cmdOK";
			cmdOK.Size = new System.Drawing.Size(75, 23);
			cmdOK.TabIndex = 11;
			cmdOK.Text = "&OK";
			cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			//
			// panel2
			//
			panel2.Controls.Add(txtExpression);
			panel2.Controls.Add(lblExpression);
			panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel2.Location = new System.Drawing.Point(15, 129);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(323, 48);
			panel2.TabIndex = 6;
			//
			// txtExpression
			//
			txtExpression.Dock = System.Windows.Forms.DockStyle.Bottom;
			txtExpression.Location = new System.Drawing.Point(0, 27);
			txtExpression.Name = "txtExpression";
			txtExpression.Size = new System.Drawing.Size(323, 21);
			txtExpression.TabIndex = 5;
			//
			// lblExpression
			//
			lblExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			lblExpression.Font = new System.Drawing.Font("SimSun", 9F);
			lblExpression.Location = new System.Drawing.Point(1, 9);
			lblExpression.Name = "lblExpression";
			lblExpression.Size = new System.Drawing.Size(244, 16);
			lblExpression.TabIndex = 4;
			lblExpression.Text = "Validation &expression";
			//
			// panel4
			//
			panel4.Controls.Add(lblStandardExpressions);
			panel4.Dock = System.Windows.Forms.DockStyle.Top;
			panel4.Location = new System.Drawing.Point(15, 15);
			panel4.Name = "panel4";
			panel4.Size = new System.Drawing.Size(323, 21);
			panel4.TabIndex = 13;
			//
			// lblStandardExpressions
			//
			lblStandardExpressions.Location = new System.Drawing.Point(1, 2);
			lblStandardExpressions.Name = "lblStandardExpressions";
			lblStandardExpressions.Size = new System.Drawing.Size(164, 12);
			lblStandardExpressions.TabIndex = 4;
			lblStandardExpressions.Text = "Standard &expression";
			//
			// panel3
			//
			panel3.Controls.Add(lstStandardExpressions);
			panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			panel3.Location = new System.Drawing.Point(15, 36);
			panel3.Name = "panel3";
			panel3.Size = new System.Drawing.Size(323, 93);
			panel3.TabIndex = 14;
			//
			// lstStandardExpressions
			//
			lstStandardExpressions.Dock = System.Windows.Forms.DockStyle.Fill;
			lstStandardExpressions.ItemHeight = 12;
			lstStandardExpressions.Items.AddRange(new object[] {
            "(Custom)"});
			lstStandardExpressions.Location = new System.Drawing.Point(0, 0);
			lstStandardExpressions.Name = "lstStandardExpressions";
			lstStandardExpressions.Size = new System.Drawing.Size(323, 88);
			lstStandardExpressions.Sorted = true;
			lstStandardExpressions.TabIndex = 4;
			lstStandardExpressions.SelectedIndexChanged += new System.EventHandler(this.lstStandardExpressions_SelectedIndexChanged);
			//
			// RegexEditorDialog
			//
			this.AcceptButton = cmdOK;
			this.CancelButton = cmdCancel;
			this.ClientSize = new System.Drawing.Size(353, 229);
			this.Controls.Add(panel3);
			this.Controls.Add(panel4);
			this.Controls.Add(panel2);
			this.Controls.Add(panel1);
			this.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegexEditorDialog";
			this.Padding = new System.Windows.Forms.Padding(15);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Regular Expression Editor";
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			panel4.ResumeLayout(false);
			panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
