/*
 * Builds a DBProcedure wrapper for each procedure in a source collection and offers lookups by
 * identifier and by string, while GetNameService and Supported come from the source. The list is
 * filled once, so procedures added to the source afterwards are not in it.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.Data;
using Microsoft.VisualStudio.Data.Services;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class DBProcedures : List<IDBSchemaProcedure>, IDBSchemaProcedures
    {
        private IDBSchemaProcedures source;

        internal DBProcedures(IDBSchemaProcedures source, IDBSchemaServer schemaServer)
        {
            this.source = source;
            foreach (var c in source)
                this.Add(new DBProcedure(c));
        }

        #region IDBSchemaProcedures Members

        public INameService GetNameService()
        {
            return source.GetNameService();
        }

        public bool Supported
        {
            get { return source.Supported; }
        }

        #endregion

        #region IDBSchemaCollection Members

        IDBSchemaProcedure IDBSchemaProcedures.this[IVsDataObjectIdentifier identifier]
        {
            // Compares identifiers through Equals, so an equal but separate identifier instance matches.
            get { return this.Where(o => { return object.Equals(o.Identifier, identifier); }).SingleOrDefault(); }
        }

        /// <summary>
        /// An explicit interface member, reachable only through an IDBSchemaProcedures reference.
        /// As with the identifier indexer, no match gives null and more than one match throws.
        /// </summary>
        IDBSchemaProcedure IDBSchemaProcedures.this[string key]
        {
            get { return this.Where(o => { return o.Identifier.Equals(key); }).SingleOrDefault(); }
        }

        #endregion
    }
}
