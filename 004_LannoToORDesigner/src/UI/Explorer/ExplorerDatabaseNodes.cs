/*
 * Builds the explorer's database tree: a connection node for the model's design connection, with
 * table nodes and, under them, column nodes read from the data source's schema. Each node holds a
 * small element object that carries the values shown for it, and the table and column nodes take
 * their text from that element. The connection node keeps the explorer's Connected flag in step:
 * Connect sets it after filling the tree, Close clears it, and IsConnected reads it back.
 */
using System.Linq;
using LannoTo.ORDesigner.Modeling.Shell;
using LannoTo.VSDesigner.Data.Schema;

namespace LannoTo.ORDesigner.UI.Explorer
{
    /// <summary>
    /// The explorer's node for the model's design connection. Connecting reads the schema and
    /// lists its tables and columns below it; closing empties it again.
    /// </summary>
    internal class ExplorerDatabaseNode : ExplorerTreeNode
    {
        private readonly ORDesignerExplorer explorer;
        private readonly DataContext dataContext;

        public ExplorerDatabaseNode(ORDesignerExplorer explorer, ORDesignerDiagram diagram)
        {
            this.explorer = explorer;
            dataContext = diagram.ModelElement;
            // The element must exist before UpdateModelElement, which writes the connection string
            // and provider into it.
            ModelElement = new DatabaseModelElement();
            UpdateModelElement();
            ImageKey = SelectedImageKey = "DatabaseDisconnected";
        }

        public DatabaseModelElement ModelElement { get; private set; }

        public bool IsConnected
        {
            get { return explorer.Connected; }
        }

        /// <summary>
        /// Returns false when the connection or the schema read fails (the error has been shown).
        /// </summary>
        public bool Connect()
        {
            // On failure the method returns before any change, so the old child nodes, icon and
            // Connected flag stay as they were.
            if (!dataContext.MyDataSource.ConnectAndRefreshDatabase())
                return false;
            // Clearing first keeps a repeated connect from listing each table twice.
            Nodes.Clear();
            foreach (IDBSchemaTable table in dataContext.MyDataSource.SchemaServer.Tables.OrderBy(o => o.Name))
                Nodes.Add(new ExplorerTableNode(table));
            UpdateModelElement();
            ImageKey = SelectedImageKey = "DatabaseConnected";
            explorer.Connected = true;
            return true;
        }

        public void Close()
        {
            Nodes.Clear();
            // The schema server's connection is closed only when both the server and its
            // connection exist; the tree and the flag are reset either way.
            IDBSchemaServer server = dataContext.MyDataSource.SchemaServer;
            if (server != null && server.Connection != null)
                server.Connection.Close();
            ImageKey = SelectedImageKey = "DatabaseDisconnected";
            explorer.Connected = false;
        }

        /// <summary>
        /// A model without a design connection shows an empty connection.
        /// </summary>
        private void UpdateModelElement()
        {
            DesignConnection connection = dataContext.DesignConnection;
            ModelElement.ConnectionString = connection == null ? null : connection.DesigntimeConnectionString;
            ModelElement.Provider = connection == null ? null : connection.Provider;
        }

        protected override string ProvideNodeText()
        {
            DesignConnection connection = dataContext.DesignConnection;
            // With no design connection, or one whose name is null or empty, the node reads
            // "Database".
            return connection == null || string.IsNullOrEmpty(connection.Name) ? "Database" : connection.Name;
        }
    }

    internal class ExplorerTableNode : ExplorerTreeNode
    {
        public ExplorerTableNode(IDBSchemaTable table)
        {
            ModelElement = new TableModelElement(table);
            ImageKey = SelectedImageKey = "Table";
            IDBSchemaPrimaryKeyConstraint primaryKey = ModelBuilder.GetPrimaryConstraint(table);
            foreach (IDBSchemaColumn column in table.Columns)
            {
                // A column is a key when the table's primary key constraint has a column of the
                // same name. A table without one shows every column as a plain column.
                bool isKey = primaryKey != null && primaryKey.Columns.Cast<IDBSchemaColumn>().Any(o => o.Name == column.Name);
                Nodes.Add(new ExplorerColumnNode(column, isKey));
            }
            // This runs after ModelElement is set, because ProvideNodeText reads its name.
            UpdateNodeText();
        }

        public TableModelElement ModelElement { get; private set; }

        protected override string ProvideNodeText()
        {
            return ModelElement.Name;
        }
    }

    internal class ExplorerColumnNode : ExplorerTreeNode
    {
        public ExplorerColumnNode(IDBSchemaColumn column, bool isKey)
        {
            ModelElement = new ColumnModelElement(column, isKey);
            ImageKey = SelectedImageKey = isKey ? "KeyColumn" : "Column";
            UpdateNodeText();
        }

        public ColumnModelElement ModelElement { get; private set; }

        protected override string ProvideNodeText()
        {
            return ModelElement.Name;
        }
    }
}
