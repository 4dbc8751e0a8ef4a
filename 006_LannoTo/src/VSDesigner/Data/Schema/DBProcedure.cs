/*
 * Wraps a provider procedure, reading its descriptive properties live from the source while
 * holding its own parameter and returned-column collections. Those two collections are built once
 * in the constructor, so they reflect the source at that moment. Returned columns become DBColumn
 * wrappers whose flags can be set in this assembly, while parameters keep the source objects. Name
 * writes through to the source procedure.
 */
using Microsoft.VisualStudio.Data.Services;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class DBProcedure : IDBSchemaProcedure
    {
        private IDBSchemaProcedure source;

        internal DBProcedure(IDBSchemaProcedure source) 
        {
            this.source = source;

            // Both collections are built here and have private setters, so callers get the same
            // instances for the life of this object.
            this.Parameters = new DBParameters(source.Parameters);
            this.ReturnedColumns = new DBColumns(source.ReturnedColumns);
        }

        #region IDBSchemaProcedure Members

        public string Name
        {
            get
            {
                return source.Name;
            }
            set
            {
                // Writes straight to the wrapped procedure; no name is kept in this wrapper.
                this.source.Name = value;
            }
        }

        public string DisplayName
        {
            get { return source.DisplayName; }
        }

        public IVsDataObjectIdentifier Identifier
        {
            get { return source.Identifier; }
        }

        public IVsDataMappedObject MdsObject
        {
            get { return source.MdsObject; }
        }

        public string QuotedShortName
        {
            get { return source.QuotedShortName; }
        }

        public string ShortName
        {
            get { return source.ShortName; }
        }

        public string IdentifierToString(IdentifierFormat format)
        {
            return source.IdentifierToString(format);
        }

        public bool IsFunction
        {
            get { return source.IsFunction; }
        }

        public bool IsScalarFunction
        {
            get { return source.IsScalarFunction; }
        }

        public IDBSchemaParameters Parameters
        {
            get;
            private set;
        }

        public IDBSchemaColumns ReturnedColumns
        {
            get;
            private set;
        }

        public bool ReturnsRows
        {
            get
            {
                return source.ReturnsRows;
            }
        }

        public string Schema
        {
            get { return source.Schema; }
        }

        #endregion


    }
}
