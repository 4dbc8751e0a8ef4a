using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LannoTo.ORDesigner.Properties;
using LannoTo.VSDesigner;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.Data;
using LannoTo.VSDesigner.Data.Schema;
using LannoTo.ORDesigner.VSDesignerWrap;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI
{
    internal partial class UpdateModelForm : Form
    {
        /// <summary>
        /// Each value is both an index into imageList1 (0 Tables.gif through 4 Column.gif) and, for
        /// Tables = 0 and Views = 1, the position of the matching root node in each tree.
        /// Reordering the values breaks both uses.
        /// </summary>
        enum ImageIndex
        {
            Tables,
            Views,
            Table,
            View,
            Column
        }

        /// <summary>
        /// This is the Tag of each table node in trvRefresh; btnOK_Click casts the Tag back to this
        /// type.
        /// </summary>
        private class TableDataClassPair
        {
            public IDBSchemaTable Table;
            public DataClass DataClass;
        }

        /// <summary>
        /// This is the Tag of a red node: Old is the model's member and New is the one built from
        /// the current column.
        /// </summary>
        private class MemberPropertyPair
        {
            public MemberProperty Old;
            public MemberProperty New;
        }

        /// <summary>
        /// DatabaseToModel changes the model from the schema; ModelToDatabase runs DDL on the
        /// database so that it matches the model.
        /// </summary>
        internal enum Direction
        {
            DatabaseToModel,
            ModelToDatabase
        }

        internal DataContext DataContext { get; set; }

        private readonly IDBSchemaServer database;
        private readonly Direction direction;

        public UpdateModelForm(DataContext dataContext, IDBSchemaServer server, Direction direction)
        {
            InitializeComponent();
            // The binding writes Size back to the setting as the user resizes, and the next line
            // applies the saved size.
            DataBindings.Add(new Binding("Size", Settings.Default, "UpdateModelDialog_Size", true,
                                         DataSourceUpdateMode.OnPropertyChanged));
            Size = Settings.Default.UpdateModelDialog_Size;
            if (DesignMode)
            {
                return;
            }
            // The root order must match ImageIndex, because later code reaches the roots by
            // Nodes[(int) ImageIndex.Tables] and Nodes[(int) ImageIndex.Views].
            trvAdd.Nodes.AddRange(
                new[]
                    {
                        new TreeNode
                            {
                                ImageIndex = (int) ImageIndex.Tables,
                                Name = "tableNode",
                                SelectedImageIndex = (int) ImageIndex.Tables,
                                Text = "Tables"
                            },
                        new TreeNode
                            {
                                ImageIndex = (int) ImageIndex.Views,
                                Name = "viewNode",
                                SelectedImageIndex = (int) ImageIndex.Views,
                                Text = "Views"
                            }
                    });
            trvRefresh.Nodes.AddRange(
                new[]
                    {
                        new TreeNode
                            {
                                ImageIndex = (int) ImageIndex.Tables,
                                Name = "tableNode",
                                SelectedImageIndex = (int) ImageIndex.Tables,
                                Text = "Tables"
                            },
                        new TreeNode
                            {
                                ImageIndex = (int) ImageIndex.Views,
                                Name = "viewNode",
                                SelectedImageIndex = (int) ImageIndex.Views,
                                Text = "Views"
                            }
                    });
            trvRemove.Nodes.AddRange(
                new[]
                    {
                        new TreeNode
                            {
                                ImageIndex = (int) ImageIndex.Tables,
                                Name = "tableNode",
                                SelectedImageIndex = (int) ImageIndex.Tables,
                                Text = "Tables"
                            },
                        new TreeNode
                            {
                                ImageIndex = (int) ImageIndex.Views,
                                Name = "viewNode",
                                SelectedImageIndex = (int) ImageIndex.Views,
                                Text = "Views"
                            }
                    });
            // Checking a node checks its children. Each child's AfterCheck fires in turn, so the
            // change cascades through the whole subtree.
            TreeViewEventHandler checkedHandler = (sender, e) =>
                {
                    foreach (TreeNode node in e.Node.Nodes)
                    {
                        node.Checked = e.Node.Checked;
                    }
                };
            trvAdd.AfterCheck += checkedHandler;
            trvRefresh.AfterCheck += checkedHandler;
            trvRemove.AfterCheck += checkedHandler;

            DataContext = dataContext;
            database = server;
            this.direction = direction;
            // Tables with no class are added to the model, or dropped from the database; classes
            // with no table are removed from the model, or created in the database.
            TreeView tablesTree = direction == Direction.DatabaseToModel ? trvAdd : trvRemove;
            TreeView classesTree = direction == Direction.DatabaseToModel ? trvRemove : trvAdd;
            FontStyle columnOnlyStyle = direction == Direction.DatabaseToModel ? FontStyle.Bold : FontStyle.Strikeout;
            FontStyle memberOnlyStyle = direction == Direction.DatabaseToModel ? FontStyle.Strikeout : FontStyle.Bold;
            IDBSchemaTables tables = server.Tables;
            //wash out all existing tables
            var dataClassList = dataContext.Elements.OfType<DataClass>();
            // This is a deferred cross join of every class with every table, matched by IsSame.
            // Each later use (the Except calls and the loop below) runs the join and the matching
            // again.
            var mapped = dataClassList
                .SelectMany(dataClass => tables, (dataClass, table) => new {dataClass, table})
                .Where(a => IsSame(a.dataClass, a.table))
                .Select(a => new TableDataClassPair() {Table = a.table, DataClass = a.dataClass});
            // Except compares with default equality and drops duplicates. What remains are tables
            // with no class, and classes with no table.
            var washedOutTables = tables.Except(mapped.Select(o => o.Table));
            var washedOutDataClasses = dataClassList.Except(mapped.Select(o => o.DataClass));
            //add tables that are not in data class.
            foreach (var table in washedOutTables)
            {
                TreeNode tableNode = new TreeNode()
                    {
                        Text = table.Name,
                        ImageIndex = table.IsView ? (int) ImageIndex.View : (int) ImageIndex.Table,
                        SelectedImageIndex = table.IsView ? (int) ImageIndex.View : (int) ImageIndex.Table,
                        Tag = table
                    };
                foreach (var c in table.Columns)
                {
                    tableNode.Nodes.Add(new TreeNode()
                        {
                            ImageIndex = (int) ImageIndex.Column,
                            SelectedImageIndex = (int) ImageIndex.Column,
                            Text = c.Name,
                            Tag = c
                        });
                }
                if (!table.IsView)
                {
                    tablesTree.Nodes[(int) ImageIndex.Tables].Nodes.Add(tableNode);
                }
                else
                {
                    tablesTree.Nodes[(int) ImageIndex.Views].Nodes.Add(tableNode);
                }
            }
            // A root is checked only when it has children. Setting it fires checkedHandler, so
            // every entry starts out selected.
            tablesTree.Nodes[(int) ImageIndex.Tables].Checked = tablesTree.Nodes[(int) ImageIndex.Tables].Nodes.Count > 0;
            tablesTree.Nodes[(int) ImageIndex.Views].Checked = tablesTree.Nodes[(int) ImageIndex.Views].Nodes.Count > 0;
            tablesTree.Nodes[(int) ImageIndex.Tables].Expand();
            tablesTree.Nodes[(int) ImageIndex.Views].Expand();
            //add data class that are not in table.
            foreach (var dataClass in washedOutDataClasses)
            {
                TreeNode dataNode = new TreeNode()
                    {
                        Text = dataClass.Name,
                        ImageIndex = (int) ImageIndex.Table,
                        SelectedImageIndex = (int) ImageIndex.Table,
                        Tag = dataClass
                    };
                classesTree.Nodes[(int) ImageIndex.Tables].Nodes.Add(dataNode);
            }
            // Classes are only ever placed under the Tables root, so the Views root here has no
            // children and stays unchecked.
            classesTree.Nodes[(int) ImageIndex.Tables].Checked = classesTree.Nodes[(int) ImageIndex.Tables].Nodes.Count > 0;
            classesTree.Nodes[(int) ImageIndex.Views].Checked = classesTree.Nodes[(int) ImageIndex.Views].Nodes.Count > 0;
            classesTree.Nodes[(int) ImageIndex.Tables].Expand();
            classesTree.Nodes[(int) ImageIndex.Views].Expand();

            foreach (var pair in mapped)
            {
                // Materialized because the columns are enumerated several times below.
                List<IDBSchemaColumn> columns = pair.Table.Columns.ToList();
                // Pairs each column with the member whose Source (or Name, when Source is null)
                // equals the column name. A column or member in no pair is new or gone.
                var washOutColumns = columns.SelectMany(column => pair.DataClass.MemberProperty, (column, member) => new { column, member })
                    .Where(a => IsSame(a.column, a.member))
                    .Select(a => new { a.column, a.member })
                    .ToList();
                TreeNode tableNode = new TreeNode()
                    {
                        Text = pair.Table.Name,
                        SelectedImageIndex = (int) ImageIndex.Table,
                        ImageIndex = (int) ImageIndex.Table,
                        Tag = pair
                    };
                if (!pair.Table.IsView)
                {
                    trvRefresh.Nodes[(int) ImageIndex.Tables].Nodes.Add(tableNode);
                }
                else
                {
                    trvRefresh.Nodes[(int) ImageIndex.Views].Nodes.Add(tableNode);
                }
                foreach (var washOutColumn in columns.Except(washOutColumns.Select(o => o.column)))
                {
                    TreeNode node = new TreeNode()
                        {
                            Text = washOutColumn.Name,
                            SelectedImageIndex = (int) ImageIndex.Column,
                            ImageIndex = (int) ImageIndex.Column,
                            Tag = washOutColumn
                        };
                    tableNode.Nodes.Add(node);
                    // NodeFont is set only after the Add, because node.TreeView is null until the
                    // node belongs to a tree. The bold style is also the marker btnOK_Click reads
                    // to pick the columns to add, so changing the style changes what gets added.
                    node.NodeFont = new Font(node.TreeView.Font, columnOnlyStyle);
                }
                foreach (var memberProperty in pair.DataClass.MemberProperty.Except(washOutColumns.Select(o => o.member)))
                {
                    TreeNode node = new TreeNode()
                        {
                            Text = memberProperty.Name,
                            SelectedImageIndex = (int) ImageIndex.Column,
                            ImageIndex = (int) ImageIndex.Column,
                            Tag = memberProperty
                        };
                    tableNode.Nodes.Add(node);
                    // Strikeout marks a member with no matching column, and btnOK_Click removes
                    // the members it finds with this style.
                    node.NodeFont = new Font(node.TreeView.Font, memberOnlyStyle);
                }
                foreach (var a in washOutColumns)
                {
                    // ToMemberPeroperty builds a member in the store, so it runs in a transaction
                    // that is always rolled back. It is used only for comparison and the model is
                    // left unchanged.
                    using (var trans = pair.DataClass.Store.TransactionManager.BeginTransaction())
                    {
                        MemberProperty newMemberProperty = dataContext.ModelBuilder.ToMemberPeroperty(pair.DataClass.Store,
                            a.column, pair.Table);
                        bool notsame = newMemberProperty.Autogenerated != a.member.Autogenerated ||
                                       newMemberProperty.Nullable != a.member.Nullable ||
                                       newMemberProperty.PrimaryKey != a.member.PrimaryKey ||
                                       newMemberProperty.ServerType != a.member.ServerType;
                        if (notsame)
                        {
                            TreeNode node = new TreeNode()
                                {
                                    Text = a.member.Name,
                                    SelectedImageIndex = (int) ImageIndex.Column,
                                    ImageIndex = (int) ImageIndex.Column,
                                    Tag = new MemberPropertyPair()
                                        {
                                            Old = a.member,
                                            New = newMemberProperty
                                        }
                                };
                            tableNode.Nodes.Add(node);
                            // Red ForeColor is the marker btnOK_Click uses to copy New's
                            // attributes onto Old. Only the four attributes compared above are
                            // covered.
                            node.ForeColor = Color.Red;
                        }
                        trans.Rollback();
                    }
                }
            }
            // A table node with no child nodes has no new, removed or changed columns.
            var washOutTableNodes =trvRefresh.Nodes[(int) ImageIndex.Tables].Nodes.Cast<TreeNode>().ToList().Where(o => o.Nodes.Count == 0);
            var washOutViewNodes =trvRefresh.Nodes[(int) ImageIndex.Views].Nodes.Cast<TreeNode>().ToList().Where(o => o.Nodes.Count == 0);
            foreach (TreeNode washOutNode in washOutTableNodes.Union(washOutViewNodes))
            {
                trvRefresh.Nodes.Remove(washOutNode);
            }
            
            trvRefresh.Nodes[(int) ImageIndex.Tables].Checked = trvRefresh.Nodes[(int) ImageIndex.Tables].Nodes.Count > 0;
            trvRefresh.Nodes[(int) ImageIndex.Views].Checked = trvRefresh.Nodes[(int) ImageIndex.Views].Nodes.Count > 0;
            trvRefresh.Nodes[(int) ImageIndex.Tables].Expand();
            trvRefresh.Nodes[(int) ImageIndex.Views].Expand();
        }

        /// <summary>
        /// Brings one class into line with its table without showing the dialog. In a single
        /// transaction it removes members with no column, adds missing columns and copies the four
        /// compared attributes. If no table matches, it returns without changing anything.
        /// SingleOrDefault throws if more than one table matches.
        /// </summary>
        public static void Update(ClassShape classShape)
        {
            var dataClass = DiagramUtils.GetDataClass(classShape);
            var diagram = DiagramUtils.GetDiagram(dataClass);
            DataContext dataContext = DiagramUtils.GetDataContext(diagram);
            string connectionString = dataContext.DesignConnection.DesigntimeConnectionString;
            string provider =
                dataContext.DesignConnection.Provider;
            var cntx = new ConfigurationContext(connectionString, provider, Services.ServiceProvider, false);
            cntx.EnsureConnectionOpen();
            IDBSchemaServer server = SchemaServerUtil.CreateMetadata(connectionString, provider);
            var table = server.Tables.Where(o => IsSame(dataClass, o)).SingleOrDefault();
            if (table == null)
                return;
            List<IDBSchemaColumn> columns = table.Columns.ToList();
            List<MemberProperty> memberProperties = dataClass.MemberProperty.ToList();
            var washOutColumns = columns.SelectMany(column => dataClass.MemberProperty, (column, member) => new { column, member })
                .Where(a => IsSame(a.column, a.member))
                .Select(a => new { a.column, a.member })
                .ToList();
            using (var trans = diagram.Store.TransactionManager.BeginTransaction())
            {
                // The list is materialized before the loop, because the loop removes from
                // dataClass.MemberProperty.
                var removedMemberPrototies = memberProperties.Except(washOutColumns.Select(o => o.member)).ToList();
                foreach (var item in removedMemberPrototies)
                {
                    dataClass.MemberProperty.Remove(item);
                }
                //Add table's Columns
                {
                    List<IDBSchemaColumn> addedColumns = columns.Except(washOutColumns.Select(o => o.column)).ToList();
                    dataContext.ModelBuilder.AddDataColumns(table, addedColumns, dataClass);
                }
                foreach (var a in washOutColumns)
                {
                    var newMemberProperty = dataContext.ModelBuilder.ToMemberPeroperty(dataClass.Store, a.column, table);
                    if (a.member.Autogenerated != newMemberProperty.Autogenerated)
                    {
                        a.member.Autogenerated = newMemberProperty.Autogenerated;
                    }
                    if (a.member.Nullable != newMemberProperty.Nullable)
                    {
                        a.member.Nullable = newMemberProperty.Nullable;
                    }
                    if (a.member.PrimaryKey != newMemberProperty.PrimaryKey)
                    {
                        a.member.PrimaryKey = newMemberProperty.PrimaryKey;
                    }
                    if (a.member.ServerType != newMemberProperty.ServerType)
                    {
                        a.member.ServerType = newMemberProperty.ServerType;
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// A non-null Source wins over Name, so an empty Source does not fall back to Name. The
        /// comparison is an ordinal, case-sensitive string match.
        /// </summary>
        private static bool IsSame(IDBSchemaColumn c, MemberProperty m)
        {
            string dataMemberName = m.Source ?? m.Name;
            return c.Name == dataMemberName;
        }
        private bool IsEqual(Document doc1, Document doc2)
        {
            if (doc1 == null && doc2 == null)
            {
                return true;
            }
            if (doc1 != null && doc2 != null && doc1.Summary == doc2.Summary
                 && doc1.LongDescription == doc2.LongDescription)  
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// A class matches a table when its Source equals either the table's Name or its
        /// QuotedShortName. The comparison is case-sensitive.
        /// </summary>
        private static bool IsSame(DataClass dataClass, IDBSchemaTable table)
        {
            if (table.Name == dataClass.Source)
            {
                return true;
            }
            if (table.QuotedShortName == dataClass.Source)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a class for each checked node under the Add tab's Tables root. It then applies
        /// the refresh markers set in the constructor: bold columns are added, red members get the
        /// new attributes, and struck-out members are removed.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (direction == Direction.ModelToDatabase)
            {
                var writer = new System.IO.StringWriter();
                try
                {
                    database.ExecuteCommand(GetScripts(), writer);
                }
                catch (Exception ex)
                {
                    // Nothing was changed (the scripts run in one transaction): the log and the
                    // error stay on the SQL tab.
                    txtSQL.Text = writer + Environment.NewLine + ex.Message;
                    tabControl.SelectedTab = tabSQL;
                    return;
                }
                DialogResult = DialogResult.OK;
                return;
            }
            var dataContext = DataContext;
            var dataClasses = new List<DataClass>();
            foreach (TreeNode node in trvAdd.Nodes[(int) ImageIndex.Tables].Nodes)
            {
                if (node.Checked)
                {
                    IDBSchemaTable table = (IDBSchemaTable) node.Tag;
                    var dataClass = dataContext.ModelBuilder.AddDataTable(table.Name, table.Columns, table, GetTableName(table));
                    dataClasses.Add(dataClass);
                    // Relations are built right after each class is created, so they can refer to
                    // classes added earlier in this loop.
                    dataContext.ModelBuilder.AddRelations(dataContext, dataClass);
                }
            }
            using (
                var trans = dataContext.Store.TransactionManager.BeginTransaction("UpdateModel"))
            {
                foreach (TreeNode tableNode in
                    trvRefresh.Nodes[(int) ImageIndex.Tables].Nodes.Cast<TreeNode>().Union(
                        trvRefresh.Nodes[(int) ImageIndex.Views].Nodes.Cast<TreeNode>()))
                {
                    var dataClass = ((TableDataClassPair) tableNode.Tag).DataClass;
                    var table = ((TableDataClassPair) tableNode.Tag).Table;
                    // NodeFont is null on nodes that were never marked, so it is tested before
                    // Bold. Red nodes keep a null font and are not picked up here.
                    var addedColumns = tableNode.Nodes.Cast<TreeNode>().Where(
                        o => o.NodeFont != null && o.NodeFont.Bold).Select(
                        o => o.Tag).Cast<IDBSchemaColumn>();
                    dataContext.ModelBuilder.AddDataColumns(table, addedColumns, dataClass);
                    var refreshedProperties = tableNode.Nodes.Cast<TreeNode>().Where(
                        o => o.ForeColor == Color.Red).Select(
                            o => (MemberPropertyPair) o.Tag);
                    foreach (var property in refreshedProperties)
                    {
                        property.Old.Autogenerated = property.New.Autogenerated;
                        property.Old.Nullable = property.New.Nullable;
                        property.Old.PrimaryKey = property.New.PrimaryKey;
                        property.Old.ServerType = property.New.ServerType;
                    }
                    var removedProperties = tableNode.Nodes.Cast<TreeNode>().Where(
                        o => o.NodeFont != null && o.NodeFont.Strikeout);
                    foreach (var property in removedProperties)
                    {
                        dataClass.MemberProperty.Remove((MemberProperty) property.Tag);
                    }
                }
                trans.Commit();
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The DDL that makes the database match the model: CREATE TABLE for each checked class
        /// with no table, DROP TABLE for each checked table with no class, and one ALTER TABLE
        /// per checked table for the bold (new), red (changed) and struck-out (dropped) columns.
        /// </summary>
        internal string[] GetScripts()
        {
            var scripts = new List<string>();
            foreach (TreeNode node in trvAdd.Nodes[(int) ImageIndex.Tables].Nodes)
            {
                if (node.Checked)
                    scripts.Add(database.GenerateCreateTableSQL((DataClass) node.Tag));
            }
            foreach (TreeNode node in trvRemove.Nodes[(int) ImageIndex.Tables].Nodes.Cast<TreeNode>().Union(
                trvRemove.Nodes[(int) ImageIndex.Views].Nodes.Cast<TreeNode>()))
            {
                if (node.Checked)
                    scripts.Add(database.GenerateDropTableSQL((IDBSchemaTable) node.Tag));
            }
            foreach (TreeNode tableNode in trvRefresh.Nodes[(int) ImageIndex.Tables].Nodes)
            {
                if (!tableNode.Checked)
                    continue;
                var nodes = tableNode.Nodes.Cast<TreeNode>().ToList();
                var addMembers = nodes.Where(o => o.NodeFont != null && o.NodeFont.Bold).Select(o => (MemberProperty) o.Tag).ToArray();
                var updateMembers = nodes.Where(o => o.ForeColor == Color.Red).Select(o => ((MemberPropertyPair) o.Tag).Old).ToArray();
                var dropColumns = nodes.Where(o => o.NodeFont != null && o.NodeFont.Strikeout).Select(o => (IDBSchemaColumn) o.Tag).ToArray();
                if (addMembers.Length + updateMembers.Length + dropColumns.Length > 0)
                    scripts.Add(database.GenerateUpdateTableSQL(((TableDataClassPair) tableNode.Tag).Table, addMembers, updateMembers, dropColumns));
            }
            return scripts.ToArray();
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl.SelectedTab == tabSQL && direction == Direction.ModelToDatabase)
                txtSQL.Text = string.Join(Environment.NewLine, GetScripts());
        }

        /// <summary>
        /// UseShortTableName selects Name; otherwise QuotedShortName is used. This is the name
        /// passed to AddDataTable.
        /// </summary>
        private string GetTableName(IDBSchemaTable item)
        {
            if (DesignerOptions.UseShortTableName)
            {
                return item.Name;
            }
            else
            {
                return item.QuotedShortName;
            }
        }


        private void UpdateModelForm_Load(object sender, EventArgs e)
        {

        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
