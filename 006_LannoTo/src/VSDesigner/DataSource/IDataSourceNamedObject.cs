/*
 * Extends INamedObject with a read-only PublicTypeName string for data source objects.
 */
using LannoTo.VSDesigner.Common;

namespace LannoTo.VSDesigner.DataSource
{
    internal interface IDataSourceNamedObject : INamedObject
    {
        string PublicTypeName { get; }
    }
}
