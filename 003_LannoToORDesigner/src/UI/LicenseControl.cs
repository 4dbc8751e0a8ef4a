/*
 * Shows a license summary: the constructor builds the layout and lines up the header labels, then
 * the Load event calls UpdateControls, which reads the registration info to gray out database
 * icons the license does not cover, picks the trial, free or licensed message, and fills in the
 * version and build text. SetGrayscale makes each grayed icon as a new bitmap. Database icons show
 * their Tag as a tooltip while hovered, the link opens the web site, and Escape closes the hosting
 * form.
 */
#region usings
using System;
using System.Windows.Forms;
using System.ComponentModel;

using System.Drawing;
using System.Diagnostics;
#endregion

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// This control handles showing license info
    /// </summary>
    public class LicenseControl : UserControl
    {
        const int WM_KEYDOWN = 0x0100;
        /// <summary>
        /// Owns the tooltip created in InitializeComponent so that Dispose releases it with the
        /// control.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Label txtLicenseInfo;
        private Label labVersion;
        private PictureBox pbPostgre;
        private PictureBox pbAccess;
        private PictureBox pbFirebird;
        private PictureBox pbOracle;
        private PictureBox pbMySql;
        private PictureBox pbSQLite;
        private PictureBox pbMSSQL;
        private Label label8;
        private Label txtBuild;
        private Label labBuild;
        private Label label2;
        private LinkLabel urlWebSite;
        private Label labProduct;
        private Label labBigVersion;
        private Label txtProductName;
        private ToolTip toolTip1;

        #region constructor
        /// <summary>
        /// Constructor for the license control
        /// </summary>
        public LicenseControl()
        {
            InitializeComponent();

            txtProductName.Text = "Visual Entity";
            labBigVersion.Visible = true;

            // Moves the large version label 35 pixels right, from the designer's x of 263 to 298.
            labBigVersion.Left = labBigVersion.Left + 35;

            txtProductName.Location = new Point(20, 37);


            labProduct.Text = "Visual Entity";


            // These positions use each label's auto-sized width at construction time, before Load
            // replaces the version and build text, so the header reads product, version, then
            // build 4 pixels later, then the build number.
            labVersion.Left = labProduct.Left + labProduct.Width;
            labBuild.Left = labVersion.Left + labVersion.Width + 4;
            txtBuild.Left = labBuild.Left + labBuild.Width;
            urlWebSite.Text = Const.OfficalWebSite;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Overrides the ProcessCmdKey to close the parent form on Escape
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == WM_KEYDOWN)
            {
                if (keyData == Keys.Escape)
                {
                    // The key is still passed on to the base class after the form is asked to
                    // close.
                    ParentForm.Close();
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        /// <summary>
        /// Raises the Load Event
        /// </summary>
        private void LicenseControl_Load(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void UpdateControls()
        {
            // This array holds only the PostgreSQL icon, so that icon is turned gray here before
            // any license check, whatever the license says.
            PictureBox[] pbSet = { pbPostgre };
            foreach (PictureBox pb in pbSet)
            {
                pb.Image = this.SetGrayscale((Bitmap)pb.Image);
            }

            RegisterInfo ri = ProductLicenseProvider.RegisterInfo;
            // MSSQL stays in color if either SQL2000 or SQL2005 is set in the licensed database
            // flags; every other icon depends on its own single flag.
            if ((ri.Database & DatabaseType.SQL2000) != DatabaseType.SQL2000 && (ri.Database & DatabaseType.SQL2005) != DatabaseType.SQL2005)
            {
                this.pbMSSQL.Image = this.SetGrayscale((Bitmap)pbMSSQL.Image);
            }
            if ((ri.Database & DatabaseType.Access) != DatabaseType.Access)
            {
                pbAccess.Image = this.SetGrayscale((Bitmap)pbAccess.Image);
            }
            if ((ri.Database & DatabaseType.MySQL) != DatabaseType.MySQL)
            {
                pbMySql.Image = this.SetGrayscale((Bitmap)pbMySql.Image);
            }
            if ((ri.Database & DatabaseType.SQLite) != DatabaseType.SQLite)
            {
                pbSQLite.Image = this.SetGrayscale((Bitmap)pbSQLite.Image);
            }
            if ((ri.Database & DatabaseType.Oracle) != DatabaseType.Oracle)
            {
                pbOracle.Image = this.SetGrayscale((Bitmap)pbOracle.Image);
            }
            if ((ri.Database & DatabaseType.Firebird) != DatabaseType.Firebird)
            {
                pbFirebird.Image = this.SetGrayscale((Bitmap)pbFirebird.Image);
            }
            if ((ri.Database & DatabaseType.PostgreSQL) != DatabaseType.PostgreSQL)
            {
                pbPostgre.Image = this.SetGrayscale((Bitmap)pbPostgre.Image);
            }



            if (ri.Edition == ORDesignerVersion.Trival)
            {
                // For trial editions the license key holds the expiry date as text. If it expires
                // 10 days after today, days is 10 and the message shows 10 days left; on the
                // expiry day or later, days is 0 or less and the trial-over message is used.
                DateTime expireTime = Convert.ToDateTime(ri.LicenseKey);
                int days = expireTime.Date.Subtract(DateTime.Now.Date).Days;
                if (days <= 0)
                    this.txtLicenseInfo.Text = string.Format("Yor trial period of {0} is over.", "Visual Entity");
                else
                    this.txtLicenseInfo.Text = string.Format("Free evaluation {0} days left.", days);
            }
            else if (ri.Edition == ORDesignerVersion.Free)
            {
                this.txtLicenseInfo.Text = string.Format("Free Edtion.");
            }
            else
            {
                string line = "Single License";

                // Only the exact seat counts 10 and 100 get their own names; any other number
                // shows as a single license.
                if (ri.Number == 10)
                {
                    line = "Team License";
                }
                else if (ri.Number == 100)
                {
                    line = "Site License";
                }
                this.txtLicenseInfo.Text = string.Format("Licensed to:{0} ({1})", ri.UserName, line);
            }

            this.txtBuild.Text = ApplicationInfo.ProductBuild;
            this.labVersion.Text = string.Format("V{0}", ApplicationInfo.ProductVersion);
            this.labBigVersion.Text = this.labVersion.Text;
        }




        public Bitmap SetGrayscale(Bitmap image)
        {
            Bitmap srcImg = image;
            // The caller's bitmap is left as it is; all edits happen on a copy, and a further copy
            // of that is returned.
            Bitmap desImg = (Bitmap)srcImg.Clone();

            for (int x = 0; x < desImg.Width; x++)
            {
                for (int y = 0; y < desImg.Height; y++)
                {
                    Color clr = desImg.GetPixel(x, y);
                    // Standard luma weights: a pixel with R 200, G 100, B 50 gives 59.8 + 58.7 +
                    // 5.7 = 124.2, stored as 124. The three-argument FromArgb sets alpha to 255,
                    // so transparent pixels become opaque.
                    byte gray = (byte)(.299 * clr.R + .587 * clr.G + .114 * clr.B);
                    desImg.SetPixel(x, y, Color.FromArgb(gray, gray, gray));
                }
            }

            return (Bitmap)desImg.Clone();
        }


        private void Picture_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox p = (PictureBox)sender;
            // Shows the icon's Tag text 20 pixels above the icon's top-left corner, repeated on
            // every mouse move.
            toolTip1.Show(p.Tag.ToString(), p, 0, -20);
        }

        private void Picture_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.Hide((PictureBox)sender);
        }

        private void urlWebSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens whatever the link currently reads, which the constructor set to the configured
            // web site address.
            System.Diagnostics.Process.Start(((LinkLabel)sender).Text);
        }

        #region Component Designer generated code


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: a white panel docked at the bottom holds the header labels,
        /// link and seven database icons, each icon wired to the shared hover handlers, and Load
        /// wired to LicenseControl_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtLicenseInfo = new System.Windows.Forms.Label();
            this.labVersion = new System.Windows.Forms.Label();
            this.pbPostgre = new System.Windows.Forms.PictureBox();
            this.pbAccess = new System.Windows.Forms.PictureBox();
            this.pbFirebird = new System.Windows.Forms.PictureBox();
            this.pbOracle = new System.Windows.Forms.PictureBox();
            this.pbMySql = new System.Windows.Forms.PictureBox();
            this.pbSQLite = new System.Windows.Forms.PictureBox();
            this.pbMSSQL = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtBuild = new System.Windows.Forms.Label();
            this.labBuild = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.urlWebSite = new System.Windows.Forms.LinkLabel();
            this.labProduct = new System.Windows.Forms.Label();
            this.labBigVersion = new System.Windows.Forms.Label();
            this.txtProductName = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPostgre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFirebird)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOracle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMySql)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSQLite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMSSQL)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.txtLicenseInfo);
            this.panel1.Controls.Add(this.labVersion);
            this.panel1.Controls.Add(this.pbPostgre);
            this.panel1.Controls.Add(this.pbAccess);
            this.panel1.Controls.Add(this.pbFirebird);
            this.panel1.Controls.Add(this.pbOracle);
            this.panel1.Controls.Add(this.pbMySql);
            this.panel1.Controls.Add(this.pbSQLite);
            this.panel1.Controls.Add(this.pbMSSQL);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.txtBuild);
            this.panel1.Controls.Add(this.labBuild);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.urlWebSite);
            this.panel1.Controls.Add(this.labProduct);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 116);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(391, 103);
            this.panel1.TabIndex = 11;
            // 
            // txtLicenseInfo
            // 
            this.txtLicenseInfo.AutoSize = true;
            this.txtLicenseInfo.Font = new System.Drawing.Font("SimSun", 9F);
            this.txtLicenseInfo.Location = new System.Drawing.Point(9, 24);
            this.txtLicenseInfo.Name = "txtLicenseInfo";
            this.txtLicenseInfo.Size = new System.Drawing.Size(185, 12);
            this.txtLicenseInfo.TabIndex = 24;
            this.txtLicenseInfo.Text = "Free evaluation {0} days left.";
            // 
            // labVersion
            // 
            this.labVersion.AutoSize = true;
            this.labVersion.BackColor = System.Drawing.Color.Transparent;
            this.labVersion.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Bold);
            this.labVersion.ForeColor = System.Drawing.Color.Black;
            this.labVersion.Location = new System.Drawing.Point(72, 7);
            this.labVersion.Name = "labVersion";
            this.labVersion.Size = new System.Drawing.Size(33, 12);
            this.labVersion.TabIndex = 23;
            this.labVersion.Text = "V1.2";
            // 
            // pbPostgre
            // 
            this.pbPostgre.Image = ((System.Drawing.Image)(resources.GetObject("pbPostgre.Image")));
            this.pbPostgre.Location = new System.Drawing.Point(340, 59);
            this.pbPostgre.Name = "pbPostgre";
            this.pbPostgre.Size = new System.Drawing.Size(36, 36);
            this.pbPostgre.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbPostgre.TabIndex = 22;
            this.pbPostgre.TabStop = false;
            this.pbPostgre.Tag = "PostgreSQL";
            this.pbPostgre.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.pbPostgre.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Picture_MouseMove);
            // 
            // pbAccess
            // 
            this.pbAccess.Image = ((System.Drawing.Image)(resources.GetObject("pbAccess.Image")));
            this.pbAccess.Location = new System.Drawing.Point(65, 59);
            this.pbAccess.Name = "pbAccess";
            this.pbAccess.Size = new System.Drawing.Size(36, 36);
            this.pbAccess.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbAccess.TabIndex = 21;
            this.pbAccess.TabStop = false;
            this.pbAccess.Tag = "Access";
            this.pbAccess.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.pbAccess.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Picture_MouseMove);
            // 
            // pbFirebird
            // 
            this.pbFirebird.Image = ((System.Drawing.Image)(resources.GetObject("pbFirebird.Image")));
            this.pbFirebird.Location = new System.Drawing.Point(285, 59);
            this.pbFirebird.Name = "pbFirebird";
            this.pbFirebird.Size = new System.Drawing.Size(36, 36);
            this.pbFirebird.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbFirebird.TabIndex = 20;
            this.pbFirebird.TabStop = false;
            this.pbFirebird.Tag = "Firebird";
            this.pbFirebird.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.pbFirebird.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Picture_MouseMove);
            // 
            // pbOracle
            // 
            this.pbOracle.Image = ((System.Drawing.Image)(resources.GetObject("pbOracle.Image")));
            this.pbOracle.Location = new System.Drawing.Point(230, 59);
            this.pbOracle.Name = "pbOracle";
            this.pbOracle.Size = new System.Drawing.Size(36, 36);
            this.pbOracle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOracle.TabIndex = 19;
            this.pbOracle.TabStop = false;
            this.pbOracle.Tag = "Oracle";
            this.pbOracle.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.pbOracle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Picture_MouseMove);
            // 
            // pbMySql
            // 
            this.pbMySql.Image = ((System.Drawing.Image)(resources.GetObject("pbMySql.Image")));
            this.pbMySql.Location = new System.Drawing.Point(120, 59);
            this.pbMySql.Name = "pbMySql";
            this.pbMySql.Size = new System.Drawing.Size(36, 36);
            this.pbMySql.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbMySql.TabIndex = 18;
            this.pbMySql.TabStop = false;
            this.pbMySql.Tag = "MySql";
            this.pbMySql.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.pbMySql.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Picture_MouseMove);
            // 
            // pbSQLite
            // 
            this.pbSQLite.Image = ((System.Drawing.Image)(resources.GetObject("pbSQLite.Image")));
            this.pbSQLite.Location = new System.Drawing.Point(175, 59);
            this.pbSQLite.Name = "pbSQLite";
            this.pbSQLite.Size = new System.Drawing.Size(36, 36);
            this.pbSQLite.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSQLite.TabIndex = 17;
            this.pbSQLite.TabStop = false;
            this.pbSQLite.Tag = "SQLite";
            this.pbSQLite.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.pbSQLite.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Picture_MouseMove);
            // 
            // pbMSSQL
            // 
            this.pbMSSQL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbMSSQL.Image = global::LannoTo.ORDesigner.Properties.DslResources.MSSQL;
            this.pbMSSQL.Location = new System.Drawing.Point(10, 58);
            this.pbMSSQL.Name = "pbMSSQL";
            this.pbMSSQL.Size = new System.Drawing.Size(36, 36);
            this.pbMSSQL.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbMSSQL.TabIndex = 16;
            this.pbMSSQL.TabStop = false;
            this.pbMSSQL.Tag = "SQL2000,SQL2005";
            this.pbMSSQL.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.pbMSSQL.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Picture_MouseMove);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("SimSun", 9F);
            this.label8.Location = new System.Drawing.Point(338, 25);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(11, 12);
            this.label8.TabIndex = 15;
            this.label8.Text = ".";
            // 
            // txtBuild
            // 
            this.txtBuild.AutoSize = true;
            this.txtBuild.BackColor = System.Drawing.Color.Transparent;
            this.txtBuild.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Bold);
            this.txtBuild.ForeColor = System.Drawing.Color.Black;
            this.txtBuild.Location = new System.Drawing.Point(144, 7);
            this.txtBuild.Name = "txtBuild";
            this.txtBuild.Size = new System.Drawing.Size(61, 12);
            this.txtBuild.TabIndex = 14;
            this.txtBuild.Text = "txtBuild";
            // 
            // labBuild
            // 
            this.labBuild.AutoSize = true;
            this.labBuild.BackColor = System.Drawing.Color.Transparent;
            this.labBuild.Font = new System.Drawing.Font("SimSun", 9F);
            this.labBuild.ForeColor = System.Drawing.Color.Black;
            this.labBuild.Location = new System.Drawing.Point(109, 7);
            this.labBuild.Name = "labBuild";
            this.labBuild.Size = new System.Drawing.Size(35, 12);
            this.labBuild.TabIndex = 13;
            this.labBuild.Text = "Build";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("SimSun", 9F);
            this.label2.Location = new System.Drawing.Point(9, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(203, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "For more information please visit";
            // 
            // urlWebSite
            // 
            this.urlWebSite.AutoSize = true;
            this.urlWebSite.Location = new System.Drawing.Point(216, 39);
            this.urlWebSite.Name = "urlWebSite";
            this.urlWebSite.Size = new System.Drawing.Size(125, 12);
            this.urlWebSite.TabIndex = 11;
            this.urlWebSite.TabStop = true;
            this.urlWebSite.Text = "http://www.designer-tools.example";
            this.urlWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.urlWebSite_LinkClicked);
            // 
            // labProduct
            // 
            this.labProduct.AutoSize = true;
            this.labProduct.BackColor = System.Drawing.Color.Transparent;
            this.labProduct.Font = new System.Drawing.Font("SimSun", 9F);
            this.labProduct.ForeColor = System.Drawing.Color.Black;
            this.labProduct.Location = new System.Drawing.Point(8, 7);
            this.labProduct.Name = "labProduct";
            this.labProduct.Size = new System.Drawing.Size(65, 12);
            this.labProduct.TabIndex = 8;
            this.labProduct.Text = "ORDesigner";
            // 
            // labBigVersion
            // 
            this.labBigVersion.AutoSize = true;
            this.labBigVersion.BackColor = System.Drawing.Color.Transparent;
            this.labBigVersion.Font = new System.Drawing.Font("SimSun", 20F);
            this.labBigVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(196)))), ((int)(((byte)(77)))));
            this.labBigVersion.Location = new System.Drawing.Point(263, 46);
            this.labBigVersion.Name = "labBigVersion";
            this.labBigVersion.Size = new System.Drawing.Size(68, 27);
            this.labBigVersion.TabIndex = 13;
            this.labBigVersion.Text = "V1.4";
            // 
            // txtProductName
            // 
            this.txtProductName.AutoSize = true;
            this.txtProductName.BackColor = System.Drawing.Color.Transparent;
            this.txtProductName.Font = new System.Drawing.Font("SimSun", 30F);
            this.txtProductName.ForeColor = System.Drawing.Color.White;
            this.txtProductName.Location = new System.Drawing.Point(40, 37);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.Size = new System.Drawing.Size(217, 40);
            this.txtProductName.TabIndex = 12;
            this.txtProductName.Text = "ORDesigner";
            // 
            // LicenseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::LannoTo.ORDesigner.Properties.DslResources.Background;
            this.Controls.Add(this.labBigVersion);
            this.Controls.Add(this.txtProductName);
            this.Controls.Add(this.panel1);
            this.Name = "LicenseControl";
            this.Size = new System.Drawing.Size(391, 219);
            this.Load += new System.EventHandler(this.LicenseControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPostgre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFirebird)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOracle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMySql)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSQLite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMSSQL)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
