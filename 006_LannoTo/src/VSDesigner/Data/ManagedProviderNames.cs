/*
 * Exposes fixed provider invariant-name strings for the ODBC, OLE DB, Oracle, SQL Server and SQL
 * Server Compact ADO.NET providers as static read-only properties; each getter returns a literal
 * and keeps no state.
 */
namespace LannoTo.VSDesigner.Data
{
    internal class ManagedProviderNames
    {
        public static string Odbc
        {
            get
            {
                return "System.Data.Odbc";
            }
        }
        public static string OleDb
        {
            get
            {
                return "System.Data.OleDb";
            }
        }
        public static string Oracle
        {
            get
            {
                return "System.Data.OracleClient";
            }
        }
        public static string SqlCE
        {
            get
            {
                return "Microsoft.SqlServerCe.Client.3.5";
            }
        }
        public static string SqlClient
        {
            get
            {
                return "System.Data.SqlClient";
            }
        }
    }
}
