/*
 * Wraps a provider table or view, forwarding most properties, Constraints and Server to the
 * wrapped object on each read. Only Columns is held here, built once in the constructor as
 * DBColumn wrappers, so column flags can be set in this assembly and columns added to the source
 * later are not seen. Name writes through to the source table.
 */
using Microsoft.VisualStudio.Data.Services;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class DBTable : IDBSchemaTable
    {
        private IDBSchemaTable source;

        public DBTable(IDBSchemaTable source)
        {
            this.source = source;
            // Built before any property is read and fixed by the private setter, so each read of
            // Columns returns this same collection.
            this.Columns = new DBColumns(source.Columns);
        }

        #region IDBSchemaTable Members

        public string Name
        {
            get
            {
                return source.Name;
            }
            set
            {
                this.source.Name = value;
            }
        }

        public string DisplayName
        {
            get { return source.Name; }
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

        public IDBSchemaColumns Columns
        {
            get;
            private set;
        }

        /// <summary>
        /// Constraints are passed through unwrapped, unlike Columns.
        /// </summary>
        public IDBSchemaConstraints Constraints
        {
            get { return source.Constraints; }
        }

        public bool IsView
        {
            get
            {
                return source.IsView;
            }
        }

        public string Schema
        {
            get { return source.Schema; }
        }

        public IMdsSchemaServer Server
        {
            get
            {
                return source.Server;
            }
        }

        #endregion
    }
}
