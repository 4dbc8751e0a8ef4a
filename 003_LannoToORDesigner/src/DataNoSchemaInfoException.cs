/*
 * Exception type for data objects that carry no schema information.
 */
namespace LannoTo.ORDesigner
{
    internal class DataNoSchemaInfoException : DataObjectException
    {
        public DataNoSchemaInfoException(string ObjectName) : base(ObjectName)
        {
        }
    }
}
