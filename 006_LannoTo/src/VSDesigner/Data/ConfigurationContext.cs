using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.Common;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.OLE.Interop;

using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.Data.Schema;

using LannoTo.VSDesigner.Data.Local;
using LannoTo.VSDesigner.VSDesignerPackage;
using EnvDTE;
using Microsoft.VisualStudio.Data.Core;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Data {
    /// <summary>
    /// A "configuration context" corresponds to SqlConnection instance and its derivatives.  In more detail, it
    /// represents a connection "handle" to a data source through a specific provider.  For now it simply models
    /// the ADO.NET APIs / Dev10 MDC/VDT APIs view of the world.  It is not 1-1 as it does not reflect physical connection. 
    /// </summary>
    internal class ConfigurationContext {

        /// <summary>
        /// Milliseconds passed to GetLockedProviderObject; a busy connection past this time yields
        /// no object.
        /// </summary>
        private const int CONNECTION_LOCK_TIMEOUT = 1000; // we wait for 1 second before timing out

        /// <summary>
        /// The initial connection string that is used as seed to initialize this object.
        /// </summary>
        private readonly ConnectionString initialConnectionString;

        /// <summary>
        /// Thhe IDBSchemaServer object represents a Dev10 MDC/VDT enabled schema server. It is instantiated on demand.
        /// </summary>
        private IDBSchemaServer schemaServer;

        /// <summary>
        /// This field stores a useable provider-specific connection object like SqlConnection, OleDbConnection, which
        /// we can use to bridge the VDT world and the ADO.NET world.  This object lives on the owner thread but is lent to 
        /// other threads in turns.
        /// </summary>
        private IDbConnection useableConnection;

        /// <summary>
        /// This object represents a handle to an IVsDataConnection instance - often abbreviated as "vsConnection" - which
        /// along with Dev10 MDC/VDT supports pools connection objects very similar to what ADO.NET does on its own.  Thus,
        /// calling its heavy methods (GetLockedProviderObject/OpenConnection/Seed()) is comparable to ADO.NET methods (Connection.Open())
        /// that require obtainning at least one physical connection from the pool.
        /// </summary>
        private readonly IVsDataConnection vsConnection;

        /// <summary>
        /// The Guid associated with the type of this provider object.
        /// </summary>
        private readonly Guid vsProviderGuid;

        /// <summary>
        /// Public constructor.
        /// <param name="dbConnection">An ADO.NET connection object that is used to
        /// feed initial data into this object.</param>
        /// <param name="serviceProvider">A System.IServiceProvider instance that provides access to services
        /// Unlike Dev10 MDC/VDT connectivity scenarios, the object underneath the Connection instance 
        /// and the Connection instance both live on the UI thread.</param>
        /// </summary>
        /// <remarks>This constructor can throw an exception if the connection's provider name is not 
        /// registered with Dev10 MDC/VDT.</remarks>
        public ConfigurationContext(IDbConnection dbConnection, System.IServiceProvider serviceProvider) {
            // validate parameters, fail fast
            if (dbConnection == null)
                throw new ArgumentNullException("dbConnection");
            // Null checks run before any provider lookup so bad arguments fail before IDE services
            // are touched.
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");

            // ADO.NET provider factory
            DbProviderFactory factory = ProviderManager.GetFactoryFromType(dbConnection.GetType(), ProviderManager.ProviderSupportedClasses.DbConnection);
            // Throws if the provider is not registered, before any IDE service is queried.
            this.vsProviderGuid = ProviderManager.GetVsProvider(ProviderManager.GetInvariantProviderName(factory), dbConnection.ConnectionString, false).Guid;

            IVsDataConnectionManager connectionManagerService = serviceProvider.GetService(typeof(IVsDataConnectionManager)) as IVsDataConnectionManager;
            if (connectionManagerService == null)
                throw new InternalException("Cannot get IVsDataConnectionManager service");

            ConnectionString ccs = new ConnectionString(ProviderManager.GetInvariantProviderName(factory), dbConnection.ConnectionString);
            // The stored initial string is the design-time form, not the caller's raw string.
            this.initialConnectionString = ConnectionStringConverter.ToDesignTime(VSDesignerPackage.VSDesignerPackage.ServiceProvider, ccs);
            // Uses the converted string, so the pooled VS connection is keyed on the design-time
            // form.
            this.vsConnection = connectionManagerService.GetConnection(vsProviderGuid, this.initialConnectionString.ToFullString(), false);

            this.ServiceProvider = serviceProvider;
            // Must follow the field assignments, since ManagedProvider receives this partly built
            // context.
            this.ProviderInfo = new ManagedProvider(this);
        }

        /// <summary>
        /// The public constructor that takes the raw connection string and the raw provider name and a specific
        /// System.IServiceProvider instance.
        /// </summary>
        /// <remarks>This constructor can throw an exception if the connection's provider name is not 
        /// registered with Dev10 MDC/VDT.</remarks>
        public ConfigurationContext(string connectionString, string provider, System.IServiceProvider serviceProvider, bool fEncryptedString) {
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");
            if (StringUtil.EmptyOrSpace(connectionString))
                throw new ArgumentException("Connection string cannot be empty", "connectionString");
            if (StringUtil.EmptyOrSpace(provider))
                throw new ArgumentException("Provider name cannot be empty", "provider");

            IVsDataConnectionManager connectionManagerService = serviceProvider.GetService(typeof(IVsDataConnectionManager)) as IVsDataConnectionManager;
            if (connectionManagerService == null)
                throw new InternalException("Cannot get IVsDataConnectionManager service");

            // The encryption flag is passed through so an encrypted string is interpreted the same
            // way here and below.
            this.vsProviderGuid = ProviderManager.GetVsProvider(provider, connectionString, fEncryptedString).Guid;

            ConnectionString ccs = new ConnectionString(provider, connectionString);
            this.initialConnectionString = ConnectionStringConverter.ToDesignTime(VSDesignerPackage.VSDesignerPackage.ServiceProvider, ccs);
            this.vsConnection = connectionManagerService.GetConnection(vsProviderGuid, this.initialConnectionString.ToFullString(), fEncryptedString);

            this.ServiceProvider = serviceProvider;
            this.ProviderInfo = new ManagedProvider(this);
        }

        public void AssertConnectionOpen() {
            if (Connection.State != DataConnectionState.Open) {
                // Checks state only and never opens; EnsureConnectionOpen is the opening variant.
                throw new Exception(SR.GetString(SR.DD_E_DatabaseConnectionFailed));
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public void EnsureConnectionOpen() {
            // The result is ignored; a failure surfaces only as an exception.
            this.Connection.EnsureConnected();
        }

        /// <summary>
        /// Obtains the underlying provider-specific connection object, like a SqlConnection object.
        /// </summary>
        /// <returns>A IDbConnection representing the underlying provider-specific connection object.</returns>
        public IDbConnection GetUseableConnection() {

            // Only one loan at a time per context; a second call before ReleaseConnection throws.
            if (this.useableConnection != null) {
                throw new InvalidOperationException("You have a usable connection already");
            }

            // this get called on the schema server thread only, but the call will prevent ambient arbitration even if all
            // the other calls won't
            this.useableConnection = this.vsConnection.GetLockedProviderObject(CONNECTION_LOCK_TIMEOUT) as IDbConnection;
            // Null means the lock was not obtained within the timeout or the object is not an
            // IDbConnection.
            if (this.useableConnection == null) {
                throw new InternalException("Could not obtain provider-specific connection object for exclusive use", 60005);
            }

            // Opened only after locking, so the caller receives an open, exclusively held
            // connection.
            if (this.vsConnection.State != DataConnectionState.Open) {
                try {
                    this.vsConnection.Open();
                }
                catch {
                    // On open failure the loan and the lock are both undone before rethrowing, so
                    // the context stays reusable.
                    this.useableConnection = null;
                    this.vsConnection.UnlockProviderObject();
                    throw;
                }
            }

            return this.useableConnection;
        }

        /// <summary>
        /// Releases the an exclusive lock established on a provider-specific connection object.
        /// </summary>
        /// <param name="connection">An connection object that is to be released.</param>
        public void ReleaseConnection(IDbConnection connection) {
            try {
                // Passing a different connection throws, but the finally block still clears the
                // loan and unlocks.
                if (!object.ReferenceEquals(this.useableConnection, connection)) {
                    throw new ArgumentException("This connection is not a usable connection obtained previously");
                }
            }
            finally {
                // Cleared unconditionally so a mismatched release still ends the loan.
                this.useableConnection = null;

                // we need to lock this.vsConnection here to prevent other thread take it when one thread release it
                lock (this.vsConnection) {
                    // Call UnlockProviderObject only when the vsConnection locked by currently thread.
                    // this.vsConnect.UnlockProviderObject() is not thread safe. If it is called by more thread than
                    // the number of thread that locked vsConnection this.vsConnect.UnlockProviderObject will throw an exception.
                    if (this.vsConnection.IsLocked) {
                        // Unlocking only while locked avoids the exception from an extra unlock.
                        this.vsConnection.UnlockProviderObject();
                    }
                }
            }
        }

        /// <summary>
        /// The current instance of Microsoft.VisualStudio.Data.Services.IVsDataConnection object.
        /// </summary>
        public IVsDataConnection Connection {
            get {
                return this.vsConnection;
            }
        }

        /// <summary>
        /// This attribute returns a boolean indicating whether a schema server object
        /// has been created and requested.
        /// </summary>
        public bool HasSchemaServer {
            get {
                return this.schemaServer != null;
            }
        }

        /// <summary>
        /// This attribtue returns the first connection string that is used to initialize the current
        /// configuration context object.  It is only used once and will not get updated subsequently.
        /// </summary>
        public ConnectionString InitialConnectionString {
            get {
                return this.initialConnectionString;
            }
        }

        /// <summary>
        /// An interface that provides certain specific provider information.
        /// </summary>
        public IManagedProviderInfo ProviderInfo {
            get;
            set;
        }

        /// <summary>
        /// ConnectionString holds the current value of the connection string corresponds to the
        /// VSConnectionString. We should keep consistency between these two at all time.
        /// </summary>
        public ConnectionString RunTimeConnectionString {
            get {
                // Derived on each call from the decrypted design-time string, so it inherits
                // VSConnectionString's check for an outstanding loan.
                return ConnectionStringConverter.ToRunTime(VSDesignerPackage.VSDesignerPackage.ServiceProvider, this.VSConnectionString);
            }
        }

        public IDBSchemaServer SchemaServer {
            get {
                // Created on first use and then reused for the life of this context.
                if (this.schemaServer == null) {
                    // implicitly the schema server underneath will act on the vsConnection object
                    this.schemaServer = new MdsSchemaServer(this);
                }

                return this.schemaServer;
            }
        }

        /// <summary>
        /// The service provider that was used to create this configuration context.
        /// </summary>
        public System.IServiceProvider ServiceProvider {
            get;
            set;
        }

        /// <summary>
        /// The current connection string associated with an current instance of the Connection.  We wrap the full string property
        /// of VsConnection object to a strong type so that we always use the strong type instance internally (to simplify code).
        /// Switching between the weak typed world and the strong typed world occurs mainly in this interface.
        /// </summary>
        /// <remarks>There is a fundamental trade-off that we conciously decided take in terms of performance.  Currently, we always
        /// associate a strong type instance with a Connection/VsConnection instance however we only assign decrypted value to it whenever
        /// the property on this class gets called; this is because of the way how encryption is supported in Dev10 MDC/VDT technology at
        /// the point of the implementation.</remarks>
        public ConnectionString VSConnectionString {
            get {
                // Refused while a connection is lent out.
                if (this.useableConnection != null) {
                    throw new InvalidOperationException("You have a usable connection already");
                }

                string encryptedConnectionString = this.vsConnection.EncryptedConnectionString;
                string decryptedConnectionString = string.Empty;
                // An empty or whitespace encrypted string yields an empty connection string rather
                // than a decrypt call.
                if (StringUtil.NotEmptyAfterTrim(encryptedConnectionString)) {
                    decryptedConnectionString = DataProtection.DecryptString(encryptedConnectionString);
                }

                // Decrypted on every call; nothing is cached.
                return new ConnectionString(this.ProviderInfo.InvariantName, decryptedConnectionString);
            }
        }

        public Guid VsProviderGuid {
            get {
                return this.vsProviderGuid;
            }
        }
    }
}
