/*
 * Lazily loads the stored procedures, tabular functions and scalar functions of a server's default
 * catalog through its mapped-object selector, and wraps each one in P. Point lookups by string key
 * or identifier query only the matching schema and name, one kind at a time, and cache what they
 * find in two maps. Count, CopyTo and enumeration instead run one full enumeration, which clears
 * both maps, rebuilds them and fills a list of non-system objects sorted by display name. The
 * inherited Supported flag is cleared when the provider supports none of the three kinds, and
 * lookups then stop falling back to full enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LannoTo.VSDesigner.Common;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class MdsSchemaProcedures<P> : MdsSchemaCollection, IDBSchemaProcedures
        where P : IDBSchemaProcedure
    {
        /// <summary>
        /// String-keyed cache. After full enumeration it holds both identifier formats; point
        /// lookups add display names and caller keys. It also stores default(P) for keys the string
        /// indexer could not resolve, so a repeated miss returns the stored value without querying
        /// again.
        /// </summary>
        private readonly Dictionary<string, P> allProcedures;
        /// <summary>
        /// Holds only non-system objects and is sorted by DisplayName at the end of full
        /// enumeration. Count, CopyTo and enumeration read this list, so system objects are
        /// reachable only through the indexers once full enumeration has indexed them.
        /// </summary>
        private readonly List<P> allProceduresByDisplayName;
        /// <summary>
        /// Identifier-keyed cache. When a string key misses in allProcedures, these keys are also
        /// scanned by their string form.
        /// </summary>
        private readonly Dictionary<Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier, P>
            allProceduresByIdentifier;
        /// <summary>
        /// Set before any query runs, so each instance enumerates in full at most once.
        /// </summary>
        private bool enumeratedEverything;
        private readonly IMdsSchemaServer server;

        /// <summary>
        /// A null server is rejected with ArgumentException; every query in this class goes through
        /// its Selector.
        /// </summary>
        public MdsSchemaProcedures(IMdsSchemaServer server)
        {
            if (server == null)
            {
                throw new ArgumentException("MdsSchemaServer is null");
            }

            this.server = server;
            allProcedures = new Dictionary<string, P>();
            allProceduresByDisplayName = new List<P>();
            allProceduresByIdentifier = new Dictionary<Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier, P>();
        }

        /// <summary>
        /// The three Add methods share one pattern. A null list, from a failed or unsupported
        /// query, adds nothing. keyMatched and identifierMatched start true when there is nothing
        /// to match or it is already cached. TryAddObject flips them, so only the first object
        /// whose identifier equals the key or identifier is stored under it. System objects are
        /// skipped.
        /// </summary>
        private void AddFunctions(IEnumerable<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction> functions, string key, Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier)
        {
            if (functions != null)
            {
                bool keyMatched = StringUtil.EmptyOrSpace(key) || allProcedures.ContainsKey(key);
                bool identifierMatched = identifier == null || allProceduresByIdentifier.ContainsKey(identifier);
                foreach (var function in functions)
                {
                    if (!function.IsSystemObject)
                    {
                        TryAddObject(function, key, identifier, ref keyMatched, ref identifierMatched);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as AddFunctions, applied to stored procedures.
        /// </summary>
        private void AddProcedures(IEnumerable<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataStoredProcedure> procedures, string key, Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier)
        {
            if (procedures != null)
            {
                bool keyMatched = StringUtil.EmptyOrSpace(key) || allProcedures.ContainsKey(key);
                bool identifierMatched = identifier == null || allProceduresByIdentifier.ContainsKey(identifier);
                foreach (var function in procedures)
                {
                    if (!function.IsSystemObject)
                    {
                        TryAddObject(function, key, identifier, ref keyMatched, ref identifierMatched);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as AddFunctions, applied to scalar functions.
        /// </summary>
        private void AddScalarFunctions(IEnumerable<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction> scalarFunctions, string key, Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier)
        {
            if (scalarFunctions != null)
            {
                bool keyMatched = StringUtil.EmptyOrSpace(key) || allProcedures.ContainsKey(key);
                bool identifierMatched = identifier == null || allProceduresByIdentifier.ContainsKey(identifier);
                foreach (var function in scalarFunctions)
                {
                    if (!function.IsSystemObject)
                    {
                        TryAddObject(function, key, identifier, ref keyMatched, ref identifierMatched);
                    }
                }
            }
        }

        /// <summary>
        /// Forces full enumeration and copies the sorted non-system list into array, starting at
        /// index. DoCopyToChecks is given the MdsSchemaProcedure element type and runs before any
        /// element is written.
        /// </summary>
        public override void CopyTo(Array array, int index)
        {
            EnumerateEverything();
            DoCopyToChecks(array, index, typeof(MdsSchemaProcedure));
            int c = Count;
            int arrayIndex = 0;
            foreach (P p in this.allProceduresByDisplayName)
            {
                array.SetValue(p, arrayIndex + index);
                arrayIndex++;
            }
        }

        /// <summary>
        /// Runs once per instance. For each of the three kinds the selector supports, it selects
        /// all mapped objects restricted to the default catalog, wraps each one and indexes it.
        /// </summary>
        private void EnumerateEverything()
        {
            if (!enumeratedEverything)
            {
                enumeratedEverything = true;
                // Clearing drops the wrappers and default(P) misses cached by earlier point
                // lookups, so both maps are rebuilt from the full listing. The display-name list
                // is filled only here.
                allProcedures.Clear();
                allProceduresByIdentifier.Clear();
                bool sprocsSupported = true;
                bool tvfsSupported = true;
                bool scalarFunctionsSupported = true;
                System.Collections.Generic.IList<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataStoredProcedure> mappedStoredProcedures = null;
                if (server.Selector.SupportsType<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataStoredProcedure>())
                {
                    // The second argument is true only when the server is not in a cached
                    // operation; every selector call in this class follows the same rule.
                    mappedStoredProcedures = server.Selector.SelectMappedObjects<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataStoredProcedure>(new object[]
                        {
                            server.DefaultCatalog
                        }, (!server.InCachedOperation));
                }
                else
                {
                    sprocsSupported = false;
                }

                if (mappedStoredProcedures != null)
                {
                    foreach (Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataExecutableObject procedure in mappedStoredProcedures)
                    {
                        // Activator passes (server, mapped object) to P's constructor, so P needs
                        // a public constructor with that signature; the same holds in
                        // TryAddObject.
                        P wrapper = (P)Activator.CreateInstance(typeof(P), server, procedure);
                        // Each wrapper is registered under both identifier strings. The indexer
                        // assignments overwrite a repeated string, but the identifier map uses
                        // Add, which throws on a repeated identifier.
                        allProcedures[wrapper.IdentifierToString(IdentifierFormat.Default)] = wrapper;
                        allProcedures[wrapper.IdentifierToString(IdentifierFormat.FullyQualified)] = wrapper;
                        allProceduresByIdentifier.Add(wrapper.Identifier, wrapper);
                        // System objects are indexed for lookup but left out of the display list,
                        // and so out of Count and enumeration.
                        if (!procedure.IsSystemObject)
                        {
                            allProceduresByDisplayName.Add(wrapper);
                        }
                    }
                }

                System.Collections.Generic.IList<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction> mappedFunctions = null;
                if (server.Selector.SupportsType<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction>())
                {
                    mappedFunctions = server.Selector.SelectMappedObjects<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction>(new object[]
                        {
                            server.DefaultCatalog
                        }, (!server.InCachedOperation));
                }
                else
                {
                    tvfsSupported = false;
                }

                if (mappedFunctions != null)
                {
                    foreach (Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataExecutableObject function in mappedFunctions)
                    {
                        P wrapper = (P)Activator.CreateInstance(typeof(P), server, function);
                        allProcedures[wrapper.IdentifierToString(IdentifierFormat.Default)] = wrapper;
                        allProcedures[wrapper.IdentifierToString(IdentifierFormat.FullyQualified)] = wrapper;
                        allProceduresByIdentifier.Add(wrapper.Identifier, wrapper);
                        if (!function.IsSystemObject)
                        {
                            allProceduresByDisplayName.Add(wrapper);
                        }
                    }
                }

                System.Collections.Generic.IList<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction> mappedScalarFunctions = null;
                if (server.Selector.SupportsType<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction>())
                {
                    mappedScalarFunctions = server.Selector.SelectMappedObjects<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction>(new object[]
                        {
                            server.DefaultCatalog
                        }, (!server.InCachedOperation));
                }
                else
                {
                    scalarFunctionsSupported = false;
                }

                if (mappedScalarFunctions != null)
                {
                    foreach (Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction function in mappedScalarFunctions)
                    {
                        P wrapper = (P)Activator.CreateInstance(typeof(P), server, function);
                        allProcedures[wrapper.IdentifierToString(IdentifierFormat.Default)] = wrapper;
                        allProcedures[wrapper.IdentifierToString(IdentifierFormat.FullyQualified)] = wrapper;
                        allProceduresByIdentifier.Add(wrapper.Identifier, wrapper);
                        if (!function.IsSystemObject)
                        {
                            allProceduresByDisplayName.Add(wrapper);
                        }
                    }
                }

                // Supported is cleared only when all three kinds are unsupported; a single
                // supported kind keeps it true.
                if (!sprocsSupported && !tvfsSupported && !scalarFunctionsSupported)
                {
                    base.Supported = false;
                }

                // string.Compare uses the current culture, so the order follows culture rules for
                // DisplayName.
                allProceduresByDisplayName.Sort((Comparison<P>)((x, y) => string.Compare(x.DisplayName, y.DisplayName)));
            }
        }

        /// <summary>
        /// Point lookup by identifier. It queries stored procedures, then tabular functions, then
        /// scalar functions, each restricted to default catalog, schema and name, and returns as
        /// soon as the identifier is cached. For example, schema "dbo" and name "GetOrders" that
        /// match a stored procedure return after the first query, and functions are never queried.
        /// Returns default(P) when no kind yields the identifier.
        /// </summary>
        private P FindByNameOrSchema(string schema, string name, Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier)
        {
            P p;
            System.Collections.Generic.IList<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataStoredProcedure> sprocs = null;
            System.Collections.Generic.IList<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction> tvfs = null;
            System.Collections.Generic.IList<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction> scalarFunctions = null;
            bool sprocsSupported = true;
            bool tvfsSupported = true;
            bool scalarFunctionsSupported = true;
            // A blank schema or name becomes a null restriction rather than an empty-string one.
            if (StringUtil.EmptyOrSpace(schema))
            {
                schema = null;
            }
            if (StringUtil.EmptyOrSpace(name))
            {
                name = null;
            }

            // The start time of each query is passed to DataDesignUtil.ThrowIfTimeout. A
            // NotSupportedException only marks the kind unsupported. If ThrowIfTimeout returns for
            // another exception, the list stays null and that kind adds nothing.
            DateTime now = DateTime.Now;
            try
            {
                sprocs = server.Selector.SelectMappedObjects<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataStoredProcedure>(new object[]
                    {
                        server.DefaultCatalog,
                        schema,
                        name
                    }, (!server.InCachedOperation));
            }
            catch (NotSupportedException)
            {
                sprocsSupported = false;
            }
            catch (Exception ex)
            {
                DataDesignUtil.ThrowIfTimeout(ex, now);
            }
            AddProcedures(sprocs, null, identifier);
            if (allProceduresByIdentifier.TryGetValue(identifier, out p))
            {
                return p;
            }
            now = DateTime.Now;
            try
            {
                tvfs = server.Selector.SelectMappedObjects<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction>(new object[]
                    {
                        server.DefaultCatalog,
                        schema,
                        name
                    }, (!server.InCachedOperation));
            }
            catch (NotSupportedException)
            {
                tvfsSupported = false;
            }
            catch (Exception ex)
            {
                DataDesignUtil.ThrowIfTimeout(ex, now);
            }
            AddFunctions(tvfs, null, identifier);
            if (allProceduresByIdentifier.TryGetValue(identifier, out p))
            {
                return p;
            }

            now = DateTime.Now;
            try
            {
                scalarFunctions = server.Selector.SelectMappedObjects<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction>(new object[]
                    {
                        server.DefaultCatalog,
                        schema,
                        name
                    }, (!server.InCachedOperation));
            }
            catch (NotSupportedException)
            {
                scalarFunctionsSupported = false;
            }
            catch (Exception ex)
            {
                DataDesignUtil.ThrowIfTimeout(ex, now);
            }
            AddScalarFunctions(scalarFunctions, null, identifier);
            if (allProceduresByIdentifier.TryGetValue(identifier, out p))
            {
                return p;
            }

            // Supported is cleared only when all three queries threw NotSupportedException; other
            // exceptions leave it unchanged.
            if (!sprocsSupported && !tvfsSupported && !scalarFunctionsSupported)
            {
                base.Supported = false;
            }
            return default(P);
        }

        /// <summary>
        /// String-key variant of the lookup. After each kind is queried, it tries the key in
        /// allProcedures, then scans cached identifiers whose string form equals the key. It caches
        /// a hit under the key before moving on to the next kind.
        /// </summary>
        private P FindByNameOrSchema(string schema, string name, string key)
        {
            P p;
            System.Collections.Generic.IList<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataStoredProcedure> sprocs = null;
            System.Collections.Generic.IList<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction> tvfs = null;
            System.Collections.Generic.IList<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction> scalarFunctions = null;
            bool sprocsSupported = true;
            bool tvfsSupported = true;
            bool scalarFunctionsSupported = true;
            if (StringUtil.EmptyOrSpace(schema))
            {
                schema = null;
            }
            if (StringUtil.EmptyOrSpace(name))
            {
                name = null;
            }

            DateTime now = DateTime.Now;
            try
            {
                sprocs = server.Selector.SelectMappedObjects<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataStoredProcedure>(new object[]
                    {
                        server.DefaultCatalog,
                        schema,
                        name
                    }, (!server.InCachedOperation));
            }
            catch (NotSupportedException)
            {
                sprocsSupported = false;
            }
            catch (Exception ex)
            {
                DataDesignUtil.ThrowIfTimeout(ex, now);
            }
            AddProcedures(sprocs, key, null);
            if (allProcedures.TryGetValue(key, out p))
            {
                return p;
            }
            else
            {
                // Fallback for a key that is neither a display name nor an earlier key. A hit is
                // added under the key, so the next lookup finds it directly in allProcedures.
                foreach (Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier in allProceduresByIdentifier.Keys)
                {
                    // Compare keys of type string; not object references.
                    if (((IEquatable<String>)(identifier)).Equals(key))
                    {
                        p = allProceduresByIdentifier[identifier];
                        allProcedures.Add(key, p);
                        return p;
                    }
                }
            }

            now = DateTime.Now;
            try
            {
                tvfs = server.Selector.SelectMappedObjects<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction>(new object[]
                    {
                        server.DefaultCatalog,
                        schema,
                        name
                    }, (!server.InCachedOperation));
            }
            catch (NotSupportedException)
            {
                tvfsSupported = false;
            }
            catch (Exception ex)
            {
                DataDesignUtil.ThrowIfTimeout(ex, now);
            }
            AddFunctions(tvfs, key, null);
            if (allProcedures.TryGetValue(key, out p))
            {
                return p;
            }
            else
            {
                foreach (Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier in allProceduresByIdentifier.Keys)
                {
                    // Compare keys of type string; not object references.
                    if (((IEquatable<String>)(identifier)).Equals(key))
                    {
                        p = allProceduresByIdentifier[identifier];
                        allProcedures.Add(key, p);
                        return p;
                    }
                }
            }

            now = DateTime.Now;
            try
            {
                scalarFunctions = server.Selector.SelectMappedObjects<Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction>(new object[]
                    {
                        server.DefaultCatalog,
                        schema,
                        name
                    }, (!server.InCachedOperation));
            }
            catch (NotSupportedException)
            {
                scalarFunctionsSupported = false;
            }
            catch (Exception ex)
            {
                DataDesignUtil.ThrowIfTimeout(ex, now);
            }
            AddScalarFunctions(scalarFunctions, key, null);
            if (allProcedures.TryGetValue(key, out p))
            {
                return p;
            }
            else
            {
                foreach (Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier in allProceduresByIdentifier.Keys)
                {
                    // Compare keys of type string; not object references.
                    if (((IEquatable<String>)(identifier)).Equals(key))
                    {
                        p = allProceduresByIdentifier[identifier];
                        allProcedures.Add(key, p);
                        return p;
                    }
                }
            }

            if (!sprocsSupported && !tvfsSupported && !scalarFunctionsSupported)
            {
                base.Supported = false;
            }
            return default(P);
        }

        /// <summary>
        /// Generic enumeration goes through the non-generic GetEnumerator. It therefore also forces
        /// full enumeration and reads the sorted display-name list through MdsProcedureEnumerator.
        /// </summary>
        IEnumerator<IDBSchemaProcedure> IEnumerable<IDBSchemaProcedure>.GetEnumerator()
        {
            foreach (IDBSchemaProcedure procedure in (System.Collections.IEnumerable)this)
            {
                yield return procedure;
            }
        }
        public override IEnumerator GetEnumerator()
        {
            EnumerateEverything();
            return new MdsProcedureEnumerator<P>(server, allProceduresByDisplayName);
        }

        /// <summary>
        /// Registers one object under the caller's key or its own display name, and under the
        /// requested identifier or its own. A cached wrapper for the same identifier is reused, so
        /// both maps share one instance. Example: with key "dbo.GetOrders" still unmatched, an
        /// object whose identifier text equals "dbo.GetOrders" is stored under that key instead of
        /// its display name, and keyMatched becomes true. A later object in the same list then goes
        /// under its display name if that name is new.
        /// </summary>
        private void TryAddObject(Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataExecutableObject obj, string key, Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier, ref bool keyMatched, ref bool identifierMatched)
        {
            // The display name is the Default-format string built from the initial connection
            // string and the object's identifier.
            var displayName = MdsSchemaObject.IdentifierToString(server.ConfigurationContext.InitialConnectionString, obj.UnderlyingObject.Identifier, IdentifierFormat.Default);
            P wrapper = default(P);
            if (!allProceduresByIdentifier.TryGetValue(obj.UnderlyingObject.Identifier, out wrapper))
            {
                wrapper = (P)Activator.CreateInstance(typeof(P), server, obj);
            }

            if (!keyMatched && ((IEquatable<String>)(obj.UnderlyingObject.Identifier)).Equals(key))
            {
                keyMatched = true;
                allProcedures.Add(key, wrapper);
            }
            else if (!allProcedures.ContainsKey(displayName))
            {
                allProcedures.Add(displayName, wrapper);
            }

            // The identifier branch mirrors the key branch; the ContainsKey guards keep Add from
            // throwing on objects already cached.
            if (!identifierMatched && obj.UnderlyingObject.Identifier.Equals(identifier))
            {
                identifierMatched = true;
                allProceduresByIdentifier.Add(identifier, wrapper);
            }
            else if (!allProceduresByIdentifier.ContainsKey(obj.UnderlyingObject.Identifier))
            {
                allProceduresByIdentifier.Add(obj.UnderlyingObject.Identifier, wrapper);
            }
        }

        /// <summary>
        /// Reading Count triggers full enumeration and counts only non-system objects.
        /// </summary>
        public override int Count
        {
            get
            {
                EnumerateEverything();
                return allProceduresByDisplayName.Count;
            }
        }

        /// <summary>
        /// Key lookup. A cached entry wins, including a default(P) stored for an earlier miss;
        /// otherwise the last two dot-separated parts become schema and name. Example:
        /// "Sales.dbo.GetOrders" gives schema "dbo" and name "GetOrders", and "GetOrders" gives no
        /// schema. A key made only of dots gives no parts and skips the point lookup.
        /// </summary>
        public IDBSchemaProcedure this[string key]
        {
            get
            {
                if (StringUtil.EmptyOrSpace(key))
                {
                    throw new ArgumentException("Key should not be empty", "key");
                }
                if (allProcedures.ContainsKey(key))
                {
                    return (IDBSchemaProcedure)allProcedures[key];
                }
                string[] parts = key.Split(new char[]
				{
					'.'
				}, StringSplitOptions.RemoveEmptyEntries);
                P p = default(P);
                if (parts.Length > 1)
                {
                    p = FindByNameOrSchema(parts[parts.Length - 2], parts[parts.Length - 1], key);
                }
                else if (parts.Length == 1)
                {
                    p = FindByNameOrSchema(null, parts[0], key);
                }
                if (p != null)
                {
                    return p;
                }
                // If the point lookup fails and at least one kind is supported, it falls back to
                // full enumeration, then to string comparison of identifiers. It finally records
                // default(P) under the key, so a repeated miss is answered from the cache.
                if (Supported)
                {
                    if (!enumeratedEverything)
                    {
                        EnumerateEverything();
                    }
                    if (allProcedures.ContainsKey(key))
                    {
                        return (IDBSchemaProcedure)allProcedures[key];
                    }
                    else
                    {
                        foreach (Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier in allProceduresByIdentifier.Keys)
                        {
                            // Compare keys of type string; not object references.
                            if (((IEquatable<String>)(identifier)).Equals(key))
                            {
                                p = allProceduresByIdentifier[identifier];
                                allProcedures.Add(key, p);
                                return p;
                            }
                        }
                    }
                    allProcedures.Add(key, default(P));
                }
                return null;
            }
        }

        /// <summary>
        /// Identifier lookup. A cached identifier wins; otherwise, and only before full
        /// enumeration, the last two identifier parts, converted with ToString, become schema and
        /// name. Example: parts {catalog, "dbo", "GetOrders"} search schema "dbo" and name
        /// "GetOrders". After full enumeration a missing identifier returns null at once, and
        /// misses are not cached here.
        /// </summary>
        public IDBSchemaProcedure this[Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier]
        {
            get
            {
                if (identifier == null)
                {
                    throw new ArgumentNullException("identifier");
                }
                if (allProceduresByIdentifier.ContainsKey(identifier))
                {
                    return (IDBSchemaProcedure)allProceduresByIdentifier[identifier];
                }

                if (!enumeratedEverything)
                {
                    object[] parts = identifier.ToArray();
                    P wrapper = default(P);
                    if (parts.Length > 1)
                    {
                        wrapper = FindByNameOrSchema(parts[parts.Length - 2].ToString(), parts[parts.Length - 1].ToString(), identifier);
                    }
                    else if (parts.Length == 1)
                    {
                        wrapper = FindByNameOrSchema(null, parts[0].ToString(), identifier);
                    }
                    if (wrapper != null)
                    {
                        return wrapper;
                    }
                    // Full enumeration is the last resort and runs only while Supported is still
                    // true.
                    if (Supported)
                    {
                        EnumerateEverything();
                        if (allProceduresByIdentifier.ContainsKey(identifier))
                        {
                            return (IDBSchemaProcedure)allProceduresByIdentifier[identifier];
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Locking uses the collection object itself.
        /// </summary>
        public override object SyncRoot
        {
            get
            {
                return this;
            }
        }
    }

    /// <summary>
    /// Fixes P to MdsSchemaProcedure&lt;MdsSchemaParameter&gt;. That type needs a public
    /// constructor taking the server and a mapped executable object for the Activator calls in the
    /// base class.
    /// </summary>
    internal class MdsSchemaProcedures : MdsSchemaProcedures<MdsSchemaProcedure<MdsSchemaParameter>>
    {
        public MdsSchemaProcedures(IMdsSchemaServer server)
            : base(server)
        {
        }
    }
}
