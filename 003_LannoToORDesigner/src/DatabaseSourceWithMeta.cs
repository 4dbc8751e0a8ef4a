/*
 * Extends DatabaseSource with design-time schema metadata. The schema server is created lazily
 * from the current connection, and assigning it hooks a change notification into the data context
 * and reads the provider's parameter prefix. An identifier converter and a member comparer are
 * built on demand from the server's connection. They let table and column names be matched the way
 * the provider quotes and compares them, with an ordinal comparison of the quoted name as
 * fallback. Schema tables found for each DataClass are cached until the server is cleared, which
 * UpdateConnection does before choosing the ORM provider name for the current framework.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LannoTo.ORDesigner.VSDesignerWrap;
using Microsoft.VisualStudio.Data.Services;
using System.Data.OleDb;
using LannoTo.ORDesigner.Common;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace LannoTo.ORDesigner
{
 using Microsoft.VisualStudio.Modeling;
    internal class DatabaseSourceWithMeta : DatabaseSource, IDisposable
    {
        /// <summary>
        /// Cache from a model class to its schema table; filled by GetMetaTable or SetMetaTable and
        /// emptied by ClearMeta whenever the schema server is set to null.
        /// </summary>
        private readonly Dictionary<DataClass, VSDesigner.Data.Schema.IDBSchemaTable> metaTableLookup;
        private IVsDataObjectIdentifierConverter _IVsDOIConverter;
        private IVsDataObjectMemberComparer _IVsDOMComparer;
        private string _parameterPrefix;
        private DataChangeNotification _SchemaChangeNotification;
        private VSDesigner.Data.Schema.IDBSchemaServer _SchemaServer;
        internal uint SuspendSchemaChangeNotification;

        public DatabaseSourceWithMeta(DataContext dc) : base(dc)
        {
            this.metaTableLookup = new Dictionary<DataClass, VSDesigner.Data.Schema.IDBSchemaTable>(16);
        }

        internal IVsDataObjectIdentifierConverter IVsDOIConverter
        {
            get
            {
                // Built once from the schema server's connection and kept until ClearMeta; reading
                // SchemaServer here may itself run InitMetadata. It stays null, and is retried on
                // the next read, while no server can be created.
                if (_IVsDOIConverter == null && SchemaServer != null)
                {
                    ServiceInstance serviceInstance = new ServiceInstance(SchemaServer.Connection);
                    _IVsDOIConverter = serviceInstance.IVsDataObjectIdentifierConverter;
                }

                return _IVsDOIConverter;
            }
        }

        internal IVsDataObjectMemberComparer IVsDOMComparer
        {
            get
            {
                // Same lazy pattern as the converter: created from the server's connection on
                // first use and dropped by ClearMeta.
                if (_IVsDOMComparer == null && SchemaServer != null)
                {
                    ServiceInstance serviceInstance = new ServiceInstance(SchemaServer.Connection);
                    _IVsDOMComparer = serviceInstance.IVsDataObjectMemberComparer;
                }

                return _IVsDOMComparer;
            }
        }

        internal string ParameterPrefix
        {
            get { return this._parameterPrefix; }
        }

        internal VSDesigner.Data.Schema.IDBSchemaServer SchemaServer
        {
            get
            {
                // The first read builds the server through InitMetadata, which assigns it through
                // the setter below; with an empty connection nothing is assigned, so every read
                // retries and returns null.
                if (_SchemaServer == null)
                {
                    InitMetadata();
                }
                return this._SchemaServer;
            }
            set
            {
                // The field is stored first so the notification and prefix below belong to the new
                // server; a null value tears down everything derived from the old one.
                _SchemaServer = value;
                // clear cached stuff - maybe refresh whole diagram
                if (null == value)
                {
                    ClearMeta();
                    if (_SchemaChangeNotification != null && MyDataContext != null)
                    {
                        // The handler is detached before disposal so the data context no longer
                        // receives change events from the old connection.
                        _SchemaChangeNotification.DataChanged -= MyDataContext.OnExternalDataChanged;
                        _SchemaChangeNotification.Dispose();
                        _SchemaChangeNotification = null;
                    }
                }
                else
                {
                    IServiceProvider connection = value.Connection;
                    // Schema changes on the new connection are forwarded to the data context's
                    // OnExternalDataChanged when a data context is attached.
                    _SchemaChangeNotification = new DataChangeNotification(connection);

                    if (MyDataContext != null)
                    {
                        _SchemaChangeNotification.DataChanged += MyDataContext.OnExternalDataChanged;
                    }

                    IVsDataSourceInformation sourceInfo = connection.GetService(typeof(IVsDataSourceInformation)) as IVsDataSourceInformation;
                    // The prefix is only replaced when the provider reports a ParameterPrefix
                    // entry; otherwise the field keeps its current value.
                    if (sourceInfo != null && sourceInfo.Contains("ParameterPrefix"))
                    {
                        _parameterPrefix = sourceInfo["ParameterPrefix"] as string;
                    }
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        private void ClearMeta()
        {
            _parameterPrefix = null;
            _IVsDOIConverter = null;
            _IVsDOMComparer = null;
            metaTableLookup.Clear();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Managed cleanup, meaning unsubscribing and disposing the notification, runs only on
            // the Dispose path; the finalizer path skips it and just drops the reference.
            // SuppressFinalize prevents a second, finalizer-driven pass after an explicit Dispose.
            if (disposing)
            {
                if (_SchemaChangeNotification != null && MyDataContext != null)
                {
                    _SchemaChangeNotification.DataChanged -= MyDataContext.OnExternalDataChanged;
                    _SchemaChangeNotification.Dispose();
                }
                GC.SuppressFinalize(this);
            }
            _SchemaChangeNotification = null;
        }

        ~DatabaseSourceWithMeta()
        {
            this.Dispose(false);
        }

        internal VSDesigner.Data.Schema.IDBSchemaTable GetMetaTable(DataClass existingObject)
        {
            VSDesigner.Data.Schema.IDBSchemaTable metaTable = null;
            // A cached entry wins; otherwise the table is looked up by Source, falling back to
            // Name when Source is null or empty, e.g. Source "" and Name "Orders" looks up
            // "Orders".
            if (metaTableLookup.ContainsKey(existingObject))
                metaTable = metaTableLookup[existingObject];
            string tableName = String.IsNullOrEmpty(existingObject.Source) ? existingObject.Name : existingObject.Source;
            if (metaTable == null && !string.IsNullOrEmpty(tableName) && SchemaServer != null)
            {
                try
                {
                    metaTable = SchemaServer.Tables[tableName];
                    // Only found tables are cached, so a miss is looked up again on the next call.
                    if (metaTable != null)
                        SetMetaTable(existingObject, metaTable);
                }
                catch (System.Exception ex)
                {
                    // Lookup failures are logged and rethrown, so callers still see the original
                    // exception.
                    DiagramUtils.LogError(ex);
                    throw;
                }
            }
            return metaTable;
        }

        internal string GetQuotedName(VSDesigner.Data.Schema.IDBSchemaObject dbObject)
        {
            String retVal = string.Empty;

            // Returns an empty string when no converter is available or the conversion fails.
            if (IVsDOIConverter != null)
            {
                try
                {
                    string typeName = dbObject.MdsObject.UnderlyingObject.Type.Name;
                    // Only the last identifier part, the object's own name, is quoted, using the
                    // provider's rules for the object's type.
                    retVal = IVsDOIConverter.ConvertToString(typeName, new object[] { dbObject.Identifier[dbObject.Identifier.Count-1] }, DataObjectIdentifierFormat.WithQuotes);
                }
                // VsShell often gets confused by a null connection, so we have to catch all exceptions
                catch (System.Exception ex)
                {
                    // Logged and swallowed, leaving the empty result.
                    DiagramUtils.LogError(ex);
                }
            }

            return retVal;
        }

        private string GetUnQuotedName(string typeName, string quotedName)
        {
            // Null or empty input, a missing converter, a failed parse or an empty last part all
            // return quotedName unchanged.
            if (!string.IsNullOrEmpty(typeName) && !string.IsNullOrEmpty(quotedName))
            {
                if (IVsDOIConverter == null)
                {
                    return quotedName;
                }

                object[] arrayID = null;
                try
                {
                    arrayID = IVsDOIConverter.ConvertToArray(typeName, quotedName);
                }
                // VsShell often gets confused by a null connection, so we have to catch all exceptions
                catch (System.Exception)
                {
                }
                if (arrayID != null && arrayID.Length > 0)
                {
                    // The last element is the bare object name; e.g. if the converter splits a
                    // qualified name into two parts, only the second is returned.
                    string name = arrayID[arrayID.Length - 1] as string;
                    if (!string.IsNullOrEmpty(name))
                        return name;
                }
            }

            return quotedName;
        }

        /// <summary>
        /// Returns true if database schema refreshed succesfully. Otherwise false, or throw exception.
        /// </summary>
        public bool ConnectAndRefreshDatabase()
        {
            // The dialog runs before the try block, so a cancelled selection escapes as
            // DataConnectionOpenCanceledException rather than being turned into false.
            if (MyConnection.IsEmpty)  //if connection is null,then show connection message box.
            {
                   LannoTo.ORDesigner.UI.ConnectionSelectorForm form = new LannoTo.ORDesigner.UI.ConnectionSelectorForm(this.MyDataContext);
                   System.Windows.Forms.DialogResult result = form.ShowDialog();
                   if (result != System.Windows.Forms.DialogResult.OK)
                       throw new DataConnectionOpenCanceledException();
            }
            // messageText records the stage reached, so the error box caption names the step that
            // failed.
            string messageText = "";
            try
            {
                messageText = "Connect Database Fail";
                // An already open connection is closed first, so EnsureConnected reconnects and
                // Refresh reads the schema through a fresh connection.
                if (SchemaServer.Connection != null && SchemaServer.Connection.State == DataConnectionState.Open)
                {
                   SchemaServer.Connection.Close();
                }
                SchemaServer.Connection.EnsureConnected();

                messageText = "Receive Data From Database Fail";
                SchemaServer.Refresh();
            }
            catch (Exception ex)
            {
                string exMsg = ex.Message;
                // Failures are reported to the user and turned into a false result instead of an
                // exception.
                LannoTo.ORDesigner.Common.DesignUtils.ShowMessageBox(exMsg, messageText, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Make sure connection is valid, by asking user,and/or check its status. Throws an exception.
        /// </summary>
        public void EnsureConnected()
        {
             // Same connection prompt as ConnectAndRefreshDatabase, but without the
             // close-and-refresh step.
             if (MyConnection.IsEmpty)  //if connection is null,then show connection message box.
            {
                LannoTo.ORDesigner.UI.ConnectionSelectorForm form = new LannoTo.ORDesigner.UI.ConnectionSelectorForm(this.MyDataContext);
                System.Windows.Forms.DialogResult result = form.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK)
                    throw new DataConnectionOpenCanceledException();
            }
            String messageText = "";
            try
            {
                messageText = "Connect Database Fail";
                SchemaServer.Connection.EnsureConnected();
            }
            catch (Exception ex)
            {
                string exMsg=ex.Message;
                // Unlike ConnectAndRefreshDatabase, the error is shown and then rethrown.
                LannoTo.ORDesigner.Common.DesignUtils.ShowMessageBox(exMsg, messageText, System.Windows.Forms.MessageBoxIcon.Error);
                throw;
            }
        }

        private void InitMetadata()
        {
            // Nothing happens for an empty connection, which leaves SchemaServer null.
            if (!MyConnection.IsEmpty)
            {
                // Assigned through the property so the change notification and parameter prefix
                // are set up as well.
                SchemaServer = SchemaServerUtil.CreateMetadata(this.MyConnection.DesigntimeConnectionString, this.MyConnection.Provider);
                System.Text.StringBuilder simpleName = LannoTo.ORDesigner.VSDesignerWrap.ConnectionStringUtil.ToSimpleName(this.MyConnection.Provider, this.MyConnection.ConnectionString);
                // The modeling store only accepts changes inside a transaction, so the display
                // name is written in its own committed one.
                using (Microsoft.VisualStudio.Modeling.Transaction t = this.MyDataContext.Store.TransactionManager.BeginTransaction(LannoTo.ORDesigner.Resources.ResourceStrings.Trans_UpdateName))
                {
                    this.MyDataContext.DatabaseName = simpleName.ToString();
                    t.Commit();
                }
            }
        }

        internal bool IsSameColumn(VSDesigner.Data.Schema.IDBSchemaColumn column, string otherColumnName)
        {
            // A null column or an empty name never matches.
            if (column == null || string.IsNullOrEmpty(otherColumnName))
                return false;

            if (IVsDOMComparer != null && column.MdsObject != null)
            {
                try
                {
                    string typeName = column.MdsObject.UnderlyingObject.Type.Name;
                    // The other name may arrive quoted; it is unquoted first and compared by the
                    // provider's comparer with the last identifier part, where 0 means equal.
                    string unquotedName = GetUnQuotedName(typeName, otherColumnName);
                    int compare = IVsDOMComparer.Compare(typeName, column.Identifier.ToArray(), column.Identifier.Count - 1, unquotedName);
                    return compare == 0;
                }
                // VsShell often gets confused by a null connection, so we have to catch all exceptions
                catch (System.Exception ex)
                {
                    // swallow the exception and fall back on the other code
                }
            }

            // Fallback: case-sensitive ordinal comparison against the quoted form. That form is
            // empty when no converter is available, so a non-empty name then never matches.
            return LannoTo.ORDesigner.Common.StringUtil.EqualValue(otherColumnName, GetQuotedName(column));
        }

        public bool IsSameTable(VSDesigner.Data.Schema.IDBSchemaTable A, VSDesigner.Data.Schema.IDBSchemaTable B)
        {
            // Compares the two identifier objects with Equals; A must not be null.
            return (A.Identifier.Equals(B.Identifier));
        }

        internal bool IsSameTable(VSDesigner.Data.Schema.IDBSchemaTable table, string otherTableName)
        {
            // Same algorithm as IsSameColumn, applied to the table's identifier.
            if (table == null || string.IsNullOrEmpty(otherTableName))
                return false;

            if (IVsDOMComparer != null && table.MdsObject != null)
            {
                try
                {
                    string typeName = table.MdsObject.UnderlyingObject.Type.Name;
                    string unquotedName = GetUnQuotedName(typeName, otherTableName);
                    int compare = IVsDOMComparer.Compare(typeName, table.Identifier.ToArray(), table.Identifier.Count - 1, unquotedName);
                    return compare == 0;
                }
                // VsShell often gets confused by a null connection, so we have to catch all exceptions
                catch (System.Exception)
                {

                    // swallow the exception and fall back on the other code
                }
            }

            return LannoTo.ORDesigner.Common.StringUtil.EqualValue(otherTableName, GetQuotedName(table));
        }

        internal void SetMetaTable(DataClass table, VSDesigner.Data.Schema.IDBSchemaTable tableMeta)
        {
            // Dictionary.Add throws if the class already has an entry, so each class can be set at
            // most once until ClearMeta empties the cache.
            this.metaTableLookup.Add(table, tableMeta);
        }

        public override void UpdateConnection()
        {
            // The base connection update runs first. Then the schema server is cleared so caches
            // and the change subscription are dropped and rebuilt from the new connection on next
            // use.
            base.UpdateConnection();
            
            //Reset Schema
            SchemaServer = null;
            
            //Reset OrmProvider
            string orm_provider=null;
            if (this.MyDataContext.Framework == LannoTo.CodeGenerator.Framework.Deco)
            {
                // Checks run in this order and the first true flag picks the provider name; a
                // provider matching none leaves orm_provider null.
                if (IsOleProvider)
                    orm_provider = "LannoTo.Access.AccessDbProvider";
                else if (IsSQLiteProvider)
                    orm_provider = "LannoTo.SQLite.SQLiteProvide";
                else if (IsMySqlProvider)
                    orm_provider = "LannoTo.MySQL.MySqlProvider";
                else if (IsOdpOracleProvider)
                    orm_provider = "LannoTo.Oracle.Odp.OracleProvider";
                else if (IsOracleProvider)
                    orm_provider = "LannoTo.Oracle.OracleProvider";
                else if (IsSqlProvider)
                    orm_provider = "LannoTo.SqlClient.Sql2005Provider";
                else if (IsFirebirdProvider)
                    orm_provider = "LannoTo.Firebird.FirebirdProvider";
            }
            else if (MyDataContext.Framework == LannoTo.CodeGenerator.Framework.Linq2Sql)
            {
                // Only a SQL Server provider maps to a name for this framework, and likewise for
                // NHibernate below.
                if (IsSqlProvider)
                    orm_provider = "System.Data.Linq.SqlClient.Sql2005Provider";
            }
            else if (MyDataContext.Framework == LannoTo.CodeGenerator.Framework.NHibernate)
            {
                if (IsSqlProvider)
                    orm_provider = "NHibernate.Dialect.MsSql2005Dialect";
            }

            // The provider is only written when a match was found and it differs, so an unknown
            // provider leaves the existing setting untouched. The write has its own transaction,
            // nested in the caller's when one is open, since the first use of the data source may
            // come outside any.
            if (orm_provider != null && orm_provider != MyDataContext.Provider)
                using (Transaction t = MyDataContext.Store.TransactionManager.BeginTransaction(LannoTo.ORDesigner.Resources.ResourceStrings.Trans_UpdateConnection))
                {
                    MyDataContext.Provider = orm_provider;
                    t.Commit();
                }
        }
    }
}
