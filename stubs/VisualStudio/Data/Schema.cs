// Stand-in for DDEX's object selection and relational object model (Microsoft.VisualStudio.Data.Services,
// .RelationalObjectModel): tables, views, columns, keys, routines and parameters read from the server's
// INFORMATION_SCHEMA views through the data connection's ADO.NET connection.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;

namespace Microsoft.VisualStudio.Data.Services
{
    internal partial class VsDataConnection : IVsDataMappedObjectSelector, IVsDataObjectSupportModel
    {
        private const string CatalogFilter = "({0}_CATALOG = @db OR {0}_SCHEMA = @db)";

        private static readonly Dictionary<Type, string> TypeNames = new Dictionary<Type, string>
        {
            { typeof(IVsDataTable), "Table" },
            { typeof(IVsDataView), "View" },
            { typeof(IVsDataStoredProcedure), "StoredProcedure" },
            { typeof(IVsDataTabularFunction), "TabularFunction" },
            { typeof(IVsDataScalarFunction), "ScalarFunction" },
            { typeof(IVsDataColumn), "TableColumn" },
            { typeof(IVsDataTableColumn), "TableColumn" },
            { typeof(IVsDataTableUniqueKey), "TableUniqueKey" },
            { typeof(IVsDataTableForeignKey), "TableForeignKey" },
            { typeof(IVsDataTableForeignKeyColumn), "TableForeignKeyColumn" },
            { typeof(IVsDataParameter), "StoredProcedureParameter" },
        };

        private static readonly string[] ObjectTypeNames =
        {
            "Table", "View", "TableColumn", "ViewColumn", "TabularFunctionColumn", "TableUniqueKey",
            "TableUniqueKeyColumn", "TableForeignKey", "TableForeignKeyColumn", "StoredProcedure",
            "StoredProcedureParameter", "TabularFunction", "ScalarFunction", "FunctionParameter"
        };

        private Dictionary<string, IVsDataMappedObjectType> mappedTypes;

        public IDictionary<string, IVsDataMappedObjectType> MappedTypes
        {
            get
            {
                if (mappedTypes == null)
                    mappedTypes = ObjectTypeNames.ToDictionary(n => n, n => (IVsDataMappedObjectType)new ObjectType(n));
                return mappedTypes;
            }
        }

        public bool SupportsType<T>() where T : IVsDataMappedObject
        {
            return TypeNames.ContainsKey(typeof(T));
        }

        public bool SupportsType<T>(string typeName) where T : IVsDataMappedObject
        {
            return SupportsType<T>() && ObjectTypeNames.Contains(typeName);
        }

        /// <summary>Restrictions are {catalog[, schema[, name]]}; a null part matches any.</summary>
        public IList<T> SelectMappedObjects<T>(object[] restrictions, bool requery) where T : IVsDataMappedObject
        {
            // Only the schema and name parts of the restrictions are used. The catalog part is
            // ignored, and @db, the current database, always stands in for it. requery is also
            // ignored, so each call runs a new query. DDEX filters on the catalog too and may
            // answer from its object cache unless requery is true.
            string schema = restrictions != null && restrictions.Length > 1 ? restrictions[1] as string : null;
            string name = restrictions != null && restrictions.Length > 2 ? restrictions[2] as string : null;
            IEnumerable<MappedObject> found;
            if (typeof(T) == typeof(IVsDataTable) || typeof(T) == typeof(IVsDataView))
            {
                bool views = typeof(T) == typeof(IVsDataView);
                found = Query("SELECT TABLE_SCHEMA, TABLE_NAME, TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES WHERE " + string.Format(CatalogFilter, "TABLE"))
                    .Where(r => ((string)r["TABLE_TYPE"]).EndsWith("VIEW") == views)
                    .Select(r => views ? (MappedObject)new View(this, r) : new Table(this, r));
            }
            else if (typeof(T) == typeof(IVsDataStoredProcedure) || typeof(T) == typeof(IVsDataTabularFunction) || typeof(T) == typeof(IVsDataScalarFunction))
            {
                found = Query("SELECT * FROM INFORMATION_SCHEMA.ROUTINES WHERE " + string.Format(CatalogFilter, "ROUTINE"))
                    .Select(r => Routine.Create(this, r))
                    .Where(o => o is T);
            }
            else
            {
                // In this stub only tables, views and the three routine types can be selected. Any
                // other T throws NotSupportedException, including the columns, keys and parameters
                // that SupportsType accepts. DDEX's relational object model can select those types
                // too.
                throw new NotSupportedException(typeof(T).Name);
            }
            return found.Where(o => Matches(o.Identifier[1], schema) && Matches(o.Identifier[2], name)).Cast<T>().ToList();
        }

