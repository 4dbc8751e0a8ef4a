// Stand-in for the connection-string helpers of Visual Studio's O/R designer (Microsoft.VisualStudio.ORDesigner.Dsl,
// VSDesignerWrap), which the designer calls by reflection: the runtime and safe forms of a connection string, the
// names derived from it, and whether two strings reach the same database.
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.VisualStudio.ORDesigner.VSDesignerWrap
{
    public static class ConnectionStringUtil
    {
        private static readonly string[] PasswordKeys = { "password", "pwd" };
        private static readonly string[] DatabaseKeys = { "initial catalog", "database" };
        private static readonly string[] ServerKeys = { "data source", "server", "host", "address", "addr" };

        /// <summary>The string the application uses; without a local data engine it is the design-time string.</summary>
        public static string ToRuntime(string providerName, string designtimeConnectionString)
        {
            return designtimeConnectionString;
        }

        public static bool HasSensitiveInfo(string providerName, string connectionString)
        {
            DbConnectionStringBuilder builder = Parse(connectionString);
            return PasswordKeys.Any(key => builder.ContainsKey(key) && !string.IsNullOrEmpty(Convert.ToString(builder[key])));
        }

        /// <summary>The string without its password.</summary>
        public static string ToSafeName(string providerName, string connectionString)
        {
            DbConnectionStringBuilder builder = Parse(connectionString);
            foreach (string key in PasswordKeys)
                builder.Remove(key);
            return builder.ConnectionString;
        }

        /// <summary>The database's name: its catalog, else its file's name, else its server's.</summary>
        public static StringBuilder ToSimpleName(string providerName, string connectionString)
        {
            DbConnectionStringBuilder builder = Parse(connectionString);
            string name = Value(builder, DatabaseKeys);
            if (string.IsNullOrEmpty(name) && builder.ContainsKey("attachdbfilename"))
                name = Path.GetFileNameWithoutExtension(Convert.ToString(builder["attachdbfilename"]));
            if (string.IsNullOrEmpty(name))
                name = Value(builder, ServerKeys);
            return new StringBuilder(string.IsNullOrEmpty(name) ? "Database" : name);
        }

        /// <summary>The settings property for the string: the database's name as an identifier, then "ConnectionString".</summary>
        public static StringBuilder ToSettingsName(string providerName, string connectionString)
        {
            StringBuilder name = new StringBuilder();
            foreach (char c in ToSimpleName(providerName, connectionString).ToString())
                name.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            if (!char.IsLetter(name[0]) && name[0] != '_')
                name.Insert(0, '_');
            return name.Append("ConnectionString");
        }

        /// <summary>Same provider, and the same keywords with the same values in any order and case of keyword.</summary>
        public static bool IsEquivalentConnectionStrings(string providerNameA, string connectionStringA, string providerNameB, string connectionStringB)
        {
            return string.Equals(providerNameA, providerNameB, StringComparison.OrdinalIgnoreCase)
                && Parse(connectionStringA).EquivalentTo(Parse(connectionStringB));
        }

        private static DbConnectionStringBuilder Parse(string connectionString)
        {
            return new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
        }

        private static string Value(DbConnectionStringBuilder builder, string[] keys)
        {
            string key = keys.FirstOrDefault(builder.ContainsKey);
            return key == null ? null : Convert.ToString(builder[key]);
        }
    }

    public class DefaultConnectionStringUtil
    {
        public bool HasSensitiveInfo(string providerName, string connectionString)
        {
            return ConnectionStringUtil.HasSensitiveInfo(providerName, connectionString);
        }

        public bool IsEquivalentConnectionStrings(string providerNameA, string connectionStringA, string providerNameB, string connectionStringB)
        {
            return ConnectionStringUtil.IsEquivalentConnectionStrings(providerNameA, connectionStringA, providerNameB, connectionStringB);
        }

        /// <summary>Neither integrated security nor a password is given.</summary>
        public bool IsMissingPassword(string providerName, string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
            object integrated;
            bool integratedSecurity = (builder.TryGetValue("integrated security", out integrated) || builder.TryGetValue("trusted_connection", out integrated))
                && ("true".Equals(Convert.ToString(integrated), StringComparison.OrdinalIgnoreCase) || "sspi".Equals(Convert.ToString(integrated), StringComparison.OrdinalIgnoreCase));
            return !integratedSecurity && !ConnectionStringUtil.HasSensitiveInfo(providerName, connectionString);
        }

        public string ToRuntime(string providerName, string designtimeConnectionString)
        {
            return ConnectionStringUtil.ToRuntime(providerName, designtimeConnectionString);
        }

        public string ToSafeName(string providerName, string connectionString)
        {
            return ConnectionStringUtil.ToSafeName(providerName, connectionString);
        }

        public StringBuilder ToSettingsName(string providerName, string connectionString)
        {
            return ConnectionStringUtil.ToSettingsName(providerName, connectionString);
        }

        public StringBuilder ToSimpleName(string providerName, string connectionString)
        {
            return ConnectionStringUtil.ToSimpleName(providerName, connectionString);
        }

        /// <summary>
        /// The string a project uses for a local database file; null keeps the string as it is. Without a local data
        /// engine no file is brought into the project.
        /// </summary>
        public string ConvertLocalConnection(string providerName, string runtimeConnectionString)
        {
            return null;
        }
    }
}
