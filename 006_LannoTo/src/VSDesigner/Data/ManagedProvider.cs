using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Data
{
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
    using Microsoft.VisualStudio.Data.Services.SupportEntities;
    using System.Collections;
    using System.Collections.Generic;
    using LannoTo.VSDesigner.Common;
    using LannoTo.VSDesigner.Data.Schema;

    /// <summary>
    /// The implementation of IManagedProvider that provides provider-independent 
    /// methods for dealing with provider specific parameters and for getting identifiers
    /// for different data objects.  <see cref="IManagedProvider"/> for details.
    /// </summary>
    internal class ManagedProvider : IManagedProviderInfo
    {
        private ICollection<int> _concurrencyTypeIDs;
        private ConfigurationContext ctx;
        private IVsDataObjectIdentifierConverter iConv;
        private IVsDataSourceInformation iDSInfo;

        public ManagedProvider(ConfigurationContext ctx)
        {
            if (ctx == null)
                throw new ArgumentNullException("ctx");

            this.ctx = ctx;
        }

        #region IManagedProviderInfo Members

        /// <summary>
        /// Returns the proper command text for an object based on provider type
        /// </summary>
        /// <returns>The command text to be used for this object</returns>
        /// <param name="identifier">The database object for which command text is needed</param>
        /// <param name="columns">
        /// The columns that should be returned. Pass null or empty list to get all.
        /// Ignore this parameter and pass null for dbObjectType StoredProcedure.
        /// </param>
        /// <param name="dbObjectType">Determines what type of database object this is</param>
        public string GetCmdText(IVsDataObjectIdentifier identifier, string[] columns, DbObjectType dbObjectType)
        {
            // avoid ambiguous call exception
            return GetCmdText((string)null, identifier, columns, dbObjectType);
        }

        /// <summary>
        /// Returns the proper command text for an object based on provider type
        /// </summary>
        /// <returns>The command text to be used for this object</returns>
        /// <param name="objectName">The name for which command text is needed</param>
        /// <param name="columns">
        /// The columns that should be returned. Pass null or empty list to get all.
        /// Ignore this parameter and pass null for dbObjectType StoredProcedure.
        /// </param>
        /// <param name="dbObjectType">Determines what type of database object this is</param>
        public string GetCmdText(string objectName, string[] columns, DbObjectType dbObjectType)
        {
            // avoid ambiguous call exception
            return GetCmdText(objectName, (IVsDataObjectIdentifier)null, columns, dbObjectType);
        }

        /// <summary>
        /// Shared core of both public overloads. One of objectName or identifier must be usable; a
        /// given identifier replaces objectName with its fully qualified string. Output shapes are
        /// a bare name (non-ODBC sproc), "{CALL ...}" (ODBC sproc), or "SELECT ... FROM ..."
        /// (table, view, function).
        /// </summary>
        private string GetCmdText(string objectName, IVsDataObjectIdentifier identifier, string[] columns, DbObjectType dbObjectType)
        {
            //
            // First ensure parameter validity
            //
            if (ctx == null)
                throw new InvalidOperationException("Needs configuration context");
            if (StringUtil.EmptyOrSpace(objectName) && identifier == null)
                throw new ArgumentException("Object specified is not valid");
            // Other object types are rejected here, so later branches only need to tell these four
            // apart.
            if (dbObjectType != DbObjectType.Table &&
                dbObjectType != DbObjectType.View &&
                dbObjectType != DbObjectType.Function &&
                dbObjectType != DbObjectType.StoredProcedure)
                throw new ArgumentException("This internal method should only be used for tables, views, stored procedures and functions!");

            //
            // Next ensure the IVsDataObject is available
            //
            IDBSchemaObject dbObject;
            // The identifier path depends on SchemaServer being an MdsSchemaServer. The name path
            // goes through the interface instead.
            MdsSchemaServer iServer = ctx.SchemaServer as MdsSchemaServer;
            if (identifier != null)
            {
                //always get the DBO if given Identifier - this will ensures
                //that identifier is valid (and that we can determine exactly 
                //which tables this identifier refers to - the tables collection treats
                //quoting, and ignores the table name in parameterized select commands)
                dbObject = dbObjectType == DbObjectType.Function ||
                    dbObjectType == DbObjectType.StoredProcedure ?
                    (IDBSchemaObject)(iServer.Procedures[identifier]) :
                    (IDBSchemaObject)(iServer.Tables[identifier]);
                // The identifier may be wrongly-ordered or fully-qualified. Returns correctly-ordered identifier string.
                objectName = MdsSchemaObject.IdentifierToString(ctx.InitialConnectionString, identifier, IdentifierFormat.FullyQualified);    // use full identifier in the Command text.
            }
            else
            {
                //try to get it if not null
                dbObject = dbObjectType == DbObjectType.Function ||
                    dbObjectType == DbObjectType.StoredProcedure ?
                    (IDBSchemaObject)ctx.SchemaServer.Procedures[objectName] :
                    (IDBSchemaObject)ctx.SchemaServer.Tables[objectName];
            }

            // now getting info from dbObject
            string quotedObject = dbObject != null ? dbObject.QuotedShortName : objectName;

            string parameters = string.Empty;
            IDBSchemaParameters dbParams = null;
            bool hasReturnValue = false;

            //if any parameters are not optional, provide them as part of the sql text
            //Note that this is probably only relevant for sprocs/functions
            if (dbObjectType == DbObjectType.StoredProcedure && !ManagedProviderNames.Odbc.Equals(InvariantName))
            {
                // Non-ODBC sprocs get only the quoted name, with no CALL escape and no parameter
                // list. If the lookup found nothing, quotedObject is the raw objectName as passed.
                return quotedObject;
            }

            // if this is a sproc, we need to build the parameters
            // to indicate that we take parameters(use ?) 
            // and also check the result type.
            if (dbObjectType == DbObjectType.Function || dbObjectType == DbObjectType.StoredProcedure)
            {
                // A function that could not be looked up still gets "()", so the SELECT calls it
                // with no arguments.
                if (dbObject != null)
                {
                    dbParams = ((IDBSchemaProcedure)dbObject).Parameters;
                    // If the parameter collection is unsupported, parameters stays empty, and even
                    // a function then gets no parentheses.
                    if (dbParams != null && dbParams.Supported)
                    {
                        // Functions open the list up front, so zero parameters still give "()".
                        // Sprocs are wrapped later, only when at least one parameter was written.
                        if (dbObjectType != DbObjectType.StoredProcedure)
                        {
                            parameters = "(";
                        }
                        bool first = true;
                        foreach (IDBSchemaParameter p in dbParams)
                        {
                            // only exclude returned values(only for sproc)
                            if (p.Direction == ParameterDirection.ReturnValue)
                            {
                                // The return-value parameter is not listed; it only switches the
                                // sproc text to the "{? = CALL" form. Functions ignore this flag.
                                hasReturnValue = true;
                            }
                            else
                            {
                                if (!first)
                                {
                                    parameters += ", ";
                                }
                                first = false;
                                if (dbObjectType == DbObjectType.StoredProcedure)
                                {
                                    // Sprocs take positional ? markers. Functions list parameter
                                    // names in schema order, e.g. "(x, y)".
                                    parameters += "?";
                                }
                                else
                                {
                                    // we use only natural order of parameters
                                    parameters += p.Name;
                                }
                            }
                        }
                        if (dbObjectType == DbObjectType.Function)
                        {
                            parameters += ")";
                        }
                        else if (StringUtil.NotEmpty(parameters))
                        {
                            parameters = "(" + parameters + ")";
                        }
                    }
                }
                else if (dbObjectType == DbObjectType.Function)
                {
                    parameters = "()";
                }
            }

            if (dbObjectType == DbObjectType.StoredProcedure) // Should be a SPROC
            {
                string sprocText;
                // Example with a return value and two inputs: "{? = CALL p(?, ?)}". With no
                // parameters at all: "{CALL p}".
                if (hasReturnValue)
                {
                    sprocText = "{? = CALL " + quotedObject;
                }
                else
                {
                    sprocText = "{CALL " + quotedObject;
                }
                return sprocText + parameters + "}";
            }

            // Get the columns for this object if we don't already have them.
            if (dbObject != null)
            {
                // Caller-supplied columns are kept as given. They are fetched only when absent. If
                // dbObject is null they stay null, which yields SELECT *.
                if (columns == null || columns.Length == 0)
                {
                    IDBSchemaColumns dbColumns;
                    if (dbObjectType == DbObjectType.Table || dbObjectType == DbObjectType.View)
                        dbColumns = ((IDBSchemaTable)dbObject).Columns;
                    else
                        dbColumns = ((IDBSchemaProcedure)dbObject).ReturnedColumns;

                    // This throws when there is no collection, or when a supported collection is
                    // empty. An unsupported, empty collection passes with zero names and falls
                    // back to SELECT *.
                    if (dbColumns == null || (dbColumns.Supported && dbColumns.Count == 0))
                        throw new Exception(SR.GetString("DD_E_NoColumnInformationForDatabaseObject", objectName));
                    columns = NamedObjectUtil.GetNames((INamedObjectCollection)dbColumns);
                }
            }

            // Create the command text from the columns we have
            Type mappedType = typeof(IVsDataColumn);
            string specificType = null;

            // The type pair picks which mapped type's identifier converter quotes each column.
            // Only Table narrows the CLR type to IVsDataTableColumn.
            switch (dbObjectType)
            {
                case DbObjectType.Table:
                    mappedType = typeof (IVsDataTableColumn);
                    specificType = "TableColumn";
                    break;
                case DbObjectType.View:
                    specificType = "ViewColumn";
                    break;
                case DbObjectType.Function:
                    specificType = "TabularFunctionColumn";
                    break;
                default:
                    specificType = "TableColumn";
                    break;
            }

            bool first1 = true;
            string cmdColumns = string.Empty;
            if (columns != null)
            {
                foreach (string col in columns)
                {
                    if (!first1)
                        cmdColumns += ", ";
                    first1 = false;
                    cmdColumns += QuoteColumnName(col, mappedType, specificType);
                }
            }

            string cmdText;
            // An empty or whitespace-only column list falls back to SELECT *.
            if (StringUtil.NotEmptyAfterTrim(cmdColumns))
                cmdText = "SELECT " + cmdColumns + " FROM " + quotedObject;
            else
                cmdText = "SELECT * FROM " + quotedObject;

            // For functions the argument list follows the name, e.g. "SELECT a, b FROM f(x, y)".
            return cmdText + parameters;
        }

        /// <summary>
        /// This method should be used for retrieving any provider specific information.  The parameters that are available
        /// for a specific data provider are displayed as part of the items in the Properties (Alt+Enter dialog) when a 
        /// connection is selected in server explorer.  You can pass any of these names to get the corresponding property value.
        /// </summary>
        /// <param name="name">The name of the property</param>
        /// <returns>The value identified by the name, or null if the value is not applicable for this provider.</returns>
        public object GetProperty(string name)
        {
            // The service is looked up again on every call. The name is validated only when the
            // service exists; without it, any name returns null.
            EnsureDataSourceInformation();

            if (iDSInfo != null)
            {
                if (StringUtil.EmptyOrSpace(name))
                    throw new ArgumentException("name");

                if (iDSInfo.Contains(name))
                    return iDSInfo[name];
            }

            return null;
        }

        /// <summary>
        /// Given a command text for a sproc that was generated by this class, this method should return
        /// the name of the sproc.  Returns null if the object name can't be inferred from the commandText.
        /// </summary>
        /// <param name="commandText">The command text that was generated for a sproc</param>
        public string GetSprocNameFromCmdText(string commandText)
        {
            //
            // First ensure parameter validity
            //
            if (ctx == null)
                throw new InvalidOperationException("Needs configuration context");
            if (StringUtil.EmptyOrSpace(commandText))
                throw new ArgumentException("Argument should not be empty", "commandText");

            // Non-ODBC command text is the bare name produced for sprocs by GetCmdText, so it is
            // unquoted as a whole.
            if (!ManagedProviderNames.Odbc.Equals(InvariantName))
            {
                return UnQuoteSprocName(commandText);
            }
            else
            {
                // Matches "{? = CALL dbo.p(?, ?)}" with group 1 = "dbo.p", and "{CALL p}" with
                // group 1 = "p". The lazy name stops before an optional trailing parameter list
                // that has no nested parentheses.
                string matchPattern = @"^\s*\{\s*(?:\?\s*=\s*)?CALL\s+(.+?)(\([^\(\)]*\))?\s*\}\s*$";

                Match m = Regex.Match(commandText, matchPattern, RegexOptions.CultureInvariant);

                if (!m.Success)
                    throw new Exception(SR.GetString("DD_E_InvalidODBCCmdTextForSproc"));

                // Trim drops any whitespace left between the name and "(".
                string name = m.Groups[1].Value.Trim();
                return UnQuoteSprocName(name);
            }
        }

        /// <summary>
        /// Returns all possible database object types that a mapped object type supoprts
        /// </summary>
        /// <param name="mappedType">The mapped type we're trying to get in</param>
        /// <param name="specificTypeName">The specific (well-known) name of the mapped type we want</param>
        public IVsDataObjectType[] GetTypesForMappedType(Type mappedType, string specificTypeName)
        {
            // Returns an empty array when no attribute matches or the support model has no such
            // mapped type.
            ArrayList list = new ArrayList();

            // Get the attribute with the specific type name
            DataMappedObjectTypeAttribute attribute = null;
            // inherit is false, so only attributes declared directly on mappedType are considered.
            foreach (object temp in mappedType.GetCustomAttributes(
                typeof (DataMappedObjectTypeAttribute),
                false))
            {
                attribute = temp as DataMappedObjectTypeAttribute;
                // A null specificTypeName takes the first attribute. Otherwise the first whose
                // TypeName matches, ignoring case, is used.
                if (specificTypeName == null ||
                    string.Equals(attribute.TypeName, specificTypeName, StringComparison.OrdinalIgnoreCase))
                    break;
                // Reset so that a loop ending without a match leaves null rather than the last
                // attribute seen.
                attribute = null;
            }

            if (attribute != null)
            {
                IVsDataObjectSupportModel iSupportModel = ((System.IServiceProvider)ctx.Connection).GetService(
                    typeof (IVsDataObjectSupportModel)) as IVsDataObjectSupportModel;
                if (iSupportModel.MappedTypes.ContainsKey(attribute.TypeName))
                {
                    IVsDataMappedObjectType mappedObject = iSupportModel.MappedTypes[attribute.TypeName];
                    foreach (IVsDataObjectType objType in mappedObject.UnderlyingTypes)
                        list.Add(objType);
                }
            }

            return (IVsDataObjectType[])list.ToArray(typeof (IVsDataObjectType));
        }

        /// <summary>
        /// Converts a given identifier to an array.
        /// </summary>
        /// <param name="mappedType">The mapped type of the underlying ADO.NET object</param>
        /// <param name="specificTypeName">
        /// The specific (or well-known) name of the mapped type of the underlying
        /// ADO.NET object (table or column)
        /// </param>
        /// <param name="identifier">The identifier to convert to an array</param>
        public object[] IdConvertToArray(Type mappedType, string specificTypeName, string identifier)
        {
            EnsureIdentifierConverter();

            // Argument checks run only when a converter exists. Without one, the identifier is
            // returned as given.
            if (iConv != null)
            {
                // Ensure validity of parameters
                if (mappedType == null)
                    throw new ArgumentNullException("mappedType");
                if (identifier == null)
                    throw new ArgumentNullException("identifier");
                if (StringUtil.EmptyOrSpace(identifier))
                    throw new ArgumentOutOfRangeException("identifier");

                // Get the types for the mapped type
                IVsDataObjectType[] objTypes = GetTypesForMappedType(mappedType, specificTypeName);

                // Only the first underlying type's name drives the split.
                if (objTypes != null && objTypes.Length > 0)
                    return iConv.ConvertToArray(objTypes[0].Name, identifier);
            }

            // With no converter or type, the identifier stays one part, e.g. "dbo.p" gives
            // {"dbo.p"}.
            return new string[] {identifier};
        }

        /// <summary>
        /// Converts an identifier to a string
        /// </summary>
        /// <param name="mappedType">The mapped type of the underlying ADO.NET object</param>
        /// <param name="specificTypeName">
        /// The specific (or well-known) name of the mapped type of the underlying
        /// ADO.NET object (table or column)
        /// </param>
        /// <param name="arr">The identifier to convert (in an array)</param>
        public string IdConvertToString(Type mappedType, string specificTypeName, object[] arr)
        {
            // Ensure validity of parameters
            if (mappedType == null)
                throw new ArgumentNullException("mappedType");
            if (arr == null)
                throw new ArgumentNullException("arr");
            // An empty array returns before any service lookup.
            if (arr.Length == 0)
                return string.Empty;

            EnsureIdentifierConverter();

            if (iConv != null)
            {
                // Get the types for the mapped type
                IVsDataObjectType[] objTypes = GetTypesForMappedType(mappedType, specificTypeName);

                // First try the first type specified
                if (objTypes != null && objTypes.Length > 0)
                    return iConv.ConvertToString(objTypes[0].Name, arr, DataObjectIdentifierFormat.WithQuotes);
            }

            // The fallback joins parts with "." and no quoting, e.g. {"dbo","p"} gives "dbo.p".
            return ConvertToStringSimple(arr);
        }

        /// <summary>
        ///  The Provider Invariant Name for this DbProvider
        /// </summary>
        public string InvariantName
        {
            get
            {
                if (ctx == null)
                    throw new InvalidOperationException("Cannot get provider invariant name if configuration context is null");
                // Recomputed from the connection on every access; nothing is cached.
                return ProviderManager.GetInvariantProviderName(ctx.Connection.Provider);
            }
        }

        /// <summary>
        /// Returns the DbProviderFactory implementation for this provider
        /// </summary>
        public DbProviderFactory ProviderFactory
        {
            get { return ProviderManager.GetFactory(InvariantName); }
        }

        /// <summary>
        /// Determines whether parameters on the query strings for this provider should be named
        /// </summary>
        public bool RequiresNamedParameters
        {
            get
            {
                // SqlClient is decided before any metadata lookup.
                if (StringUtil.EqualValue(InvariantName, ManagedProviderNames.SqlClient))
                    return true; // == explicitly return true for sqlClient

                string markerFormat = GetProperty(DbMetaDataColumnNames.ParameterMarkerFormat) as string;
                if (StringUtil.EmptyOrSpace(markerFormat))
                    return false;

                // Named when the marker format has a {0} placeholder, e.g. "@{0}" is true and "?"
                // is false.
                return markerFormat.IndexOf("{0}") >= 0;
            }
        }

        /// <summary>
        /// Determines whether the underlying provider supports batch queries (multiple sql statements separated by ';')
        /// </summary>
        public bool BatchQueriesSupported
        {
            get
            {
                //SqlClient should support native OR managed batch queries
                if (StringUtil.EqualValue(InvariantName, ManagedProviderNames.SqlClient))
                    return true;

                string statementSeparator = GetProperty(DbMetaDataColumnNames.StatementSeparatorPattern) as string;
                // Any non-blank separator pattern counts as batch support.
                return StringUtil.NotEmptyAfterTrim(statementSeparator);
            }
        }

        /// <summary>
        /// Returns a collection of provider specific type integers (or corresponding type classes) for checking for concurrency columns
        /// (timestamp, binary, large object).  This is required because the strongly-typed datasets doesn't support a type for datetime
        /// (while it has types for timestamp, rowversion, and smalldatetime.
        /// </summary>
        public ICollection<int> ConcurrencyTypeIDs
        {
            get
            {
                // The first result is cached, even an empty one, for the life of this instance.
                if (_concurrencyTypeIDs != null)
                    return _concurrencyTypeIDs;

                List<int> types = new List<int>();

                if (StringUtil.EqualValue(InvariantName, ManagedProviderNames.SqlClient))
                {
                    //for SqlClient the timestamp type is used for rowversion columns.
                    types.Add((int)SqlDbType.Timestamp);
                }
                else
                {
                    // Otherwise, ask the provider about IsConcurrencyType for all columns in DataTypes schema collection
                    IDbConnection connection = ctx.GetUseableConnection();

                    // Any failure is swallowed, and whatever IDs were gathered so far are still
                    // cached below.
                    try
                    {
                        DbConnection dbconn = connection as DbConnection;
                        DataTable schemaTable = dbconn != null ? dbconn.GetSchema(DbMetaDataCollectionNames.DataTypes) : null;

                        if (schemaTable != null)
                        {
                            // ProviderDbType must be boxed as int for the cast. Any other type
                            // throws and ends collection, with a partial list.
                            DataRow[] rows = schemaTable.Select(DbMetaDataColumnNames.IsConcurrencyType + " = True");

                            if (rows != null && rows.Length > 0)
                            {
                                foreach (DataRow row in rows)
                                    types.Add((int)row[DbMetaDataColumnNames.ProviderDbType]);
                            }
                        }
                    }
                    catch
                    {
                        //trap exceptions - for non-ado.net compliant providers because this is not absolutely required
                        //if we cannot get this information - because if RowVersions are already used, GetSchema for
                        //example would fail - OLE DB provider
                    }

                    // Runs after the try/catch, so a failure inside it does not skip the release.
                    ctx.ReleaseConnection(connection);
                }

                _concurrencyTypeIDs = types;
                return types;
            }
        }

        /// <summary>
        /// The ConfigurationContext that is being used for this CommandText provider
        /// </summary>
        public ConfigurationContext Context
        {
            get { return ctx; }
            // Replacing the context does not reset the cached ConcurrencyTypeIDs.
            set { ctx = value; }
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// Joins parts with "." via ToString. A null element throws NullReferenceException.
        /// </summary>
        private string ConvertToStringSimple(object[] arr)
        {
            string retString = string.Empty;
            string separator = string.Empty;
            foreach (object o in arr)
            {
                retString = retString + separator + o.ToString();
                separator = ".";
            }

            return retString;
        }

        /// <summary>
        /// Looks up the service anew each call and overwrites the field. A null result is kept, and
        /// callers test for it.
        /// </summary>
        private void EnsureDataSourceInformation()
        {
            System.IServiceProvider iServiceProvider = ctx.Connection;
            if (iServiceProvider == null)
            {
                throw new InternalException("Provider implementation of IVsDataConnection does not support IServiceProvider, which is required to create an identifier converter");
            }
            iDSInfo = iServiceProvider.GetService(typeof(IVsDataSourceInformation)) as IVsDataSourceInformation;
        }

        /// <summary>
        /// Same pattern as the data-source lookup: the field only holds the latest result.
        /// </summary>
        private void EnsureIdentifierConverter()
        {
            System.IServiceProvider iServiceProvider = ctx.Connection;
            if (iServiceProvider == null)
            {
                throw new InternalException("Provider implementation of IVsDataConnection does not support IServiceProvider, which is required to create an identifier converter");
            }
            iConv = iServiceProvider.GetService(typeof(IVsDataObjectIdentifierConverter)) as IVsDataObjectIdentifierConverter;
        }

        /// <summary>
        /// With no mapped type the name is returned raw. With no converter it is also unchanged,
        /// since a one-element join adds nothing.
        /// </summary>
        private string QuoteColumnName(string columnName, Type mappedType, string specificTypeName)
        {
            // Get the types for the mapped type
            IVsDataObjectType[] objTypes = GetTypesForMappedType(mappedType, specificTypeName);

            if (objTypes == null || objTypes.Length == 0)
                return columnName;

            EnsureIdentifierConverter();

            if (iConv == null)
                return ConvertToStringSimple(new string[] { columnName });

            return iConv.ConvertToString(
                       objTypes[0].Name,
                       new string[] { columnName },
                       DataObjectIdentifierFormat.WithQuotes);
        }

        /// <summary>
        /// Keeps at most the last two name parts, re-quotes them, then applies the SQLOLEDB fixup.
        /// </summary>
        private string UnQuoteSprocName(string name)
        {
            string result = name;

            object[] parsedNames = IdConvertToArray(typeof(IVsDataStoredProcedure), null, name);

            // This would be silly, but an applicable scenario in the UI where sprocs were run in management studio, the schema would
            // be myServer.myDatabase.dbo.stp_MyStoredProc (with server.database.dbo, etc) where CommandText would just pass 
            // the object name (possbily dbo. or server.database.dbo.) - which caused problems.
            // We would send the full name if it were displayed like that in server explorer.

            // So we only support short names for sprocs - truncate
            if (parsedNames.Length > 2)
            {
                // Example: four parts server.db.dbo.p become {null, null, "dbo", "p"}. Only the
                // leading parts are blanked.
                for (int i = 0; i < parsedNames.Length - 2; i++)
                    parsedNames[i] = null;
            }

            result = IdConvertToString(typeof(IVsDataStoredProcedure), null, parsedNames);

            return MdsSchemaObject.SQLOLEDB_Fixup(ctx.InitialConnectionString, result);
        }

        #endregion
    }
}
