/*
 * Gathers OLE DB provider name strings as public static fields, so callers can compare a provider
 * name against one shared set of values.
 */
namespace LannoTo.VSDesigner.Data
{
    internal class KnownOleDbProviderNames
    {
        public static string ACE = "MICROSOFT.ACE";
        public static string JET = "MICROSOFT.JET";
        public static string KAGERA = "MSDASQL";
        public static string MS_ORACLE = "MSDAORA";
        public static string ORACLE_ORACLE = "ORAOLEDB.ORACLE";
        public static string SQL_NATIVE_CLIENT = "SQLNCLI";
        public static string SQL_OLEDB = "SQLOLEDB";
    }
}
