/*
 * Extension methods on IDBSchemaServer that turn designer model objects (DataClass,
 * MemberProperty, Association) into DDL text for several database engines and can run that text
 * against the live connection. The engine is chosen from the short runtime type name of the schema
 * server object. That name feeds GetDbType for the dialect switch, GetTypeProvider for CLR-to-SQL
 * type mapping, and CreateSqlIdentifier for quoting and name parsing. The Generate methods only
 * build and return strings. CreateTable, CreateColumns and the public ExecuteCommand open a
 * connection from the decrypted connection string, run every statement inside one transaction,
 * roll back and rethrow on error, and close the connection in a finally block. Statements run
 * through the private ExecuteCommand are first echoed to the Visual Studio General output pane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Reflection;

using LannoTo.SqlClient;
using LannoTo.VSDesigner.Data.Schema;
using LannoTo.CodeGenerator.Utility;
using LannoTo.VSDesigner.Data;

using System.Diagnostics;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using System.IO;
using LannoTo.ORDesigner.Common;
using Microsoft.VisualStudio.Data;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Static class of extension methods. Inside it the bare name SqlIdentifier resolves to this
    /// class itself rather than to the type brought in by the using directive, so the client
    /// identifier type is always written fully qualified.
    /// </summary>
    internal static class SqlIdentifier
    {
        /// <summary>
        /// These constants are compared with Type.Name, the short class name without namespace, of
        /// the IDBSchemaServer object. Any class with the same short name matches, whatever
        /// namespace it lives in.
        /// </summary>
        private const string AccessDatabase = "AccessDatabase";
        private const string SQLiteDatabase = "SQLiteDatabase";
        private const string MsSchemaServer = "MsSchemaServer";
        private const string MySqlServer = "MySqlServer";
        private const string OdpOracleServer = "OdpOracleServer";
        private const string OracleServer = "OracleServer";
        private const string FirebirdServer = "FirebirdServer";


        /// <summary>
        /// Per-engine cache slots for identifier helpers, shared by every caller in the process
        /// because they are static.
        /// </summary>
        static LannoTo.SqlClient.SqlIdentifier SQLiteIdentifier;
        /// <summary>
        /// Filled on the first CreateSqlIdentifier call for an MsSchemaServer and returned
        /// unchanged on later calls.
        /// </summary>
        static LannoTo.SqlClient.SqlIdentifier MsSqlIdentifier;
        static LannoTo.SqlClient.SqlIdentifier OdpOracleIdentifier;
        static LannoTo.SqlClient.SqlIdentifier OracleIdentifier;
        static LannoTo.SqlClient.SqlIdentifier FirebirdIdentifier;
        static LannoTo.SqlClient.SqlIdentifier MySqlIdentifier;

        /// <summary>
        /// Returns the identifier helper used for quoting, unquoting and splitting compound names.
        /// Only an MsSchemaServer provider gets a helper. Any other provider type takes the default
        /// branch, shows an error box and then throws. Callers that quote names, or that resolve a
        /// Source through GetTableName or GetColumnName, therefore fail for those providers.
        /// </summary>
        public static LannoTo.SqlClient.SqlIdentifier CreateSqlIdentifier(this IDBSchemaServer provider)
        {
            try
            {
                // Dispatches on the short type name, the same key that GetDbType and
                // GetTypeProvider use.
                switch (provider.GetType().Name)
                {
                    case MsSchemaServer:
                        if (MsSqlIdentifier == null)
                        {
                            MsSqlIdentifier = new MsSqlIdentifier();
                        }
                        return MsSqlIdentifier;
                    default:
                        // This throw is caught by the handler below, so the user sees the message
                        // box before the exception leaves the method.
                        throw new Exception("CreateSqlIdentifier fail,Unexpected provider "
                            + provider + ".");
                }
            }
            catch (Exception ex)
            {
                string message;
                // Exceptions raised through reflection arrive wrapped in
                // TargetInvocationException. The inner exception's message is the one that
                // describes the real problem, so it is shown instead.
                if (ex is TargetInvocationException)
                {
                    message = ex.InnerException.Message;
                }
                else
                {
                    message = ex.Message;
                }
                DesignUtils.ShowMessageBox(message, "Error", MessageBoxIcon.Error);
                // A bare rethrow keeps the original exception and stack trace. The caller still
                // has to handle the failure after the box is closed.
                throw;
            }
        }

        /// <summary>
        /// Builds one CREATE TABLE statement for the class that owns the given members, using a
        /// dialect-specific branch. The loop runs members.Length times but reads each column from
        /// dataClass.MemberProperty at the same index. The array therefore supplies the count,
        /// while the class's own member list supplies the columns and their order.
        /// </summary>
        public static string GenerateCreateTableSQL(this IDBSchemaServer database, MemberProperty[] members)
        {
            // All members are taken to belong to the first member's DataClass. An empty array
            // throws IndexOutOfRangeException here.
            DataClass dataClass = members[0].DataClass;
            var sqlIdenitifer = database.CreateSqlIdentifier();
            StringBuilder builder = new StringBuilder();
            // GetTableName resolves the table of the root class, so a derived class yields its
            // base table's name.
            string tableName = database.GetTableName(dataClass);
            DatabaseType type = database.GetDbType();
            // Only Access, SQLite, MySQL and the two SQL Server versions get a quoted table name.
            // Oracle and Firebird names are emitted bare.
            if (NeedToQuote(type))
            {
                tableName = sqlIdenitifer.QuoteIdentifier(tableName);
            }


            // Declared once outside the switch because every case section assigns and uses them. A
            // local declared inside one case section would be in scope for the whole switch block
            // anyway.
            Stack<DataClass> classes;
            TypeSystemProvider typeProvider;
            List<string> primaryKeys;

            string dbType;
            string columnName;
            

           
            switch (database.GetDbType())
            {
                // SQL Server and Access share this branch. Columns are listed first, and the
                // primary key follows as a named table constraint.
                case DatabaseType.SQL2000:
                case DatabaseType.SQL2005:
                case DatabaseType.Access:
                    #region SQLSERVER TABLE

                    builder.AppendFormat("CREATE TABLE {0}({1}", tableName, Environment.NewLine);

                    classes = new Stack<DataClass>();
                    classes.Push(dataClass);

                    typeProvider = database.GetTypeProvider();
                    primaryKeys = new List<string>();
                    for (int i = 0; i < members.Length; i++)
                    {
                        var property = dataClass.MemberProperty[i];
                        // Column names are quoted unconditionally in this branch. For these
                        // engines NeedToQuote is true anyway.
                        columnName = sqlIdenitifer.QuoteIdentifier(database.GetColumnName(property));

                        // The quoted name is collected so that the table-level PRIMARY KEY
                        // constraint can list it after all columns.
                        if (property.PrimaryKey)
                            primaryKeys.Add(columnName);

                        // An explicit ServerType is copied into the DDL verbatim. Otherwise
                        // Type.GetType resolves the stored CLR type name and the engine's
                        // TypeSystemProvider renders it as SQL type text.
                        if (string.IsNullOrEmpty(property.ServerType)) //未指定服务器端类型，自动生成类型：
                        {
                            var providerType = typeProvider.From(Type.GetType(property.Type));
                            dbType = providerType.ToQueryString();
                        }
                        else
                        {
                            dbType = property.ServerType;
                        }

                        builder.AppendFormat("\t{0} {1}",
                            columnName, dbType);

                        // null, not null
                        if (!property.Nullable)
                        {
                            builder.Append(" NOT NULL");
                        }

                        // identity
                        if (property.PrimaryKey && property.Autogenerated)
                        {
                            builder.Append("  IDENTITY");
                        }

                        // ,

                        if (i != dataClass.MemberProperty.Count - 1)
                        {
                            // The comma and line break go after every column except the last. The
                            // constraint block below adds its own leading comma.
                            builder.Append(",");
                            builder.AppendLine();
                        }

                    }

                    // unquote identifier, for add constraint name
                    tableName = sqlIdenitifer.UnquoteIdentifier(tableName);
                    // The table name was unquoted just above so that the constraint name is plain.
                    // For table Orders with key columns Id and Line, this emits a comma, a new
                    // line, then CONSTRAINT PK_Orders PRIMARY KEY with the two quoted column names
                    // joined by a comma and no space.
                    if (primaryKeys.Count > 0)
                    {
                        builder.Append(",");
                        builder.AppendLine();
                        builder.AppendFormat("\tCONSTRAINT PK_{2} PRIMARY KEY ({0}){1}",
                            string.Join(",", primaryKeys.ToArray()), Environment.NewLine, tableName);
                    }

                    // The closing parenthesis goes on the same line as the last column or the
                    // constraint, followed by a line break.
                    builder.Append(" );");
                    builder.AppendLine();

                    #endregion

                    break;
                // SQLite declares the key inline on each key column instead of as a named table
                // constraint. AUTOINCREMENT is placed directly after PRIMARY KEY, the only
                // position where SQLite accepts it.
                case DatabaseType.SQLite:
                    #region SQLite TABLE

                    builder.AppendFormat("CREATE TABLE {0}({1}", tableName, Environment.NewLine);

                    classes = new Stack<DataClass>();
                    classes.Push(dataClass);

                    typeProvider = database.GetTypeProvider();
                    primaryKeys = new List<string>();
                    for (int i = 0; i < members.Length; i++)
                    {
                        var property = dataClass.MemberProperty[i];
                        columnName = sqlIdenitifer.QuoteIdentifier(database.GetColumnName(property));

                        if (property.PrimaryKey)
                            primaryKeys.Add(columnName);

                        if (string.IsNullOrEmpty(property.ServerType)) //未指定服务器端类型，自动生成类型：
                        {
                            var providerType = typeProvider.From(Type.GetType(property.Type));
                            dbType = providerType.ToQueryString();
                        }
                        else
                        {
                            dbType = property.ServerType;
                        }

                        builder.AppendFormat("\t{0} {1}",
                            columnName, dbType);

                        // null, not null
                        if (!property.Nullable)
                        {
                            builder.Append(" NOT NULL");
                        }

                        // primary key
                        if (property.PrimaryKey)
                        {
                            // Each key column gets its own PRIMARY KEY clause here, so this form
                            // expresses a single-column key.
                            builder.Append(" PRIMARY KEY");

                            // auto increment
                            if (property.Autogenerated)
                                builder.Append(" AUTOINCREMENT");
                        }

                        // ,

                        if (i != dataClass.MemberProperty.Count - 1)
                            builder.Append(",");

                        // Unlike the SQL Server branch, a line break follows every column
                        // including the last, so the closing parenthesis below starts a new line.
                        builder.AppendLine();
                    }

                    // No trailing line break is appended in this branch, unlike the others.
                    builder.Append(" );");

                    #endregion
                    break;
                case DatabaseType.MySQL:
                    #region MYSQL TABLE

                    builder.AppendFormat("CREATE TABLE {0}({1}", tableName, Environment.NewLine);

                    classes = new Stack<DataClass>();
                    classes.Push(dataClass);

                    typeProvider = database.GetTypeProvider();
                    primaryKeys = new List<string>();
                    for (int i = 0; i < members.Length; i++)
                    {
                        var property = dataClass.MemberProperty[i];
                        columnName = sqlIdenitifer.QuoteIdentifier(database.GetColumnName(property));

                        if (property.PrimaryKey)
                            primaryKeys.Add(columnName);

                        if (string.IsNullOrEmpty(property.ServerType)) //未指定服务器端类型，自动生成类型：
                        {
                            var providerType = typeProvider.From(Type.GetType(property.Type));
                            dbType = providerType.ToQueryString();
                        }
                        else
                        {
                            dbType = property.ServerType;
                        }

                        builder.AppendFormat("\t{0} {1}",
                            columnName, dbType);

                        // null, not null
                        if (!property.Nullable)
                        {
                            builder.Append(" NOT NULL");
                        }

                        // identity
                        if (property.PrimaryKey && property.Autogenerated)
                        {
                            // Two spaces precede the keyword, matching the SQL Server branch. The
                            // extra space has no effect on the SQL.
                            builder.Append("  AUTO_INCREMENT");
                        }

                        // ,

                        if (i != dataClass.MemberProperty.Count - 1)
                        {
                            builder.Append(",");
                            builder.AppendLine();
                        }

                    }

                    // unquote identifier, for add constraint name
                    tableName = sqlIdenitifer.UnquoteIdentifier(tableName);
                    if (primaryKeys.Count > 0)
                    {
                        builder.Append(",");
                        builder.AppendLine();
                        builder.AppendFormat("\tCONSTRAINT PK_{2} PRIMARY KEY ({0}){1}",
                            string.Join(",", primaryKeys.ToArray()), Environment.NewLine, tableName);
                    }

                    builder.Append(" );");
                    builder.AppendLine();

                    #endregion
                    break;
                // The braces give this case its own scope for autoProp and seqName, so the
                // Firebird case can declare its own variables.
                case DatabaseType.Oracle:
                    #region ORACLE TABLE
                    {


                        builder.AppendFormat("CREATE TABLE {0}({1}", tableName, Environment.NewLine);

                        classes = new Stack<DataClass>();
                        classes.Push(dataClass);

                        typeProvider = database.GetTypeProvider();
                        primaryKeys = new List<string>();
                        for (int i = 0; i < members.Length; i++)
                        {
                            var property = dataClass.MemberProperty[i];
                            // Oracle column names are neither quoted nor passed through the
                            // identifier helper.
                            columnName = database.GetColumnName(property);

                            if (property.PrimaryKey)
                                primaryKeys.Add(columnName);

                            if (string.IsNullOrEmpty(property.ServerType)) //未指定服务器端类型，自动生成类型：
                            {
                                var providerType = typeProvider.From(Type.GetType(property.Type));
                                dbType = providerType.ToQueryString();
                            }
                            else
                            {
                                dbType = property.ServerType;
                            }

                            builder.AppendFormat("\t{0} {1}",
                                columnName, dbType);

                            // null, not null
                            if (!property.Nullable)
                            {
                                builder.Append(" NOT NULL");
                            }

                            // primary key
                            if (property.PrimaryKey)
                            {
                                // The key is inline per column, as in SQLite. No autoincrement
                                // clause is added to the column itself.
                                builder.Append(" PRIMARY KEY");
                              
                            }


                            // ,

                            if (i != dataClass.MemberProperty.Count - 1)
                                builder.AppendLine(",");
                            else
                            {
                                // The closing parenthesis and semicolon are written when i reaches
                                // the last index of dataClass.MemberProperty. A following
                                // statement therefore starts on a fresh line.
                                builder.AppendLine();
                                builder.AppendLine(" );");
                            }


                        }


                        // 检查是否需要添加自增列
                        var autoProp = dataClass.MemberProperty
                            .FirstOrDefault(o => o.PrimaryKey && o.Autogenerated);
                        if (autoProp != null)
                        {
                            // tableName is still unquoted here because NeedToQuote is false for
                            // Oracle, so the sequence name is a plain concatenation.
                            var seqName = "SEQ_" + tableName;
                            builder.Append(string.Format(
@"CREATE SEQUENCE {0} START WITH 1 INCREMENT BY 1;", seqName));
                        }
                        builder.AppendLine();
                    }
                    #endregion
                    break;
                // Firebird follows the Oracle layout: bare column names, inline PRIMARY KEY, and a
                // table close written after the last column.
                case DatabaseType.Firebird:
                    #region Firebird TABLE

                    builder.AppendFormat("CREATE TABLE {0}({1}", tableName, Environment.NewLine);

                    typeProvider = database.GetTypeProvider();
                    primaryKeys = new List<string>();
                    for (int i = 0; i < members.Length; i++)
                    {
                        var property = dataClass.MemberProperty[i];
                        columnName = database.GetColumnName(property);

                        if (property.PrimaryKey)
                            primaryKeys.Add(columnName);

                        if (string.IsNullOrEmpty(property.ServerType)) //未指定服务器端类型，自动生成类型：
                        {
                            var providerType = typeProvider.From(Type.GetType(property.Type));
                            dbType = providerType.ToQueryString();
                        }
                        else
                        {
                            dbType = property.ServerType;
                        }

                        builder.AppendFormat("\t{0} {1}",
                            columnName, dbType);

                        // null, not null
                        if (!property.Nullable)
                        {
                            builder.Append(" NOT NULL");
                        }

                        // primary key
                        if (property.PrimaryKey)
                        {
                            builder.Append(" PRIMARY KEY");
                        }


                        // ,

                        if (i != dataClass.MemberProperty.Count - 1)
                            builder.AppendLine(",");
                        else
                        {
                            builder.AppendLine();
                            builder.AppendLine(" );");
                        }


                    }


                    // 检查是否需要添加自增列
                    var autoProp2 = dataClass.MemberProperty
                        .FirstOrDefault(o => o.PrimaryKey && o.Autogenerated);
                    if (autoProp2 != null)
                    {
                        // Only the sequence is created, with no start or increment clause, leaving
                        // those to the server defaults. For table ORDERS this gives CREATE
                        // SEQUENCE SEQ_ORDERS;.
                        var seqName = "SEQ_" + tableName;
                        builder.Append(string.Format(
@"CREATE SEQUENCE {0};", seqName));
                    }
                    // Ends the Firebird output with a line break whether or not a sequence was
                    // emitted.
                    builder.AppendLine();
                    #endregion

                    break;
            }


            // A DatabaseType with no case above returns an empty string rather than throwing.
            return builder.ToString();
        }

        /// <summary>
        /// Builds one CREATE TABLE for a whole class hierarchy. The given class and all its derived
        /// classes contribute columns to the single table named after the root class. Table and
        /// column names are always quoted here, whatever the dialect. Primary keys from any class
        /// in the hierarchy go into one named table constraint.
        /// </summary>
        public static string GenerateCreateTableSQL(this IDBSchemaServer database, DataClass dataClass)
        {
            var sqlIdenitifer = database.CreateSqlIdentifier();
            StringBuilder builder = new StringBuilder();
            // The table name is quoted first and unquoted again near the end so that the
            // constraint name is built from the plain name.
            string tableName = sqlIdenitifer.QuoteIdentifier(database.GetTableName(dataClass));
            builder.AppendFormat("CREATE TABLE {0}({1}", tableName, Environment.NewLine);

            Stack<DataClass> classes = new Stack<DataClass>();
            classes.Push(dataClass);

            TypeSystemProvider typeProvider = database.GetTypeProvider();
            List<string> primaryKeys = new List<string>();
            // Depth-first walk using a stack. Each popped class pushes its derived classes before
            // emitting its own columns. For base B with derived D1 then D2, the column order is B,
            // then D2, then D1, because D2 was pushed last.
            while (classes.Count > 0)
            {
                dataClass = classes.Pop();
                foreach (var derivedClass in dataClass.DerivedClasses)
                {
                    classes.Push(derivedClass);
                }
                // Columns are emitted in each class's MemberProperty order.
                for (int i = 0; i < dataClass.MemberProperty.Count; i++)
                {
                    var property = dataClass.MemberProperty[i];
                    string serverType;
                    ProviderType providerType;


                    // Key columns are collected in walk order, so the key column order follows the
                    // hierarchy traversal.
                    string columnName = sqlIdenitifer.QuoteIdentifier(database.GetColumnName(property));

                    if (property.PrimaryKey)
                        primaryKeys.Add(columnName);

                    if (string.IsNullOrEmpty(property.ServerType)) //未指定服务器端类型，自动生成类型：
                    {
                        providerType = typeProvider.From(Type.GetType(property.Type));
                        serverType = providerType.ToQueryString();
                    }
                    else
                    {
                        serverType = property.ServerType;
                    }

                    builder.AppendFormat("\t{0} {1}", columnName, serverType);

                    // null, not null
                    if (!property.Nullable)
                    {
                        builder.Append(" NOT NULL");
                    }

                    // A comma follows a column that is not its class's last member, or any column
                    // once a key has been collected. For a class with Id as key followed by Name,
                    // both lines end in a comma, and the constraint line follows.
                    if (i != dataClass.MemberProperty.Count - 1 || primaryKeys.Count > 0)
                        builder.Append(",");

                    builder.AppendLine();
                }
            }

            // unquote identifier, for add constraint name
            tableName = sqlIdenitifer.UnquoteIdentifier(tableName);
            // No separating comma is written before the constraint, because the comma rule above
            // has already put one after the last column whenever keys exist.
            if (primaryKeys.Count > 0)
            {
                builder.AppendFormat("\tCONSTRAINT PK_{2} PRIMARY KEY ({0}){1}",
                    string.Join(",", primaryKeys.ToArray()), Environment.NewLine, tableName);
            }

            builder.Append(" );");
            builder.AppendLine();

            return builder.ToString();
        }

        /// <summary>
        /// Emits a DROP TABLE using the schema table's name exactly as stored, with no quoting for
        /// any dialect.
        /// </summary>
        public static string GenerateDropTableSQL(this IDBSchemaServer database, IDBSchemaTable table)
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine(string.Format(
                @"DROP TABLE {0};", table.Name));
            builder.AppendLine();

            return builder.ToString();
        }

        /// <summary>
        /// True for the engines whose identifiers this class wraps with the identifier helper.
        /// Oracle and Firebird, and any other value, return false.
        /// </summary>
        private static bool NeedToQuote(DatabaseType dbType)
        {
            switch (dbType)
            {
                case DatabaseType.Access:
                case DatabaseType.SQLite:
                case DatabaseType.MySQL:
                case DatabaseType.SQL2000:
                case DatabaseType.SQL2005:
                    return true;
                default:
                    return false;
            }
        }

        // prarent have primary key
        public static string GenerateCreateForeignKeySQL(this IDBSchemaServer database, Association association)
        {
            // Adds a foreign key on the child table of the association that references the parent
            // table. The helper is obtained before the dialect check, so a provider without an
            // identifier helper fails here even for dialects that are not quoted. For child Order
            // and parent Customer the output is ALTER TABLE Order, ADD CONSTRAINT with the
            // association name, then FOREIGN KEY (FKTarget) REFERENCES Customer (FKSource). Each
            // part is on its own line, and the table names are quoted where NeedToQuote holds.
            var sqlIdenitifer = database.CreateSqlIdentifier();
            var builder = new StringBuilder();
            // Despite the variable name, this holds the child table, which is the one altered.
            // forignTable holds the referenced parent table.
            var primaryTable = database.GetTableName(association.Child);
            var forignTable = database.GetTableName(association.Parent);

            DatabaseType type = database.GetDbType();
            if (NeedToQuote(type))
            {
                // QuoteCompoundIdentifier is used rather than QuoteIdentifier, so a dotted name is
                // quoted part by part.
                primaryTable = sqlIdenitifer.QuoteCompoundIdentifier((primaryTable));
                forignTable = sqlIdenitifer.QuoteCompoundIdentifier(forignTable);
            }


            builder.AppendLine(string.Format(
@"ALTER TABLE {0}", primaryTable));
            builder.AppendLine(string.Format(
@"ADD CONSTRAINT {0}", association.Name));
            // FKTarget names the child column(s) and FKSource the parent column(s). Both, like the
            // constraint name, are inserted as stored, without quoting.
            builder.AppendLine(string.Format(
@"    FOREIGN KEY ({0}) REFERENCES {1} ({2});"
          , association.FKTarget, forignTable, association.FKSource));
            builder.AppendLine();

            return builder.ToString();
        }

        /// <summary>
        /// Drops a named foreign-key constraint from its child table. Table and constraint names
        /// come from the live schema. Only the table name is quoted, and only for dialects that
        /// quote.
        /// </summary>
        public static string GenerateDropForeignKeySQL(this IDBSchemaServer database, IDBSchemaForeignKeyConstraint fkConstraint)
        {
            string primaryTable = fkConstraint.ChildTable.Name;
           
            LannoTo.ORDesigner.DatabaseType type = database.GetDbType();
            if (NeedToQuote(type))
            {
                // The helper is created only when quoting is needed, so Oracle and Firebird reach
                // the SQL text without calling CreateSqlIdentifier.
                LannoTo.SqlClient.SqlIdentifier sqlIdenitifer = database.CreateSqlIdentifier();
                primaryTable = sqlIdenitifer.QuoteCompoundIdentifier((primaryTable));
            }

            var builder = new StringBuilder();

            builder.AppendLine(string.Format(
@"ALTER TABLE {0}", primaryTable));
            builder.AppendLine(string.Format(
@"DROP CONSTRAINT {0};", fkConstraint.Name));
            builder.AppendLine();

            return builder.ToString();
        }


        // this class inherit from other parent classes
        public static string GenerateCreateForeignKeySQL(this IDBSchemaServer database, DataClass dataClass)
        {
            // Emits one ALTER TABLE ... ADD CONSTRAINT block for each association in
            // AssociationsToAllParents, and an empty string when there are none. Because
            // GetTableName walks to the root class, the altered table is the hierarchy's root
            // table even when dataClass is derived.
            var sqlIdenitifer = database.CreateSqlIdentifier();
            var builder = new StringBuilder();
            foreach (var derived in dataClass.AssociationsToAllParents)
            {
                // Recomputed on every iteration although it does not depend on the association.
                var primaryTable = database.GetTableName(dataClass);
                var type = database.GetDbType();
                if (NeedToQuote(type))
                {
                    primaryTable = sqlIdenitifer.QuoteCompoundIdentifier((primaryTable));
                }

                builder.AppendLine(string.Format(
@"ALTER TABLE {0}", primaryTable));
                builder.AppendLine(string.Format(
@"ADD CONSTRAINT {0}", derived.Name));
                // Only the child table is quoted. The parent table name is inserted as
                // GetTableName returns it.
                var forignTable = database.GetTableName(derived.Parent);
                builder.AppendLine(string.Format(
"\tFOREIGN KEY ({0}) REFERENCES {1} ({2});"
              , derived.FKTarget, forignTable, derived.FKSource));
                builder.AppendLine();
            }

            return builder.ToString();
        }

        /// <summary>
        /// Emits ALTER TABLE statements: one adding all new columns, one for each changed column,
        /// one dropping columns; an empty array produces no statement for that
        /// group. Column names are inserted unquoted even when the table name is quoted.
        /// </summary>
        public static string GenerateUpdateTableSQL(this IDBSchemaServer database, IDBSchemaTable table, MemberProperty[] addMembers,
            MemberProperty[] updateMembers, IDBSchemaColumn[] dropColumns)
        {
            // Every array argument must be non-null because each one's Length is read. Pass an
            // empty array to skip a group.
            string tableName = table.Name;
            var type = database.GetDbType();
            // Stays null when the dialect needs no quoting, and is not used afterwards.
            LannoTo.SqlClient.SqlIdentifier sqlIdenitifer = null;
            if (NeedToQuote(type))
            {
                sqlIdenitifer = database.CreateSqlIdentifier();
                tableName = sqlIdenitifer.QuoteCompoundIdentifier(table.Name);
            }
            StringBuilder builder = new StringBuilder();
            // add columns
            for (int i = 0; i < addMembers.Length; i++)
            {
                // The first added member opens the statement, and later members continue it on
                // indented lines. For A int and B nvarchar non-nullable, the output reads ALTER
                // TABLE t, ADD A int followed by a comma, an indented B nvarchar NOT NULL followed
                // by a semicolon, then a blank line.
                var member = addMembers[i];
                if (i == 0)
                {
                    builder.AppendLine("ALTER TABLE " + tableName);
                    builder.Append(string.Format(
@"ADD {0} {1}"
                        , database.GetColumnName(member), database.GetColumnDbType(member)));
                }
                else
                {
                    builder.Append(string.Format(
@"           {0} {1}"
                        , database.GetColumnName(member), database.GetColumnDbType(member)));
                }
                // The NOT NULL is emitted with no default. Whether the server accepts it on a
                // table that has rows is up to the engine, unlike CreateColumns, which backfills
                // first.
                if (!member.Nullable)
                {
                    builder.Append(" NOT NULL");
                }

                if (i < addMembers.Length - 1)
                    builder.AppendLine(",");
                else
                {
                    builder.AppendLine(";");
                    builder.AppendLine();
                }
            }

            // update type and nullable
            for (int i = 0; i < updateMembers.Length; i++)
            {
                // Each changed member gets its own complete ALTER TABLE ... ALTER COLUMN statement
                // carrying the new type and nullability.
                var member = updateMembers[i];
                var column = database.GetColumn(member);

                builder.AppendLine("ALTER TABLE " + tableName);
                builder.Append(string.Format(
@"ALTER COLUMN {0} {1}"
                     , database.GetColumnName(member), database.GetColumnDbType(member)));

                //NOT NULL 
                if (!member.Nullable)
                {
                    builder.Append(" NOT NULL");
                }

                builder.AppendLine(";");
                // A single blank line closes the whole update group rather than following each
                // statement.
                if (i == updateMembers.Length - 1)
                    builder.AppendLine();

            }

            // drop columns
            for (int i = 0; i < dropColumns.Length; i++)
            {
                // Column names for the drop group come from the schema column as stored. They are
                // listed after one DROP COLUMN keyword, comma-separated, on indented continuation
                // lines.
                IDBSchemaColumn column = dropColumns[i];
                if (i == 0)
                {
                    builder.AppendLine("ALTER TABLE " + tableName);
                    builder.Append(string.Format(
@"DROP COLUMN {0}", column.Name));
                }
                else
                {
                    builder.Append(string.Format(
@"            {0}", column.Name));
                }



                if (i < dropColumns.Length - 1)
                    builder.AppendLine(",");
                else
                {
                    builder.AppendLine(";");
                    builder.AppendLine();
                }

            }
            return builder.ToString();
        }

        /// <summary>
        /// Drops the table's existing primary-key constraint, if any, and re-adds it under the same
        /// name (or PK_ plus the table name when there was none) only when pkMembers is not empty.
        /// </summary>
        public static string GenerateUpdatePrimaryKeySQL(this IDBSchemaServer database, IDBSchemaTable table,
            MemberProperty[] pkMembers)
        {
            // The drop must precede the add. Adding a second primary key while the old one exists
            // would be rejected, and the re-add reuses the old constraint name.
            var builder = new StringBuilder();

            var tableName = table.Name;
            
            // Takes the first constraint that is a primary key. Any other constraints are ignored.
            var constraint = table.Constraints.FirstOrDefault(
                o => o is IDBSchemaPrimaryKeyConstraint);
            // The fallback name uses the unquoted schema name because quoting happens afterwards.
            // Table Orders with no existing key yields PK_Orders.
            var constraintName = constraint != null ? constraint.Name : "PK_" + table.Name;


            var type = database.GetDbType();
            if (NeedToQuote(type))
            {
                LannoTo.SqlClient.SqlIdentifier sqlIdenitifer = database.CreateSqlIdentifier();
                tableName = sqlIdenitifer.QuoteCompoundIdentifier(tableName);
            }


            if (constraint != null)
            {
                builder.AppendLine(string.Format(
@"ALTER TABLE {0}", tableName));
                builder.AppendLine(string.Format(
@"DROP CONSTRAINT {0};", constraint.Name));
                builder.AppendLine();
            }



            if (pkMembers.Length > 0)
            {
                // Key column names come from GetColumnName, unquoted. For members Id and Line the
                // clause reads PRIMARY KEY (Id,Line);.
                string[] pkColumnNames = pkMembers
                    .Select(o => database.GetColumnName(o))
                    .ToArray();

                builder.AppendLine(string.Format(
@"ALTER TABLE {0}", tableName));
                builder.AppendLine(string.Format(
@"ADD CONSTRAINT {0}", constraintName));
                builder.AppendLine(string.Format(
@"    PRIMARY KEY ({0});"
              , string.Join(",", pkColumnNames)));
                builder.AppendLine();
            }


            return builder.ToString();
        }

        /// <summary>
        /// Looks up the live schema table for a model class by comparing names case-insensitively,
        /// so orders matches Orders. The first match is returned, and null is returned when none
        /// matches.
        /// </summary>
        public static IDBSchemaTable GetTable(this IDBSchemaServer database, DataClass dataClass)
        {
            string tableName = database.GetTableName(dataClass);
            foreach (var table in database.Tables)
            {
                if (string.Equals(table.Name, tableName, StringComparison.OrdinalIgnoreCase))
                    return table;
            }
            return null;
        }

        /// <summary>
        /// Matches on the member's model Name rather than on the name GetColumnName derives from
        /// Source. The class's table is expected to exist, since a null result from GetTable is not
        /// checked before Columns is read.
        /// </summary>
        public static IDBSchemaColumn GetColumn(this IDBSchemaServer database, MemberProperty member)
        {
            var table = GetTable(database, member.DataClass);

            foreach (var column in table.Columns)
            {
                if (string.Equals(column.Name, member.Name, StringComparison.OrdinalIgnoreCase))
                    return column;
            }

            return null;
        }

        /// <summary>
        /// Resolves the SQL type text for one member. An explicit ServerType wins verbatim,
        /// otherwise the CLR type name is mapped through the engine's type provider. Type.GetType
        /// finds only names that are assembly-qualified or live in the core library or the calling
        /// assembly.
        /// </summary>
        public static string GetColumnDbType(this IDBSchemaServer database, MemberProperty member)
        {
            var typeProvider = database.GetTypeProvider();

            string serverType;
            if (string.IsNullOrEmpty(member.ServerType)) //未指定服务器端类型，自动生成类型：
            {
                var providerType = typeProvider.From(Type.GetType(member.Type));
                serverType = providerType.ToQueryString();
            }
            else
            {
                serverType = member.ServerType;
            }

            return serverType;
        }

        /// <summary>
        /// Every class in an inheritance chain maps to its root class's table. A non-empty Source
        /// on the root is split into compound parts, and the last part is unquoted, so a
        /// schema-qualified source such as schema.Orders yields only Orders. Otherwise the root
        /// class name is used as is.
        /// </summary>
        public static string GetTableName(this IDBSchemaServer database, DataClass dataClass)
        {
            var rootClass = dataClass;
            while (rootClass.BaseClass != null)
            {
                rootClass = rootClass.BaseClass;
            }
            if (!string.IsNullOrEmpty(rootClass.Source))
            {
                var sqlIdenitifer = database.CreateSqlIdentifier();
                var parts = sqlIdenitifer.GetCompoundIdentifierParts(rootClass.Source);
                var result = sqlIdenitifer.UnquoteIdentifier(parts.Last());
                return result;
            }
            return rootClass.Name;
        }

        /// <summary>
        /// Mirrors GetTableName for a single member. A Source name loses any qualifying prefix and
        /// its quotes, while an empty Source falls back to the member's Name.
        /// </summary>
        public static string GetColumnName(this IDBSchemaServer database, MemberProperty member)
        {
            if (!string.IsNullOrEmpty(member.Source))
            {
                var sqlIdenitifer = database.CreateSqlIdentifier();
                var parts = sqlIdenitifer.GetCompoundIdentifierParts(member.Source);
                var result = sqlIdenitifer.UnquoteIdentifier(parts.Last());
                return result;
            }
            return member.Name;
        }

        /// <summary>
        /// Maps the provider's short type name to the dialect enum. Both Oracle provider classes
        /// share one dialect, and an unknown provider throws NotSupportedException.
        /// </summary>
        public static DatabaseType GetDbType(this IDBSchemaServer database)
        {
            // Type name
            switch (database.GetType().Name)
            {
                case AccessDatabase:
                    return DatabaseType.Access;
                case SQLiteDatabase:
                    return DatabaseType.SQLite;
                case MsSchemaServer:
                    // default version
                    return DatabaseType.SQL2005;
                case MySqlServer:
                    return DatabaseType.MySQL;
                case OracleServer:
                case OdpOracleServer:
                    return DatabaseType.Oracle;
                case FirebirdServer:
                    return DatabaseType.Firebird;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The provider is created from its type name at runtime, so the matching LannoTo provider
        /// assembly must be loadable or CreateInstance fails.
        /// </summary>
        private static TypeSystemProvider GetTypeProvider(this IDBSchemaServer database)
        {
            // The fully qualified provider class name is chosen by the same short type-name
            // switch, and an unknown provider throws NotSupportedException.
            string providerType;
            switch (database.GetType().Name)
            {
                case SQLiteDatabase:
                    providerType = "LannoTo.SQLite.SQLiteProvider";
                    break;
                case MsSchemaServer:
                    providerType = "LannoTo.SqlClient.Sql2005Provider";
                    break;
                case AccessDatabase:
                    // AccessDbProvider
                    providerType = "LannoTo.Access.AccessDbProvider";
                    break;
                case MySqlServer:
                    providerType = "LannoTo.MySQL.MySqlProvider";
                    break;
                case OdpOracleServer:
                    providerType = "LannoTo.Oracle.Odp.OracleProvider";
                    break;
                case OracleServer:
                    providerType = "LannoTo.Oracle.OracleProvider";
                    break;
                case FirebirdServer:
                    providerType = "LannoTo.Firebird.FirebirdProvider";
                    break;
                default:
                    throw new NotSupportedException();
            }

            // Called on every type lookup; nothing here caches the provider instance.
            return TypeSystemProvider.CreateInstance(providerType);
        }

        /// <summary>
        /// Creates the table for a class hierarchy using the DataClass overload of
        /// GenerateCreateTableSQL. The stored connection string is decrypted, and the factory is
        /// resolved from the provider's invariant name. The single statement runs in a transaction
        /// that commits on success, rolls back and rethrows on failure, and the connection is
        /// closed in all cases once opened.
        /// </summary>
        public static void CreateTable(this IDBSchemaServer database, DataClass dataClass)
        {
            var serverConnection = Microsoft.VisualStudio.Data.DataProtection.DecryptString(
                            database.Connection.EncryptedConnectionString);

            var providerName = ProviderManager.GetInvariantProviderName(
                            database.Connection.Provider);

            var factory = DbProviderFactories.GetFactory(providerName);
            var connection = factory.CreateConnection();
            connection.ConnectionString = serverConnection;
            {
                connection.Open();
                var transaction = connection.BeginTransaction();
                try
                {
                    var command = connection.CreateCommand();
                    command.Transaction = transaction;
                    // Uses the hierarchy overload, so columns of derived classes land in the same
                    // table.
                    command.CommandText = database.GenerateCreateTableSQL(dataClass);

                    ExecuteCommand(command);
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Adds each member as a column in one transaction. Each column is first added without NOT
        /// NULL so that the ALTER works on a table that already has rows. For a non-nullable
        /// member, existing NULLs are then filled with a type default and the column is altered to
        /// NOT NULL. Any failure rolls back every change made in the loop.
        /// </summary>
        public static void CreateColumns(this IDBSchemaServer database, IEnumerable<MemberProperty> members)
        {
            var serverConnection = Microsoft.VisualStudio.Data.DataProtection.DecryptString(
                             database.Connection.EncryptedConnectionString);

            var providerName = ProviderManager.GetInvariantProviderName(
                            database.Connection.Provider);

            var factory = DbProviderFactories.GetFactory(providerName);
            var connection = factory.CreateConnection();
            connection.ConnectionString = serverConnection;

            var sqlIdenitifer = database.CreateSqlIdentifier();
            connection.Open();
            var transaction = connection.BeginTransaction();
            try
            {
                var typeProvider = database.GetTypeProvider();
                foreach (var member in members)
                {
                    string serverType;
                    ProviderType providerType;
                    if (string.IsNullOrEmpty(member.ServerType))
                    {
                        //未指定服务器端类型，自动生成类型：
                        providerType = typeProvider.From(Type.GetType(member.Type));
                        // With no explicit server type, the provider type comes from the CLR type.
                        // The other branch parses the given text, so the default-value choice
                        // below always has a ProviderType to inspect.
                        serverType = providerType.ToQueryString();
                    }
                    else
                    {
                        providerType = typeProvider.Parse(member.ServerType);
                        serverType = member.ServerType;
                    }

                    // Both the table and column names are quoted with QuoteIdentifier, whatever
                    // the dialect.
                    var tableName = sqlIdenitifer.QuoteIdentifier(database.GetTableName(member.DataClass));

                    var columnName = sqlIdenitifer.QuoteIdentifier(database.GetColumnName(member));

                    var commandText = string.Format(
            @"ALTER TABLE {0}{1}ADD {2} {3}", tableName, Environment.NewLine, columnName, serverType);

                    var command = connection.CreateCommand();
                    command.Transaction = transaction;
                    command.CommandText = commandText;
                    ExecuteCommand(command);

                    // if columen not null

                    if (!member.Nullable)
                    {
                        // update
                        object defaultValue = null;
                        // Defaults by category: empty string for text, 0 for numbers, an empty
                        // byte array for binary, today's local date at midnight for dates. Any
                        // other category leaves defaultValue null, so no backfill or NOT NULL step
                        // runs and the column stays nullable.
                        if (providerType.IsString)
                        {
                            defaultValue = string.Empty;
                        }
                        else if (providerType.IsNumeric)
                        {
                            defaultValue = 0;
                        }
                        else if (providerType.IsBinary)
                        {
                            defaultValue = new byte[0];
                        }
                        else if (providerType.IsDateTime)
                        {
                            defaultValue = DateTime.Today.Date;
                        }
                        if (defaultValue != null)
                        {
                            command.CommandText = string.Format(
@"UPDATE {0} SET {1} = @value Where {1} IS NULL", tableName, columnName);
                            var parameter = command.CreateParameter();
                            parameter.ParameterName = "@value";
                            parameter.Value = defaultValue;
                            // The same command object is reused. The private ExecuteCommand clears
                            // Parameters after running, so @value does not carry over into the
                            // following ALTER statement.
                            command.Parameters.Add(parameter);
                            ExecuteCommand(command);

                            // MySQL changes a column definition with MODIFY COLUMN. Every other
                            // engine gets ALTER COLUMN with the full type repeated and NOT NULL.
                            switch (database.GetType().Name)
                            {
                                case MySqlServer:
                                    command.CommandText = string.Format(
"ALTER TABLE {0}{1}\tMODIFY COLUMN {2} {3} NOT NULL", tableName, Environment.NewLine, columnName, serverType);
                                    break;
                                default:
                                    command.CommandText = string.Format(
"ALTER TABLE {0}{1}\tALTER COLUMN {2} {3} NOT NULL", tableName, Environment.NewLine, columnName, serverType);
                                    break;
                            }

                            ExecuteCommand(command);
                        }
                    }


                }

                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Runs prepared statements in the given order inside one transaction and commits only
        /// after all succeed. When writer is not null, it receives a header, each statement
        /// followed by Success and a separator, or on failure Fail with the exception message
        /// before the exception propagates. A null writer disables all logging.
        /// </summary>
        public static void ExecuteCommand(this IDBSchemaServer database, string[] commandTexts, TextWriter writer)
        {
            var serverConnection = Microsoft.VisualStudio.Data.DataProtection.DecryptString(
                             database.Connection.EncryptedConnectionString);

            var providerName = ProviderManager.GetInvariantProviderName(
                            database.Connection.Provider);

            var factory = DbProviderFactories.GetFactory(providerName);
            var connection = factory.CreateConnection();
            connection.ConnectionString = serverConnection;

            connection.Open();
            var transaction = connection.BeginTransaction();
            try
            {
                var command = connection.CreateCommand();
                command.Transaction = transaction;

                if (writer != null)
                {
                    writer.WriteLine(string.Format("----------------- {0}: Update Database From Model -----------------",
                        "Visual Entity"));
                }

                for (int i = 0; i < commandTexts.Length; i++)
                {
                    var text = commandTexts[i];
                    if (writer != null)
                    {
                        writer.WriteLine();
                        writer.WriteLine(text);
                    }
                    command.CommandText = text;
                    // ExecuteNonQuery is called directly, not through the private ExecuteCommand,
                    // so these statements are not echoed to the Visual Studio output pane.
                    command.ExecuteNonQuery();
                    if (writer != null)
                    {
                        writer.WriteLine("Success");
                        writer.WriteLine("------------------------------ Done ------------------------------");
                    }
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // The rollback happens before the failure is logged, and the exception is rethrown
                // afterwards so the caller still sees it.
                transaction.Rollback();
                if (writer != null)
                {
                    writer.WriteLine("Fail:");
                    writer.WriteLine(ex.Message);
                    writer.WriteLine("------------------------------ Done ------------------------------");
                }
                throw ex;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Echoes the command text, then one line per parameter in the form of two dashes, the
        /// name, a colon, direction, DbType and the value in brackets, then a blank line. After
        /// that it executes the command. Parameters are cleared afterwards so the caller can reuse
        /// the same command for the next statement.
        /// </summary>
        private static void ExecuteCommand(IDbCommand command)
        {
            WriteOnOutputWindow(command.CommandText);
            WriteOnOutputWindow(Environment.NewLine);
            foreach (DbParameter item in command.Parameters)
            {
                WriteOnOutputWindow(string.Format("-- {0}: {1} {2} [{3}]",
                    item.ParameterName, item.Direction, item.DbType, item.Value));
                WriteOnOutputWindow(Environment.NewLine);
            }
            WriteOnOutputWindow(Environment.NewLine);
            command.ExecuteNonQuery();
            command.Parameters.Clear();
        }

        /// <summary>
        /// Clears the General output pane only if it already exists. GetPane does not create it, so
        /// a missing pane leaves nothing to clear.
        /// </summary>
        internal static void ClearOutputWindow()
        {
            IVsOutputWindow window = Services.GetService<IVsOutputWindow>();
            // Copied into a local because GetPane takes the GUID by ref.
            Guid guidGeneral = VSConstants.GUID_OutWindowGeneralPane;
            IVsOutputWindowPane pane;
            window.GetPane(ref guidGeneral, out pane);
            if (pane != null)
            {
                pane.Clear();
            }
        }

        /// <summary>
        /// Appends text to the General output pane without a trailing newline, so callers add
        /// Environment.NewLine themselves. A failure to get the pane or to write to it goes to
        /// Trace instead of being thrown, so SQL execution continues.
        /// </summary>
        internal static void WriteOnOutputWindow(string text)
        {
            IVsOutputWindow window = Services.GetService<IVsOutputWindow>();
            Guid guidGeneral = VSConstants.GUID_OutWindowGeneralPane;
            IVsOutputWindowPane pane;
            if (ErrorHandler.Failed(window.GetPane(ref guidGeneral, out pane)) || pane == null)
            {
                Trace.WriteLine("Failed to get the Output window pane.");
                return;
            }

            if (ErrorHandler.Failed(pane.OutputString(text)))
            {
                Trace.WriteLine("Failed to write on the Output window pane.");
            }
        }

        public static void UpdateColumns(this IDBSchemaServer database, IEnumerable<MemberProperty> members)
        {

        }
    }
}
