/*
 * Wraps Visual Studio data-designer columns (IVsDataColumn and its table and foreign-key forms) so
 * they can be handed out through the IDBSchemaColumns and IDBSchemaColumn interfaces.
 * MdsSchemaColumns<C> holds the raw columns both by name and in load order. It builds a C wrapper
 * with Activator for each read, passing the server and the raw column to C's constructor.
 * MdsSchemaColumn is one such wrapper and forwards type, size and nullability queries to the
 * column it holds. The collection is read-only: enumeration caches the wrappers it builds, while
 * both indexers create a fresh wrapper on each access.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using System.Collections;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using System.Data;
using Microsoft.VisualStudio.TextManager.Interop;
using EnvDTE;
using System.CodeDom.Compiler;
using Microsoft.VSDesigner.Interop;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class MdsProcedureEnumerator<T> : MdsEnumeratorBase<T>
    {
        public MdsProcedureEnumerator(IMdsSchemaServer server, List<T> procedures)
            : base(server, procedures)
        {
        }
    }

    internal class MdsSchemaColumns<C> : MdsSchemaCollection, IDBSchemaColumns where C : IDBSchemaColumn
    {
        /// <summary>
        /// Name lookup for the string indexer. Names must be unique, since Dictionary.Add throws
        /// ArgumentException on a duplicate name while loading.
        /// </summary>
        private readonly Dictionary<string, IVsDataColumn> columns;
        /// <summary>
        /// The same columns in load order. The integer indexer and enumeration both read this list,
        /// so positions follow the source sequence.
        /// </summary>
        private readonly List<IVsDataColumn> columnsIndexed;
        private readonly IDBSchemaServer server;
        /// <summary>
        /// Wrappers built by the first enumeration and reused afterwards; this stays null until
        /// GetEnumerator runs.
        /// </summary>
        private IDBSchemaColumn[] items;

        /// <summary>
        /// Shared setup that the public constructors chain to, so the server is checked and both
        /// stores exist before any column is added.
        /// </summary>
        private MdsSchemaColumns(IDBSchemaServer server) {
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }
            this.server = server;
            this.columns = new Dictionary<string, IVsDataColumn>();
            this.columnsIndexed = new List<IVsDataColumn>();
        }
        
        public MdsSchemaColumns(IDBSchemaServer server, IEnumerable<IVsDataColumn> arr): this(server) {            
            // A null sequence gives an empty collection rather than an error.
            if (arr != null)
            {
                foreach (var c in arr) {
                    columns.Add(c.Name, c);
                    columnsIndexed.Add(c);
                }
            }
        }

        public MdsSchemaColumns(IDBSchemaServer server, IEnumerable<IVsDataTableColumn> arr)
            : this(server) {
            if (arr != null)
            {
                foreach (var c in arr) {
                    // Each table column must also implement IVsDataColumn, or the cast throws
                    // InvalidCastException partway through loading.
                    columns.Add(c.Name, (IVsDataColumn)c);
                    columnsIndexed.Add((IVsDataColumn)c);
                }
            }
        }

        public MdsSchemaColumns(IDBSchemaServer server, IEnumerable<IVsDataTableForeignKeyColumn> arr)
            : this(server) {
            if (arr != null)
            {
                foreach (var c in arr) {
                    columns.Add(c.Name, (IVsDataColumn)c);
                    columnsIndexed.Add((IVsDataColumn)c);
                }
            }
        }
        
        public override void CopyTo(Array array, int index)
        {
            this.DoCopyToChecks(array, index, typeof(C));
            int count = this.Count;
            for (int i = 0; i < count; i++)
            {
                // Element i goes to slot i + index, so index 2 with three columns fills slots 2, 3
                // and 4. Each element is a new wrapper from the integer indexer.
                array.SetValue(this[i], i + index);
            }
        }

        /// <summary>
        /// Generic IEnumerable interface method implementation
        /// </summary>
        IEnumerator<IDBSchemaColumn> IEnumerable<IDBSchemaColumn>.GetEnumerator()
        {
            // Runs over the non-generic enumerator below, so the generic path shares its cached
            // wrappers.
            foreach (IDBSchemaColumn col in this)
            {
                yield return col;
            }
        }
        
        public override IEnumerator GetEnumerator()
        {
            if (this.items == null)
            {
                // C needs a constructor that accepts the server and the raw column, or
                // CreateInstance throws. For MdsSchemaColumn that means the server object must be
                // an IMdsSchemaServer at runtime.
                this.items = this.columnsIndexed.Select(o => (IDBSchemaColumn)Activator.CreateInstance(typeof(C), server, o)).ToArray();
            }
            return this.items.GetEnumerator();
        }

        public void Add(IDBSchemaColumn item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(IDBSchemaColumn item)
        {
            foreach (object column in this)
            {
                // Reference comparison against the cached wrappers. Only an object obtained by
                // enumerating this collection matches; an indexer result is a new instance and
                // never does.
                if (column == item)
                {
                    return true;
                }
            }
            return false;
        }

        public void CopyTo(IDBSchemaColumn[] array, int index)
        {
            this.DoCopyToChecks(array, index, typeof(C));
            int count = this.Count;
            for (int i = 0; i < count; i++)
            {
                array.SetValue(this[i], i + index);
            }
        }

        public bool Remove(IDBSchemaColumn item)
        {
            throw new NotSupportedException();
        }

        public override int Count
        {
            // Equals the list's count, because both stores are filled together in the
            // constructors.
            get { return this.columns.Count; }
        }

        public bool IsReadOnly
        {
            get
            {
               return true;
            }
        }

        public IDBSchemaColumn this[int index]
        {
            get
            {
                // Each access builds a new wrapper, so two reads of the same index give two
                // distinct objects.
                return (IDBSchemaColumn)Activator.CreateInstance(typeof(C), server, this.columnsIndexed[index]);
            }
        }

        public IDBSchemaColumn this[string key]
        {
            get
            {
                // An unknown name throws KeyNotFoundException from the dictionary.
                return (IDBSchemaColumn)Activator.CreateInstance(typeof(C), server, this.columns[key]);
            }
        }

        public override object SyncRoot
        {
            get
            {
                return ((ICollection)this.columns).SyncRoot;
            }
        }
    }

    internal class MdsSchemaColumn: MdsSchemaObject, IDBSchemaColumn
    {
        private readonly IVsDataColumn column;

        public MdsSchemaColumn(IMdsSchemaServer server, IVsDataColumn column) : base(server, column) {
            this.column = column;
        }

        public DbType DbType
        {
            get
            {
                // Casts the provider's numeric ADO.NET type code straight to DbType.
                return (DbType)column.AdoDotNetDbType;
            }
        }

        public bool IsComputed
        {
            get
            {
                var tableColumn = this.column as IVsDataTableColumn;
                // Columns that are not table columns report false.
                return (tableColumn != null && tableColumn.IsComputed);
            }
        }

        public bool IsNullable {
            get {
                object value;
                // A missing property falls back to the column's own IsNullable. A string value
                // counts as nullable only when it is exactly "Y". Any other value is read from the
                // underlying object and must unbox to bool, or the cast throws.
                column.Properties.TryGetValue("Nullable", out value);
                if (value == null) {
                    return column.IsNullable;
                }
                if (value is string) {
                    return (((string)value) == "Y");
                }
                return ((bool)column.UnderlyingObject.Properties["Nullable"]);
            }
        }

        public string NativeType
        {
            get
            {
                return column.NativeDataType;
            }
        }

        public int Precision
        {
            get
            {
                return column.Precision;
            }
        }

        public int ProviderSpecificTypeId
        {
            get
            {
                return column.AdoDotNetDataType;
            }
        }

        public int Scale
        {
            get
            {
                return column.Scale;
            }
        }
        
        public int Size
        {
            get
            {
                return column.Length;
            }
        }

        public IDictionary<string, object> UnderlyingProperties
        {
            get
            {
                return column.UnderlyingObject.Properties;
            }
        }

        public Type UrtType
        {
            get
            {
                return column.FrameworkDataType;
            }
        }

        public virtual string Comment
        {
            get
            {
                // The base wrapper supplies no comment text; subclasses can override this.
                return null;
            }
        }

        public virtual string DataType
        {
            get
            {
                // Defaults to the native type name, so overriding NativeType also changes this
                // result.
                return this.NativeType;
            }
        }
    }

    /// <summary>
    /// Non-generic form that fixes the wrapper type to MdsSchemaColumn and passes each source
    /// sequence to the matching base constructor.
    /// </summary>
    internal class MdsSchemaColumns: MdsSchemaColumns<MdsSchemaColumn>
    {
        public MdsSchemaColumns(IDBSchemaServer server, IEnumerable<IVsDataColumn> arr)
            : base(server, arr) { }

        public MdsSchemaColumns(IDBSchemaServer server, IEnumerable<IVsDataTableColumn> arr)
            : base(server, arr) { }

        public MdsSchemaColumns(IDBSchemaServer server, IEnumerable<IVsDataTableForeignKeyColumn> arr)
            : base(server, arr) { }
    }
}
