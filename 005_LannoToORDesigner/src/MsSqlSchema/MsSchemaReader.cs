/*
 * Binds the generic Mds schema reader to SQL Server by closing its server, table-collection and
 * table types over the SQL Server column class. Columns read through that chain report their
 * native type via SqlServerUtils and report no comment.
 */
using LannoTo.VSDesigner.Data;
using LannoTo.VSDesigner.Data.Schema;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;

namespace LannoTo.ORDesigner.MsSqlSchema
{
    internal class MsSchemaServer : MdsSchemaServer<MdsSchemaProcedures, MsSchemaTables>
    {
        public MsSchemaServer(ConfigurationContext ctx)
            : base(ctx)
        {
        }
    }

    internal class MsSchemaTables : MdsSchemaTables<MsSchemaTable>
    {
        public MsSchemaTables(IMdsSchemaServer server)
            : base(server)
        { }
    }

    internal class MsSchemaTable : MdsSchemaTable<MsSchemaColumn>
    {
        public MsSchemaTable(IMdsSchemaServer server, IVsDataTabularObject tabObject)
            : base(server, tabObject)
        { }
    }

    internal class MsSchemaColumn : MdsSchemaColumn, IDBSchemaColumn
    {
        public MsSchemaColumn(IMdsSchemaServer server, IVsDataColumn column)
            : base(server, column)
        { }

        #region IDBSchemaColumn 成员
        /// <summary>
        /// Explicit implementation, so this text is reachable only through an IDBSchemaColumn
        /// reference; it is an empty string when the helper cannot read the column's properties.
        /// </summary>
        string IDBSchemaColumn.NativeType
        {
            get
            {
                return SqlServerUtils.GetSqlTypeDeclaration(this);
            }
        }
        #endregion

        public override string Comment
        {
            get
            {
                return null;
            }
        }
    }
}
