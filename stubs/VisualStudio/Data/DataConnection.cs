// Stand-in for DDEX's providers and data connections (Microsoft.VisualStudio.Data.Core / .Data.Services):
// a data connection opens an ADO.NET DbConnection for its provider and serves the connection's support
// entities (selector, source information, identifier converter, member comparer, object store).
// As SQL Server's provider does, a name part is quoted only where it is not a regular identifier.
// The environment variables VSDATA_SQLCLIENT_FACTORY (assembly-qualified DbProviderFactory type) and
// VSDATA_SQLCLIENT_CONNECTION (its connection string) name the server that answers for SQL Server
// connections on machines without SQL Server.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Microsoft.VisualStudio.Data.Services
{
    /// <summary>The ADO.NET providers registered on the machine, as DDEX providers.</summary>
    public class DataProviderManager : IVsDataProviderManager
    {
        private Dictionary<Guid, IVsDataProvider> providers;

        public IDictionary<Guid, IVsDataProvider> Providers
        {
            get
            {
                if (providers == null)
                {
                    providers = new Dictionary<Guid, IVsDataProvider>();
                    foreach (DataRow row in DbProviderFactories.GetFactoryClasses().Rows)
                    {
                        var provider = new DataProvider((string)row["InvariantName"], row["Name"] as string);
                        providers[provider.Guid] = provider;
                    }
                }
                return providers;
            }
        }

        internal static DataProvider Find(Guid guid)
        {
            IVsDataProvider provider;
            if (!new DataProviderManager().Providers.TryGetValue(guid, out provider))
                throw new ArgumentException("No data provider " + guid.ToString("B"), "guid");
            return (DataProvider)provider;
        }
    }

    internal class DataProvider : IVsDataProvider
    {
        internal const string SqlClient = "System.Data.SqlClient";

        public DataProvider(string invariantName, string name)
        {
            InvariantName = invariantName;
            Name = name ?? invariantName;
            // The guid is an MD5 hash of the invariant name, so it is stable from run to run;
            // registered DDEX providers carry the fixed guid they were registered with.
            using (var md5 = MD5.Create())
                Guid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(invariantName)));
        }

        public Guid Guid { get; private set; }
        public string Name { get; private set; }
        public string InvariantName { get; private set; }

        public object GetProperty(string name)
        {
            // Only InvariantName is answered and any other property gives null here, while a
            // registered DDEX provider reports each of its registered properties.
            return name == "InvariantName" ? InvariantName : null;
        }

        public T TryCreateObject<T>(Guid source)
        {
            // Only the connection properties and equivalency comparer support entities are made;
            // any other type gives default (null) here, even where a real provider would supply
            // one.
            if (typeof(T) == typeof(IVsDataConnectionProperties) || typeof(T) == typeof(IVsDataConnectionEquivalencyComparer))
                return (T)(object)new DataConnectionProperties(CreateConnectionStringBuilder());
            return default(T);
        }

        /// <summary>The provider's own connection string builder, or a plain one when the provider has none here.</summary>
        private DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            try
            {
                return DbProviderFactories.GetFactory(InvariantName).CreateConnectionStringBuilder() ?? new DbConnectionStringBuilder();
            }
            catch (Exception)
            {
                return new DbConnectionStringBuilder();
            }
        }

        /// <summary>The factory and connection string that serve a connection of this provider.</summary>
        internal DbConnection CreateConnection(string connectionString)
        {
            DbProviderFactory factory;
            string factoryName = InvariantName == SqlClient ? Environment.GetEnvironmentVariable("VSDATA_SQLCLIENT_FACTORY") : null;
            if (!string.IsNullOrEmpty(factoryName))
            {
                Type type = Type.GetType(factoryName, true);
                factory = (DbProviderFactory)type.GetField("Instance").GetValue(null);
                connectionString = Environment.GetEnvironmentVariable("VSDATA_SQLCLIENT_CONNECTION");
            }
            else
            {
                factory = DbProviderFactories.GetFactory(InvariantName);
            }
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = connectionString;
            return connection;
        }
    }

    /// <summary>Connection string keys and values; the safe form leaves out the password.</summary>
    internal class DataConnectionProperties : IVsDataConnectionProperties, IVsDataConnectionEquivalencyComparer
    {
        private static readonly string[] SensitiveKeys = { "Password", "Pwd" };
        private readonly DbConnectionStringBuilder builder;

        public DataConnectionProperties(DbConnectionStringBuilder builder)
        {
            this.builder = builder;
        }

        public object this[string key]
        {
            get { return builder.ContainsKey(key) ? builder[key] : null; }
            set { builder[key] = value; }
        }

        public bool ContainsKey(string key)
        {
            return builder.ContainsKey(key);
        }

        public void Parse(string connectionString)
        {
            builder.ConnectionString = connectionString;
        }

        public override string ToString()
        {
            return builder.ConnectionString;
        }

        public string ToSafeString()
        {
            var safe = (DbConnectionStringBuilder)Activator.CreateInstance(builder.GetType());
            safe.ConnectionString = builder.ConnectionString;
            foreach (string key in SensitiveKeys)
                safe.Remove(key);
            return safe.ConnectionString;
        }

        public bool AreEquivalent(string connectionString1, string connectionString2)
        {
            var other = (DbConnectionStringBuilder)Activator.CreateInstance(builder.GetType());
            other.ConnectionString = connectionString2;
            var first = (DbConnectionStringBuilder)Activator.CreateInstance(builder.GetType());
            first.ConnectionString = connectionString1;
            return first.EquivalentTo(other);
        }
    }

    /// <summary>Hands out one data connection per provider and connection string.</summary>
    public class DataConnectionManager : IVsDataConnectionManager
    {
        private readonly Dictionary<string, IVsDataConnection> connections = new Dictionary<string, IVsDataConnection>();

        public IVsDataConnection GetConnection(Guid provider, string connectionString, bool encrypted)
        {
            if (encrypted)
                connectionString = DataProtection.DecryptString(connectionString);
            string key = provider.ToString("N") + connectionString;
            IVsDataConnection connection;
            if (!connections.TryGetValue(key, out connection))
                connections[key] = connection = new VsDataConnection(DataProviderManager.Find(provider), connectionString);
            return connection;
        }
    }

    /// <summary>A data connection over an ADO.NET connection, and the services it offers.</summary>
    internal partial class VsDataConnection : IVsDataConnection, IVsDataSourceInformation,
        IVsDataObjectIdentifierConverter, IVsDataObjectMemberComparer, IVsDataObjectStore, IVsDataObjectChangeEvents
    {
        private readonly DataProvider provider;
        private readonly string connectionString;
        private readonly DbConnection connection;
        private readonly DbCommandBuilder commandBuilder;
        private readonly SemaphoreSlim providerLock = new SemaphoreSlim(1);
        /// <summary>A name part that SQL Server takes without quotes (its regular identifiers).</summary>
        private static readonly Regex RegularIdentifier = new Regex(@"^[\p{Lo}\p{Lu}\p{Ll}_@#][\p{Lo}\p{Lu}\p{Ll}\p{Nd}@$#_]*$");

        public VsDataConnection(DataProvider provider, string connectionString)
        {
            this.provider = provider;
            this.connectionString = connectionString;
            connection = provider.CreateConnection(connectionString);
            commandBuilder = DbProviderFactories.GetFactory(connection).CreateCommandBuilder();
        }

        /// <summary>
        /// None of these events is raised anywhere in this stub, unlike Visual Studio, which
        /// reports added, changed and deleted objects through them.
        /// </summary>
        public event EventHandler<DataObjectAddedEventArgs> ObjectAdded;
        public event EventHandler<DataObjectChangedEventArgs> ObjectChanged;
        public event EventHandler<DataObjectDeletedEventArgs> ObjectDeleted;

        public Guid Provider
        {
            get { return provider.Guid; }
        }

        public DataConnectionState State
        {
            get
            {
                switch (connection.State)
                {
                    case ConnectionState.Closed:
                        return DataConnectionState.Closed;
                    case ConnectionState.Broken:
                        return DataConnectionState.Broken;
                    default:
                        return DataConnectionState.Open;
                }
            }
        }

        public string EncryptedConnectionString
        {
            get { return DataProtection.EncryptString(connectionString); }
        }

        public bool IsLocked
        {
            get { return providerLock.CurrentCount == 0; }
        }

        public void Open()
        {
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }

        public bool EnsureConnected()
        {
            if (connection.State != ConnectionState.Open)
            {
                if (connection.State != ConnectionState.Closed)
                    connection.Close();
                connection.Open();
            }
            return true;
        }

        public object GetLockedProviderObject(int timeout)
        {
            return providerLock.Wait(timeout) ? connection : null;
        }

        public void UnlockProviderObject()
        {
            providerLock.Release();
        }

        public object GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        public void Dispose()
        {
            connection.Dispose();
        }

        object IVsDataSourceInformation.this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    // These values are fixed, in SQL Server's style, for every provider here; only
                    // the quote characters come from the provider's command builder, while a real
                    // provider's source information reports its own values.
                    case "DefaultCatalog":
                        EnsureConnected();
                        return connection.Database;
                    case "ParameterPrefix":
                        return "@";
                    case "ParameterMarkerFormat":
                        return "@{0}";
                    case "StatementSeparatorPattern":
                        return ";";
                    case "IdentifierOpenQuote":
                        return commandBuilder.QuotePrefix;
                    case "IdentifierCloseQuote":
                        return commandBuilder.QuoteSuffix;
                    default:
                        return null;
                }
            }
        }

        bool IVsDataSourceInformation.Contains(string propertyName)
        {
            return ((IVsDataSourceInformation)this)[propertyName] != null;
        }

        /// <summary>
        /// typeName is ignored and null parts are dropped, so the parts present are joined with
        /// dots whatever the object type.
        /// </summary>
        public string ConvertToString(string typeName, object[] identifier, DataObjectIdentifierFormat format)
        {
            var parts = identifier.Where(o => o != null).Select(o => o.ToString());
            if ((format & DataObjectIdentifierFormat.WithQuotes) != 0)
                parts = parts.Select(p => RegularIdentifier.IsMatch(p) ? p : commandBuilder.QuoteIdentifier(p));
            return string.Join(".", parts);
        }

        public object[] ConvertToArray(string typeName, string identifier)
        {
            var parts = new List<object>();
            var part = new StringBuilder();
            string open = commandBuilder.QuotePrefix, close = commandBuilder.QuoteSuffix;
            bool quoted = false;
            for (int i = 0; i < identifier.Length; i++)
            {
                char c = identifier[i];
                if (!quoted && part.Length == 0 && identifier.Substring(i).StartsWith(open))
                {
                    quoted = true;
                    i += open.Length - 1;
                }
                else if (quoted && identifier.Substring(i).StartsWith(close))
                {
                    if (identifier.Substring(i + close.Length).StartsWith(close))
                    {
                        part.Append(close);
                        i += 2 * close.Length - 1;
                    }
                    else
                    {
                        quoted = false;
                        i += close.Length - 1;
                    }
                }
                else if (!quoted && c == '.')
                {
                    parts.Add(part.ToString());
                    part.Clear();
                }
                else
                {
                    part.Append(c);
                }
            }
            parts.Add(part.ToString());
            return parts.ToArray();
        }

        public int Compare(string typeName, object[] identifier, int identifierPart, object value)
        {
            return string.Compare(Convert.ToString(identifier[identifierPart]), Convert.ToString(value), StringComparison.OrdinalIgnoreCase);
        }

        public void InvalidateObjects(string typeName)
        {
            // Objects are read from the server on every selection, so nothing is kept to drop.
        }
    }
}
