/*
 * Holds the root of an in-memory model: a data context with its connection, tables and functions,
 * plus NHibernate settings. The class keeps concrete lists for editing, and hands them out as
 * read-only interface sequences when it is used through IDatabase.
 */
using System.Collections.Generic;
using LannoTo.CodeGenerator.Linq;

namespace LannoTo.CodeGenerator.ObjectModel
{
    /// <summary>
    /// Root of a model: the data context class, its connection, tables and functions, and the
    /// NHibernate settings.
    /// </summary>
    public class Database : Node, IDatabase
    {
        /// <summary>
        /// Both lists start empty, so a new model has no null collections. Their setters are
        /// internal, so only this assembly can swap in other lists, as the Dbml copier does.
        /// </summary>
        public Database()
        {
            this.Tables = new List<Table>();
            this.Functions = new List<Function>();
        }

        public AccessModifier AccessModifier { get; set; }
        public string BaseType { get; set; }
        public string Class { get; set; }
        public string ContextNamespace { get; set; }
        public string EntityBase { get; set; }
        public string EntityNamespace { get; set; }
        public string Name { get; set; }
        public string Provider { get; set; }
        public bool ExternalMapping { get; set; }
        public ClassModifier InheritanceModifier { get; set; }
        public SerializationMode Serialization { get; set; }
        public Framework Framework { get; set; }
        public Connection Connection { get; set; }
        public System.Type DriverClass { get; set; }
        public System.Type ProxyFactoryClass { get; set; }
        public bool ShowSql { get; set; }
        public string AssemblyName { get; set; }
        /// <summary>
        /// Zero is what Dbml reads for a missing attribute, and Dbml does not write zero back out.
        /// </summary>
        public int CommandTimeout { get; set; }
        public List<Table> Tables { get; internal set; }
        public List<Function> Functions { get; internal set; }

        IConnection IDatabase.Connection
        {
            get { return this.Connection; }
        }

        /// <summary>
        /// Returns the live list typed as IEnumerable&lt;ITable&gt;, so readers through the
        /// interface see later changes but cannot add to it.
        /// </summary>
        IEnumerable<ITable> IDatabase.Tables
        {
            get { return this.Tables; }
        }

        IEnumerable<IFunction> IDatabase.Functions
        {
            get { return this.Functions; }
        }
    }

    public class Connection : Node, IConnection
    {
        /// <summary>
        /// The provider may be null; Dbml passes the Connection element's Provider attribute here
        /// as it is.
        /// </summary>
        public Connection(string provider)
        {
            this.Provider = provider;
        }

        public string ConnectionString { get; set; }
        public string SettingsObjectName { get; set; }
        public string SettingsPropertyName { get; set; }
        public ConnectionMode Mode { get; set; }
        public string Provider { get; set; }
    }
}
