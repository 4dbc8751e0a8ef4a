/*
 * Turns database schema objects (tables, views, stored procedures and functions) into designer
 * model elements, and links those elements with associations built from the database's foreign
 * keys. A caller sets or checks the connection through the data source, then adds items. Tables
 * become data classes with one property per column. Procedures become methods and, when they
 * return rows, a result class. After each table is added, foreign-key constraints known to the
 * already-imported tables become associations. Problems that should not stop the whole import are
 * collected in the Errors list instead of being thrown. Each model change runs inside its own
 * store transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using LannoTo.CodeGenerator;
using LannoTo.CodeGenerator.Utility;
using LannoTo.ORDesigner;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.MsSqlSchema;
using LannoTo.ORDesigner.Properties;
using LannoTo.ORDesigner.Resources;
using LannoTo.ORDesigner.VSDesignerWrap;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.Data.Schema;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Each instance wraps one DataContext. A null context makes ValidateState throw
    /// ObjectDisposedException from the public entry points that call it.
    /// </summary>
    internal class ModelBuilder : IModelBuilder, IDisposable
    {
        /// <summary>
        /// Collects problems that do not stop an import, such as a missing schema object or a
        /// procedure whose columns do not fit the target class. Callers inspect this list after
        /// adding items; it is never cleared here.
        /// </summary>
        internal List<Exception> Errors = new List<Exception>();
        private readonly DataContext dataContext;
        /// <summary>
        /// Backing field for UI; stays null until the getter first creates a default
        /// ModelBuilderUI, unless a caller assigns one.
        /// </summary>
        private IModelBuilderUI _UI;
        /// <summary>
        /// Set by DoClose on its first run so that later Close or Dispose calls return at once.
        /// </summary>
        private bool Closed;
        /// <summary>
        /// Signature for the optional callback of AddAssociation. It receives the still-open
        /// transaction, and the callback decides whether to commit it.
        /// </summary>
        public delegate void UpdateAssociationDelegate(Transaction transaction, Association association);

        public ModelBuilder(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Looked up on every access through the context; yields null when there is no context.
        /// </summary>
        private DatabaseSourceWithMeta MyDataSource
        {
            get { return GetDataSource(dataContext); }
        }

        private static DatabaseSourceWithMeta GetDataSource(DataContext dataContext)
        {
            if (dataContext == null) return null;
            return dataContext.MyDataSource;
        }

        /// <summary>
        /// Add a new Data Class (for a table, view, etc..)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="itemName"></param>
        /// <param name="columnNames"></param>
        public void AddItem(ItemType type, string itemName, IList<string> columnNames)
        {
            // The suspend counter is raised before the work and lowered in finally, so it stays
            // balanced when AddItem2 throws. Nested calls simply count up and down. The exception
            // is logged and then rethrown unchanged.
            try
            {
                MyDataSource.SuspendSchemaChangeNotification++;
                AddItem2(type, itemName, columnNames);
            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so schema change notifications are not left
                // suspended.
                MyDataSource.SuspendSchemaChangeNotification--;
            }
        }

        /// <summary>
        /// Same counter pattern as AddItem, but without logging. The named class is looked up, and
        /// a procedure's method is attached to it through AddDataMethod.
        /// </summary>
        public void AddRelatedMethod(string existingClassName, string itemName, IList<string> columnNames)
        {
            try
            {
                MyDataSource.SuspendSchemaChangeNotification++;
                AddRelatedMethod2(existingClassName, itemName, columnNames);
            }
            finally
            {
                MyDataSource.SuspendSchemaChangeNotification--;
            }
        }

        /// <summary>
        /// A null name starts an unnamed store transaction; any other value names it. A non-null
        /// transaction is wrapped so that it is exposed through the ITransaction interface together
        /// with this builder.
        /// </summary>
        public ITransaction BeginTransaction(string transactionName)
        {
            ValidateState();
            Transaction transaction = transactionName == null
                                          ? dataContext.Store.TransactionManager.BeginTransaction()
                                          : dataContext.Store.TransactionManager.BeginTransaction(transactionName);
            if (transaction != null)
            {
                return new ModelBuilderTransactionWrapper(transaction, this);
            }
            return null;
        }

        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Public disposal path: runs DoClose and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Two checks must both pass. The provider must be valid as a connection provider, and it
        /// must be licensed, or else accepted by the user through the UI prompt in
        /// IsWantedProvider.
        /// </summary>
        public bool IsAcceptableProvider(string providerName)
        {
            ValidateState();
            if (!ConnectionStringUtil.IsValidProvider(providerName)) return false;
            if (!IsWantedProvider(UI, providerName)) return false;

            return true;
        }

        /// <summary>
        /// Explicit interface form. It returns null when either argument is not the concrete
        /// DataClass type; otherwise it adds the association with default member names.
        /// </summary>
        IAssociation IModelBuilder.AddAssociation(IDataClass parent, IDataClass child)
        {
            var newParent = parent as DataClass;
            var newChild = child as DataClass;
            if (newParent != null && newChild != null)
            {
                return AddAssociation(newParent, newChild);
            }
            return null;
        }

        /// <summary>
        /// Same rule as AddAssociation: an inheritance is created only when both arguments are
        /// concrete DataClass objects, and otherwise null is returned.
        /// </summary>
        IInheritance IModelBuilder.AddInheritance(IDataClass parent, IDataClass child)
        {
            var newParent = parent as DataClass;
            var newChild = child as DataClass;
            if (newParent != null && newChild != null)
            {
                return AddInheritance( newParent, newChild);
            }
            return null;
        }

        /// <summary>
        /// Save the project item
        /// </summary>
        public void Save()
        {
            // A context loaded without the designer saves its own document, if there is one.
            // Otherwise the project item is saved, and that branch expects CurrentDocument to be
            // set.
            ValidateState();
            if (dataContext.LoadedWithoutDesigner)
            {
                if (dataContext.CurrentDocument != null)
                {
                    dataContext.CurrentDocument.Save();
                }
            }
            else
            {
                if (dataContext.CurrentDocument.ProjectItem != null)
                {
                    dataContext.CurrentDocument.ProjectItem.Save(null);
                }
            }
        }

        /// <summary>
        /// Set the Connection string
        /// </summary>
        /// <param name="providerName"></param>
        /// <param name="runtimeConnectionString"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public bool SetConnection(string providerName, string runtimeConnectionString, int version)
        {
            // Returns true when nothing needs to change or the new connection was stored. It
            // returns false when the provider is refused, the user declines to replace the
            // existing connection, the old connection could not be cleared, or the user cancels
            // the password prompt.
            ValidateState();
            // A connection similar to the current one is kept as it is, and the method reports
            // success without asking the user anything.
            if (!MyDataSource.IsSimilarDataConnection(providerName, runtimeConnectionString))
            {
                if (!IsAcceptableProvider(providerName)) return false;

                //To make sure the provider name and connection string is ok.
                MyDataSource.CleanDataConnection(providerName, runtimeConnectionString);

                //Check exist connection
                if (!dataContext.DesignConnection.IsEmpty)
                {
                    // An existing design connection is replaced only with the user's consent.
                    if (!UI.ShouldReplaceConnection(dataContext.DesignConnection.ConnectionString, runtimeConnectionString)) return false;

                    MyDataSource.ClearConnection();
                    // Still having a connection after ClearConnection means it was not removed, so
                    // the method stops without overwriting it.
                    if (!dataContext.DesignConnection.IsEmpty)
                    {
                        return false;
                    }
                }

                // The tri-state result comes from CheckForSensitiveInfo. Null means the user
                // cancelled, and only an explicit true lets the password be stored.
                var storePasswordInConnectionFiles = CheckForSensitiveInfo(UI, providerName, runtimeConnectionString);
                if (storePasswordInConnectionFiles == null) return false;

                MyDataSource.SetDataConnection(providerName, runtimeConnectionString, storePasswordInConnectionFiles == true, version);
            }
            return true;
        }

        public IDataContext ObjectModel
        {
            get { return dataContext; }
        }

        /// <summary>
        /// Lazily creates a default ModelBuilderUI on first read. A caller may assign another
        /// implementation, for example one that does not prompt.
        /// </summary>
        public IModelBuilderUI UI
        {
            get
            {
                if (_UI == null) _UI = new ModelBuilderUI();
                return _UI;
            }
            set { _UI = value; }
        }

        /// <summary>
        /// Add the association elements need setting the default values separately.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <returns></returns>
        public static Association AddAssociation(DataClass parent, DataClass child)
        {
            return AddAssociation(parent, child, true);
        }

        /// <summary>
        /// Add the association elements.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="setDefaultMemberNames">Whether Set a property names used in the association</param>
        /// <returns></returns>
        public static Association AddAssociation(DataClass parent, DataClass child, bool setDefaultMemberNames)
        {
            return AddAssociation(parent, child, setDefaultMemberNames, null);
        }

        /// <summary>
        /// Add the association elements.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="updateAssociationCallBack">When adding and commiting transaction finished. we can update association with additional informations <see cref="UpdateAssociationDelegate"/></param>
        /// <param name="setDefaultMemberNames">Whether Set a property names used in the association</param>
        /// <returns></returns>
        public static Association AddAssociation(DataClass parent, DataClass child, bool setDefaultMemberNames, UpdateAssociationDelegate updateAssociationCallBack)
        {
            // The association is built inside a named store transaction. Without a callback it is
            // committed here. With a callback, the open transaction is handed over, and the using
            // block then disposes it, so only what the callback commits is kept.
            Association newAssociation;
            using (Transaction t = parent.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_AddRelation))
            {
                newAssociation = new Association(parent, child);
                if (setDefaultMemberNames)
                {
                    newAssociation.SetDefaultMemberNames();
                }
                if (updateAssociationCallBack == null)
                {
                    t.Commit();
                    return newAssociation;
                }
                updateAssociationCallBack(t, newAssociation);
            }
            return newAssociation;
        }

        /// <summary>
        /// Builds a property for a column and then marks it as a primary key when the table's
        /// primary-key constraint names the column. AutoSync is worked out after that, because it
        /// depends on the primary-key flag.
        /// </summary>
        internal MemberProperty ToMemberPeroperty(Store store, IDBSchemaColumn column, IDBSchemaTable table)
        {
            MemberProperty field = ToMemberPeroperty(store, column);

            IDBSchemaPrimaryKeyConstraint constraint = GetPrimaryConstraint(table);
            if (constraint != null)
            {
                foreach (IDBSchemaColumn col in constraint.Columns)
                {
                    if (IsSameColumnName(field, col))
                    {
                        field.PrimaryKey = true;
                    }
                }
            }

            if (field.Autogenerated && field.PrimaryKey)
            {
                field.AutoSync = AutoSync.OnInsertAndUpdate;
            }
            else
            {
                field.AutoSync = field.Autogenerated ? AutoSync.OnInsert : AutoSync.Default;
            }
            return field;
        }

        /// <summary>
        /// Builds an unattached property from schema data: quoted source name, nullability, the
        /// .NET type name, and a primary-key flag that starts as false. The caller decides the key,
        /// the name and the owning class.
        /// </summary>
        private MemberProperty ToMemberPeroperty(Store store, IDBSchemaColumn column)
        {
            //PK field is set elsewhere.  This needs to be more complicated because it should be set based on the PK state of the *Table*, not the column.
            var field = new MemberProperty(store)
                            {
                                Source = MyDataSource.GetQuotedName(column),
                                Nullable = column.IsNullable,
                                Type = GetUrtType(column).FullName,
                                PrimaryKey = false
                            };


            // The native type is copied as the server type only for the six providers listed. For
            // any other provider, ServerType is left unset.
            if (MyDataSource.IsSqlProvider)
            {
                field.ServerType = column.NativeType;
            }
            else if (MyDataSource.IsOleProvider)
            {
                field.ServerType = column.NativeType;
            }
            else if (MyDataSource.IsSQLiteProvider)
            {
                field.ServerType = column.NativeType;
            }
            else if (MyDataSource.IsMySqlProvider)
            {
                field.ServerType = column.NativeType;
            }
            else if (MyDataSource.IsOracleProvider)
            {
                field.ServerType = column.NativeType;
            }
            else if (MyDataSource.IsOdpOracleProvider)
            {
                field.ServerType = column.NativeType;
            }

            // A column counts as a timestamp when its native type equals TIMESTAMP, compared
            // ignoring case. A timestamp column, an identity column or a computed column is
            // treated as generated by the database.
            field.TimeStamp = SQLServerIsTimestamp(column);
            if (!(MyDataSource.IsOleProvider && field.PrimaryKey))
            {
                field.Autogenerated = field.TimeStamp || IsIdentityColumn(column) || column.IsComputed;
            }
            // A column comment becomes the property's summary, creating the Document element first
            // if the property has none.
            if (!String.IsNullOrEmpty(column.Comment))
            {
                if (field.Document == null)
                {
                    field.Document = new Document(field.Store, (PropertyAssignment[])null);
                }
                field.Document.Summary = column.Comment;
            }
            // Properties made from columns are always writable. Their concurrency check comes from
            // WhichUpdateCheck.
            field.ReadOnly = false;
            field.UpdateCheck = WhichUpdateCheck(column);
            
            return field;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Version is irrelevant")]
        private MemberProperty AddDataColumn(DataClass myClass, IDBSchemaColumn column)
        {
            // Adds a column to a class under a member name that is unique within the class. Camel
            // casing is applied again after MakeName when the option is on.
            MemberProperty field = ToMemberPeroperty(myClass.Store, column);
            
            field.Name = MakeName(myClass, column.Name);
            if (DesignerOptions.EnableCamelName)
            {
                field.Name = field.Name.MakeCamelName();
            }
            myClass.MemberProperty.Add(field);
            return field;
        }

        /// <summary>
        /// Identity detection depends on the provider. OLE columns expose an AutoIncrement property
        /// that is read by reflection. SQLite and SQL Server read a boolean entry in the column's
        /// UnderlyingProperties. MySQL checks whether the Extra entry equals auto_increment.
        /// Oracle, ODP and every other provider report false. A missing entry, or one that is not a
        /// bool, yields false.
        /// </summary>
        private bool IsIdentityColumn(IDBSchemaColumn column)
        {
            if (MyDataSource.IsOleProvider)
            {
                // Reflection is used because the property is not part of the column interface; the
                // OLE column type is expected to define it.
                PropertyInfo prop = column.GetType().GetProperty("AutoIncrement");
                return (bool) prop.GetValue(column, null);
            }
            if (MyDataSource.IsSQLiteProvider)
            {
                object valObj = null;
                if (column.UnderlyingProperties.ContainsKey("AutoIncrement"))
                {
                    valObj = column.UnderlyingProperties["AutoIncrement"];
                }
                return valObj is bool && (bool)valObj;
            }
            if (MyDataSource.IsSqlProvider)
            {
                object valObj = null;
                if (column.UnderlyingProperties.ContainsKey("IsIdentity"))
                {
                    valObj = column.UnderlyingProperties["IsIdentity"];
                }
                return valObj is bool && (bool)valObj;
            }
            if (MyDataSource.IsMySqlProvider)
            {
                object valObj = null;
                if (column.UnderlyingProperties.ContainsKey("Extra"))
                {
                    valObj = column.UnderlyingProperties["Extra"];
                }
                return valObj is string && (string)valObj == "auto_increment";
            }
            if (MyDataSource.IsOracleProvider)
            {
                return false;
            }
            if (MyDataSource.IsOdpOracleProvider)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Adds the chosen columns to the class and then applies rules that apply to the whole
        /// class. A single timestamp column switches the update check off for every property.
        /// Primary keys are marked only when all key columns were imported. AutoSync is then worked
        /// out again for every property.
        /// </summary>
        internal void AddDataColumns(IDBSchemaTable table, IEnumerable<IDBSchemaColumn> FoundColumns, DataClass myClass)
        {
            bool hasTimeStamp = false;
            foreach (IDBSchemaColumn col in FoundColumns)
            {
                MemberProperty newColumn = AddDataColumn(myClass, col);
                hasTimeStamp |= newColumn.TimeStamp;
            }

            // When a timestamp column exists, it alone is used for concurrency, so the other
            // columns are not compared on update.
            if (hasTimeStamp)
            {
                foreach (var p in myClass.MemberProperty)
                {
                    p.UpdateCheck = UpdateCheck.Never;
                }
            }

            // A key that is only partly imported is ignored. For example, with key (OrderId,
            // LineNo) and only OrderId selected, no property is marked as a key.
            IDBSchemaPrimaryKeyConstraint primaryConstraint = GetPrimaryConstraint(table);
            if (primaryConstraint != null && ContainsAllColumns(myClass, primaryConstraint.Columns))
            {
                foreach (IDBSchemaColumn col in primaryConstraint.Columns)
                {
                    MemberProperty field = FindProperty(myClass, col);
                    if (field != null)
                    {
                        field.PrimaryKey = true;
                    }
                }
            }
            foreach (var p in myClass.MemberProperty)
            {
                if (p.Autogenerated && p.PrimaryKey)
                {
                    p.AutoSync = AutoSync.OnInsertAndUpdate;
                }
                else if (p.Autogenerated)
                {
                    p.AutoSync = AutoSync.OnInsert;
                }
                else
                {
                    p.AutoSync = AutoSync.Default;
                }
            }
        }

        /// <summary>
        /// Imports a procedure or function as a method. With no existing class, a procedure that
        /// returns rows gets a new result class, and a scalar one becomes a method on the context.
        /// With an existing class, the returned columns must match the class properties. Failures
        /// are added to Errors, and the early returns inside the transaction leave it uncommitted.
        /// </summary>
        private void AddDataMethod(DataClass existingClass, string procedureName, IList<string> columnNames)
        {
            if (dataContext == null)
            {
                return;
            }
            // A missed lookup triggers one connection refresh and a second lookup before the
            // procedure is reported as missing.
            IDBSchemaProcedure procedure = MyDataSource.SchemaServer.Procedures[procedureName];
            if (procedure == null)
            {
                MyDataSource.UpdateConnection();
                procedure = MyDataSource.SchemaServer.Procedures[procedureName];
            }
            if (procedure == null)
            {
                Errors.Add(new DataNoSchemaInfoException(procedureName));
                return;
            }
            IEnumerable<IDBSchemaColumn> FoundColumns;
            // A non-empty name list limits the imported columns to those names; null or an empty
            // list takes every column the procedure returns.
            if (columnNames != null && columnNames.Count > 0)
            {
                FoundColumns = GetSelectedColumns(procedure.ReturnedColumns, columnNames);
            }
            else
            {
                FoundColumns = procedure.ReturnedColumns;
            }
            using (Transaction t = dataContext.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_AddProcedure))
            {
                // A procedure that returns rows needs a class: either a new result class or an
                // existing class whose every property matches a returned column by name and type.
                if (procedure.ReturnsRows)
                {
                    if (existingClass == null)
                    {
                        existingClass = CreateResultsClass(procedure, FoundColumns);
                        // A failed result-class creation ends the import without an error entry
                        // and without committing.
                        if (existingClass == null)
                        {
                            return;
                        }
                    }
                    else if (!ContainsJustColumns(existingClass, FoundColumns))
                    {
                        Errors.Add(new DataMethodSchemaMismatchException(procedureName));
                        return;
                    }
                }
                else if (existingClass == null)
                {
                    // A procedure that returns no rows and has no target class becomes a global
                    // method. It is committed here, because it does not reach the shared code
                    // below.
                    AddDataMethodGlobalScalar(procedureName, procedure);
                    t.Commit();
                    return;
                }
                else
                {
                    Errors.Add(new DataMethodSchemaMismatchException(procedureName));
                    return;
                }
                // The method name is made unique against all the names the context has already
                // generated.
                string NewMethodName = MakeMethodName(procedure.Name);
                StoredProcedure newProc;
                // For the ODP provider, the name stored as the database procedure is read by
                // reflection from a PackageMethodName property on the schema object, rather than
                // taken from the requested name.
                if (MyDataSource.IsOdpOracleProvider)
                {
                    var type = procedure.GetType();
                    var packageMethodName = (string)type.InvokeMember("PackageMethodName", BindingFlags.GetProperty, null, procedure, null);
                    newProc = AddDataMethod(existingClass.Store, NewMethodName, packageMethodName, procedure);
                }
                else
                {
                    newProc = AddDataMethod(existingClass.Store, NewMethodName, procedureName, procedure);
                }

                newProc.DataClass = existingClass;
                dataContext.RelatedMethod.Add(newProc);
                t.Commit();
            }
        }

        /// <summary>
        /// Creates the method element with its flags. It is scalar whenever the procedure returns
        /// no rows, and its type is always SelectMethod. Every schema parameter is added in order.
        /// The caller attaches the method to a class or to the context.
        /// </summary>
        private StoredProcedure AddDataMethod(Store store, string NewMethodName, string procedureName, IDBSchemaProcedure procedure)
        {
            var newProc = new StoredProcedure(store)
                              {
                                  Name = NewMethodName, 
                                  IsFunction = procedure.IsFunction,
                                  IsScalar = !procedure.ReturnsRows, 
                                  MethodType = RelatedMethodType.SelectMethod
                              };
            newProc.DBSProcName = procedureName;
            foreach (IDBSchemaParameter parameter in procedure.Parameters)
            {
                AddDataMethodParameter(newProc, parameter);
            }
            return newProc;
        }

        /// <summary>
        /// Global methods are made unique only among the context's existing related methods.
        /// </summary>
        private void AddDataMethodGlobalScalar(string procedureName, IDBSchemaProcedure procedure)
        {
            string NewMethodName = MakeName(dataContext.RelatedMethod, procedure.Name);
            StoredProcedure newProc = AddDataMethod(dataContext.Store, NewMethodName, procedureName, procedure);
            dataContext.RelatedMethod.Add(newProc);
        }

        /// <summary>
        /// Converts one schema parameter. The provider's parameter prefix is removed to get the
        /// database name, and a unique member name is made from what is left. The database type
        /// text depends on the provider, and the direction is mapped onto the code generator's
        /// enum.
        /// </summary>
        private void AddDataMethodParameter(StoredProcedure newProc, IDBSchemaParameter parameter)
        {
            var newPar = new MethodParameter(newProc.Store);
            var pname = new StringBuilder(parameter.Name);
            // Only a leading, case-sensitive match is removed. For example, with prefix @, the
            // name @CustomerId becomes CustomerId, while a name without the prefix is kept as it
            // is.
            if (MyDataSource.ParameterPrefix != null && parameter.Name.StartsWith(MyDataSource.ParameterPrefix, StringComparison.Ordinal))
            {
                pname.Remove(0, MyDataSource.ParameterPrefix.Length);
            }
            newPar.DBName = pname.ToString();
            newPar.Name = MakeName(newProc.MethodParameters, pname.ToString());

            if (MyDataSource.IsSqlProvider)
            {
                // A SQL Server user-defined type is recorded as unsupported, but the parameter is
                // still added.
                if (parameter.ProviderSpecificTypeId == (int) SqlDbType.Udt)
                {
                    Errors.Add(new UnsupportedDatabaseObjectTypeException());
                }
                newPar.DBType = SqlServerUtils.GetSqlParameter(parameter);
            }
            else if (MyDataSource.IsOracleProvider)
            {
                int precision = parameter.Precision;
                int scale = parameter.Scale;
                // The Oracle NUMBER type is written with precision and scale when both are zero or
                // more; 10 and 2 give NUMBER(10,2). A positive precision with a negative scale
                // gives NUMBER(5) for precision 5. A negative precision leaves DBType unset. Other
                // native types are copied unchanged.
                switch (parameter.NativeType)
                {
                    case "NUMBER":
                        if (precision >= 0 && scale >= 0)
                            newPar.DBType = String.Format("NUMBER({0},{1})", precision, scale);
                        else if (precision > 0 && scale < 0)
                            newPar.DBType = String.Format("NUMBER({0})", precision);
                        break;
                    default:
                        newPar.DBType = parameter.NativeType;
                        break;
                }
            }
            else if (MyDataSource.IsOdpOracleProvider)
            {
                newPar.DBType = parameter.UserDataType;
            }
            else
            {
                newPar.DBType = parameter.NativeType;
            }

            // The CLR type goes through the SQL Server mapping whatever the provider; for other
            // providers only the rule that a one-character string becomes char takes effect.
            newPar.CLRType = GetUrtType(parameter).FullName;
            // Directions that are not in the four cases leave Direction at its default value.
            switch (parameter.Direction)
            {
                case System.Data.ParameterDirection.Input:
                    newPar.Direction = global::LannoTo.CodeGenerator.ParameterDirection.In;
                    break;
                case System.Data.ParameterDirection.InputOutput:
                    newPar.Direction = global::LannoTo.CodeGenerator.ParameterDirection.InOut;
                    break;
                case System.Data.ParameterDirection.Output:
                    newPar.Direction = global::LannoTo.CodeGenerator.ParameterDirection.Out;
                    break;
                case System.Data.ParameterDirection.ReturnValue:
                    newPar.Direction = global::LannoTo.CodeGenerator.ParameterDirection.Return;
                    break;
            }
            newPar.Version = PropertyVersion.Current;
            newProc.MethodParameters.Add(newPar);
        }

        /// <summary>
        /// Adds a table or view by name, refreshing the connection once if the first lookup fails.
        /// The schema name becomes the class name root. The requested name becomes the source,
        /// except for Firebird, which uses the schema name. After the class is added, foreign keys
        /// are linked to the tables already in the model.
        /// </summary>
        internal DataClass AddDataTable(string tableName, IEnumerable<string> columnNames)
        {
            IDBSchemaTable table = MyDataSource.SchemaServer.Tables[tableName];
            if (table == null)
            {
                MyDataSource.UpdateConnection();
                table = MyDataSource.SchemaServer.Tables[tableName];
            }
            if (table == null)
            {
                Errors.Add(new DataNoSchemaInfoException(tableName));
                return null;
            }
            IEnumerable<IDBSchemaColumn> FoundColumns;
            // An empty or null name list imports every column; otherwise only the named columns
            // that exist, in the order of the list.
            if (columnNames != null && columnNames.Count() > 0)
            {
                FoundColumns = GetSelectedColumns(table.Columns, columnNames);
            }
            else
            {
                FoundColumns = table.Columns;
            }
            string tableSourceName = table.Name;
            DatabaseType dbType = SqlIdentifier.GetDbType(MyDataSource.SchemaServer);
            if (dbType == DatabaseType.Firebird)
            {
                tableName = table.Name;
            }
            // The schema name is passed as the class name root, and the possibly adjusted
            // requested name is passed as the source.
            DataClass newTable = AddDataTable(tableSourceName, FoundColumns, table, tableName);

            // With the short-name option on, the source is replaced by the name from
            // GetShortTableName.
            if (DesignerOptions.UseShortTableName)
            {
                newTable.Source = GetShortTableName(table);
            }

            // Runs after the class and its columns exist, because matching foreign keys needs the
            // properties.
            AddRelations(dataContext, newTable);
            return newTable;
        }

        /// <summary>
        /// Returns the schema object's name unchanged.
        /// </summary>
        private string GetShortTableName(IDBSchemaTable table)
        {
            var name = table.Name;
            return name;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Version is irrelevant")]
        internal DataClass AddDataTable(string ClassNameRoot, IEnumerable<IDBSchemaColumn> FoundColumns, IDBSchemaTable table, string tableSourceName)
        {
            // Builds a class and adds it to the context. A table, when given, is stored as the
            // class's schema link, which AddRelations and GetExistingForeignConstraints later read
            // back. Procedure result classes pass a null table, so they get no link and no primary
            // key.
            var list = new DataClass(dataContext.Store);
            
            if (table != null)
            {
                MyDataSource.SetMetaTable(list, table);
            }

            list.Name = MakeDataClassName(ClassNameRoot);
            // The class name is set before UpdateMemberNameProperty, which works from the context
            // and the new class.
            DataClass.UpdateMemberNameProperty(list, dataContext);
            list.Source = tableSourceName;
            dataContext.Elements.Add(list);
            AddDataColumns(table, FoundColumns, list);
            return list;
        }

        /// <summary>
        /// Adds an empty property in its own transaction. It is made unique against its siblings
        /// only after it is added to the class.
        /// </summary>
        public static MemberProperty AddEmptyDataProperty(DataClass ExistingClass)
        {
            MemberProperty newField;

            using (Transaction t = ExistingClass.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_AddProperty))
            {
                newField = new MemberProperty(ExistingClass.Store);
                ExistingClass.MemberProperty.Add(newField);
                // Called after the add so that the uniqueness check can see the other properties
                // of the class.
                DomainClassInfo.SetUniqueName(newField, newField.Name);
                t.Commit();
            }
            return newField;
        }

        /// <summary>
        /// Adds a blank class in its own transaction; its name is made unique after it joins the
        /// context.
        /// </summary>
        public DataClass AddEmptyDataTable()
        {
            DataClass newTable;

            using (Transaction t = dataContext.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_AddTable))
            {
                newTable = new DataClass(dataContext.Store);
                dataContext.Elements.Add(newTable);
                DomainClassInfo.SetUniqueName(newTable, newTable.Name);
                t.Commit();
            }
            return newTable;
        }

        /// <summary>
        /// The store's constructor takes the child first and the parent second, which is the
        /// reverse of this method's parameters.
        /// </summary>
        public static Inheritance AddInheritance(DataClass parent, DataClass child)
        {
            Inheritance newInheritance;
            using (Transaction t = parent.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_AddInheritance))
            {
                newInheritance = new Inheritance(child, parent);
                t.Commit();
            }
            return newInheritance;
        }

        /// <summary>
        /// Tables and views both go through AddDataTable. Procedures and functions become methods
        /// with no target class. Other item types do nothing.
        /// </summary>
        private void AddItem2(ItemType type, string itemName, IList<string> columnNames)
        {
            ValidateState();
            switch (type)
            {
                case ItemType.Table:
                    AddDataTable(itemName, columnNames);
                    break;
                case ItemType.StoredProcedure:
                case ItemType.Function:
                    AddDataMethod(null, itemName, columnNames);
                    break;
                case ItemType.View:
                    AddDataTable(itemName, columnNames);
                    break;
            }
        }

        /// <summary>
        /// Makes one association from a foreign key. It uses the property names rather than the
        /// database column names, marks the association as not unique, and derives the cardinality,
        /// delete rule and delete-on-null flag. Default member names are set last, once the keys
        /// are known.
        /// </summary>
        private void AddLink(DataContext dc, IDBSchemaForeignKeyConstraint relation, DataClass newParent, DataClass newChild)
        {
            using (Transaction t = dc.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_AddRelation))
            {
                // Default member names are skipped here and set again after the key fields are
                // filled in, since naming may depend on them.
                Association association = AddAssociation(newParent, newChild, false);
                if (association != null)
                {
                    association.FKSource = JoinColumnNames(relation.ParentColumns, newParent);
                    association.FKTarget = JoinColumnNames(relation.ChildColumns, newChild);
                    association.Unique = false;
                    // One-to-one when the child's foreign-key columns are exactly its primary key;
                    // otherwise one-to-many.
                    association.Cardinality = IsOneToOne(newChild, relation.ChildColumns) ? CardinalityEnum.OneToOne : CardinalityEnum.OneToMany;
                    association.DeleteRule = relation.DeleteRule;
                    // Delete-on-null holds only for a cascading delete with no nullable child
                    // column.
                    association.DeleteOnNull = GetDeleteOnNull(relation);
                    association.SetDefaultMemberNames();
                }
                t.Commit();
            }
        }

        /// <summary>
        /// A class that is not found gives null, which AddDataMethod treats as a request for a new
        /// result class or a global method.
        /// </summary>
        private void AddRelatedMethod2(string existingClassName, string itemName, IList<string> columnNames)
        {
            DataClass existingClass = dataContext.FindDataClass(existingClassName);
            AddDataMethod(existingClass, itemName, columnNames);
        }

        /// <summary>
        /// Links one foreign key between classes that map to its parent and child tables. Only the
        /// first pair of classes holding all the needed columns gets a link, and the loops end
        /// there.
        /// </summary>
        public void AddRelations(IDBSchemaForeignKeyConstraint foreignConstraint)
        {
            IEnumerable<DataClass> ParentClasses = GetExistingTable(dataContext, foreignConstraint.ParentTable);
            IEnumerable<DataClass> ChildClasses = GetExistingTable(dataContext, foreignConstraint.ChildTable);

            foreach (DataClass newParent in ParentClasses)
            {
                foreach (DataClass newChild in ChildClasses)
                {
                    if (ContainsAllColumns(newChild, foreignConstraint.ChildColumns) && ContainsAllColumns(newParent, foreignConstraint.ParentColumns))
                    {
                        AddLink(dataContext, foreignConstraint, newParent, newChild);
                        return;
                    }
                }
            }
        }

        // if the table exists, also see if there are relations that need to be added.
        internal void AddRelations(DataContext dc, DataClass newTable)
        {
            // Links a newly added class in both directions, using foreign keys gathered from every
            // table already in the context. Keys where the new table is the child link it to each
            // matching parent class. Keys where it is the parent link it to each matching child
            // class. A class without a schema link is skipped.
            if (dc == null || newTable == null)
            {
                return;
            }
            IDBSchemaTable table = MyDataSource.GetMetaTable(newTable);
            if (table == null)
            {
                return;
            }
            // for now we always refresh the foreign constraints
            IEnumerable<IDBSchemaForeignKeyConstraint> allKeys = GetExistingForeignConstraints(dc);
            // Arrays are used because the combined key list is read twice.
            IDBSchemaForeignKeyConstraint[] childKeys =
                allKeys.Where(o => IsSameTable(o.ChildTable, table)).ToArray();
            
            IDBSchemaForeignKeyConstraint[] parentKeys =
                allKeys.Where(o => IsSameTable(o.ParentTable, table)).ToArray();

            foreach (IDBSchemaForeignKeyConstraint key in childKeys)
            {
                var parentClasses = GetExistingTable(dc, key.ParentTable);
                foreach (DataClass newParent in parentClasses)
                {
                    if (ContainsAllColumns(newTable, key.ChildColumns) && ContainsAllColumns(newParent, key.ParentColumns))
                    {
                        AddLink(dc, key, newParent, newTable);
                    }
                }
            }

            foreach (IDBSchemaForeignKeyConstraint key in parentKeys)
            {
                var childClasses = GetExistingTable(dc, key.ChildTable);
                foreach (DataClass newChild in childClasses)
                {
                    // The identity check stops a self-referencing key from being added a second
                    // time, since the child pass has already linked that pair.
                    if (newTable != newChild && ContainsAllColumns(newTable, key.ParentColumns) && ContainsAllColumns(newChild, key.ChildColumns))
                    {
                        AddLink(dc, key, newTable, newChild);
                    }
                }
            }
        }

        /// <summary>
        /// Checks for sensitive info.
        /// </summary>
        /// <param name="UI">Callback to provide the user a chance to enter/ignore sensitive information.</param>
        /// <param name="runtimeConnectionString">The connection string.</param>
        /// <returns>True if should store sensitive info in configuration files; false if should not store sensitive info ; null if user canceled operation</returns>
        public static bool? CheckForSensitiveInfo(IModelBuilderUI UI, string providerName, string runtimeConnectionString)
        {
            // The user is asked only when the connection string holds sensitive data and no web
            // project is open. In all other cases storing is allowed.
            if (ConnectionStringUtil.HasSensitiveInfo(providerName, runtimeConnectionString) && !MyProjectUtil.IsAnyWebProject())
            {
                return UI.ShouldStorePassword();
            }
            return true;
        }

        /// <summary>
        /// An empty column list counts as not contained, so a constraint with no columns never
        /// produces a link.
        /// </summary>
        private bool ContainsAllColumns(DataClass table, ICollection<IDBSchemaColumn> columns)
        {
            if (columns.Count == 0) {
                return false;
            }
            foreach (IDBSchemaColumn column in columns) {
                if (!ContainsColumn(table, column)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when each column maps to a property marked as a primary key; an empty list yields
        /// true.
        /// </summary>
        private bool ContainsAllPKColumns(DataClass table, IEnumerable<IDBSchemaColumn> columns)
        {
            foreach (IDBSchemaColumn column in columns) {
                if (!ContainsPKColumn(table, column)) {
                    return false;
                }
            }
            return true;
        }

        private bool ContainsColumn(DataClass table, IDBSchemaColumn column)
        {
            return FindProperty(table, column) != null;
        }

        /// <summary>
        /// A property counts as present only when a column matches it by both name and type.
        /// </summary>
        private bool ContainsColumn(IEnumerable columns, MemberProperty field)
        {
            foreach (IDBSchemaColumn column in columns) {
                if (IsMatchingColumn(field, column)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks that every property has a matching column. Extra columns are allowed, and an
        /// empty property list passes.
        /// </summary>
        private bool ContainsJustColumns(IEnumerable<MemberProperty> properties, IEnumerable columns)
        {

            foreach (MemberProperty field in properties) {
                if (!ContainsColumn(columns, field)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as the overload above, applied to all of a class's properties.
        /// </summary>
        private bool ContainsJustColumns(DataClass table, IEnumerable columns)
        {
            foreach (MemberProperty field in table.MemberProperty) {
                if (!ContainsColumn(columns, field)) {
                    return false;
                }
            }
            return true;
        }

        private bool ContainsPKColumn(DataClass table, IDBSchemaColumn column)
        {
            MemberProperty field = FindProperty(table, column);
            return field != null && field.PrimaryKey;
        }

        /// <summary>
        /// Create a reasonable Dataclass for accessing the stored procedures result set
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="FoundColumns"></param>
        /// <returns></returns>
        private DataClass CreateResultsClass(IDBSchemaProcedure procedure, IEnumerable<IDBSchemaColumn> FoundColumns)
        {
            // Procedure names that contain an underscore get _Result, others get Result. For
            // example, Get_Orders gives Get_Orders_Result and GetOrders gives GetOrdersResult. The
            // name is then made unique by MakeDataClassName.
            string ClassNameRoot = procedure.Name.Contains("_")
                                       ? String.Format("{0}_Result", procedure.Name)
                                       : String.Format("{0}Result", procedure.Name);
            DataClass newTable = AddDataTable(ClassNameRoot, FoundColumns, null, String.Empty);
            if (newTable != null)
            {
                // The result class is not an entity and gets no member name on the context.
                newTable.IsEntityClass = false;
                newTable.MemberName = null;
            }
            return newTable;
        }

        /// <summary>
        /// Only an explicit dispose closes the document. A finalizer call reaches here with false
        /// and skips DoClose.
        /// </summary>
        protected virtual void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                DoClose();
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once. The flag is set before the state check, so a second call returns at once.
        /// Only a document that was opened without the designer is closed here.
        /// </summary>
        private void DoClose()
        {
            if (Closed)
            {
                return;
            }
            Closed = true;
            ValidateState();
            if (dataContext != null)
            {
                if ((dataContext.LoadedWithoutDesigner) && (dataContext.CurrentDocument != null))
                {
                    dataContext.CurrentDocument.Close();
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Design-generated code.")]
        ~ModelBuilder()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns the first property whose source, or name when the source is empty, matches the
        /// column according to the data source's comparison, or null.
        /// </summary>
        private MemberProperty FindProperty(DataClass table, IDBSchemaColumn column)
        {
            foreach (MemberProperty field in table.MemberProperty) {
                if (IsSameColumnName(field, column)) {
                    return field;
                }
            }
            return null;
        }

        /// <summary>
        /// A column without a property gives an empty string, which JoinColumnNames keeps as an
        /// empty entry.
        /// </summary>
        private string GetPropertyNameFromSource(DataClass dataClass, IDBSchemaColumn column)
        {
            MemberProperty field = FindProperty(dataClass, column);
            if (field != null) {
                return field.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Get DeleteOnNull Action for relation
        /// </summary>
        /// <param name="relation"></param>
        /// <returns></returns>
        private static Boolean GetDeleteOnNull(IDBSchemaForeignKeyConstraint relation)
        {
            // Any rule other than Cascade yields false at once.
            if (relation.DeleteRule != System.Data.Rule.Cascade)
            {
                return false;
            }
            // For example, a cascading key on a non-nullable OrderId yields true, but if any child
            // column is nullable the result is false.
            foreach (IDBSchemaColumn column in relation.ChildColumns)
            {
                // if any column is nullable, set deleteOnNull false
                if (column.IsNullable)
                    return false;
            }
            return true;
        }

        //Gets all foreign key IDBSchemaConstraints in a DataContext
        private IEnumerable<IDBSchemaForeignKeyConstraint> GetExistingForeignConstraints(DataContext dc)
        {
            // Tables are gathered by name, so several classes that map to the same table
            // contribute its constraints only once.
            var keys = new List<IDBSchemaForeignKeyConstraint>();
            var list = new Dictionary<string, IDBSchemaTable>();

            foreach (DataClass elem in dc.Elements)
            {
                IDBSchemaTable table1 = MyDataSource.GetMetaTable(elem);
                if (table1 != null && !list.ContainsKey(table1.Name)) { list.Add(table1.Name, table1); }
            }
            foreach (var kvp in list)
            {
                // Views are skipped; only foreign keys declared on base tables are collected.
                if (kvp.Value.IsView == false)
                {
                    foreach (var constraint in kvp.Value.Constraints)
                    {
                        if (constraint is IDBSchemaForeignKeyConstraint)
                        {
                            keys.Add((IDBSchemaForeignKeyConstraint)constraint);
                        }
                    }
                }
            }
            return keys;
        }

        private static IEnumerable<DataClass> GetExistingTable(DataContext dc, IDBSchemaTable rootTable)
        {
            return dc.FindDataClasses(rootTable);
        }

        /// <summary>
        /// Every element is cast to NamedElement, so the collection must hold only named elements.
        /// </summary>
        private static IEnumerable<string> GetNamedList(IEnumerable elements)
        {
            var list = new List<string>();
            foreach (NamedElement element in elements)
            {
                list.Add(element.Name);
            }
            return list;
        }

        /// <summary>
        /// Returns the first primary-key constraint of a base table. Views and null tables give
        /// null.
        /// </summary>
        internal static IDBSchemaPrimaryKeyConstraint GetPrimaryConstraint(IDBSchemaTable table)
        {
            if ((table != null) && (!table.IsView))
            {
                foreach (IDBSchemaConstraint constraint in table.Constraints)
                {
                    var primaryKeyConstraint = constraint as IDBSchemaPrimaryKeyConstraint;
                    if (primaryKeyConstraint != null)
                    {
                        return primaryKeyConstraint;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the properties currently flagged as primary keys; IsOneToOne compares this count
        /// with the number of foreign-key columns.
        /// </summary>
        private static int GetPrimaryKeyMemberCount(DataClass child)
        {
            int num = 0;
            foreach (var p in child.MemberProperty)
            {
                if (p.PrimaryKey)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Runs lazily each time the result is enumerated, follows the order of the names given,
        /// and silently drops names that the column collection does not resolve.
        /// </summary>
        private IEnumerable<IDBSchemaColumn> GetSelectedColumns(IDBSchemaColumns columns, IEnumerable<string> columnNames)
        {
            foreach (string name in columnNames)
            {
                IDBSchemaColumn col = columns[name];
                if (col != null)
                {
                    yield return col;
                }
            }
        }

        /// <summary>
        /// Only SQL Server columns go through the provider type mapping; other providers use the
        /// column's own .NET type as it is.
        /// </summary>
        private Type GetUrtType(IDBSchemaColumn column)
        {
            if (MyDataSource.IsSqlProvider)
                return GetUrtType((SqlDbType)column.ProviderSpecificTypeId, column.UrtType, column.Size);
            return column.UrtType;
        }

        private Type GetUrtType(IDBSchemaParameter parameter)
        {
            return GetUrtType((SqlDbType)parameter.ProviderSpecificTypeId, parameter.UrtType, parameter.Size);
        }

        /// <summary>
        /// Get .NET Type for Database type
        /// </summary>
        /// <param name="providerSpecificTypeId"></param>
        /// <param name="urtType">.NET type for data type</param>
        /// <param name="size">Data Type length if it doesn't apply, set it -1</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Type.GetType(System.String)", Justification = "Unimplemented function")]
        private Type GetUrtType(SqlDbType providerSpecificTypeId, Type urtType, int size)
        {
            // The mapping applies only to the SQL Server provider. Binary types map to the binary
            // type of the chosen framework, Xml maps to XElement, and the listed types fall
            // through to the schema's own type.
            if (MyDataSource.IsSqlProvider)
            {
                switch (providerSpecificTypeId)
                {
                    case SqlDbType.TinyInt://byte	
                        return urtType;
                    case SqlDbType.Binary:		
                    case SqlDbType.Image:		
                    case SqlDbType.Timestamp:
                    case SqlDbType.VarBinary://byte[]
                        // Other frameworks fall back to a byte array.
                        switch (MyDataSource.MyDataContext.Framework)
                        {
                            case Framework.LannoTo:
                                return Assemblies.LannoTo.GetType("LannoTo.Binary");
                            case Framework.Linq:
                                return Assemblies.Linq.GetType("System.Data.Linq.Binary");
                        }
                        return typeof(Byte[]);
                    case SqlDbType.VarChar:
                    case SqlDbType.Char://string
                    case SqlDbType.SmallInt:
                    case SqlDbType.SmallMoney:
                    case SqlDbType.Structured:
                    case SqlDbType.Variant:
                    case SqlDbType.Int:						
                    case SqlDbType.BigInt:
                    case SqlDbType.Bit:
                    case SqlDbType.NChar:
                    case SqlDbType.NText:
                    case SqlDbType.NVarChar:
                    case SqlDbType.Real:
                    case SqlDbType.SmallDateTime:
                    case SqlDbType.DateTime:
                    case SqlDbType.DateTime2:
                    case SqlDbType.Date:
                    case SqlDbType.Time:
                    case SqlDbType.DateTimeOffset:
                    case SqlDbType.Decimal:
                    case SqlDbType.Float:
                    case SqlDbType.Money:
                    case SqlDbType.Text:
                    case SqlDbType.UniqueIdentifier:
                        break;
                    case SqlDbType.Udt:
                        break;
                    case SqlDbType.Xml:
                        return typeof(XElement);
                    default:
                        break;
                }
            }
            // A one-character string column becomes char; for example, char(1) with size 1 maps to
            // Char, while char(2) stays String.
            if (urtType == typeof(string) && size == 1)
                urtType = typeof(char);
            return urtType;
        }

        /// <summary>
        /// The name is compared first, and the type is checked only for columns whose names match.
        /// </summary>
        private bool IsMatchingColumn(MemberProperty field, IDBSchemaColumn column)
        {
            bool isSameColumnName = IsSameColumnName(field, column);
            if (!isSameColumnName)
            {
                return false;
            }
            return field.Type == GetUrtType(column).FullName;
        }

        private bool IsMatchingTable(DataClass dataClass, IDBSchemaTable table)
        {
            return IsSameTableName(dataClass, table);
        }

        /// <summary>
        /// True when the association's parent and child map to the key's tables, and every property
        /// named in FKSource and FKTarget matches a column of the key. Names that do not resolve
        /// are dropped before the check, so the check does not require every key column to be
        /// covered.
        /// </summary>
        internal bool IsMatchingForeignKey(Association association, IDBSchemaForeignKeyConstraint fkConstraint)
        {
            var member = association.IsForeignKey;
            var newParent = association.Parent;
            var newChild = association.Child;
            if (!IsMatchingTable(newParent, fkConstraint.ParentTable))
            {
                return false;
            }
            if (!IsMatchingTable(newChild, fkConstraint.ChildTable))
            {
                return false;
            }
            var ignoreCase = StringComparison.CurrentCultureIgnoreCase;
            // The key fields hold comma-joined property names, as written by JoinColumnNames.
            var sourceNames = association.FKSource.Split(',');
            var targetNames = association.FKTarget.Split(',');
            // The names are matched ignoring case with SingleOrDefault, which throws if two
            // properties differ only in case.
            var parentFKMembers =
                sourceNames.Select(o => association.Parent.MemberProperty.SingleOrDefault(a => String.Equals(a.Name, o, ignoreCase))).Where(o => o != null).ToArray();

            var childFkMembers =
                targetNames.Select(o => association.Child.MemberProperty.SingleOrDefault(a => String.Equals(a.Name, o, ignoreCase))).Where(o => o != null).ToArray();

            if (!ContainsJustColumns(parentFKMembers, fkConstraint.ParentColumns))
            {
                return false;
            }
            if (!ContainsJustColumns(childFkMembers, fkConstraint.ChildColumns))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// For example, a child whose only key property is OrderId, and whose foreign key is the
        /// single column OrderId, is one-to-one. A foreign key of two columns against one key
        /// property is not.
        /// </summary>
        private bool IsOneToOne(DataClass theClass, IDBSchemaColumns columns)
        {
            if (columns.Count != GetPrimaryKeyMemberCount(theClass))
            {
                return false;
            }
            return ContainsAllPKColumns(theClass, columns);
        }

        /// <summary>
        /// The property's source is used when set, and its name otherwise; the comparison itself
        /// belongs to the data source.
        /// </summary>
        private bool IsSameColumnName(MemberProperty field, IDBSchemaColumn column)
        {
            return MyDataSource.IsSameColumn(column, String.IsNullOrEmpty(field.Source) ? field.Name : field.Source);
        }

        /// <summary>
        /// Same fallback for classes: the source is used when set, and the name otherwise.
        /// </summary>
        private bool IsSameTableName(DataClass dataClass, IDBSchemaTable table)
        {
            var testName = String.IsNullOrEmpty(dataClass.Source)
                               ? dataClass.Name
                               : dataClass.Source;
            return MyDataSource.IsSameTable(table, testName);
        }

        /// <summary>
        /// Tables are compared by schema identifier, not by display name.
        /// </summary>
        private static bool IsSameTable(IDBSchemaTable A, IDBSchemaTable B)
        {
            return (A.Identifier.Equals(B.Identifier));
        }

        /// <summary>
        /// Is This wanted database provider? If Server licence or IDE has no the provider. 
        /// Return false. If User want to open anomaly database --means a provider other 
        /// which registered in IDE. ask user if continue build model. yes user continue
        /// Using this provider of other.
        /// 
        /// Also Use VS providers.
        /// </summary>
        /// <param name="ui"></param>
        /// <param name="providerName"></param>
        /// <returns></returns>
        internal static bool IsWantedProvider(IModelBuilderUI ui, string providerName)
        {
            // Bit-flag test: the provider's database type must be fully contained in the licensed
            // database flags. Otherwise, including when the type is unknown, the user is asked
            // whether to go on.
            var dbType = ConnectionStringUtil.GetDatabaseType(providerName);
            if (dbType != null && (ProductLicenseProvider.RegisterInfo.Database & dbType) == dbType)
                return true;
            return ui.AcceptUnsupportedProvider(providerName);
        }

        /// <summary>
        /// Maps each column to its property name in the class. A single column gives just its name;
        /// more columns are joined with commas, so Id and LineNo give Id,LineNo.
        /// </summary>
        private string JoinColumnNames(IDBSchemaColumns columns, DataClass source)
        {
            if (columns.Count == 1)
            {
                return GetPropertyNameFromSource(source, columns[0]);
            }
            var builder = new StringBuilder(columns.Count * 16);
            for (int i = 0; i < columns.Count; i++)
            {
                IDBSchemaColumn column = columns[i];
                builder.Append(GetPropertyNameFromSource(source, column));
                if (i != (columns.Count - 1))
                {
                    builder.Append(",");
                }
            }
            return builder.ToString();
        }

        private string MakeDataClassName(string tableName)
        {
            return MakeDataClassName(tableName, false);
        }

        internal string MakeDataClassName(string tableName, bool NeverPluralize)
        {
            return MakeDataClassName(tableName, NeverPluralize, this.dataContext);
        }

        /// <summary>
        /// Makes the constraint name a valid identifier, made unique among the context's elements
        /// when there is a context.
        /// </summary>
        internal string MakeAssociationName(string fkConstraintName)
        {
            var builder = new StringBuilder(fkConstraintName, 120);
            builder.MakeValidIdentifierLangIndependent();
            if (dataContext != null)
            {
                builder.MakeUniqueNameFromNamedElement(this.dataContext.Elements);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Steps in order: optional camel casing, singular form unless NeverPluralize is set or
        /// pluralization is off, a valid identifier independent of language, and then uniqueness
        /// against the context's elements.
        /// </summary>
        private static string MakeDataClassName(string tableName, bool NeverPluralize, DataContext dataContext)
        {
            var text = tableName;
            if (DesignerOptions.EnableCamelName)
            {
                text = text.MakeCamelName();
            }
            if ((!NeverPluralize && DesignerOptions.EnablePluralization))
            {
                text = text.MakeSingularName();
            }
            var builder = new StringBuilder(text, 120);
            builder.MakeValidIdentifierLangIndependent();
            if (dataContext != null)
            {
                builder.MakeUniqueNameFromNamedElement(dataContext.Elements);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Method names are made unique against every name the context has already generated.
        /// </summary>
        internal string MakeMethodName(string methodName)
        {
            return MakeName(this.dataContext.GeneratedElementNames, methodName);
        }

        private static string MakeName(DataClass theClass, string memberName)
        {
            return MakeName(theClass.GeneratedMemberNames, memberName);
        }

        private static string MakeName(IEnumerable<MethodParameter> theOtherMembers, string memberName)
        {
            return MakeName(GetNamedList(theOtherMembers), memberName);
        }

        private static string MakeName(IEnumerable<RelatedMethod> theOtherMembers, string memberName)
        {
            return MakeName(GetNamedList(theOtherMembers), memberName);
        }

        /// <summary>
        /// The shared last step of every member name: optional camel casing, then a valid
        /// identifier, then uniqueness against the given names.
        /// </summary>
        private static string MakeName(IEnumerable<string> theOtherMembers, string memberName)
        {
            if ((DesignerOptions.EnableCamelName))
            {
                memberName = memberName.MakeCamelName();
            }
            var builder = new StringBuilder(memberName, 120);
            builder.MakeValidIdentifierLangIndependent();
            builder.MakeUniqueName(theOtherMembers);
            return builder.ToString();
        }

        /// <summary>
        /// Reads the IsIdentity entry the same way as the SQL Server branch of IsIdentityColumn; a
        /// missing or non-bool value gives false.
        /// </summary>
        private static bool SQLServerIsIdentity(IDBSchemaColumn column)
        {
            object valObj = null;
            if (column.UnderlyingProperties.ContainsKey("IsIdentity"))
            {
                valObj = column.UnderlyingProperties["IsIdentity"];
            }
            return valObj is bool && (bool)valObj;
        }

        private static bool SQLServerIsTimestamp(IDBSchemaColumn column)
        {
            return StringUtil.EqualValue(column.NativeType, "TIMESTAMP", true);
        }

        /// <summary>
        /// A null context is treated as a disposed builder.
        /// </summary>
        private void ValidateState()
        {
            if (dataContext == null)
            {
                throw new ObjectDisposedException(ResourceStrings.Exception_ModelBuilderDisposed);
            }
        }

        /// <summary>
        /// Binary, object, XML and computed columns are never checked for concurrency, nor are SQL
        /// Server text and ntext columns; other columns use the designer's default setting.
        /// </summary>
        private UpdateCheck WhichUpdateCheck(IDBSchemaColumn column)
        {
            DbType dbTypeId = column.DbType;
            switch (dbTypeId)
            {
                case DbType.Binary:
                case DbType.Object:
                case DbType.Xml:
                    return UpdateCheck.Never;
                default:
                    break;
            }
            if (column.IsComputed)
            {
                return UpdateCheck.Never;
            }
            if (MyDataSource.IsSqlProvider)
            {
                var providerSpecificTypeId = (SqlDbType)column.ProviderSpecificTypeId;
                switch (providerSpecificTypeId)
                {
                    case SqlDbType.NText:
                    case SqlDbType.Text:
                        return UpdateCheck.Never;
                }
            }
            return DesignerOptions.DefaultUpdateCheck;
        }
    }
}
