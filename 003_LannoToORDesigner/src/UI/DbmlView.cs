/*
 * Provides a wizard page that compares the designer's data classes with the live database schema,
 * so the user can tick tables to add or remove. On load, CompareDatabase fetches the diagram from
 * the parent form, reads the schema through the design-time connection, and fills the Add and
 * Remove trees. The public properties then yield the checked nodes, whose Tag carries the schema
 * table or the data class. The column properties read checked column nodes from the Refresh tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using LannoTo.VSDesigner.Data.Schema;
using LannoTo.ORDesigner;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.VSDesignerWrap;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.TextTemplating.VSHost;

namespace LannoTo.ORDesigner.UI
{
    public class WizardControl : UserControl
    {
        /// <summary>
        /// Base hooks for wizard pages: Init does nothing, and Valid reports false unless a page
        /// overrides it.
        /// </summary>
        public virtual void Init(WizardControl preControl)
        {

        }

        public virtual bool Valid()
        {
            return false;
        }
    }

    public class DbmlView : WizardControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabAdd;
        private System.Windows.Forms.TabPage tabRefresh;
        private System.Windows.Forms.TabPage tabRemove;
        private System.Windows.Forms.ImageList imageList1;
        private DatabaseTreeView trvAdd;
        private DatabaseTreeView trvRefresh;
        private DatabaseTreeView trvRemove;

        public DbmlView()
        {
            InitializeComponent();
            Text = "选择更新对象";
            // The comparison runs on Load rather than in the constructor, so ParentForm is
            // available by then. It is skipped in design mode.
            Load += (sender, e) =>
            {
                if (this.DesignMode) return;
                CompareDatabase();
            };
        }

        private void CompareDatabase()
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty;

            // Reads a non-public instance property named Diagram from the parent form by
            // reflection. The hosting form must therefore expose such a property, or InvokeMember
            // throws.
            ORDesignerDiagram diagram = (ORDesignerDiagram)this.ParentForm.GetType().InvokeMember("Diagram", flags, null, this.ParentForm, null);
            DataContext context = LannoTo.ORDesigner.DiagramUtils.GetDataContext(diagram);

            string connstr = context.DesignConnection.DesigntimeConnectionString;
            string provider = context.DesignConnection.Provider;
            IDBSchemaServer schemaServer = SchemaServerUtil.CreateMetadata(connstr, provider);
            IDBSchemaTables tables = schemaServer.Tables;

            IEnumerable<DataClass> classes = context.Elements.OfType<DataClass>();

            foreach (IDBSchemaTable item in tables)
            {
                // A table matches a class when the class Source equals the table's QuotedShortName
                // exactly. A table with no matching class goes to the Add tree, with the schema
                // table kept in Tag.
                IEnumerable<DataClass> table = classes.Where(o => o.Source == item.QuotedShortName);
                if (table.Count() == 0)
                {
                    TreeNode table1 = trvAdd.CreateTableNode(item.Name, item.IsView);
                    table1.Tag = item;
                }
            }

            foreach (DataClass item in classes)
            {
                IDBSchemaTables db = tables;
                // The reverse check: a class whose Source names no schema table goes to the Remove
                // tree as a table node, with the DataClass kept in Tag.
                IEnumerable<IDBSchemaTable> table = db.Where(o => o.QuotedShortName == item.Source);
                if (table.Count() == 0)
                {
                    TreeNode node = this.trvRemove.CreateTableNode(item.Name, false);
                    node.Tag = item;
                }
            }
        }

        #region Public Method
        public IEnumerable<TreeNode> TablesToAdd
        {
            // Evaluated lazily: each enumeration walks the Add tree's current table nodes and
            // yields only the checked ones, so the result reflects the check state at the time of
            // iteration.
            get
            {
                foreach (TreeNode node in trvAdd.TablesNode.Nodes)
                {
                    if (node.Checked)
                        yield return node;
                }
            }
        }


        public IEnumerable<TreeNode> TablesToRemove
        {
            get
            {
                foreach (TreeNode node in trvRemove.TablesNode.Nodes)
                {
                    if (node.Checked)
                        yield return node;
                }
            }
        }

        public IEnumerable<TreeNode> ColumnsToRemove
        {
            get
            {
                // In the Refresh tree, checked column nodes drawn with a strikeout font count as
                // removals. ColumnsToAdd takes the checked columns without a strikeout font,
                // including those whose NodeFont is null.
                foreach (TreeNode node in trvRefresh.TablesNode.Nodes)
                {
                    foreach (TreeNode columnNode in node.Nodes)
                    {
                        if (columnNode.Checked && columnNode.NodeFont != null && columnNode.NodeFont.Strikeout)
                            yield return columnNode;
                    }
                }
            }
        }

        public IEnumerable<TreeNode> ColumnsToAdd
        {
            get
            {
                foreach (TreeNode node in trvRefresh.TablesNode.Nodes)
                {
                    foreach (TreeNode columnNode in node.Nodes)
                    {
                        if (columnNode.Checked && (columnNode.NodeFont == null || !columnNode.NodeFont.Strikeout))
                            yield return columnNode;
                    }
                }
            }
        }
        #endregion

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DbmlView));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabAdd = new System.Windows.Forms.TabPage();
            this.trvAdd = new DatabaseTreeView();
            this.tabRefresh = new System.Windows.Forms.TabPage();
            this.trvRefresh = new DatabaseTreeView();
            this.tabRemove = new System.Windows.Forms.TabPage();
            this.trvRemove = new DatabaseTreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabControl.SuspendLayout();
            this.tabAdd.SuspendLayout();
            this.tabRefresh.SuspendLayout();
            this.tabRemove.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabAdd);
            this.tabControl.Controls.Add(this.tabRefresh);
            this.tabControl.Controls.Add(this.tabRemove);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(451, 327);
            this.tabControl.TabIndex = 0;
            // 
            // tabAdd
            // 
            this.tabAdd.Controls.Add(this.trvAdd);
            this.tabAdd.Location = new System.Drawing.Point(4, 21);
            this.tabAdd.Name = "tabAdd";
            this.tabAdd.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdd.Size = new System.Drawing.Size(443, 302);
            this.tabAdd.TabIndex = 0;
            this.tabAdd.Text = "Add";
            this.tabAdd.UseVisualStyleBackColor = true;
            // 
            // trvAdd
            // 
            this.trvAdd.CheckBoxes = true;
            this.trvAdd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvAdd.ImageIndex = 0;
            this.trvAdd.Location = new System.Drawing.Point(3, 3);
            this.trvAdd.Name = "trvAdd";
            this.trvAdd.SelectedImageIndex = 0;
            this.trvAdd.Size = new System.Drawing.Size(437, 296);
            this.trvAdd.TabIndex = 0;
            // 
            // tabRefresh
            // 
            this.tabRefresh.Controls.Add(this.trvRefresh);
            this.tabRefresh.Location = new System.Drawing.Point(4, 21);
            this.tabRefresh.Name = "tabRefresh";
            this.tabRefresh.Padding = new System.Windows.Forms.Padding(3);
            this.tabRefresh.Size = new System.Drawing.Size(443, 302);
            this.tabRefresh.TabIndex = 1;
            this.tabRefresh.Text = "Refresh";
            this.tabRefresh.UseVisualStyleBackColor = true;
            // 
            // trvRefresh
            // 
            this.trvRefresh.CheckBoxes = true;
            this.trvRefresh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvRefresh.ImageIndex = 0;
            this.trvRefresh.Location = new System.Drawing.Point(3, 3);
            this.trvRefresh.Name = "trvRefresh";
            this.trvRefresh.SelectedImageIndex = 0;
            this.trvRefresh.Size = new System.Drawing.Size(437, 296);
            this.trvRefresh.TabIndex = 0;
            // 
            // tabRemove
            // 
            this.tabRemove.Controls.Add(this.trvRemove);
            this.tabRemove.Location = new System.Drawing.Point(4, 21);
            this.tabRemove.Name = "tabRemove";
            this.tabRemove.Size = new System.Drawing.Size(443, 302);
            this.tabRemove.TabIndex = 2;
            this.tabRemove.Text = "Remove";
            this.tabRemove.UseVisualStyleBackColor = true;
            // 
            // trvRemove
            // 
            this.trvRemove.CheckBoxes = true;
            this.trvRemove.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvRemove.ImageIndex = 0;
            this.trvRemove.Location = new System.Drawing.Point(0, 0);
            this.trvRemove.Name = "trvRemove";
            this.trvRemove.SelectedImageIndex = 0;
            this.trvRemove.Size = new System.Drawing.Size(443, 302);
            this.trvRemove.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Tables.gif");
            this.imageList1.Images.SetKeyName(1, "Views.gif");
            this.imageList1.Images.SetKeyName(2, "Table.gif");
            this.imageList1.Images.SetKeyName(3, "View.gif");
            this.imageList1.Images.SetKeyName(4, "Column.gif");
            // 
            // DbmlView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "DbmlView";
            this.Size = new System.Drawing.Size(451, 327);
            this.tabControl.ResumeLayout(false);
            this.tabAdd.ResumeLayout(false);
            this.tabRefresh.ResumeLayout(false);
            this.tabRemove.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
