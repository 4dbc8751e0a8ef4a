/*
 * Adapts an IVsDataTableConstraint to IDBSchemaConstraint; the server is cast to IMdsSchemaServer,
 * so a server of another type throws InvalidCastException.
 */
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class MdsSchemaConstraint : MdsSchemaObject, IDBSchemaConstraint
    {
        public MdsSchemaConstraint(IDBSchemaServer server, IVsDataTableConstraint constraint)
            : base((IMdsSchemaServer)server, constraint)
        {
        }
    }
}
