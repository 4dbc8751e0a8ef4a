// Stand-in for Visual Studio's Server Explorer tool window: the data connections of the data framework
// (IVsDataExplorerConnectionManager) with their tables, views and stored procedures. Dragging an object or
// copying it gives the "CF_DSREF" data Visual Studio's Server Explorer gives (root, database node named by the
// connection string, the object). At start it holds the SQL Server connection that VSDATA_SQLCLIENT_CONNECTION
// names, in SQL Server's connection string keys.
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VSDesigner.Data.VS;
using Microsoft.VSDesigner.VSDesignerPackage;

namespace VsHost
{
    public class ServerExplorer : TreeView
    {
        private const int RootCollection = 0x0001, DataSourceRoot = 0x0010, Database = 2048;
        private const int Table = 0x0200, View = 0x100000, StoredProcedure = 0x2000;
        private readonly IVsDataExplorerConnectionManager explorer;
        private readonly IVsDataProviderManager providers;
        private readonly TreeNode root = new TreeNode("Data Connections");

        public ServerExplorer(VsShell shell)
        {
            explorer = (IVsDataExplorerConnectionManager)shell.GetService(typeof(IVsDataExplorerConnectionManager).GUID);
            providers = (IVsDataProviderManager)shell.GetService(typeof(IVsDataProviderManager).GUID);
            AddConfiguredConnection((IGlobalConnectionService)shell.GetService(typeof(IGlobalConnectionService).GUID));
            Nodes.Add(root);
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("&Copy", null, (s, e) => Copy());
            ContextMenuStrip.Items.Add("&Refresh", null, (s, e) => RefreshConnections());
            NodeMouseClick += (s, e) => SelectedNode = e.Node;
            KeyDown += (s, e) =>
            {
                if (e.Control && e.KeyCode == Keys.C)
                {
                    Copy();
                }
            };
            ItemDrag += (s, e) =>
            {
                DataObject data = Payload((TreeNode)e.Item);
                if (data != null)
                {
                    DoDragDrop(data, DragDropEffects.Copy);
                }
            };
            BeforeExpand += (s, e) => Fill(e.Node);
            RefreshConnections();
        }

        /// <summary>Adds the connection the SQL Server stand-in serves, as a user adds it in Server Explorer.</summary>
        private void AddConfiguredConnection(IGlobalConnectionService globalConnections)
        {
            string given = Environment.GetEnvironmentVariable("VSDATA_SQLCLIENT_CONNECTION");
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VSDATA_SQLCLIENT_FACTORY")) || string.IsNullOrEmpty(given))
            {
                return;
            }
            DbConnectionStringBuilder source = new DbConnectionStringBuilder { ConnectionString = given };
            SqlConnectionStringBuilder sql = new SqlConnectionStringBuilder();
            foreach (string key in source.Keys.Cast<string>().Where(sql.ContainsKey))
            {
                sql[key] = source[key];
            }
            string name = sql.DataSource + "." + sql.InitialCatalog;
            IVsDataProvider provider = providers.Providers.Values.First(p => (string)p.GetProperty("InvariantName") == "System.Data.SqlClient");
            explorer.AddConnection(name, provider.Guid, sql.ConnectionString, false);
            globalConnections.AddConnectionToServerExplorer(null, new DataConnection(name, "System.Data.SqlClient", sql.ConnectionString, sql.ConnectionString));
        }

        public void RefreshConnections()
        {
            root.Nodes.Clear();
            foreach (var connection in explorer.Connections)
            {
                TreeNode node = root.Nodes.Add(connection.Key);
                node.Tag = connection.Value.Connection;
                // Each connection gets only these three folders, whereas Visual Studio's Server
                // Explorer also lists functions, synonyms and types for a SQL Server connection.
                foreach (string folder in new[] { "Tables", "Views", "Stored Procedures" })
                {
                    node.Nodes.Add(folder).Nodes.Add("...");
                }
            }
            root.Expand();
        }

        /// <summary>Reads a folder's objects from the connection when it is first opened.</summary>
        private void Fill(TreeNode folder)
        {
            IVsDataConnection connection = folder.Parent == null ? null : folder.Parent.Tag as IVsDataConnection;
            if (connection == null || folder.Nodes.Count != 1 || folder.Nodes[0].Text != "...")
            {
                return;
            }
            folder.Nodes.Clear();
            try
            {
                connection.EnsureConnected();
                IVsDataMappedObjectSelector selector = (IVsDataMappedObjectSelector)connection.GetService(typeof(IVsDataMappedObjectSelector));
                object[] restrictions = { ((IVsDataSourceInformation)connection.GetService(typeof(IVsDataSourceInformation)))["DefaultCatalog"] };
                var objects = folder.Index == 0 ? selector.SelectMappedObjects<IVsDataTable>(restrictions, true).Where(t => !t.IsSystemObject).Cast<IVsDataTabularObject>().Select(o => Tuple.Create(Table, o.Schema, o.Name))
                    : folder.Index == 1 ? selector.SelectMappedObjects<IVsDataView>(restrictions, true).Select(o => Tuple.Create(View, o.Schema, o.Name))
                    : selector.SelectMappedObjects<IVsDataStoredProcedure>(restrictions, true).Select(o => Tuple.Create(StoredProcedure, o.Schema, o.Name));
                foreach (var item in objects.OrderBy(o => o.Item3))
                {
                    folder.Nodes.Add(new TreeNode(item.Item3) { Tag = item });
                }
            }
            catch (Exception e)
            {
                folder.Nodes.Add(e.Message);
            }
        }

        /// <summary>The CF_DSREF data of an object node: root, the database of its connection, the object.</summary>
        private DataObject Payload(TreeNode node)
        {
            Tuple<int, string, string> item = node == null ? null : node.Tag as Tuple<int, string, string>;
            if (item == null)
            {
                return null;
            }
            IVsDataConnection connection = (IVsDataConnection)node.Parent.Parent.Tag;
            DSRefNode payload = new DSRefNode(RootCollection, null);
            DSRefNode database = payload.AppendChild(new DSRefNode(DataSourceRoot | Database, DataProtection.DecryptString(connection.EncryptedConnectionString))
            {
                AdoNetProviderName = (string)providers.Providers[connection.Provider].GetProperty("InvariantName")
            });
            database.AppendChild(new DSRefNode(item.Item1, item.Item3) { Owner = item.Item2 });
            return new DataObject("CF_DSREF", payload);
        }

        private void Copy()
        {
            DataObject data = Payload(SelectedNode);
            if (data != null)
            {
                Clipboard.SetDataObject(data);
            }
        }
    }
}
