using LannoTo.VSDesigner.Common;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace LannoTo.VSDesigner.Data.Schema {
    /// <summary>
    /// This class implements a unique key object in terms of Dev10 MDC/VDT technologies.
    /// </summary>
    internal class MdsSchemaUniqueKey : MdsSchemaObject, IDBSchemaUniqueKeyConstraint {

        /// <summary>
        /// Lazily cached columns of the key.
        /// </summary>
        private MdsSchemaColumns columns;
        
        /// <summary>
        /// Cached VS key instance that corresponds to this key.
        /// </summary>
        private IVsDataTableUniqueKey key;

        /// <summary>
        /// Public constructor.
        /// </summary>
        public MdsSchemaUniqueKey(IMdsSchemaServer server, IVsDataTableUniqueKey key)
            : base(server, key) {
            // Kept in addition to the base class copy so the typed key interface is available
            // without casting.
            this.key = key;
        }

        #region IDBSchemaUniqueKey Implementation

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public IDBSchemaColumns Columns {
            get {
                // Computed once; later calls return the same instance even if the schema changes.
                if (this.columns == null) {
                    // if the selector supports TableUniqueKeyColumn, then we can create MdsSchemaColumns object 
                    // from the columns collection of that key, otherwise, create an empty MdsSchemaColumns
                    // bound by IVsDataColumn list
                    if (this.key.Selector.SupportsType<IVsDataTableColumn>("TableUniqueKeyColumn")) {
                        // Only when the provider exposes key columns; otherwise an empty set
                        // marked unsupported is returned, never null.
                        this.columns = new MdsSchemaColumns(this.Server, this.key.Columns);
                    }
                    else {
                        this.columns = new MdsSchemaColumns(this.Server, new IVsDataColumn[0]) { Supported = false };
                    }
                }

                return this.columns;
            }
        }

        #endregion // IDBSchemaUniqueKey Implementation
    }
}
