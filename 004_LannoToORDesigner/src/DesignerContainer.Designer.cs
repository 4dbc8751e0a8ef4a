namespace LannoTo.ORDesigner
{
    partial class DesignerContainer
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
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lblWatermark = new System.Windows.Forms.Label();
            this.lstMethods = new System.Windows.Forms.ListBox();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel2.Controls.Add(this.lstMethods);
            this.splitContainer.Panel2.Controls.Add(this.lblWatermark);
            this.splitContainer.Size = new System.Drawing.Size(640, 480);
            this.splitContainer.SplitterDistance = 460;
            this.splitContainer.TabIndex = 0;
            this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
            // 
            // lblWatermark
            // 
            this.lblWatermark.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWatermark.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblWatermark.Name = "lblWatermark";
            this.lblWatermark.Size = new System.Drawing.Size(176, 40);
            this.lblWatermark.Text = global::LannoTo.ORDesigner.DslPackage.ResourceStrings.MethodsPaneWatermark;
            this.lblWatermark.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lstMethods
            // 
            this.lstMethods.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstMethods.DisplayMember = "Name";
            this.lstMethods.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstMethods.Name = "lstMethods";
            this.lstMethods.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstMethods.TabIndex = 0;
            // 
            // DesignerContainer
            // 
            this.Controls.Add(this.splitContainer);
            this.Name = "DesignerContainer";
            this.Size = new System.Drawing.Size(640, 480);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label lblWatermark;
        private System.Windows.Forms.ListBox lstMethods;
    }
}
