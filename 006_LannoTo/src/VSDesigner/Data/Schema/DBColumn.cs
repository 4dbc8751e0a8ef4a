/*
 * Wraps a provider schema column so that most column details are read live from the wrapped
 * object, while IsComputed, IsNullable and the property bag belong to the wrapper. Name writes
 * through to the wrapped column, so both see a rename. DBColumns builds one of these for each
 * source column, which lets code in this assembly set the two flags without touching the source.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Microsoft.VisualStudio.Data.Services;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class DBColumn : IDBSchemaColumn
    {
        /// <summary>
        /// The wrapped column. Every property that is not an auto-property or the property bag is
        /// read from here on each access.
        /// </summary>
        IDBSchemaColumn source;
        IDictionary<string, object> underlyingProperties;

        public DBColumn(IDBSchemaColumn source)
        {
            this.source = source;
            // A new dictionary is filled from the source's entries, so keys added to or removed
            // from this wrapper later do not change the source's dictionary. The values themselves
            // are the same objects.
            this.underlyingProperties = new Dictionary<string, object>();
            foreach (var p in source.UnderlyingProperties)
                underlyingProperties.Add(p);
        }

        #region IDBSchemaColumn Members

        public string Comment
        {
            get { return source.Comment; }
        }

        public DbType DbType
        {
            get { return source.DbType; }
        }

        /// <summary>
        /// Not read from the source: it starts false and changes only through the internal setter,
        /// as does IsNullable.
        /// </summary>
        public bool IsComputed
        {
            get;
            internal set;
        }

        public bool IsNullable
        {
            get;
            internal set;
        }

        public string NativeType
        {
            get { return source.NativeType; }
        }

        public int Precision
        {
            get { return source.Precision; }
        }

        public int ProviderSpecificTypeId
        {
            get { return source.ProviderSpecificTypeId; }
        }

        public int Scale
        {
            get { return source.Scale; }
        }

        public int Size
        {
            get { return source.Size; }
        }

        public IDictionary<string, object> UnderlyingProperties
        {
            get { return underlyingProperties; }
        }

        public Type UrtType
        {
            get { return source.UrtType; }
        }

        #endregion

        #region IDBSchemaObject Members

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

        #endregion
    }
}
