/*
 * Gives the database provider choices for a target framework as pairs of display name and provider
 * type name. GetSupportedProviders picks one of four cached lists by the Framework value. A null
 * or unlisted framework gets a list holding only a None entry whose type name is empty. The
 * LannoTo and LINQ to SQL lists also start with that None entry. They then add only the databases
 * whose flags are set in the license registration's Database value, which is read when the list is
 * first built. The NHibernate list does not depend on the license.
 */
using System;
using System.Collections.Generic;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Properties;

namespace LannoTo.ORDesigner
{
    internal static class SqlProviders
    {
        #region Fields (4)

        /// <summary>
        /// Each list is built on the first read of its property and kept in these static fields.
        /// Later changes to the licensed databases are not reflected.
        /// </summary>
        private static List<KeyValuePair<string, string>> lannotoProviders;
        private static List<KeyValuePair<string, string>> emptyProviders;
        private static List<KeyValuePair<string, string>> l2sProviders;
        private static List<KeyValuePair<string, string>> nhProviders;


        #endregion Fields

        #region Methods (1)

        // Public Methods (1) 

        public static IEnumerable<KeyValuePair<string, string>> GetSupportedProviders(Nullable<Framework> framework)
        {
            // Comparing a Nullable<Framework> with a value gives false when it is null, so a null
            // framework fails every check and gets EmptyProviders.
            if (framework == Framework.LannoTo)
                return LannoToProviders;

            if (framework == Framework.Linq2Sql)
                return L2SProviders;

            if (framework == Framework.NHibernate)
                return NHProviders;

            return EmptyProviders;
        }
        #endregion Methods

        #region Properties (4)

        // Private Properties (4) 

        private static IEnumerable<KeyValuePair<string, string>> NHProviders
        {
            get
            {
                if (nhProviders == null)
                {
                    // Three fixed SQL Server dialect entries, offered whatever databases the
                    // license lists.
                    nhProviders = new List<KeyValuePair<string, string>>()
                        {
                            new KeyValuePair<string,string>(UIStrings.DatabaseName_SQL2000, "NHibernate.Dialect.MsSql2000Dialect"),
                            new KeyValuePair<string,string>(UIStrings.DatabaseName_SQL2005, "NHibernate.Dialect.MsSql2005Dialect"),
                            new KeyValuePair<string,string>(UIStrings.DatabaseName_SQL2008, "NHibernate.Dialect.MsSql2008Dialect"),
                        };
                }
                return nhProviders;
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> EmptyProviders
        {
            get
            {
                if (emptyProviders == null)
                {
                    // The single entry pairs the None label with an empty type name.
                    emptyProviders = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string,string>(UIStrings.None, string.Empty),
                    };
                }
                return emptyProviders;
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> L2SProviders
        {
            get
            {
                if (l2sProviders == null)
                {
                    l2sProviders = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string,string>(UIStrings.None, string.Empty),
                    };
                    // DatabaseType is tested as a bit set: an entry is added only when all bits of
                    // its flag are present. For example, a value with SQL2005 set but not SQL2000
                    // gives None followed by Sql2005Provider.
                    DatabaseType supportedDB = ProductLicenseProvider.RegisterInfo.Database;
                    if ((supportedDB & DatabaseType.SQL2000) == DatabaseType.SQL2000)
                    {
                        l2sProviders.Add(new KeyValuePair<string, string>(UIStrings.DatabaseName_SQL2000,
                            "System.Data.Linq.SqlClient.Sql2000Provider"));
                    }
                    if ((supportedDB & DatabaseType.SQL2005) == DatabaseType.SQL2005)
                    {
                        l2sProviders.Add(new KeyValuePair<string, string>(UIStrings.DatabaseName_SQL2005,
                            "System.Data.Linq.SqlClient.Sql2005Provider"));
                    }
                }
                return l2sProviders;
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> LannoToProviders
        {
            get
            {
                if (lannotoProviders == null)
                {
                    lannotoProviders = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string,string>(UIStrings.None, string.Empty),
                    };
                    // The same flag test as the LINQ to SQL list, over more database kinds.
                    // Entries are added in this fixed order, which is the order
                    // GetSupportedProviders returns them in.
                    DatabaseType supportedDB = ProductLicenseProvider.RegisterInfo.Database;
                    if ((supportedDB & DatabaseType.Access) == DatabaseType.Access)
                    {
                        lannotoProviders.Add(new KeyValuePair<string, string>(UIStrings.DatabaseName_Access,
                            "LannoTo.Access.AccessDbProvider"));
                    }
                    if ((supportedDB & DatabaseType.SQLite) == DatabaseType.SQLite)
                    {
                        lannotoProviders.Add(new KeyValuePair<string, string>(UIStrings.DatabaseName_SQLite,
                            "LannoTo.SQLite.SQLiteProvider"));
                    }
                    if ((supportedDB & DatabaseType.Oracle) == DatabaseType.Oracle)
                    {
                        lannotoProviders.Add(new KeyValuePair<string, string>(UIStrings.DatabaseName_Oracle,
                            "LannoTo.Oracle.OracleProvider"));
                    }
                    if ((supportedDB & DatabaseType.SQL2000) == DatabaseType.SQL2000)
                    {
                        lannotoProviders.Add(new KeyValuePair<string, string>(UIStrings.DatabaseName_SQL2000,
                            "LannoTo.SqlClient.Sql2000Provider"));
                    }
                    if ((supportedDB & DatabaseType.SQL2005) == DatabaseType.SQL2005)
                    {
                        lannotoProviders.Add(new KeyValuePair<string, string>(UIStrings.DatabaseName_SQL2005,
                            "LannoTo.SqlClient.Sql2005Provider"));
                    }
                    // The Oracle flag also adds a second Oracle entry. It is placed after the SQL
                    // Server ones and uses a literal display name instead of a UI string.
                    if ((supportedDB & DatabaseType.Oracle) == DatabaseType.Oracle)
                    {
                        lannotoProviders.Add(new KeyValuePair<string, string>("OdpOracle",
                            "LannoTo.Oracle.Odp.OracleProvider"));
                    }
                    if ((supportedDB & DatabaseType.Firebird) == DatabaseType.Firebird)
                    {
                        lannotoProviders.Add(new KeyValuePair<string, string>(UIStrings.DatabaseName_Firebird,
                            "LannoTo.Firebird.FirebirdProvider"));
                    }
                }
                // With no matching flags, the list holds only the None entry.
                return lannotoProviders;
            }
        }

        #endregion Properties
    }
}
