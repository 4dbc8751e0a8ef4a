using System.Collections.Generic;
using System.Linq;

namespace LannoTo.CodeGenerator.NHibernate
{
    /// <summary>
    /// Lazy loading setting of a class or association; written lower-case in mapping files.
    /// </summary>
    public enum Lazy
    {
        None,
        No,
        Yes,
        False,
        NoProxy,
        Extra
    }

    /// <summary>
    /// Collection element of an NHibernate association, named as in mapping files.
    /// </summary>
    public enum CollectionType
    {
        bag,
        set,
        list,
        array,
        List,
        Map
    }

    public enum NHCardinality
    {
        One,
        Many,
        ManyToOne,
        ManyToMany
    }

    /// <summary>
    /// The model as the NHibernate templates see it.
    /// </summary>
    public interface IDatabase : Linq.IDatabase
    {
    }

    /// <summary>
    /// NHibernate proxy factory classes, found by name when their assembly can be loaded.
    /// </summary>
    public static class NHFactories
    {
        public static readonly System.Type Castle = System.Type.GetType("NHibernate.ByteCode.Castle.ProxyFactoryFactory, NHibernate.ByteCode.Castle");

        public static IEnumerable<System.Type> All
        {
            get { return new[] { Castle }.Where(o => o != null); }
        }
    }

    /// <summary>
    /// NHibernate driver classes, found by name when the NHibernate assembly can be loaded.
    /// </summary>
    public static class NHDriverClasses
    {
        static readonly string[] names = new[] { "SqlClientDriver", "OleDbDriver", "OracleDataClientDriver", "MySqlDataDriver", "SQLite20Driver", "NpgsqlDriver", "FirebirdClientDriver" };

        public static IEnumerable<System.Type> All
        {
            get { return names.Select(o => System.Type.GetType("NHibernate.Driver." + o + ", NHibernate")).Where(o => o != null); }
        }
    }
}
