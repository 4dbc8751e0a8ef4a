#pragma warning disable 1591

namespace LannoTo.ORDesigner.Modeling.Shell
{
    sealed partial class DesignerPageSetupDialog
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignerPageSetupDialog));
            this.paperGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.paperSourceComboBox = new System.Windows.Forms.ComboBox();
            this.paperSizeComboBox = new System.Windows.Forms.ComboBox();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.orientationGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.landscapeRadioButton = new System.Windows.Forms.RadioButton();
            this.portraitRadioButton = new System.Windows.Forms.RadioButton();
            this.marginsGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.rightMarginLabel = new System.Windows.Forms.Label();
            this.bottomMarginTextBox = new System.Windows.Forms.TextBox();
            this.leftMarginLabel = new System.Windows.Forms.Label();
            this.topMarginTextBox = new System.Windows.Forms.TextBox();
            this.rightMarginTextBox = new System.Windows.Forms.TextBox();
            this.leftMarginTextBox = new System.Windows.Forms.TextBox();
            this.topMarginLabel = new System.Windows.Forms.Label();
            this.bottomMarginLabel = new System.Windows.Forms.Label();
            this.pageSetupOkButton = new System.Windows.Forms.Button();
            this.pageSetupCancelButton = new System.Windows.Forms.Button();
            this.printZoomGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.fitToByLabel = new System.Windows.Forms.Label();
            this.fitToLabel = new System.Windows.Forms.Label();
            this.fitToDownTextBox = new System.Windows.Forms.TextBox();
            this.fitToAcrossTextBox = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.paperGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.orientationGroupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.marginsGroupBox.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.printZoomGroupBox.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // paperGroupBox
            // 
            resources.ApplyResources(this.paperGroupBox, "paperGroupBox");
            this.paperGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.paperGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.paperGroupBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.paperGroupBox.Name = "paperGroupBox";
            this.paperGroupBox.Padding = new System.Windows.Forms.Padding(0);
            this.helpProvider.SetShowHelp(this.paperGroupBox, ((bool)(resources.GetObject("paperGroupBox.ShowHelp"))));
            this.paperGroupBox.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.paperSourceComboBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.paperSizeComboBox);
            this.tableLayoutPanel1.Controls.Add(this.sourceLabel);
            this.tableLayoutPanel1.Controls.Add(this.sizeLabel, 0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(9);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // paperSourceComboBox
            // 
            resources.ApplyResources(this.paperSourceComboBox, "paperSourceComboBox");
            this.paperSourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.paperSourceComboBox.FormattingEnabled = true;
            this.helpProvider.SetHelpString(this.paperSourceComboBox, resources.GetString("paperSourceComboBox.HelpString"));
            this.paperSourceComboBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.paperSourceComboBox.Name = "paperSourceComboBox";
            this.helpProvider.SetShowHelp(this.paperSourceComboBox, ((bool)(resources.GetObject("paperSourceComboBox.ShowHelp"))));
            this.paperSourceComboBox.SelectedIndexChanged += new System.EventHandler(this.PaperSourceComboBox_SelectedIndexChanged);
            // 
            // paperSizeComboBox
            // 
            resources.ApplyResources(this.paperSizeComboBox, "paperSizeComboBox");
            this.paperSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.paperSizeComboBox.FormattingEnabled = true;
            this.helpProvider.SetHelpString(this.paperSizeComboBox, resources.GetString("paperSizeComboBox.HelpString"));
            this.paperSizeComboBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.paperSizeComboBox.Name = "paperSizeComboBox";
            this.helpProvider.SetShowHelp(this.paperSizeComboBox, ((bool)(resources.GetObject("paperSizeComboBox.ShowHelp"))));
            this.paperSizeComboBox.SelectedIndexChanged += new System.EventHandler(this.PaperSizeComboBox_SelectedIndexChanged);
            // 
            // sourceLabel
            // 
            resources.ApplyResources(this.sourceLabel, "sourceLabel");
            this.sourceLabel.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.sourceLabel.Name = "sourceLabel";
            this.helpProvider.SetShowHelp(this.sourceLabel, ((bool)(resources.GetObject("sourceLabel.ShowHelp"))));
            // 
            // sizeLabel
            // 
            resources.ApplyResources(this.sizeLabel, "sizeLabel");
            this.sizeLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.sizeLabel.Name = "sizeLabel";
            this.helpProvider.SetShowHelp(this.sizeLabel, ((bool)(resources.GetObject("sizeLabel.ShowHelp"))));
            // 
            // orientationGroupBox
            // 
            resources.ApplyResources(this.orientationGroupBox, "orientationGroupBox");
            this.orientationGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.orientationGroupBox.Controls.Add(this.tableLayoutPanel2);
            this.orientationGroupBox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.orientationGroupBox.Name = "orientationGroupBox";
            this.orientationGroupBox.Padding = new System.Windows.Forms.Padding(0);
            this.helpProvider.SetShowHelp(this.orientationGroupBox, ((bool)(resources.GetObject("orientationGroupBox.ShowHelp"))));
            this.orientationGroupBox.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.landscapeRadioButton, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.portraitRadioButton, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // landscapeRadioButton
            // 
            resources.ApplyResources(this.landscapeRadioButton, "landscapeRadioButton");
            this.helpProvider.SetHelpString(this.landscapeRadioButton, resources.GetString("landscapeRadioButton.HelpString"));
            this.landscapeRadioButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.landscapeRadioButton.Name = "landscapeRadioButton";
            this.helpProvider.SetShowHelp(this.landscapeRadioButton, ((bool)(resources.GetObject("landscapeRadioButton.ShowHelp"))));
            this.landscapeRadioButton.CheckedChanged += new System.EventHandler(this.OrientationRadioButton_CheckedChanged);
            // 
            // portraitRadioButton
            // 
            resources.ApplyResources(this.portraitRadioButton, "portraitRadioButton");
            this.portraitRadioButton.Checked = true;
            this.helpProvider.SetHelpString(this.portraitRadioButton, resources.GetString("portraitRadioButton.HelpString"));
            this.portraitRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.portraitRadioButton.Name = "portraitRadioButton";
            this.helpProvider.SetShowHelp(this.portraitRadioButton, ((bool)(resources.GetObject("portraitRadioButton.ShowHelp"))));
            this.portraitRadioButton.CheckedChanged += new System.EventHandler(this.OrientationRadioButton_CheckedChanged);
            // 
            // marginsGroupBox
            // 
            resources.ApplyResources(this.marginsGroupBox, "marginsGroupBox");
            this.marginsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.marginsGroupBox.Controls.Add(this.tableLayoutPanel3);
            this.helpProvider.SetHelpString(this.marginsGroupBox, resources.GetString("marginsGroupBox.HelpString"));
            this.marginsGroupBox.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.marginsGroupBox.Name = "marginsGroupBox";
            this.marginsGroupBox.Padding = new System.Windows.Forms.Padding(0);
            this.helpProvider.SetShowHelp(this.marginsGroupBox, ((bool)(resources.GetObject("marginsGroupBox.ShowHelp"))));
            this.marginsGroupBox.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.rightMarginLabel, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.bottomMarginTextBox, 3, 1);
            this.tableLayoutPanel3.Controls.Add(this.leftMarginLabel, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.topMarginTextBox);
            this.tableLayoutPanel3.Controls.Add(this.rightMarginTextBox, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.leftMarginTextBox, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.topMarginLabel, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.bottomMarginLabel, 2, 1);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(9);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // rightMarginLabel
            // 
            resources.ApplyResources(this.rightMarginLabel, "rightMarginLabel");
            this.rightMarginLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.rightMarginLabel.Name = "rightMarginLabel";
            this.helpProvider.SetShowHelp(this.rightMarginLabel, ((bool)(resources.GetObject("rightMarginLabel.ShowHelp"))));
            // 
            // bottomMarginTextBox
            // 
            resources.ApplyResources(this.bottomMarginTextBox, "bottomMarginTextBox");
            this.bottomMarginTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.bottomMarginTextBox.Name = "bottomMarginTextBox";
            this.helpProvider.SetShowHelp(this.bottomMarginTextBox, ((bool)(resources.GetObject("bottomMarginTextBox.ShowHelp"))));
            this.bottomMarginTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.BottomMarginTextBox_Validating);
            this.bottomMarginTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MarginTextBox_KeyPress);
            // 
            // leftMarginLabel
            // 
            resources.ApplyResources(this.leftMarginLabel, "leftMarginLabel");
            this.leftMarginLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.leftMarginLabel.Name = "leftMarginLabel";
            this.helpProvider.SetShowHelp(this.leftMarginLabel, ((bool)(resources.GetObject("leftMarginLabel.ShowHelp"))));
            // 
            // topMarginTextBox
            // 
            resources.ApplyResources(this.topMarginTextBox, "topMarginTextBox");
            this.topMarginTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.topMarginTextBox.Name = "topMarginTextBox";
            this.helpProvider.SetShowHelp(this.topMarginTextBox, ((bool)(resources.GetObject("topMarginTextBox.ShowHelp"))));
            this.topMarginTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TopMarginTextBox_Validating);
            this.topMarginTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MarginTextBox_KeyPress);
            // 
            // rightMarginTextBox
            // 
            resources.ApplyResources(this.rightMarginTextBox, "rightMarginTextBox");
            this.rightMarginTextBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.rightMarginTextBox.Name = "rightMarginTextBox";
            this.helpProvider.SetShowHelp(this.rightMarginTextBox, ((bool)(resources.GetObject("rightMarginTextBox.ShowHelp"))));
            this.rightMarginTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.RightMarginTextBox_Validating);
            this.rightMarginTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MarginTextBox_KeyPress);
            // 
            // leftMarginTextBox
            // 
            resources.ApplyResources(this.leftMarginTextBox, "leftMarginTextBox");
            this.leftMarginTextBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.leftMarginTextBox.Name = "leftMarginTextBox";
            this.helpProvider.SetShowHelp(this.leftMarginTextBox, ((bool)(resources.GetObject("leftMarginTextBox.ShowHelp"))));
            this.leftMarginTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.LeftMarginTextBox_Validating);
            this.leftMarginTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MarginTextBox_KeyPress);
            // 
            // topMarginLabel
            // 
            resources.ApplyResources(this.topMarginLabel, "topMarginLabel");
            this.topMarginLabel.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.topMarginLabel.Name = "topMarginLabel";
            this.helpProvider.SetShowHelp(this.topMarginLabel, ((bool)(resources.GetObject("topMarginLabel.ShowHelp"))));
            // 
            // bottomMarginLabel
            // 
            resources.ApplyResources(this.bottomMarginLabel, "bottomMarginLabel");
            this.bottomMarginLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.bottomMarginLabel.Name = "bottomMarginLabel";
            this.helpProvider.SetShowHelp(this.bottomMarginLabel, ((bool)(resources.GetObject("bottomMarginLabel.ShowHelp"))));
            // 
            // pageSetupOkButton
            // 
            resources.ApplyResources(this.pageSetupOkButton, "pageSetupOkButton");
            this.pageSetupOkButton.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.pageSetupOkButton.Name = "pageSetupOkButton";
            this.pageSetupOkButton.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.helpProvider.SetShowHelp(this.pageSetupOkButton, ((bool)(resources.GetObject("pageSetupOkButton.ShowHelp"))));
            this.pageSetupOkButton.Click += new System.EventHandler(this.PageSetupOkButton_Click);
            // 
            // pageSetupCancelButton
            // 
            resources.ApplyResources(this.pageSetupCancelButton, "pageSetupCancelButton");
            this.pageSetupCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pageSetupCancelButton.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.pageSetupCancelButton.Name = "pageSetupCancelButton";
            this.pageSetupCancelButton.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.helpProvider.SetShowHelp(this.pageSetupCancelButton, ((bool)(resources.GetObject("pageSetupCancelButton.ShowHelp"))));
            // 
            // printZoomGroupBox
            // 
            resources.ApplyResources(this.printZoomGroupBox, "printZoomGroupBox");
            this.printZoomGroupBox.Controls.Add(this.tableLayoutPanel4);
            this.helpProvider.SetHelpString(this.printZoomGroupBox, resources.GetString("printZoomGroupBox.HelpString"));
            this.printZoomGroupBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.printZoomGroupBox.Name = "printZoomGroupBox";
            this.printZoomGroupBox.Padding = new System.Windows.Forms.Padding(0);
            this.helpProvider.SetShowHelp(this.printZoomGroupBox, ((bool)(resources.GetObject("printZoomGroupBox.ShowHelp"))));
            this.printZoomGroupBox.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.fitToByLabel, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.fitToLabel, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.fitToDownTextBox, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.fitToAcrossTextBox, 1, 0);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(9);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // fitToByLabel
            // 
            resources.ApplyResources(this.fitToByLabel, "fitToByLabel");
            this.fitToByLabel.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.fitToByLabel.Name = "fitToByLabel";
            this.helpProvider.SetShowHelp(this.fitToByLabel, ((bool)(resources.GetObject("fitToByLabel.ShowHelp"))));
            // 
            // fitToLabel
            // 
            resources.ApplyResources(this.fitToLabel, "fitToLabel");
            this.fitToLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.fitToLabel.Name = "fitToLabel";
            this.helpProvider.SetShowHelp(this.fitToLabel, ((bool)(resources.GetObject("fitToLabel.ShowHelp"))));
            // 
            // fitToDownTextBox
            // 
            resources.ApplyResources(this.fitToDownTextBox, "fitToDownTextBox");
            this.fitToDownTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.fitToDownTextBox.Name = "fitToDownTextBox";
            this.helpProvider.SetShowHelp(this.fitToDownTextBox, ((bool)(resources.GetObject("fitToDownTextBox.ShowHelp"))));
            this.fitToDownTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FitToTextBox_KeyPress);
            // 
            // fitToAcrossTextBox
            // 
            resources.ApplyResources(this.fitToAcrossTextBox, "fitToAcrossTextBox");
            this.fitToAcrossTextBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.fitToAcrossTextBox.Name = "fitToAcrossTextBox";
            this.helpProvider.SetShowHelp(this.fitToAcrossTextBox, ((bool)(resources.GetObject("fitToAcrossTextBox.ShowHelp"))));
            this.fitToAcrossTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FitToTextBox_KeyPress);
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.Controls.Add(this.orientationGroupBox, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.marginsGroupBox, 1, 0);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel6.Controls.Add(this.pageSetupOkButton, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.pageSetupCancelButton, 1, 0);
            this.tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(0, 9, 0, 0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // tableLayoutPanel7
            // 
            resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
            this.tableLayoutPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel6, 0, 3);
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel5, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.paperGroupBox, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.printZoomGroupBox, 0, 2);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(12);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // DesignerPageSetupDialog
            // 
            this.AcceptButton = this.pageSetupOkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.pageSetupCancelButton;
            this.Controls.Add(this.tableLayoutPanel7);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DesignerPageSetupDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.paperGroupBox.ResumeLayout(false);
            this.paperGroupBox.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.orientationGroupBox.ResumeLayout(false);
            this.orientationGroupBox.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.marginsGroupBox.ResumeLayout(false);
            this.marginsGroupBox.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.printZoomGroupBox.ResumeLayout(false);
            this.printZoomGroupBox.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox paperGroupBox;
        private System.Windows.Forms.ComboBox paperSizeComboBox;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.ComboBox paperSourceComboBox;
        private System.Windows.Forms.Label sourceLabel;
        private System.Windows.Forms.GroupBox orientationGroupBox;
        private System.Windows.Forms.RadioButton landscapeRadioButton;
        private System.Windows.Forms.RadioButton portraitRadioButton;
        private System.Windows.Forms.GroupBox marginsGroupBox;
        private System.Windows.Forms.Label rightMarginLabel;
        private System.Windows.Forms.TextBox bottomMarginTextBox;
        private System.Windows.Forms.Label leftMarginLabel;
        private System.Windows.Forms.TextBox topMarginTextBox;
        private System.Windows.Forms.TextBox rightMarginTextBox;
        private System.Windows.Forms.TextBox leftMarginTextBox;
        private System.Windows.Forms.Label topMarginLabel;
        private System.Windows.Forms.Label bottomMarginLabel;
        private System.Windows.Forms.Button pageSetupOkButton;
        private System.Windows.Forms.Button pageSetupCancelButton;
        private System.Windows.Forms.GroupBox printZoomGroupBox;
        private System.Windows.Forms.Label fitToByLabel;
        private System.Windows.Forms.TextBox fitToDownTextBox;
        private System.Windows.Forms.TextBox fitToAcrossTextBox;
        private System.Windows.Forms.Label fitToLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private Microsoft.VisualStudio.Modeling.Diagrams.Diagram diagram;
        private DesignerPageSettings pageSettings;
        private MarginsD minMargins;
        private System.Windows.Forms.HelpProvider helpProvider;


    }
}
