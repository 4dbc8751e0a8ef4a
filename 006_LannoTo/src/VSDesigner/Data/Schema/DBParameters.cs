/*
 * Lists the source's own parameter objects, not wrappers, and looks them up by name.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.Data;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class DBParameters : List<IDBSchemaParameter>, IDBSchemaParameters
    {
        private IDBSchemaParameters source;

        /// <summary>
        /// Keeps the source for GetNameService and Supported, and copies its parameters into this list
        /// so the indexer can find them.
        /// </summary>
        public DBParameters(IDBSchemaParameters source)
        {
            this.source = source;
            // Cast throws if the source yields an item that is not an IDBSchemaParameter. The list
            // is a snapshot, so parameters added to the source later are not seen.
            this.AddRange(source.Cast<IDBSchemaParameter>());
        }

        #region IDBSchemaParameters Members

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

        public IDBSchemaParameter this[string key]
        {
            get
            {
                // Unlike the column lookup, this ignores case under the current culture, so "@id"
                // finds "@ID". No match gives null, and more than one match throws.
                return this.Where(o => { return string.Equals(o.Name, key, StringComparison.CurrentCultureIgnoreCase); }).SingleOrDefault();
            }
        }

        #endregion
    }
}
