// Stand-in for the data designer's view of Server Explorer (Microsoft.VSDesigner.Data.VS): its connections by
// index over the DDEX Server Explorer connection manager, and the kind of object a DSRef node stands for.
using System;
using System.Linq;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Microsoft.VSDesigner.Data.VS
{
    public class VsConnectionManager
    {
        private readonly IVsDataExplorerConnectionManager explorer;
        private readonly IVsDataProviderManager providers;

        public VsConnectionManager(IServiceProvider serviceProvider)
        {
            explorer = (IVsDataExplorerConnectionManager)serviceProvider.GetService(typeof(IVsDataExplorerConnectionManager));
            providers = (IVsDataProviderManager)serviceProvider.GetService(typeof(IVsDataProviderManager));
        }

        public int GetConnectionCount()
        {
            return explorer.Connections.Count;
        }

        /// <summary>The index of the Server Explorer connection of this provider with an equivalent connection string, or -1.</summary>
        public int FindConnection(string connectString, string provider)
        {
            for (int index = 0; index < GetConnectionCount(); index++)
            {
                IVsDataProvider vsProvider = providers.Providers[Connection(index).Provider];
                if (string.Equals(GetProvider(index), provider, StringComparison.OrdinalIgnoreCase)
                    && vsProvider.TryCreateObject<IVsDataConnectionEquivalencyComparer>(Guid.Empty).AreEquivalent(GetConnectionString(index), connectString))
                    return index;
            }
            return -1;
        }

        public string GetConnectionString(int index)
        {
            return DataProtection.DecryptString(Connection(index).EncryptedConnectionString);
        }

        public string GetProvider(int index)
        {
            return (string)providers.Providers[Connection(index).Provider].GetProperty("InvariantName");
        }

        /// <summary>The project that owns a connection to a local data file; Server Explorer's connections here belong to none.</summary>
        public object GetConnectionHierarchy(int connectionIndex)
        {
            return null;
        }

        internal int AddConnection(string connectionName, string connectionString, string providerName, bool isIDEManaged)
        {
            IVsDataProvider provider = providers.Providers.Values.First(p => string.Equals((string)p.GetProperty("InvariantName"), providerName, StringComparison.OrdinalIgnoreCase));
            explorer.AddConnection(connectionName, provider.Guid, connectionString, false);
            return explorer.Connections.Keys.ToList().IndexOf(connectionName);
        }

        private IVsDataConnection Connection(int index)
        {
            return explorer.Connections.Values.ElementAt(index).Connection;
        }
    }

    internal static class DSRefUtil
    {
        private static readonly int[] Kinds =
        {
            0x0200, 0x100000, 0x2000, 0x1000000, 0x800000, 0x1000, 0x0400, 0x0100, 0x8000, 0x8000000, 0x2000000, 0x4000000, 2048
        };

        /// <summary>The one object kind (table, view, procedure, function, ...) among a DSRef node's type flags, or 0.</summary>
        internal static int GetSimpleDSRefType(int nodeType)
        {
            return Kinds.FirstOrDefault(kind => (nodeType & kind) != 0);
        }
    }
}
