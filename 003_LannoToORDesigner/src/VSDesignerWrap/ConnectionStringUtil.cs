/*
 * Exposes the designer assembly's connection-string helpers to the rest of the program through
 * reflection. DefaultConnectionStringUtil wraps an instance of the designer's own
 * DefaultConnectionStringUtil and forwards most IConnectionStringUtil calls to its public methods,
 * while it answers provider checks and design-time conversion itself. ConnectionStringUtil is a
 * static facade. Some of its members go through the lazily created IConnectionStringUtil in I,
 * others invoke static methods on the designer's ConnectionStringUtil type directly, and a few are
 * computed here. It also maps ADO.NET provider invariant names to DatabaseType flags and checks
 * them against the licensed databases.
 */
using System;
using System.Text;
using System.Reflection;
using System.ComponentModel.Design;

using VSLangProj;

using LannoTo.VSDesigner.Data;
using LannoTo.VSDesigner.Data.Local;
using System.Data.Common;
using LannoTo.ORDesigner.Common;
using System.Windows.Forms;
using System.Data.SqlClient;
using LannoTo.ORDesigner.VSDesignerWrap;

namespace LannoTo.ORDesigner.VSDesignerWrap
{
    internal partial class DefaultConnectionStringUtil : ReflectObject, IConnectionStringUtil
    {
        /// <summary>
        /// Full name of the wrapped designer type; the base constructor creates it through its
        /// public parameterless constructor.
        /// </summary>
        private const string MyTypeName = "Microsoft.VisualStudio.ORDesigner.VSDesignerWrap.DefaultConnectionStringUtil";
        private static readonly Type MySourceType = Assemblies.ORDesignerDsl.GetType(MyTypeName);

        /// <summary>
        /// The designer object is created once per wrapper, so every forwarded call below runs
        /// against that same instance.
        /// </summary>
        public DefaultConnectionStringUtil()
            : base(Assemblies.ORDesignerDsl, MyTypeName)
        {
        }

