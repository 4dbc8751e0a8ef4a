/*
 * Caches tables and views fetched through server.Selector and exposes them as an IDBSchemaTables
 * collection. Three structures share the same wrappers. allTables maps strings to wrappers:
 * identifier text in default and fully qualified form, plus any key a caller looked up.
 * allTablesByIdentifier maps identifiers to wrappers, and allTablesByDisplayName holds non-system
 * objects in DisplayName order for Count, CopyTo and enumeration. Count, CopyTo and GetEnumerator
 * load everything once through EnumerateEverything; the two indexers check the caches first, then
 * query one schema and name, and only then load everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using LannoTo.VSDesigner.Common;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Data.Schema
{
    /// <summary>
    /// Non-generic form that fixes the wrapper type to MdsSchemaTable.
    /// </summary>
    internal class MdsSchemaTables : MdsSchemaTables<MdsSchemaTable>
    {
        public MdsSchemaTables(IMdsSchemaServer server)
            : base (server)
        {
        }
    }
    internal class MdsSchemaTables<T> : MdsSchemaCollection, IDBSchemaTables
        where T : IDBSchemaTable
    {
        protected readonly List<T> allTablesByDisplayName;
        protected readonly Dictionary<string, T> allTables;
        protected readonly Dictionary<IVsDataObjectIdentifier, T> allTablesByIdentifier;

        protected readonly IMdsSchemaServer server;
        /// <summary>
        /// Set once and never cleared, so the full load runs at most once per instance.
        /// </summary>
        protected bool enumeratedEverything = false;

        public MdsSchemaTables(IMdsSchemaServer server)
            : base()
        {
            if (server == null)
                throw new ArgumentException("MdsSchemaServer is null");

            this.server = server;
            this.allTables = new Dictionary<string, T>();
            this.allTablesByDisplayName = new List<T>();
            this.allTablesByIdentifier = new Dictionary<IVsDataObjectIdentifier, T>();
        }

        /// <summary>
        /// Adds the non-system tables from a narrow query to the lookup maps only, never to the
        /// display list. keyMatched starts true when no key is wanted or the key is already cached,
        /// so TryAddObject looks for a match only while the key is still missing.
        /// </summary>
        private void AddTables(IEnumerable<IVsDataTable> tables, string key, IVsDataObjectIdentifier identifier)
        {
            if (tables != null)
            {
                bool keyMatched = StringUtil.EmptyOrSpace(key) || allTables.ContainsKey(key);
                bool identifierMatched = identifier == null || allTablesByIdentifier.ContainsKey(identifier);

                foreach (IVsDataTable table in tables)
                {
                    if (table.IsSystemObject)
                    {
                        continue;
                    }

                    TryAddObject(table, key, identifier, ref keyMatched, ref identifierMatched);
                }
            }
        }

        /// <summary>
        /// Same as AddTables, applied to views.
        /// </summary>
        private void AddViews(IEnumerable<IVsDataView> views, string key, IVsDataObjectIdentifier identifier)
        {
            if (views != null)
            {
                bool keyMatched = StringUtil.EmptyOrSpace(key) || allTables.ContainsKey(key);
                bool identifierMatched = identifier == null || allTablesByIdentifier.ContainsKey(identifier);

                foreach (IVsDataView view in views)
                {
                    if (view.IsSystemObject)
                    {
                        continue;
                    }

                    TryAddObject(view, key, identifier, ref keyMatched, ref identifierMatched);
                }
            }
        }

        /// <summary>
        /// Forces the full load, then writes the sorted display list into the array starting at
        /// index.
        /// </summary>
        public override void CopyTo(Array array, int index)
        {
            this.EnumerateEverything();

            DoCopyToChecks(array, index, typeof(MdsSchemaTable));
            int count = this.Count;
            int j = 0;
            foreach (T t in allTablesByDisplayName)
            {
                array.SetValue(t, j + index);
                j++;
            }
        }

        /// <summary>
        /// Loads all tables from the default catalog, then the views if the selector supports that
        /// type. The second SelectMappedObjects argument asks for a refresh only when the server is
        /// not in a cached operation. Each wrapper is built through Activator.CreateInstance with
        /// (server, data object), so T needs a matching public constructor. Each wrapper is stored
        /// under both identifier strings and under its identifier; system objects stay available
        /// for lookup but are left out of the display list.
        /// </summary>
        protected virtual void EnumerateEverything()
        {
            if (!this.enumeratedEverything)
            {
                this.enumeratedEverything = true;

                // Earlier narrow lookups may already have stored wrappers here. Clearing both maps
                // lets the full load replace them, and allTablesByIdentifier.Add below would throw
                // on an identifier already present.
                this.allTables.Clear();
                this.allTablesByIdentifier.Clear();

                T table;
                foreach (IVsDataTable dataTable in this.server.Selector.SelectMappedObjects<IVsDataTable>(new object[] { this.server.DefaultCatalog }, !server.InCachedOperation))
                {
                    table = (T) Activator.CreateInstance(typeof(T), server, dataTable);
                    this.allTables[table.IdentifierToString(IdentifierFormat.Default)] = table;
                    this.allTables[table.IdentifierToString(IdentifierFormat.FullyQualified)] = table;
                    this.allTablesByIdentifier.Add(table.Identifier, table);
                    if (!dataTable.IsSystemObject)
                    {
                        this.allTablesByDisplayName.Add(table);
                    }
                }

                T view;
                IList<IVsDataView> views = null;
                if (this.server.Selector.SupportsType<IVsDataView>())
                {
                    views = this.server.Selector.SelectMappedObjects<IVsDataView>(
                        new object[] { this.server.DefaultCatalog }, !server.InCachedOperation);
                }
                if (views != null)
                {
                    foreach (IVsDataView dataView in views)
                    {
                        view = (T) Activator.CreateInstance(typeof(T), server, dataView);
                        this.allTables[view.IdentifierToString(IdentifierFormat.Default)] = view;
                        this.allTables[view.IdentifierToString(IdentifierFormat.FullyQualified)] = view;
                        this.allTablesByIdentifier.Add(view.Identifier, view);
                        if (!dataView.IsSystemObject)
                        {
                            this.allTablesByDisplayName.Add(view);
                        }
                    }
                }

                // string.Compare without a comparison type orders names by the current culture.
                this.allTablesByDisplayName.Sort(delegate(T x, T y)
                {
                    return string.Compare(x.DisplayName, y.DisplayName);
                });
            }
        }

        /// <summary>
        /// Looks up an identifier by querying tables, then views, limited to the default catalog
        /// plus the given schema and name. A blank schema or name becomes null, so it does not
        /// narrow the query. Returns default(T) when neither query stores a wrapper under
        /// identifier.
        /// </summary>
        private T FindByNameOrSchema(string schema, string name, IVsDataObjectIdentifier identifier)
        {
            T table;
            IList<IVsDataTable> tables = null;
            IList<IVsDataView> views = null;

            if (StringUtil.EmptyOrSpace(schema))
                schema = null;

            if (StringUtil.EmptyOrSpace(name))
                name = null;

            DateTime startTime = DateTime.Now;
            try
            {
                tables = server.Selector.SelectMappedObjects<IVsDataTable>(new object[] { server.DefaultCatalog, schema, name }, !server.InCachedOperation);
            }
            catch (Exception e)
            {
                // A failure is passed with its start time to DataDesignUtil.ThrowIfTimeout. If
                // that returns, tables stays null and AddTables skips it.
                DataDesignUtil.ThrowIfTimeout(e, startTime);
            }

            AddTables(tables, null, identifier);
            if (this.allTablesByIdentifier.TryGetValue(identifier, out table))
            {
                return table;
            }

            startTime = DateTime.Now;
            try
            {
                views = server.Selector.SelectMappedObjects<IVsDataView>(
                    new object[] { server.DefaultCatalog, schema, name }, !server.InCachedOperation);
            }
            catch (NotSupportedException)
            {
            }
            catch (Exception e)
            {
                DataDesignUtil.ThrowIfTimeout(e, startTime);
            }

            AddViews(views, null, identifier);           
            if (this.allTablesByIdentifier.TryGetValue(identifier, out table))
            {
                return table;
            }

            return default(T);
        }

        /// <summary>
        /// The string-key counterpart. After each query it checks allTables for key, then scans for
        /// an identifier whose Equals accepts the string, and caches any hit under key.
        /// </summary>
        private T FindByNameOrSchema(string schema, string name, string key)
        {
            T table;
            IList<IVsDataTable> tables = null;
            IList<IVsDataView> views = null;

            if (StringUtil.EmptyOrSpace(schema))
                schema = null;

            if (StringUtil.EmptyOrSpace(name))
                name = null;

            DateTime startTime = DateTime.Now;
            try
            {
                tables = server.Selector.SelectMappedObjects<IVsDataTable>(new object[] { server.DefaultCatalog, schema, name }, !server.InCachedOperation);
            }
            catch (Exception e)
            {
                DataDesignUtil.ThrowIfTimeout(e, startTime);
            }

            AddTables(tables, key, null);
            if (this.allTables.TryGetValue(key, out table))
            {
                return table;
            }

            foreach (var v in this.allTablesByIdentifier.Keys)
            {
                if (v.Equals(key))
                {
                    allTables.Add(key, allTablesByIdentifier[v]);
                    return allTablesByIdentifier[v];
                }
            }

            startTime = DateTime.Now;
            try
            {
                views = server.Selector.SelectMappedObjects<IVsDataView>(
                    new object[] { server.DefaultCatalog, schema, name }, !server.InCachedOperation);
            }
            catch (NotSupportedException)
            {
            }
            catch (Exception e)
            {
                DataDesignUtil.ThrowIfTimeout(e, startTime);
            }

            AddViews(views, key, null); 
            if (this.allTables.TryGetValue(key, out table))
            {
                return table;
            }

            foreach (var v in this.allTablesByIdentifier.Keys)
            {
                if (v.Equals(key))
                {
                    allTables.Add(key, allTablesByIdentifier[v]);
                    return allTablesByIdentifier[v];
                }
            }

            return default(T);
        }

        /// <summary>
        /// Adapts the non-generic enumerator to IDBSchemaTable, casting each item. The finally
        /// block disposes the enumerator when iteration ends or is abandoned.
        /// </summary>
        IEnumerator<IDBSchemaTable> IEnumerable<IDBSchemaTable>.GetEnumerator()
        {
            IEnumerator enumerator = this.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    yield return (IDBSchemaTable)enumerator.Current;
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        /// <summary>
        /// Performs the full load and enumerates the sorted display list, so system objects are
        /// never yielded.
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            this.EnumerateEverything();
            return ((IEnumerable<T>) allTablesByDisplayName).GetEnumerator();
        }

        /// <summary>
        /// Finds or creates the wrapper for obj and records it in both maps. An existing wrapper
        /// from allTablesByIdentifier is reused, so one object keeps one wrapper. The first object
        /// whose identifier equals the wanted key or identifier is stored under it and sets the
        /// matching flag. Other objects go in under their default identifier text or their own
        /// identifier, and entries already present are left untouched.
        /// </summary>
        private void TryAddObject(IVsDataTabularObject obj, string key, IVsDataObjectIdentifier identifier, 
            ref bool keyMatched, ref bool identifierMatched)
        {
            string objFullName = MdsSchemaObject.IdentifierToString(server.ConfigurationContext.InitialConnectionString,
                obj.UnderlyingObject.Identifier, IdentifierFormat.Default);
            T newTable = default(T);
            if (!allTablesByIdentifier.TryGetValue(obj.UnderlyingObject.Identifier, out newTable))
            {
                newTable = (T) Activator.CreateInstance(typeof(T), server, obj);
            }

            if (!keyMatched && obj.UnderlyingObject.Identifier.Equals(key))
            {
                keyMatched = true;
                allTables.Add(key, newTable);
            }
            else if (!allTables.ContainsKey(objFullName))
            {
                allTables.Add(objFullName, newTable);
            }

            if (!identifierMatched && obj.UnderlyingObject.Identifier.Equals(identifier))
            {
                identifierMatched = true;
                allTablesByIdentifier.Add(identifier, newTable);
            }
            else if (!allTablesByIdentifier.ContainsKey(obj.UnderlyingObject.Identifier))
            {
                allTablesByIdentifier.Add(obj.UnderlyingObject.Identifier, newTable);
            }
            return;
        }

        // IDBSchemaTables Implementation

        public override int Count
        {
            get
            {
                this.EnumerateEverything();
                return this.allTablesByDisplayName.Count;
            }
        }

        /// <summary>
        /// Resolves a name to a wrapper, or returns null. Example: "dbo.Customers" splits into
        /// schema "dbo" and name "Customers"; for "a.b.c" only the last two parts are used; a
        /// single part is taken as a name in any schema. A key made only of dots gives no parts and
        /// goes straight to the full load.
        /// </summary>
        public IDBSchemaTable this[string key]
        {
            get
            {
                if (StringUtil.EmptyOrSpace(key))
                    throw new ArgumentException("Key should not be empty", "key");

                if (allTables.ContainsKey(key))
                    return allTables[key];

                string[] qualifiedName = key.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                T table = default(T);
                // try to find it one by one
                if (qualifiedName.Length > 1)
                {
                    table = FindByNameOrSchema(qualifiedName[qualifiedName.Length - 2],
                        qualifiedName[qualifiedName.Length - 1], key);
                }
                else if (qualifiedName.Length == 1)
                {
                    table = FindByNameOrSchema(null, qualifiedName[0], key);
                }

                if (table != null)
                    return table;

                if (!enumeratedEverything)
                    EnumerateEverything();

                if (allTables.ContainsKey(key))
                    return allTables[key];

                foreach (IVsDataObjectIdentifier identity in allTablesByIdentifier.Keys)
                {
                    if (identity.Equals(key))
                    {
                        allTables.Add(key, allTablesByIdentifier[identity]);
                        return allTables[key];
                    }
                }

                // Records the miss, so the next call with the same key returns the stored default
                // from the first ContainsKey check without querying again.
                allTables.Add(key, default(T));
                return null;
            }
        }

        /// <summary>
        /// Resolves an identifier, using its last two parts as schema and name. A null identifier
        /// throws ArgumentNullException. Once the full load has run, an identifier not in the map
        /// returns null without any query.
        /// </summary>
        public IDBSchemaTable this[IVsDataObjectIdentifier identifier]
        {
            get
            {
                if (identifier == null)
                    throw new ArgumentNullException("identifier");

                if (allTablesByIdentifier.ContainsKey(identifier))
                    return allTablesByIdentifier[identifier];

                if (!enumeratedEverything)
                {
                    object[] id = identifier.ToArray();
                    T table = default(T);
                    if (id.Length > 1)
                    {
                        table = FindByNameOrSchema(id[id.Length - 2].ToString(), id[id.Length - 1].ToString(), identifier);
                    }
                    else if (id.Length == 1)
                    {
                        table = FindByNameOrSchema(null, id[0].ToString(), identifier);
                    }

                    if (table != null)
                        return table;

                    // The narrow queries found nothing, so everything is loaded and the map is
                    // checked once more.
                    EnumerateEverything();
                    if (allTablesByIdentifier.ContainsKey(identifier))
                        return allTablesByIdentifier[identifier];
                }

                return null;
            }
        }

        public override Object SyncRoot
        {
            // The collection instance itself serves as the lock object.
            get { return this; }
        }
    }
}
