/*
 * Builds a DBTable wrapper for each table in a source collection once, and finds tables by data
 * identifier or by string key. GetNameService and Supported come from the source.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.Data;
using Microsoft.VisualStudio.Data.Services;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class DBTables : List<IDBSchemaTable>, IDBSchemaTables
    {
        private IDBSchemaTables source;

        public DBTables(IDBSchemaTables source, ConfigurationContext configurationContext)
        {
            this.source = source;

            foreach (var c in source)
            {
                this.Add(new DBTable(c));
            }
        }

        #region IDBSchemaTables Members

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

        IDBSchemaTable IDBSchemaTables.this[IVsDataObjectIdentifier identifier]
        {
            // Value comparison through Equals, so an equal identifier instance also matches.
            get { return this.Where(o => { return o.Identifier.Equals(identifier); }).SingleOrDefault(); }
        }

        IDBSchemaTable IDBSchemaTables.this[string key]
        {
            // A table matches when its identifier equals the key or its Name equals the key
            // exactly, with case counted. No match gives null, and more than one matching table
            // makes SingleOrDefault throw.
            get { return this.Where(o => { return o.Identifier.Equals(key) || o.Name == key; }).SingleOrDefault(); }
        }

        #endregion
    }
}