        private static bool Matches(object part, string restriction)
        {
            return restriction == null || string.Equals((string)part, restriction, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Runs a query on the connection (with @db the current database) and returns its rows by column name.</summary>
        internal List<Dictionary<string, object>> Query(string sql, params object[] namesAndValues)
        {
            EnsureConnected();
            var rows = new List<Dictionary<string, object>>();
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                AddParameter(command, "@db", connection.Database);
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    AddParameter(command, (string)namesAndValues[i], namesAndValues[i + 1]);
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int f = 0; f < reader.FieldCount; f++)
                            row[reader.GetName(f)] = reader.IsDBNull(f) ? null : reader.GetValue(f);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        private static void AddParameter(DbCommand command, string name, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>The rows of an INFORMATION_SCHEMA view for one object, found by its schema and name columns (prefix) in the current database (catalogPrefix).</summary>
        internal List<Dictionary<string, object>> QueryOf(string view, string prefix, string schema, string name, string order, string catalogPrefix = null)
        {
            return Query(string.Format("SELECT * FROM INFORMATION_SCHEMA.{0} WHERE " + string.Format(CatalogFilter, catalogPrefix ?? prefix) + " AND {1}_SCHEMA = @schema AND {1}_NAME = @name ORDER BY {2}",
                view, prefix, order), "@schema", schema, "@name", name);
        }

        internal string Database
        {
            get
            {
                EnsureConnected();
                return connection.Database;
            }
        }

        internal Table FindTable(string schema, string name)
        {
            return SelectMappedObjects<IVsDataTable>(new object[] { null, schema, name }, true).Cast<Table>().FirstOrDefault();
        }
    }

    internal class ObjectType : IVsDataObjectType, IVsDataMappedObjectType
    {
        public ObjectType(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public IList<IVsDataObjectType> UnderlyingTypes
        {
            get { return new IVsDataObjectType[] { this }; }
        }
    }

    /// <summary>An object's name parts, catalog first; equal to another identifier or to a (partial) dotted name.</summary>
    internal class DataObjectIdentifier : IVsDataObjectIdentifier, IEquatable<string>
    {
        private readonly object[] parts;

        public DataObjectIdentifier(params object[] parts)
        {
            this.parts = parts;
        }

        public int Count
        {
            get { return parts.Length; }
        }

        public object this[int index]
        {
            get { return parts[index]; }
        }

        public object[] ToArray()
        {
            return (object[])parts.Clone();
        }

        public string ToString(DataObjectIdentifierFormat format)
        {
            // The format argument is ignored. The parts after the catalog are always joined with
            // dots, and null parts are skipped, so the identifier {"db", "dbo", "Orders"} gives
            // dbo.Orders under every format. WithQuotes adds no quotes here, unlike DDEX, where
            // that flag asks for quoted name parts.
            return string.Join(".", parts.Skip(1).Where(p => p != null));
        }

        public override string ToString()
        {
            return ToString(DataObjectIdentifierFormat.ForDisplay);
        }

        /// <summary>The name may quote its parts as [a], `a` or "a".</summary>
        public bool Equals(string other)
        {
            if (other == null)
                return false;
            other = string.Join(".", SplitQuoted(other));
            for (int start = 0; start < parts.Length; start++)
            {
                if (string.Equals(string.Join(".", parts.Skip(start).Where(p => p != null)), other, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        private static IEnumerable<string> SplitQuoted(string name)
        {
            for (int i = 0; i < name.Length; i++)
            {
                int close = "[`\"".IndexOf(name[i]);
                int end = close < 0 ? name.IndexOf('.', i) : name.IndexOf("]`\""[close], i + 1);
                if (end < 0)
                    end = name.Length;
                yield return close < 0 ? name.Substring(i, end - i) : name.Substring(i + 1, end - i - 1);
                i = close < 0 ? end : end + 1;
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as DataObjectIdentifier;
            if (other != null)
                return parts.Length == other.parts.Length && parts.Zip(other.parts, (a, b) => string.Equals(Convert.ToString(a), Convert.ToString(b), StringComparison.OrdinalIgnoreCase)).All(e => e);
            return Equals(obj as string);
        }

        public override int GetHashCode()
        {
            return parts.Aggregate(17, (h, p) => h * 31 + (p == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(p.ToString())));
        }
    }

    internal abstract class MappedObject : IVsDataMappedObject, IVsDataObject
    {
        protected readonly VsDataConnection Connection;

        protected MappedObject(VsDataConnection connection, string typeName, params object[] identifier)
        {
            Connection = connection;
            Type = new ObjectType(typeName);
            Identifier = new DataObjectIdentifier(identifier);
            Properties = new Dictionary<string, object>();
            Properties["Name"] = identifier[identifier.Length - 1];
        }

        public string Name
        {
            get { return (string)Properties["Name"]; }
        }

        public IDictionary<string, object> Properties { get; private set; }
        public IVsDataObjectIdentifier Identifier { get; private set; }
        public IVsDataObjectType Type { get; private set; }

        public IVsDataObject UnderlyingObject
        {
            get { return this; }
        }

        public IVsDataMappedObjectSelector Selector
        {
            get { return Connection; }
        }

        public string Schema
        {
            get { return (string)Identifier[1]; }
        }

        internal string Catalog
        {
            get { return (string)Identifier[0]; }
        }
    }

    /// <summary>A table or view, from its INFORMATION_SCHEMA.TABLES row.</summary>
    internal abstract class TabularObject : MappedObject
    {
        private IList<IVsDataColumn> columns;

        protected TabularObject(VsDataConnection connection, string typeName, Dictionary<string, object> row)
            : base(connection, typeName, connection.Database, row["TABLE_SCHEMA"], row["TABLE_NAME"])
        {
            IsSystemObject = ((string)row["TABLE_TYPE"]).StartsWith("SYSTEM");
        }

        public bool IsSystemObject { get; private set; }

        public IList<IVsDataColumn> Columns
        {
            get { return columns ?? (columns = ReadColumns("COLUMNS", "TABLE", Type.Name + "Column").ToList<IVsDataColumn>()); }
        }

        protected List<Column> ReadColumns(string view, string prefix, string typeName)
        {
            return Connection.QueryOf(view, prefix, Schema, Name, "ORDINAL_POSITION")
                .Select(r => new Column(Connection, typeName, this, r)).ToList();
        }
    }

    internal class View : TabularObject, IVsDataView
    {
        public View(VsDataConnection connection, Dictionary<string, object> row)
            : base(connection, "View", row)
        {
        }
    }

    internal class Table : TabularObject, IVsDataTable
    {
        private List<Column> columns;
        private IList<IVsDataTableUniqueKey> uniqueKeys;
        private IList<IVsDataTableForeignKey> foreignKeys;

        public Table(VsDataConnection connection, Dictionary<string, object> row)
            : base(connection, "Table", row)
        {
        }

        IList<IVsDataTableColumn> IVsDataTable.Columns
        {
            get { return TableColumns.ToList<IVsDataTableColumn>(); }
        }

        private List<Column> TableColumns
        {
            get { return columns ?? (columns = ReadColumns("COLUMNS", "TABLE", "TableColumn")); }
        }

        public IList<IVsDataTableUniqueKey> UniqueKeys
        {
            get
            {
                if (uniqueKeys == null)
                {
                    uniqueKeys = Constraints().Where(r => (string)r["CONSTRAINT_TYPE"] != "FOREIGN KEY")
                        .Select(r => (IVsDataTableUniqueKey)new UniqueKey(this, r, KeyColumns((string)r["CONSTRAINT_NAME"]))).ToList();
                }
                return uniqueKeys;
            }
        }

        public IList<IVsDataTableForeignKey> ForeignKeys
        {
            get
            {
                if (foreignKeys == null)
                {
                    foreignKeys = Constraints().Where(r => (string)r["CONSTRAINT_TYPE"] == "FOREIGN KEY")
                        .Select(r => (IVsDataTableForeignKey)new ForeignKey(this, (string)r["CONSTRAINT_NAME"], KeyColumns((string)r["CONSTRAINT_NAME"]))).ToList();
                }
                return foreignKeys;
            }
        }

        internal Column FindColumn(object name)
        {
            return TableColumns.First(c => string.Equals(c.Name, (string)name, StringComparison.OrdinalIgnoreCase));
        }

        private IEnumerable<Dictionary<string, object>> Constraints()
        {
            return Connection.QueryOf("TABLE_CONSTRAINTS", "TABLE", Schema, Name, "CONSTRAINT_NAME", "CONSTRAINT")
                .Where(r => (string)r["CONSTRAINT_TYPE"] != "CHECK");
        }

        private List<Dictionary<string, object>> KeyColumns(string constraint)
        {
            return Connection.QueryOf("KEY_COLUMN_USAGE", "TABLE", Schema, Name, "ORDINAL_POSITION")
                .Where(r => (string)r["CONSTRAINT_NAME"] == constraint).ToList();
        }
    }

    internal class Column : MappedObject, IVsDataTableColumn, IVsDataTableForeignKeyColumn, IVsDataParameter
    {
        private readonly SqlDbType sqlType;

        public Column(VsDataConnection connection, string typeName, MappedObject owner, Dictionary<string, object> row)
            : base(connection, typeName, owner.Catalog, owner.Schema, owner.Name, row.ContainsKey("COLUMN_NAME") ? row["COLUMN_NAME"] : row["PARAMETER_NAME"] ?? "")
        {
            NativeDataType = (string)row["DATA_TYPE"];
            sqlType = ToSqlDbType(NativeDataType);
            Length = ToInt(row["CHARACTER_MAXIMUM_LENGTH"]);
            Precision = ToInt(row["NUMERIC_PRECISION"]);
            Scale = ToInt(row["NUMERIC_SCALE"]);
            IsNullable = (row.ContainsKey("IS_NULLABLE") ? row["IS_NULLABLE"] as string : "YES") == "YES";
            string extra = (row.ContainsKey("EXTRA") ? row["EXTRA"] as string : null) ?? "";
            IsComputed = extra.Contains("GENERATED") || (row.ContainsKey("IS_GENERATED") && row["IS_GENERATED"] as string == "ALWAYS");
            bool identity = extra.Contains("auto_increment");
            Properties["Nullable"] = IsNullable;
            Properties["NumericPrecision"] = Precision;
            Properties["NumericScale"] = Scale;
            Properties["Length"] = Length;
            Properties["IsIdentity"] = identity;
            Properties["AutoIncrement"] = identity;
            Properties["Extra"] = extra;
            Properties["Ordinal"] = ToInt(row["ORDINAL_POSITION"]);
        }

        public string NativeDataType { get; private set; }
        public int Length { get; private set; }
        public int Precision { get; private set; }
        public int Scale { get; private set; }
        public bool IsNullable { get; private set; }
        public bool IsComputed { get; private set; }
        public DataParameterDirection Direction { get; internal set; }
        public IVsDataTableColumn ReferencedColumn { get; internal set; }

        public string UserDataType
        {
            get { return NativeDataType; }
        }

        public int AdoDotNetDataType
        {
            get { return (int)sqlType; }
        }

        public int AdoDotNetDbType
        {
            get { return (int)new SqlParameter { SqlDbType = sqlType }.DbType; }
        }

        public Type FrameworkDataType
        {
            get { return ToFrameworkType((DbType)AdoDotNetDbType); }
        }

        private static int ToInt(object value)
        {
            if (value == null)
                return 0;
            decimal number = Convert.ToDecimal(value);
            return number > int.MaxValue ? -1 : (int)number;
        }

        private static SqlDbType ToSqlDbType(string nativeType)
        {
            SqlDbType type;
            switch (nativeType.ToLowerInvariant())
            {
                case "integer":
                case "mediumint":
                    return SqlDbType.Int;
                case "double":
                    return SqlDbType.Float;
                case "numeric":
                    return SqlDbType.Decimal;
                case "bool":
                case "boolean":
                    return SqlDbType.Bit;
                case "tinytext":
                case "mediumtext":
                case "longtext":
                    return SqlDbType.Text;
                case "blob":
                case "tinyblob":
                case "mediumblob":
                case "longblob":
                    return SqlDbType.Image;
                case "enum":
                case "set":
                case "json":
                    return SqlDbType.VarChar;
                case "rowversion":
                    return SqlDbType.Timestamp;
            }
            return Enum.TryParse(nativeType, true, out type) ? type : SqlDbType.Variant;
        }

        private static Type ToFrameworkType(DbType type)
        {
            switch (type)
            {
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                case DbType.String:
                case DbType.StringFixedLength:
                case DbType.Xml:
                    return typeof(string);
                case DbType.Binary:
                    return typeof(byte[]);
                case DbType.Boolean:
                    return typeof(bool);
                case DbType.Byte:
                    return typeof(byte);
                case DbType.Currency:
                case DbType.Decimal:
                case DbType.VarNumeric:
                    return typeof(decimal);
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                    return typeof(DateTime);
                case DbType.DateTimeOffset:
                    return typeof(DateTimeOffset);
                case DbType.Double:
                    return typeof(double);
                case DbType.Single:
                    return typeof(float);
                case DbType.Guid:
                    return typeof(Guid);
                case DbType.Int16:
                    return typeof(short);
                case DbType.Int32:
                    return typeof(int);
                case DbType.Int64:
                    return typeof(long);
                case DbType.Time:
                    return typeof(TimeSpan);
                default:
                    return typeof(object);
            }
        }
    }

    internal class UniqueKey : MappedObject, IVsDataTableUniqueKey
    {
        public UniqueKey(Table table, Dictionary<string, object> row, List<Dictionary<string, object>> keyColumns)
            : base(table.Selector as VsDataConnection, "TableUniqueKey", table.Catalog, table.Schema, table.Name, row["CONSTRAINT_NAME"])
        {
            Table = table;
            IsPrimary = (string)row["CONSTRAINT_TYPE"] == "PRIMARY KEY";
            Columns = keyColumns.Select(r => (IVsDataTableColumn)table.FindColumn(r["COLUMN_NAME"])).ToList();
        }

        public IVsDataTable Table { get; private set; }
        public bool IsPrimary { get; private set; }
        public IList<IVsDataTableColumn> Columns { get; private set; }
    }

    internal class ForeignKey : MappedObject, IVsDataTableForeignKey
    {
        private readonly Table table;
        private readonly List<Dictionary<string, object>> keyColumns;
        private Dictionary<string, object> referential;
        private Table referencedTable;
        private IList<IVsDataTableForeignKeyColumn> columns;

        public ForeignKey(Table table, string name, List<Dictionary<string, object>> keyColumns)
            : base(table.Selector as VsDataConnection, "TableForeignKey", table.Catalog, table.Schema, table.Name, name)
        {
            this.table = table;
            this.keyColumns = keyColumns;
        }

        public IVsDataTable Table
        {
            get { return table; }
        }

        private Dictionary<string, object> Referential
        {
            get { return referential ?? (referential = Connection.QueryOf("REFERENTIAL_CONSTRAINTS", "CONSTRAINT", Schema, Name, "CONSTRAINT_NAME").First()); }
        }

        /// <summary>The table of the referenced key: named by the row where the server says it, else found from the key's name.</summary>
        public IVsDataTable ReferencedTable
        {
            get
            {
                if (referencedTable == null)
                {
                    string schema = (string)Referential["UNIQUE_CONSTRAINT_SCHEMA"];
                    object name;
                    if (!Referential.TryGetValue("REFERENCED_TABLE_NAME", out name))
                    {
                        name = Connection.Query("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE CONSTRAINT_SCHEMA = @schema AND CONSTRAINT_NAME = @name",
                            "@schema", schema, "@name", Referential["UNIQUE_CONSTRAINT_NAME"]).First()["TABLE_NAME"];
                    }
                    referencedTable = Connection.FindTable(schema, (string)name);
                }
                return referencedTable;
            }
        }

        public IVsDataTableUniqueKey ReferencedUniqueKey
        {
            get { return ReferencedTable.UniqueKeys.FirstOrDefault(k => k.Name == (string)Referential["UNIQUE_CONSTRAINT_NAME"]); }
        }

        public IList<IVsDataTableForeignKeyColumn> Columns
        {
            get
            {
                if (columns == null)
                {
                    IList<IVsDataTableColumn> referenced = ReferencedUniqueKey.Columns;
                    columns = keyColumns.Select(r =>
                    {
                        object position;
                        if (!r.TryGetValue("POSITION_IN_UNIQUE_CONSTRAINT", out position) || position == null)
                            position = r["ORDINAL_POSITION"];
                        Column column = table.FindColumn(r["COLUMN_NAME"]);
                        return (IVsDataTableForeignKeyColumn)new Column(Connection, "TableForeignKeyColumn", this, ColumnRow(column))
                        {
                            ReferencedColumn = referenced[Convert.ToInt32(position) - 1]
                        };
                    }).ToList();
                }
                return columns;
            }
        }

        public int DeleteAction
        {
            get { return ToRule(Referential["DELETE_RULE"]); }
        }

        public int UpdateAction
        {
            get { return ToRule(Referential["UPDATE_RULE"]); }
        }

        private static Dictionary<string, object> ColumnRow(Column column)
        {
            return new Dictionary<string, object>
            {
                { "COLUMN_NAME", column.Name }, { "DATA_TYPE", column.NativeDataType }, { "CHARACTER_MAXIMUM_LENGTH", column.Length },
                { "NUMERIC_PRECISION", column.Precision }, { "NUMERIC_SCALE", column.Scale }, { "IS_NULLABLE", column.IsNullable ? "YES" : "NO" },
                { "EXTRA", column.Properties["Extra"] }, { "ORDINAL_POSITION", column.Properties["Ordinal"] }
            };
        }

        private static int ToRule(object rule)
        {
            switch (rule as string)
            {
                case "CASCADE":
                    return (int)Rule.Cascade;
                case "SET NULL":
                    return (int)Rule.SetNull;
                case "SET DEFAULT":
                    return (int)Rule.SetDefault;
                default:
                    return (int)Rule.None;
            }
        }
    }

    /// <summary>A stored procedure or function with its parameters (and, for a tabular function, its columns).</summary>
    internal class Routine : MappedObject, IVsDataExecutableObject
    {
        private IList<IVsDataParameter> parameters;

        protected Routine(VsDataConnection connection, string typeName, Dictionary<string, object> row)
            : base(connection, typeName, connection.Database, row["ROUTINE_SCHEMA"], row["ROUTINE_NAME"])
        {
        }

        /// <summary>Routines are read from the current database only, where none belong to the server.</summary>
        public bool IsSystemObject
        {
            get { return false; }
        }

        public static Routine Create(VsDataConnection connection, Dictionary<string, object> row)
        {
            if ((string)row["ROUTINE_TYPE"] == "PROCEDURE")
                return new StoredProcedure(connection, row);
            if ((row["DATA_TYPE"] as string) == "TABLE")
                return new TabularFunction(connection, row);
            return new ScalarFunction(connection, row);
        }

        public IList<IVsDataParameter> Parameters
        {
            get
            {
                if (parameters == null)
                {
                    string typeName = this is IVsDataStoredProcedure ? "StoredProcedureParameter" : "FunctionParameter";
                    parameters = Connection.QueryOf("PARAMETERS", "SPECIFIC", Schema, Name, "ORDINAL_POSITION")
                        .Select(r => (IVsDataParameter)new Column(Connection, typeName, this, r) { Direction = ToDirection(r) }).ToList();
                }
                return parameters;
            }
        }

        private static DataParameterDirection ToDirection(Dictionary<string, object> row)
        {
            if (row.ContainsKey("IS_RESULT") ? row["IS_RESULT"] as string == "YES" : Convert.ToInt32(row["ORDINAL_POSITION"]) == 0)
                return DataParameterDirection.ReturnValue;
            switch (row["PARAMETER_MODE"] as string)
            {
                case "IN":
                    return DataParameterDirection.In;
                case "OUT":
                    return DataParameterDirection.Out;
                case "INOUT":
                    return DataParameterDirection.InOut;
                default:
                    return DataParameterDirection.Unknown;
            }
        }
    }

    internal class StoredProcedure : Routine, IVsDataStoredProcedure
    {
        public StoredProcedure(VsDataConnection connection, Dictionary<string, object> row)
            : base(connection, "StoredProcedure", row)
        {
        }
    }

    internal class ScalarFunction : Routine, IVsDataScalarFunction
    {
        public ScalarFunction(VsDataConnection connection, Dictionary<string, object> row)
            : base(connection, "ScalarFunction", row)
        {
        }
    }

    internal class TabularFunction : Routine, IVsDataTabularFunction
    {
        private IList<IVsDataColumn> columns;

        public TabularFunction(VsDataConnection connection, Dictionary<string, object> row)
            : base(connection, "TabularFunction", row)
        {
        }

        public IList<IVsDataColumn> Columns
        {
            get
            {
                if (columns == null)
                {
                    columns = Connection.QueryOf("ROUTINE_COLUMNS", "TABLE", Schema, Name, "ORDINAL_POSITION")
                        .Select(r => (IVsDataColumn)new Column(Connection, "TabularFunctionColumn", this, r)).ToList();
                }
                return columns;
            }
        }
    }
}