        #region defaunt implementation
        /// <summary>
        /// Forwards to the wrapped object's public method of the same name. The reflected result is
        /// cast, so a different return type throws InvalidCastException.
        /// </summary>
        public string ConvertLocalConnection(string ProviderName, string RuntimeConnectionString)
        {
            return (string)InvokePublicMethod("ConvertLocalConnection", new object[] { ProviderName, RuntimeConnectionString });
        }
        public bool HasSensitiveInfo(string ProviderName, string ConnectionString)
        {
            return (bool)InvokePublicMethod("HasSensitiveInfo", new object[] { ProviderName, ConnectionString });
        }
        public bool IsEquivalentConnectionStrings(string providerNameA, string connectionStringA, string providerNameB, string connectionStringB)
        {
            // The string[] is passed as the whole params object[] through array covariance, so the
            // four strings arrive as four separate arguments.
            return (bool)InvokePublicMethod("IsEquivalentConnectionStrings", new string[] { providerNameA, connectionStringA, providerNameB, connectionStringB });
        }
        public bool IsMissingPassword(string ProviderName, string ConnectionString)
        {
            return (bool)InvokePublicMethod("IsMissingPassword", new object[] { ProviderName, ConnectionString });
        }
        /// <summary>
        /// Answered locally by an ordinal, case-insensitive match on the SqlClient invariant name;
        /// a null name gives false.
        /// </summary>
        public bool IsProviderSqlServer(string ProviderName)
        {
            return string.Equals(ProviderName, "System.Data.SqlClient", StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// A provider counts as valid when ProviderManager.GetFactory returns a non-null factory
        /// without throwing InvalidAdoNetProviderException. Null or empty names are rejected before
        /// the lookup, and other exceptions from the lookup propagate.
        /// </summary>
        public bool IsValidProvider(string ProviderName)
        {
            if (string.IsNullOrEmpty(ProviderName)) return false;
            object providerFactory = null;
            try
            {
                providerFactory = ProviderManager.GetFactory(ProviderName);
            }
            catch (InvalidAdoNetProviderException)
            {
                return false;
            }
            if (providerFactory == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts locally against VSProjectUtil.CurrentProject rather than through the wrapped
        /// object, and returns the full string of the converted ConnectionString.
        /// </summary>
        public string ToDesigntime(string ProviderName, string RuntimeConnectionString)
        {
            var cs = new ConnectionString(ProviderName, RuntimeConnectionString);
            return ConnectionStringConverter.ToDesignTime(VSProjectUtil.CurrentProject, cs).ToFullString();
        }

        public string ToRuntime(string ProviderName, string DesigntimeConnectionString)
        {
            return (string)InvokePublicMethod("ToRuntime", new object[] { ProviderName, DesigntimeConnectionString });
        }
        public string ToSafeName(string ProviderName, string RuntimeConnectionString)
        {
            return (string)InvokePublicMethod("ToSafeName", new object[] { ProviderName, RuntimeConnectionString });
        }
        /// <summary>
        /// The designer method's StringBuilder result is returned as it is, after a cast.
        /// </summary>
        public StringBuilder ToSettingsName(string ProviderName, string RuntimeConnectionString)
        {
            return (StringBuilder)InvokePublicMethod("ToSettingsName", new object[] { ProviderName, RuntimeConnectionString });
        }
        public StringBuilder ToSimpleName(string ProviderName, string RuntimeConnectionString)
        {
            return (StringBuilder)InvokePublicMethod("ToSimpleName", new object[] { ProviderName, RuntimeConnectionString });
        }
    
        #endregion
    }

    internal class ConnectionStringUtil
    {
        /// <summary>
        /// The designer's ConnectionStringUtil type. The static InvokeMember calls below use it
        /// with Static flags and a null target.
        /// </summary>
        static readonly Type SourceType = Assemblies.ORDesignerDsl.GetType("Microsoft.VisualStudio.ORDesigner.VSDesignerWrap.ConnectionStringUtil");
        const string TypeName = "Microsoft.VisualStudio.ORDesigner.VSDesignerWrap.ConnectionStringUtil";
        /// <summary>
        /// Backing field for I. It is created on the first access and reused on later ones.
        /// </summary>
        static IConnectionStringUtil i;
        public static IConnectionStringUtil I
        {
            get
            {
                if (i == null)
                {
                    i = new DefaultConnectionStringUtil();
                }
                return i;
            }
        }
        #region tool
        /// <summary>
        /// Same rule as DefaultConnectionStringUtil.IsValidProvider, applied without going through
        /// I.
        /// </summary>
        public static bool IsValidProvider(string providerName)
        {
            if (string.IsNullOrEmpty(providerName)) return false;
            object providerFactory = null;
            try
            {
                providerFactory = ProviderManager.GetFactory(providerName);
            }
            catch (InvalidAdoNetProviderException)
            {
                return false;
            }
            if (providerFactory == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Goes through I, whereas ToRuntime, ToSettingsName and the other reflective members here
        /// call the designer's static methods directly.
        /// </summary>
        public static bool IsProviderSqlServer(string providerName)
        {
            return I.IsProviderSqlServer(providerName);
        }
        public static string ToDesigntime(string ProviderName, string RuntimeConnectionString)
        {
            return I.ToDesigntime(ProviderName, RuntimeConnectionString);
        }
        /// <summary>
        /// Static invocation on SourceType. Unlike I.ToRuntime, it does not use the wrapped
        /// instance.
        /// </summary>
        public static string ToRuntime(string ProviderName, string DesigntimeConnectionString)
        {
            BindingFlags bf = BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;
            return (string)SourceType.InvokeMember("ToRuntime", bf, null, null, new object[] { ProviderName, DesigntimeConnectionString });
        }
        public static string ConvertLocalConnection(string ProviderName, string RuntimeConnectionString)
        {
            return I.ConvertLocalConnection(ProviderName, RuntimeConnectionString);
        }
        public static StringBuilder ToSettingsName(string ProviderName, string RuntimeConnectionString)
        {
            BindingFlags bf = BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;
            return (StringBuilder)SourceType.InvokeMember("ToSettingsName", bf, null, null, new object[] { ProviderName, RuntimeConnectionString });
        }
        /// <summary>
        /// Any failure, including a missing method or an exception inside the designer code, is
        /// reported as not equivalent.
        /// </summary>
        public static bool IsEquivalentConnectionStrings(string providerNameA, string connectionStringA, string providerNameB, string connectionStringB)
        {
            try
            {
                BindingFlags bf = BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;
                return (bool)SourceType.InvokeMember("IsEquivalentConnectionStrings", bf, null, null, new object[] { providerNameA, connectionStringA, providerNameB, connectionStringB });
            }
            catch (Exception)
            {
                return false;
            }
        }
        public static bool HasSensitiveInfo(string ProviderName, string ConnectionString)
        {
            BindingFlags bf = BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;
            return (bool)SourceType.InvokeMember("HasSensitiveInfo", bf, null, null, new object[] { ProviderName, ConnectionString });
        }
        /// <summary>
        /// Returns an empty string both for a null or empty provider and when the reflective call
        /// throws for any reason.
        /// </summary>
        public static string ToSafeName(string ProviderName, string RuntimeConnectionString)
        {
            if (string.IsNullOrEmpty(ProviderName))
            {
                return string.Empty;
            }
            try
            {
                BindingFlags bf = BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;
                return (string)SourceType.InvokeMember("ToSafeName", bf, null, null, new object[] { ProviderName, RuntimeConnectionString });
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Decided locally from the parsed string. Integrated security being on means no password
        /// is needed, and any sensitive data present counts as a password being there. Only when
        /// neither holds is it missing. Example: IntegratedSecurity true gives false, while false
        /// or absent with no sensitive data gives true.
        /// </summary>
        public static bool IsMissingPassword(string ProviderName, string connectionStringValue)
        {
            ConnectionString connectionString = new ConnectionString(ProviderName, connectionStringValue);
            // The indexer value is cast to bool, so when the key is present it must hold a
            // boolean.
            object IntegratedSecurity = connectionString["IntegratedSecurity"];
            if (IntegratedSecurity != null && ((bool)IntegratedSecurity))
            {
                return false;
            }
            if (connectionString.ContainsSensitiveData)
            {
                return false;
            }
            return true;
        }
        public static StringBuilder ToSimpleName(string ProviderName, string RuntimeConnectionString)
        {
            BindingFlags bf = BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;
            return (StringBuilder)SourceType.InvokeMember("ToSimpleName", bf, null, null, new object[] { ProviderName, RuntimeConnectionString });
        }
        #endregion
        #region internal method

        /// <summary>
        /// These checks compare invariant names ordinally and case-insensitively, and a null name
        /// matches none of them.
        /// </summary>
        internal static bool IsProviderOleDb(string invariantName)
        {
            return string.Equals(invariantName, "System.Data.OleDb", StringComparison.OrdinalIgnoreCase);
        }
        internal static bool IsProviderSQLite(string invariantName)
        {
            return string.Equals(invariantName, "System.Data.SQLite", StringComparison.OrdinalIgnoreCase);
        }
        internal static bool IsProviderMySql(string invariantName)
        {
            return string.Equals(invariantName, "MySql.Data.MySqlClient", StringComparison.OrdinalIgnoreCase);
        }
        internal static bool IsProviderOracle(string invariantName)
        {
            return string.Equals(invariantName, "System.Data.OracleClient", StringComparison.OrdinalIgnoreCase);
        }
        internal static bool IsProviderFirebird(string invariantName)
        {
            return string.Equals(invariantName, "FirebirdSql.Data.FirebirdClient", StringComparison.OrdinalIgnoreCase);
        }
        internal static bool IsProviderPostgreSQL(string invariantName)
        {
            return string.Equals(invariantName, "Npgsql", StringComparison.OrdinalIgnoreCase);
        }
        public static bool IsProviderOdpOracle(string invariantName)
        {
            return string.Equals(invariantName, "Oracle.DataAccess.Client", StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// True only when every DatabaseType bit of the provider is set in the licensed Database
        /// flags. Example: SqlClient maps to SQL2000 | SQL2005. A license with only SQL2005 gives
        /// SQL2005 after the AND, which differs from that mapping, so the result is false.
        /// Unrecognised providers map to null and are rejected.
        /// </summary>
        internal static bool IsWantedProvider(string providerName)
        {
            var reg = GetDatabaseType(providerName);
            if (reg != null)
            {
                DatabaseType configDatabase = ProductLicenseProvider.RegisterInfo.Database;
                DatabaseType? db = reg;
                // Lifted & on the nullable; db is non-null here, so the result is non-null too.
                var reg2 = configDatabase & db;
                if (reg2 == reg)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks run in order, and the first match wins; null means the provider is not
        /// recognised. SqlClient covers both SQL2000 and SQL2005, and both Oracle client names map
        /// to Oracle. The SqlClient check goes through I, so the first call creates the wrapped
        /// designer instance.
        /// </summary>
        public static DatabaseType? GetDatabaseType(string provider)
        {
            if (IsProviderSqlServer(provider))
            {
                return DatabaseType.SQL2000 | DatabaseType.SQL2005;
            }
            if (IsProviderOleDb(provider))
            {
                return DatabaseType.Access;
            }
            if (IsProviderSQLite(provider))
            {
                return DatabaseType.SQLite;
            }
            if (IsProviderMySql(provider))
            {
                return DatabaseType.SQLite;
            }
            if (IsProviderOracle(provider) || IsProviderOdpOracle(provider))
            {
                return DatabaseType.Oracle;
            }
            if (IsProviderFirebird(provider))
            {
                return DatabaseType.Firebird;
            }
            if (IsProviderPostgreSQL(provider))
            {
                return DatabaseType.PostgreSQL;
            }
            return null;
        }

        #endregion
    }
}
