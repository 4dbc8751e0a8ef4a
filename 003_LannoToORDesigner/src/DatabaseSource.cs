using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.VSDesignerWrap;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VSDesigner.VSDesignerPackage;

namespace LannoTo.ORDesigner
{
    // There is a DatabaseSource/DataConnection associated with each DataContext (DataBase)
    // Each DataBase can have multiple DataContexts (ORDesigner/Page of designer).
    /// <summary>
    /// The code in this class is used to manipulate the DataConnection/DatabaseSource object.
    /// Mostly for managing the transition from one state to another when code changes what database its connected to. 
    /// </summary>
    /// <devnotes>
    /// Active value is "DesignConnection". This is the current DataConnection after any changes.
    /// </devnotes>
    internal class DatabaseSource
    {
        #region Fields
        private DataContext _MyDataContext;
        #endregion

        #region Constructors
        /// <summary>
        /// The 'SET' cannot be setup until after all of the XML serialization is complete, 
        /// (Element vs Shape mapping) 
        /// so the caller must do this... 
        /// </summary>
        /// <param name="dc"></param>
        public DatabaseSource(DataContext dc)
        {
            // Only the context is stored here; the connection is always read through it, so
            // replacing the context's DesignConnection is picked up without touching this object.
            MyDataContext = dc;
        }
        #endregion

        #region Provider kinds
        /// <summary>
        /// Return true if this connection is to the specific provider
        /// </summary>
        /// <returns></returns>
        internal bool IsSqlProvider
        {
            get
            {
                // An empty or null provider counts as not SQL Server, so the provider check is
                // never asked about a blank name.
                bool b = (!string.IsNullOrEmpty(MyConnection.Provider)) && ConnectionStringUtil.IsProviderSqlServer(MyConnection.Provider);
                return b;
            }
        }

        /// <summary>
        /// Return true if this connection is using OleDb
        /// </summary>
        /// <returns></returns>
        internal bool IsOleProvider
        {
            get
            {
                if (string.IsNullOrEmpty(MyConnection.Provider))
                    return false;

                return ConnectionStringUtil.IsProviderOleDb(MyConnection.Provider);
            }
        }

        /// <summary>
        /// Return true if this connection is using SQLite
        /// </summary>
        /// <returns></returns>
        internal bool IsSQLiteProvider
        {
            get
            {
                if (string.IsNullOrEmpty(MyConnection.Provider))
                    return false;

                return ConnectionStringUtil.IsProviderSQLite(MyConnection.Provider);
            }
        }

        /// <summary>
        /// Return true if this connection is using MySql
        /// </summary>
        /// <returns></returns>
        internal bool IsMySqlProvider
        {
            get
            {
                if (string.IsNullOrEmpty(MyConnection.Provider))
                    return false;

                return ConnectionStringUtil.IsProviderMySql(MyConnection.Provider);
            }
        }

        /// <summary>
        /// Return true if this connection is using Oracle
        /// </summary>
        /// <returns></returns>
        internal bool IsOracleProvider
        {
            get
            {
                if (string.IsNullOrEmpty(MyConnection.Provider))
                    return false;

                return ConnectionStringUtil.IsProviderOracle(MyConnection.Provider);
            }
        }

        /// <summary>
        /// Return true if this connection is using Odp Oracle
        /// </summary>
        /// <returns></returns>
        internal bool IsOdpOracleProvider
        {
            get
            {
                if (string.IsNullOrEmpty(MyConnection.Provider))
                    return false;

                return ConnectionStringUtil.IsProviderOdpOracle(MyConnection.Provider);
            }
        }

        internal bool IsFirebirdProvider
        {
            get
            {
                if (string.IsNullOrEmpty(MyConnection.Provider))
                    return false;

                return ConnectionStringUtil.IsProviderFirebird(MyConnection.Provider);
            }
        }
        #endregion

        //================================================================
        // Methods and accessors for working with the DataConnection
       
