/*
 * Wraps an IVsDataParameter as an IDBSchemaParameter; its (server, parameter) constructor is the
 * one MdsSchemaParameters creates by reflection.
 */
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class MdsSchemaParameter : MdsSchemaObject, IDBSchemaParameter
    {
        public MdsSchemaParameter(IDBSchemaServer server, IVsDataParameter param) : base(server, param)
        {
        }
    }
}
