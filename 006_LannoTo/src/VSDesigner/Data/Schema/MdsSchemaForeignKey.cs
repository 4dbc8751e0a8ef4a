using System;
using System.Collections.Generic;
using System.Data;
using LannoTo.VSDesigner.Common;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace LannoTo.VSDesigner.Data.Schema {
    /// <summary>
    /// This class implements a foreign key object in terms of Dev10 MDC/VDT technologies.
    /// </summary>
    internal class MdsSchemaForeignKey : MdsSchemaObject, IDBSchemaForeignKeyConstraint {

        /// <summary>
        /// Cached "child" columns of this FK.
        /// </summary>
        private MdsSchemaColumns childColumns;

        /// <summary>
        /// Flag to help us remember whether we have done the ReferencedTable fetching.
        /// </summary>
        private bool hasFetchedReferencedTable;

        /// <summary>
        /// Flag to help us remember whether we have done the ReferencedUniqueKey fetching.
        /// </summary>
        private bool hasFetchedReferencedUniqueKey;

        /// <summary>
        /// The Dev10 MDC/VDT equivalent FK object.
        /// </summary>
        private readonly IVsDataTableForeignKey key;

        /// <summary>
        /// The DBSchemaTable object that owns this type instance.
        /// </summary>
        private readonly IDBSchemaTable owner;

        /// <summary>
        /// Cached referenced table object.
        /// </summary>
        private IVsDataTable referencedTable;

        /// <summary>
        /// Cached referenced unique key object.
        /// </summary>
        private IVsDataTableUniqueKey referencedUniqueKey;

        /// <summary>
        /// Public constructor.
        /// </summary>
        public MdsSchemaForeignKey(IDBSchemaTable owner, IVsDataTableForeignKey key)
            : base(owner.Server, key) {
            this.owner = owner;
            this.key = key;
        }

        /// <summary>
        /// This method ensures the referencedTable field is properly initialized.
        /// It can only be called on a System.Data.SqlClient Dev10 MDC/VDT provider
        /// otherwise it will sliently fail (and the field will be null).
        /// </summary>
        private void EnsureReferencedTable() {
            // The flag is set even when the lookup threw NotSupportedException, so an unsupported
            // provider is queried only once and null stays cached.
            if (!this.hasFetchedReferencedTable) {
                try {
                    this.referencedTable = this.key.ReferencedTable;
                }
                catch (NotSupportedException) { }
                // Set after the attempt, including the failure path, so the fetch is never
                // retried.
                this.hasFetchedReferencedTable = true;
            }
        }

        /// <summary>
        /// This method ensures the referencedUniqueKey field is properly initialized.
        /// It can only be called on a System.Data.SqlClient Dev10 MDC/VDT provider
        /// otherwise it will sliently fail (and the field will be null).
        /// </summary>
        private void EnsureReferencedUniqueKey() {
            if (!this.hasFetchedReferencedUniqueKey) {
                try {
                    this.referencedUniqueKey = this.key.ReferencedUniqueKey;
                }
                catch (NotSupportedException) { }
                // Same once-only rule as the referenced table: a null result is cached.
                this.hasFetchedReferencedUniqueKey = true;
            }
        }

        #region IDBSchemaForeignKey Implementation

        public IDBSchemaColumns AllParentColumns {
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            get {
                // implementation is independent of Dev10/MDC and simply uses IVsDataTableForeignKeyColumn.ReferencedColumn property

                List<IVsDataTableColumn> referenceColumnList = new List<IVsDataTableColumn>();
                // Not cached: a new column list is built on every access, in the key's column
                // order.
                foreach (IVsDataTableForeignKeyColumn fkColumn in this.key.Columns) {
                    referenceColumnList.Add(fkColumn.ReferencedColumn);
                }

                return new MdsSchemaColumns(this.owner.Server, referenceColumnList);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public IDBSchemaColumns ChildColumns {
            get {
                if (this.childColumns == null) {
                    // if the selector supports TableForeignKeyColumn, then we can create MdsSchemaColumns object 
                    // from the columns collection of that key, otherwise, create an empty MdsSchemaColumns
                    // bound by IVsDataColumn list
                    if (this.key.Selector.SupportsType<IVsDataTableColumn>("TableForeignKeyColumn")) {
                        this.childColumns = new MdsSchemaColumns(this.Server, this.key.Columns);
                    }
                    else {
                        // Empty but flagged Supported = false, so callers can tell "no columns"
                        // from "not available".
                        this.childColumns = new MdsSchemaColumns(this.Server, new IVsDataColumn[0]);
                        this.childColumns.Supported = false;
                    }
                }

                return this.childColumns;
            }
        }

        public IDBSchemaTable ChildTable {
            get {
                return this.owner;
            }
        }

        public IVsDataObjectIdentifier ChildTableIdentifier {
            get {
                return this.owner.Identifier;
            }
        }

        public Rule DeleteRule {
            get {
                int action = this.key.DeleteAction;
                // Values outside Rule.None..Rule.SetDefault map to None instead of an undefined
                // enum value.
                return action < (int)Rule.None || action > (int)Rule.SetDefault ? Rule.None : (Rule)action;            }
        }

        public IDBSchemaColumns ParentColumns {
            get {
                // Read first so ParentTable's fetch runs; a null parent table would fail in the
                // loop below.
                IDBSchemaTable parentTable = this.ParentTable;

                this.EnsureReferencedUniqueKey();

                if (this.referencedUniqueKey != null) {
                    foreach (IDBSchemaConstraint schemaConstraint in parentTable.Constraints) {
                        IDBSchemaUniqueKeyConstraint parentUniqueKeyConstraint = schemaConstraint as IDBSchemaUniqueKeyConstraint;
                        // Matched by identifier, so the returned columns belong to the parent
                        // table's own constraint object.
                        if (parentUniqueKeyConstraint != null && parentUniqueKeyConstraint.Identifier.Equals(this.referencedUniqueKey.UnderlyingObject.Identifier)) {
                            return parentUniqueKeyConstraint.Columns;
                        }
                    }
                }

                // Reached when the referenced key is unavailable or no matching constraint exists;
                // never returns null.
                throw new InternalException("Could not find corresponding key constraint for the current foreign key constraint");
            }
        }

        public IDBSchemaTable ParentTable {
            get {
                this.EnsureReferencedTable();
                // Null when the provider cannot report the referenced table.
                return this.referencedTable != null ? this.Server.Tables[this.referencedTable.UnderlyingObject.Identifier] : null;
            }
        }

        public IVsDataObjectIdentifier ParentTableIdentifier {
            get {
                this.EnsureReferencedTable();
                return this.referencedTable != null ? this.referencedTable.UnderlyingObject.Identifier : null;
            }
        }

        public Rule UpdateRule {
            get {
                int action = this.key.UpdateAction;
                // Same clamping as DeleteRule.
                return action < (int)Rule.None || action > (int)Rule.SetDefault ? Rule.None : (Rule)action;
            }
        }

        #endregion // IDBSchemaForeignKey Implementation
   }
}
