// Stand-in for DDEX's Server Explorer connections (Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnectionManager):
// the connections added to Server Explorer, found by provider and connection string; nodes have no tree to refresh here.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Microsoft.VisualStudio.Data.Services
{
    public class DataExplorerConnectionManager : IVsDataExplorerConnectionManager
    {
        private readonly Dictionary<string, IVsDataExplorerConnection> connections = new Dictionary<string, IVsDataExplorerConnection>();
        private readonly DataConnectionManager connectionManager = new DataConnectionManager();

        public IDictionary<string, IVsDataExplorerConnection> Connections
        {
            get { return connections; }
        }

        public IVsDataExplorerConnection AddConnection(string connectionName, Guid provider, string connectionString, bool encrypted)
        {
            var connection = new ExplorerConnection(connectionManager.GetConnection(provider, connectionString, encrypted));
            // Only recorded under its name, so a second connection with the same name replaces the
            // first; nothing is shown or saved, while Visual Studio's manager adds a Server
            // Explorer node.
            connections[connectionName] = connection;
            return connection;
        }

        public IVsDataExplorerConnection FindConnection(Guid provider, string connectionString, bool encrypted)
        {
            if (encrypted)
                connectionString = DataProtection.DecryptString(connectionString);
            var comparer = DataProviderManager.Find(provider).TryCreateObject<IVsDataConnectionEquivalencyComparer>(Guid.Empty);
            return connections.Values.FirstOrDefault(c => c.Connection.Provider == provider
                && comparer.AreEquivalent(DataProtection.DecryptString(c.Connection.EncryptedConnectionString), connectionString));
        }

        private sealed class ExplorerConnection : IVsDataExplorerConnection, IVsDataExplorerNode
        {
            public ExplorerConnection(IVsDataConnection connection)
            {
                Connection = connection;
            }

            public IVsDataConnection Connection { get; private set; }

            public IVsDataExplorerNode ConnectionNode
            {
                get { return this; }
            }

            public void Refresh()
            {
                // Server Explorer's tree is not shown here, so a node has nothing to redraw.
            }
        }
    }
}