        #region Properties
        /// <summary>
        /// Get the DataConnection object that is on the [context]
        /// used for reverse lookups
        /// </summary>
        protected DesignConnection MyConnection
        {
            get
            {
                // Returns null rather than throwing when no context or connection is attached;
                // callers that dereference MyConnection directly assume both exist.
                if (MyDataContext != null && MyDataContext.DesignConnection != null)
                    return MyDataContext.DesignConnection;

                return null;
            }
        }

        /// <summary>
        /// The Context for this database 
        /// </summary>
        public DataContext MyDataContext
        {
            get { return _MyDataContext; }
            set
            {
                _MyDataContext = value;
                if (_MyDataContext != null)
                {
                    // Every assignment adds another handler, so assigning the same context twice
                    // makes the handler run twice per change.
                    _MyDataContext.PropertyChanged += new EventHandler<ValueChangedEventArgs>(DataContext_PropertyChanged);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clean up the DataConnection when the provider (technology) changes. 
        /// </summary>
        /// <remarks></remarks>
        public void CleanDataConnection(string providerName, string runtimeConnectionString)
        {
            // If this connection is currently empty then just ignore this request 

            if (MyConnection.IsEmpty == true)
                return;

            //- This is a new designer, nothing in it yet, so reset the connection and clear it out or we will be asked annoying questions!
            #region New designer file & no a new connection so we can use the real database if its registered. But dont select the DB
            if (MyDataContext != null && MyDataContext.Elements.Count == 0 && MyDataContext.RelatedMethod.Count == 0)
            {
                // An empty designer, with no elements and no related methods, loses nothing by
                // being cleared, so the connection is dropped without asking the user anything.
                ClearConnection();

                return;
            }
            #endregion

            //- There is sensitive information that was to be removed, see if the passed in connection is the same (without sensitive data)
            #region We stripped some info out of the connection string, see if this is the same connection...
            if (IsStrippedPwdAndSame(providerName, runtimeConnectionString))
            {
                ClearConnection();
            }
            #endregion
        }

        /// <summary>
        /// Completely cleans the Provider, ConnectionString, and PropertyReference
        /// </summary>
        public void ClearConnection()
        {
            MyConnection.Clear();
        } 

        /// <summary>
        /// Create a setting name with the webtype starting ealier in value ordering than the application type.
        /// </summary>
        /// <param name="GCS"></param>
        /// <param name="providerName"></param>
        /// <param name="runtimeConnectionString"></param>
        /// <returns></returns>
        internal static string CreateUniqueSettingName(IGlobalConnectionService GCS, string providerName, string runtimeConnectionString)
        {
            // The settings name must be unique among every connection the global service knows for
            // the current project, not only among the settings in the configuration file.
            System.Collections.Generic.IList<DataConnection> collection = GCS.GetConnections(Services.ServiceProvider, VSProjectUtil.CurrentProject);

            StringBuilder SafeName = ConnectionStringUtil.ToSettingsName(providerName, runtimeConnectionString);

            // Changes SafeName in place until no existing connection name collides with it.
            NamingUtils.MakeUniqueName(SafeName, collection, delegate(DataConnection o) { return o.Name; });

            return SafeName.ToString();
        }

        void DataContext_PropertyChanged(object sender, ValueChangedEventArgs arg)
        {
            DesignConnection oldConn = _MyDataContext.DesignConnection;
        }

        /// <summary>
        /// Compare connection A with connection B
        /// </summary>
        /// <param name="providerA">Provider Name</param>
        /// <param name="connectionA">ConnectionString(A)</param>
        /// <param name="providerB">Provider Name</param>
        /// <param name="connectionB">ConnectionString(B)</param>
        /// <returns>True if theay are the same in all important aspects</returns>
        internal static bool EquivalentConnections(string providerA, string connectionA, string providerB, string connectionB)
        {
            // Any blank provider or connection string makes the connections unequal, even if both
            // sides are blank.
            if (string.IsNullOrEmpty(providerA))
                return false;

            if (string.IsNullOrEmpty(connectionA))
                return false;

            if (string.IsNullOrEmpty(providerB))
                return false;

            if (string.IsNullOrEmpty(connectionB))
                return false;

            return ConnectionStringUtil.IsEquivalentConnectionStrings(providerA, connectionA, providerB, connectionB);
        } 


        private static DataConnection FindConnectionSetting(string SettingName)
        {
            IGlobalConnectionService GCS = GetGCS();

            // Without the service, a service provider or a project item in a project, the lookup
            // returns null instead of throwing.
            if (GCS != null && Services.ServiceProvider != null && !VSProjectUtil.CurrentProjectItem.IsEmpty && VSProjectUtil.CurrentProjectItem.Project != null)
            {
                foreach (DataConnection cn in GCS.GetConnections(Services.ServiceProvider, VSProjectUtil.CurrentProjectItem.Project))
                {
                    // Only connections that live in the configuration file are matched, and the
                    // name comparison ignores case, so "Conn" and "conn" count as one setting.
                    if ((cn.Location & ConnectionLocation.AppConfig) == ConnectionLocation.AppConfig)
                        if (cn.Name.Equals(SettingName, StringComparison.OrdinalIgnoreCase) == true)
                            return cn;
                }
            }
            return null;
        }

        /// <summary>
        /// Look to see if this configuration is already setup
        /// </summary>
        /// <param name="LookLikeThis">The source database</param>
        /// <param name="GCS">This interface will provide all properties if this is inside a project</param>
        /// <invariant>The DataContext will already have a DataConnection (hooked up to it)</invariant>
        internal static DataConnection FindEquivalantConnection(DataConnection LookLikeThis, IGlobalConnectionService GCS, ConnectionLocation where)
        {
            return FindExistingConnection(LookLikeThis, GCS, where, new DataConnectionEquivalent());
        }
        /// <summary>
        /// Look for all database configurations with this DataSource
        /// </summary>
        /// <param name="GCS"></param>
        /// <param name="LookLikeThis">The source database</param>
        /// <remarks></remarks>
        internal static DataConnection FindExistingConnection(DataConnection LookLikeThis, IGlobalConnectionService GCS)
        {
            return FindExistingConnection(LookLikeThis, GCS, ConnectionLocation.AppConfig, new DataConnectionSame());
        }

        /// <summary>
        /// Look for all database configurations with the identifier or name of LookLikeThis.
        /// </summary>
        /// <param name="GCS"></param>
        /// <param name="LookLikeThis">A data connection with the identifier or name of this database </param>
        /// <remarks></remarks>
        private static DataConnection FindExistingConnection(DataConnection LookLikeThis, IGlobalConnectionService GCS, ConnectionLocation where, IEqualityComparer<DataConnection> comparer)
        {
            DataConnection[] collection = GCS.GetConnections(Services.ServiceProvider, VSProjectUtil.CurrentProject);

            foreach (DataConnection cn in collection)
            {
                // The location check passes when any flag is shared with where, so a connection
                // stored in more than one place still matches.
                if ((cn.Location & where) != ConnectionLocation.None)
                    if (comparer.Equals(cn, LookLikeThis) == true)
                        return cn;
            }
            return null;
        }

        /// <summary>
        /// Get the single global connection service associated with this IDE
        /// </summary>

        private static IGlobalConnectionService GetGCS()
        {
            return Services.IGlobalConnectionService;
        }

        /// <summary>
        /// Compare a connection to this one, helper function for the CleanDataConnection. 
        /// </summary>
        /// <param name="providerName"></param>
        /// <param name="runtimeConnectionString"></param>
        /// <returns></returns>
        public bool IsSimilarDataConnection(string providerName, string runtimeConnectionString)
        {
            if (MyConnection.IsSimilarConnectionCS(providerName, runtimeConnectionString) == false)
                return false;

            // A connection whose string holds sensitive data is not similar to a stored copy that
            // had its password stripped, even when the rest matches.
            if (ConnectionStringUtil.HasSensitiveInfo(providerName, runtimeConnectionString) == true && MyConnection.IsPasswordRemoved() == true)
                return false;

            return true;
        }

        /// <summary>
        /// The XLFile has supplemental information (password), CleanDataConnection  
        /// won't remove most de-serialized connections as they look empty when they're not.
        /// So CleanDataConnection calls this function to check the connection, after removing the SI
        /// So that it can remove the connection after its re-opened
        /// </summary>
        /// <param name="P">Provider</param>
        /// <param name="CS">connection string</param>
        private bool IsStrippedPwdAndSame(string P, string CS)
        {
            if (MyConnection.IsPasswordRemoved())
            {
                // The incoming string is reduced to its safe form before comparing, because the
                // stored connection no longer holds the password.
                string Check = ConnectionStringUtil.ToSafeName(P, CS);
                return MyConnection.IsSameConnectionCS(P, Check);
            }
            return false;
        }

        /// <summary>
        /// Check to see if the proposed value of SettingName will produce a valid resource name
        /// </summary>
        /// <param name="GCS"></param>
        /// <param name="SettingName"></param>
        private static bool IsValidName(IGlobalConnectionService GCS, string SettingName)
        {
            bool valid = false;

            try
            {
                // Without a current project the name is reported invalid; service exceptions are
                // logged and also count as invalid.
                if (VSProjectUtil.CurrentProject != null)
                    valid = GCS.IsValidPropertyName(Services.ServiceProvider, VSProjectUtil.CurrentProject, SettingName);
            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
            }
            return valid;
        }

        /// <summary>
        /// Call this function to add an setting to Web.Config (AnyWeb.) or app.config (for smart client).
        /// </summary>
        /// <param name="settingName"></param>
        /// <returns>true if connected to a setting</returns>
        public bool LoadConnectionFromAppSettings(string settingName)
        {
            if (string.IsNullOrEmpty(settingName))
            {
                // An empty name detaches the connection from any configuration setting, whatever
                // it was.
                UpdateConnectionsAppSetting(null);// Clear out the setting source doesn't matter what it was
                return false;
            }

            if (MyProjectUtil.IsInProject == false) 
            {
                WarnSettingNotFound();
                return false;
            }

            DataConnection IsThere = FindConnectionSetting(settingName);

            if (IsThere == null)
            {
                WarnSettingNotFound();// No config
                return false;
            }

            if (MyConnection != null)
            {
                // The silent scope wraps both the transaction and UpdateConnection, so the
                // provider change and the refresh raise no change notice.
                using (IDisposable silentChange = MyDataContext.StartConnectionTransactionWithoutNotify)
                {
                    using (Transaction transaction = MyDataContext.Store.TransactionManager.BeginTransaction(Resources.ResourceStrings.Trans_UpdateConnection))
                    {
                        // The setting's password is kept (true), since the runtime string read
                        // from the configuration file is used as it is.
                        MyConnection.SetConnectionString(true, IsThere.ProviderName, IsThere.RunTimeConnectionString);
                        MyConnection.PropertyReference = IsThere.PropertyReference;
                        transaction.Commit();
                    }
                    UpdateConnection(); // Call to the subclass "Update"
                }
            }
            return true;// Found and working on it
        }

        /// <summary>
        /// Directly compare two connection strings without any modification.
        /// </summary>
        /// <param name="connectionStringA"></param>
        /// <param name="connectionStringB"></param>
        internal static bool SameConnectionStrings(string connectionStringA, string connectionStringB)
        {
            // The final false is passed as the comparison flag; SameProviders passes true for the
            // same helper.
            return StringUtil.EqualValue(connectionStringA, connectionStringB, false);
        }

        /// <summary>
        /// Since we don't have an overide matching the property names, its not quite everything.
        /// </summary>
        /// <param name="A">First DataConnection</param>
        /// <param name="B">Second DataConnection</param>
        /// <returns></returns>
        private static bool SameDataConnections(DataConnection A, DataConnection B)
        {
            if (SameProviders(A.ProviderName, B.ProviderName) == false)
                return false;
            if (SameConnectionStrings(A.RunTimeConnectionString, B.RunTimeConnectionString) == false)
                return false;
            return true;
        }

        /// <summary>
        /// Simple name and invariant-name comparison. If you make this fancier then you will need to adjust GetUniqueDataConnectionName.
        /// </summary>
        internal static bool SameProviders(string A, string B)
        {
            return StringUtil.EqualValue(A, B, true);
        }

        /// <summary>
        /// Set the AppSettings entry for this connection to NewConnection
        /// </summary>
        /// <param name="Create"></param>
        /// <param name="GCS">Global Connection Service</param>
        /// <param name="OldConnection"></param>
        /// <param name="NewConnection">A DataConnection that has all of the neccessary memebers set</param>
        /// <returns>Null if there was an error, otherwise a connection</returns>
        private static DataConnection SetAppSetting(bool Create, IGlobalConnectionService GCS, DataConnection OldConnection, DataConnection NewConnection)
        {
            DataConnection Out = null;

            try
            {
                if (Create == false)
                {
                    GCS.UpdateConnectionInAppSettings(Services.ServiceProvider, VSProjectUtil.CurrentProject, OldConnection, NewConnection);
                }
                else
                {
                    GCS.AddConnectionToAppSettings(Services.ServiceProvider, VSProjectUtil.CurrentProject, NewConnection);
                }
                // The result is read back from the service instead of returning NewConnection, so
                // a save that is not visible afterwards gives null.
                Out = FindExistingConnection(NewConnection, GCS);
            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
            }
            return Out;
        }

        /// <summary>
        /// Set data conection that this database source will use
        /// The expectation is that after this call the MyConnection is connected and ready to use.
        /// </summary>
        /// <param name="providerName">The name of the provider, use the factory if possible to check GetService()</param>
        /// <param name="runtimeConnectionString">the full name of the table source (database)</param>
        /// <param name="saveSensitiveInfo">if true we will save the password in the connection string, don't need a specific bool</param>
        /// <param name="version">SQL 2005/2000 for now, later maybe other data base flavors</param> 
        public void SetDataConnection(string providerName, string runtimeConnectionString, bool saveSensitiveInfo, int version)
        {
            using (IDisposable silentChange = MyDataContext.StartConnectionTransaction)
            {
                using (Transaction transaction = MyDataContext.Store.TransactionManager.BeginTransaction(Resources.ResourceStrings.Trans_UpdateConnection))
                {
                    // The connection string has to be set first, because the provider checks below
                    // read MyConnection.Provider.
                    MyConnection.SetConnectionString(saveSensitiveInfo, providerName, runtimeConnectionString);

                    Framework framework = MyDataContext.Framework;

                    // Ddex maps each data provider to an LannoTo provider; providers that match no
                    // branch leave MyDataContext.Provider unchanged.
                    if (framework == Framework.Ddex)
                    {
                        if (IsOleProvider)
                            MyDataContext.Provider = "LannoTo.Access.AccessDbProvider";
                        else if (IsSQLiteProvider)
                            MyDataContext.Provider = "LannoTo.SQLite.SQLiteProvide";
                        else if (IsMySqlProvider)
                            MyDataContext.Provider = "LannoTo.MySQL.MySqlProvider";
                        else if (IsOracleProvider)
                            MyDataContext.Provider = "LannoTo.Oracle.OracleProvider";
                        else if (IsOdpOracleProvider)
                            MyDataContext.Provider = "LannoTo.Oracle.Odp.OracleProvider";
                        else if (IsSqlProvider)
                        {
                            // Only version 9 selects the 2005 provider; every other version,
                            // including 10, gets the 2000 provider.
                            if (version == 9)
                                MyDataContext.Provider = "LannoTo.SqlClient.Sql2005Provider";
                            else
                                MyDataContext.Provider = "LannoTo.SqlClient.Sql2000Provider";
                        }
                        else if (IsFirebirdProvider)
                            MyDataContext.Provider = "LannoTo.Firebird.FirebirdProvider";
                    }
                    else if (framework == Framework.Dlinq)
                    {
                        // Dlinq sets a provider only for SQL Server; other providers keep the
                        // previous value.
                        if (IsSqlProvider)
                            MyDataContext.Provider = "System.Data.Linq.SqlClient.Sql2005Provider";
                    }
                    else if (framework == Framework.Nhibernate)
                    {
                        //用于区分sql2008，避免使用到旧的Sql Server解析
                        if (IsSqlProvider)
                        {
                            // Versions 8, 9 and 10 map to the 2000, 2005 and 2008 dialects; any
                            // other value falls back to 2005.
                            switch (version)
                            {
                                case 8://framework that support sql2000
                                    MyDataContext.Provider = "NHibernate.Dialect.MsSql2000Dialect";
                                    break;
                                case 9://framework that support sql2005
                                    MyDataContext.Provider = "NHibernate.Dialect.MsSql2005Dialect";
                                    break;
                                case 10://framework that support sql2008
                                    MyDataContext.Provider = "NHibernate.Dialect.MsSql2008Dialect";
                                    break;
                                default:
                                    MyDataContext.Provider = "NHibernate.Dialect.MsSql2005Dialect";
                                    break;
                            }
                        }
                    }
                    transaction.Commit();
                }
                // Runs after the commit, so a subclass override sees the committed connection.
                UpdateConnection(); // Call to the subclass "Update"
            }
        }

        /// <summary>
        /// Updates DataConnection based on our subclass.
        /// </summary>
        public virtual void UpdateConnection()
        {
        }

        /// <summary>
        /// The DataConnection is updated from the database change, so update the Expression setting from the settings of this database. 
        /// 
        /// The PropertyReference records the setting that was used to create the requested database, so that it can be
        /// passed to the designer for evaluation. However, the label is used to notify the user of a change that may
        /// require a recompile. Regardless CodeGen will always look up the properties requested and use them when
        /// they can be found. So if something like the password is changed it will still work. 
        /// </summary>
        /// <param name="SettingsConnection">The settings connection, expression is updated from this object</param>
        private void UpdateConnectionsAppSetting(DataConnection SettingsConnection)
        {
            DesignConnection MC = MyConnection;

            if (MC != null && (SettingsConnection != null || MC.ApplicationSettings == true))
            {

                // Undo, redo and rollback restore the stored values themselves, so opening a new
                // transaction here is skipped.
                if (!this._MyDataContext.Store.InUndoRedoOrRollback)
                {
                    string newObjectName, newName;
                    CodePropertyReferenceExpression newPropertyRef;
                    bool applicationSetting = false;

                    if (SettingsConnection == null)
                    {
                        newObjectName = "";
                        newName = "";
                        newPropertyRef = null;
                        // Clearing keeps the current ApplicationSettings flag and only blanks the
                        // reference.
                        applicationSetting = MC.ApplicationSettings;//true for web config false for app config
                    }
                    else
                    {
                        newObjectName = SettingsConnection.ObjectName;
                        newName = SettingsConnection.Name;
                        newPropertyRef = SettingsConnection.PropertyReference;
                        applicationSetting = true;//for datacontext we only support web config now
                    }

                    // The flag is true when something differs; it turns false only when the
                    // reference and the flag are both unchanged, so a no-op writes nothing.
                    bool sameSettings = true;

                    if (MC.IsSameConnectionSetting(newObjectName, newName, newPropertyRef) == true && MC.ApplicationSettings == applicationSetting)
                    {
                        sameSettings = false;
                    }

                    if (sameSettings == true)
                    {
                        using (IDisposable silentChange = MyDataContext.StartConnectionTransactionWithoutNotify)
                        {
                            using (Transaction transaction = MyDataContext.Store.TransactionManager.BeginTransaction(Resources.ResourceStrings.Trans_UpdateConnection))
                            {
                                MC.PropertyReference = newPropertyRef;
                                MC.ApplicationSettings = applicationSetting;
                                transaction.Commit();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify that the setting has been updated
        /// </summary>
        /// <returns>The Failed values as usual</returns>
        internal SaveSettingResult.ErrorType UpdateConnectionToSetting(bool changedSettingName)
        {
            if (MyProjectUtil.IsInProject == false)
            {
                return SaveSettingResult.ErrorType.Failed_NotInAProject;
            }
            SaveSettingResult SSR = UpdateConnectionToSettingInternal(changedSettingName);
            // Unless the service or context failed, the connection's reference follows the
            // outcome, and a null NewConnection clears it.
            if (SSR.Error != SaveSettingResult.ErrorType.Failed_InitializingService)
                UpdateConnectionsAppSetting(SSR.NewConnection);
            return SSR.Error;
        }

        internal class SaveSettingResult
        {
            public enum ErrorType
            {
                Success,
                Failed_InitializingService,
                Failed_InvalidSettingName,
                Failed_SettingNameInUse,
                Failed_SettingProperty,
                Failed_ConnectionIsEmpty,
                Failed_NotInAProject
            }

            public SaveSettingResult(ErrorType error)
            {
                NewConnection = null;
                this.Error = error;
            }
            public SaveSettingResult(ErrorType error, DataConnection dataConnection)
            {
                NewConnection = dataConnection;
                this.Error = error;
            }
            public ErrorType Error { get; set; }

            public DataConnection NewConnection { get; set; }
        }

        /// <summary>
        /// Verify that the setting has been updated
        /// </summary>
        /// <returns></returns>
        internal SaveSettingResult UpdateConnectionToSettingInternal(bool ChangedSettingName)
        {
            DataConnection NewConn = null;
            if (MyDataContext == null)
            {
                return new SaveSettingResult(SaveSettingResult.ErrorType.Failed_InitializingService);
            }

            DesignConnection oldConn = MyDataContext.DesignConnection;

            if (oldConn == null)
            {
                return new SaveSettingResult(SaveSettingResult.ErrorType.Failed_InitializingService);
            }
            // Connections that are not bound to a configuration setting need no saving, so this
            // counts as success.
            if (oldConn.ApplicationSettings == false)
            {
                return new SaveSettingResult(SaveSettingResult.ErrorType.Success);
            }

            // We only support settings in AppConfig with a valid connection.
            if (MyConnection.IsEmpty == true)
            {
                return new SaveSettingResult(SaveSettingResult.ErrorType.Success);
            }
            IGlobalConnectionService GCS = GetGCS();

            if (GCS == null)
            {
                return new SaveSettingResult(SaveSettingResult.ErrorType.Failed_InitializingService);
            }

            string settingsName;

            // If we don't have a settingsPropertyName, then generate a new name
            bool createPropertyName = string.IsNullOrEmpty(oldConn.SettingsPropertyName);
            if (createPropertyName == true)
                settingsName = CreateUniqueSettingName(GCS, MyConnection.Provider, MyConnection.ConnectionString);
            else
                settingsName = oldConn.SettingsPropertyName;

            // The candidate setting is always placed in the configuration file, whether the name
            // was generated or kept.
            DataConnection NeedConnection = new DataConnection(settingsName, null, MyConnection.Provider, "", MyConnection.ConnectionString, null, ConnectionLocation.AppConfig);
            if (createPropertyName == true)
            {
                // With a generated name, an existing setting with the same provider and string is
                // reused instead of adding a duplicate.
                NewConn = FindExistingConnection(NeedConnection, GCS);
                if (NewConn != null)
                {
                    return new SaveSettingResult(SaveSettingResult.ErrorType.Success, NewConn);
                }
            }

            if (IsValidName(GCS, NeedConnection.Name) == false)
            {
                return new SaveSettingResult(SaveSettingResult.ErrorType.Failed_InvalidSettingName);
            }

            DataConnection FindByName = null;

            FindByName = FindConnectionSetting(NeedConnection.Name);

            if (FindByName != null)
            {
                if (SameDataConnections(FindByName, NeedConnection) == true)
                {
                    return new SaveSettingResult(SaveSettingResult.ErrorType.Success, FindByName);
                }
                else
                    if (ChangedSettingName == true)
                    {
                        return new SaveSettingResult(SaveSettingResult.ErrorType.Failed_SettingNameInUse);
                    }
                    else
                    {
                        // The existing object name is kept so the updated setting replaces the old
                        // one in place.
                        NeedConnection.ObjectName = FindByName.ObjectName;
                        NewConn = SetAppSetting(false, GCS, FindByName, NeedConnection);
                    }
            }
            else
            {
                NewConn = SetAppSetting(true, GCS, null, NeedConnection);
            }

            if (NewConn != null)
            {
                return new SaveSettingResult(SaveSettingResult.ErrorType.Success, NewConn);
            }

            return new SaveSettingResult(SaveSettingResult.ErrorType.Failed_SettingProperty);
        }

        /// <summary>
        /// Let the user know that we didn't find the database, and auto-connect if they press yes on the dialog.
        /// </summary>
        private void WarnSettingNotFound()
        {
            string kind;
            switch (this.MyDataContext.Framework)
            {
                case Framework.Dlinq:
                    kind = "l2s";
                    break;
                case Framework.Nhibernate:
                    kind = "nhib";
                    break;
                default:
                    kind = "deco";
                    break;
            }
            // The "." + kind suffix is passed as the format argument of the message.
            DesignUtils.ShowMessageBox(string.Format(CultureInfo.CurrentUICulture, MyProjectUtil.IsAnyWebProject() ? Resources.ResourceStrings.MissingApplicationSettingsMessage_WebConfig : Resources.ResourceStrings.MissingApplicationSettingMessage_AppSettings, "." + kind), Resources.ResourceStrings.MissingApplicationSettingTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, "Microsoft.VisualStudio.LinqSQLDesigner.MissingApplicationSetting");

            // After warning, it tries to write the setting and runs the custom tool only if that
            // succeeds.
            if (UpdateConnectionToSetting(false) == SaveSettingResult.ErrorType.Success)
                CodeGenUtils.RunCustomTool(VSProjectUtil.CurrentProjectItem);

        }
        #endregion

        #region Matching delegates

        /// <summary>
        /// This class is used when trying to match any existing connection to the one required for this database
        /// </summary>
        private class DataConnectionEquivalent : IEqualityComparer<DataConnection>
        {
            #region IEqualityComparer<DataConnection> Members

            public bool Equals(DataConnection x, DataConnection y)
            {
                return EquivalentConnections(x.ProviderName, x.RunTimeConnectionString, y.ProviderName, y.RunTimeConnectionString);
            }

            /// <summary>
            /// The hash is per instance, while Equals compares content, so these comparers are only
            /// valid for direct Equals calls, not for hashing.
            /// </summary>
            public int GetHashCode(DataConnection obj)
            {
                return obj.GetHashCode();
            }

            #endregion
        }

        /// <summary>
        /// This class is used when trying to match any existing connection to the one required for this database
        /// </summary>
        private class DataConnectionSame : IEqualityComparer<DataConnection>
        {
            #region IEqualityComparer<DataConnection> Members

            public bool Equals(DataConnection x, DataConnection y)
            {
                return SameDataConnections(x, y);
            }

            public int GetHashCode(DataConnection obj)
            {
                return obj.GetHashCode();
            }

            #endregion
        }
        #endregion
    }
}
