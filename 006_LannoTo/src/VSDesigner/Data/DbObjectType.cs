/*
 * Lists the kinds of database objects, with Unknown first so it is the default value.
 */
namespace LannoTo.VSDesigner.Data
{
    public enum DbObjectType
    {
        Unknown,
        Table,
        View,
        StoredProcedure,
        Function,
        Package,
        PackageBody
    }
}
