/*
 * Presents a table unique key as a primary key constraint; every member comes from the unique key
 * base.
 */
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class MdsSchemaPrimaryKey:MdsSchemaUniqueKey,IDBSchemaPrimaryKeyConstraint
    {
        public MdsSchemaPrimaryKey(IMdsSchemaServer server, IVsDataTableUniqueKey key)
            : base(server, key)
        { }
    }
}
