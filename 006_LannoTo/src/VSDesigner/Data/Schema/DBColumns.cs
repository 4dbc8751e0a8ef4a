/*
 * Holds a DBColumn wrapper for each column of a source collection, built once in the constructor.
 * GetNameService and Supported are forwarded to that source.
 */
using System.Collections.Generic;

using System.Linq;
using LannoTo.VSDesigner.Common;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class DBColumns : List<IDBSchemaColumn>, IDBSchemaColumns
    {
        private readonly IDBSchemaColumns source;

        public DBColumns(IDBSchemaColumns source)
        {
            this.source = source;

            foreach (var c in source)
                this.Add(new DBColumn(c));
        }


        #region IDBSchemaColumns Members

        public INameService GetNameService()
        {
            return source.GetNameService();
        }

        public bool Supported
        {
            get { return this.source.Supported; }
        }

        #endregion

        #region IDBSchemaCollection<IDBSchemaColumn> Members

        public IDBSchemaColumn this[string key]
        {
            get
            {
                // The name match is exact and case-sensitive, so "Id" does not find "ID". No match
                // gives null, and two columns with the same name make SingleOrDefault throw.
                return this.Where(o => { return o.Name == key; }).SingleOrDefault();
            }
        }

        #endregion
    }
}
