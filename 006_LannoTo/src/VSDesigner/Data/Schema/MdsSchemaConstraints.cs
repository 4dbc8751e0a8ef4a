/*
 * Builds a table's constraint collection from provider unique-key and foreign-key objects and
 * exposes it by position, by name and by enumeration. The constructor wraps each key once and
 * stores it twice: in a name dictionary for lookups and in a list that keeps source order for
 * indexing. Every read treats the unique keys as coming first and the foreign keys after them, so
 * positions, enumeration and CopyTo agree. The non-generic subclass fixes the foreign-key wrapper
 * type that the constructor creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LannoTo.VSDesigner.Common;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class MdsSchemaConstraints<U,F> : MdsSchemaCollection, IDBSchemaConstraints where U : IDBSchemaUniqueKeyConstraint where F : IDBSchemaForeignKeyConstraint
    {
        private readonly Dictionary<string, IDBSchemaForeignKeyConstraint> foreignKeys;
        private readonly List<IDBSchemaForeignKeyConstraint> foreignKeysIndexed;
        private readonly IDBSchemaTable owner;
        private readonly Dictionary<string, IDBSchemaUniqueKeyConstraint> uniqueKeys;
        private readonly List<IDBSchemaUniqueKeyConstraint> uniqueKeysIndexed;

        #region Constructors 

        /// <summary>
        /// Constructor taking a source of objects that implement IVsDataTableUniqueKey IVsDataTableForeginKey
        /// so this class can work with whatever flavor of ADO.NET provider that's currently selected.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="uKeys"></param>
        /// <param name="fKeys"></param>
        public MdsSchemaConstraints(IDBSchemaTable table, IEnumerable<IVsDataTableUniqueKey> uKeys, IEnumerable<IVsDataTableForeignKey> fKeys)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            // Views are rejected outright, so callers must check IsView before asking for
            // constraints.
            if (table.IsView)
                throw new ArgumentException("Views do not have constraints");

            owner = table;

            uniqueKeys = new Dictionary<string, IDBSchemaUniqueKeyConstraint>();
            uniqueKeysIndexed = new List<IDBSchemaUniqueKeyConstraint>();
            IDBSchemaUniqueKeyConstraint uniqueKeyConstraint;
            if (uKeys != null)
            {
                foreach (IVsDataTableUniqueKey uKey in uKeys)
                {
                    // Primary keys are wrapped as MdsSchemaPrimaryKey and all other unique keys as
                    // MdsSchemaUniqueKey, both built on the owning table's server.
                    if (uKey.IsPrimary)
                        uniqueKeyConstraint = new MdsSchemaPrimaryKey(owner.Server, uKey);
                    else
                        uniqueKeyConstraint = new MdsSchemaUniqueKey(owner.Server, uKey);
                    // Dictionary.Add throws ArgumentException on a duplicate key name and
                    // ArgumentNullException on a null name, which aborts construction.
                    uniqueKeys.Add(uKey.Name, uniqueKeyConstraint);
                    uniqueKeysIndexed.Add(uniqueKeyConstraint);
                }
            }

            foreignKeys = new Dictionary<string, IDBSchemaForeignKeyConstraint>();
            foreignKeysIndexed = new List<IDBSchemaForeignKeyConstraint>();
            IDBSchemaForeignKeyConstraint foreignKeyConstraint;
            if (fKeys != null)
            {
                foreach (IVsDataTableForeignKey fKey in fKeys)
                {
                    // F is created by reflection with (owner table, foreign key), so F must have a
                    // public constructor taking those two arguments or CreateInstance throws at
                    // run time.
                    foreignKeyConstraint = (IDBSchemaForeignKeyConstraint)
                        (Activator.CreateInstance(typeof (F), new object[] {owner, fKey}));
                    // Duplicate foreign-key names throw here too; a unique key and a foreign key
                    // may share a name, since they live in separate dictionaries.
                    foreignKeys.Add(fKey.Name, foreignKeyConstraint);
                    foreignKeysIndexed.Add(foreignKeyConstraint);
                }
            }
        }

        #endregion

        #region IDBSchemaCollection Members

        public override void CopyTo(Array array, int index)
        {
            // perform default array checks
            DoCopyToChecks(array, index, typeof (IDBSchemaConstraint));

            // Elements are read through the integer indexer, so the array receives the unique keys
            // starting at index, followed by the foreign keys.
            int c = this.Count;
            for (int i = 0; i < c; i++)
                array.SetValue(this[i], i + index);
        }

        public override IEnumerator GetEnumerator()
        {
            // first unique keys then foreign keys - deterministic order
            foreach (IDBSchemaUniqueKeyConstraint key in uniqueKeysIndexed)
                yield return key;

            foreach (IDBSchemaForeignKeyConstraint key in foreignKeysIndexed)
                yield return key;
        }


        public override int Count
        {
            // Counting the dictionaries matches the lists, because each key goes into its
            // dictionary first and reaches its list only if that add succeeds.
            get { return uniqueKeys.Count + foreignKeys.Count; }
        }
        #endregion

        #region IDBSchemaConstraints Members

        public IDBSchemaConstraint this[int index]
        {
            // Positions below the unique-key count map straight into the unique list; the rest are
            // shifted down. Example: with 2 unique and 3 foreign keys, index 3 becomes 3 - 2 = 1
            // and returns the second foreign key, while index 5 becomes 3 and throws
            // ArgumentException.
            get
            {
                // Obviously we could just be smart about this, rather than having multiple indexed list overhead
                // but in the scope of the Designer this is a small cost, so we may end up doing that later.
                if (index < uniqueKeysIndexed.Count)
                {
                    // A negative index also lands in this branch, where the list indexer throws
                    // ArgumentOutOfRangeException.
                    IDBSchemaUniqueKeyConstraint uniqueKeyConstraint = uniqueKeysIndexed[index];
                    if (uniqueKeyConstraint != null)
                        return uniqueKeyConstraint;
                }
                else
                {
                    // We don't check for 0, because if it's not then we've got a bug somewhere
                    index -= uniqueKeysIndexed.Count;
                    if (index >= foreignKeysIndexed.Count)
                        throw new ArgumentException("Invalid index");
                    IDBSchemaForeignKeyConstraint foreignKeyConstraint = foreignKeysIndexed[index];
                    if (foreignKeyConstraint != null)
                        return foreignKeyConstraint;
                }

                throw new InternalException("Could not find the desired constraint");
            }
        }

        public IDBSchemaConstraint this[string key]
        {
            // A null key throws ArgumentNullException from ContainsKey.
            get
            {
                // Unique key constraints take precedence over foreign key constraints (if they have the same name)
                if (uniqueKeys.ContainsKey(key))
                    return uniqueKeys[key];

                if (foreignKeys.ContainsKey(key))
                    return foreignKeys[key];

                // An unknown name yields null rather than an exception.
                return null;
            }
        }


        #endregion

        #region ICollection Members

        public override object SyncRoot
        {
            // The collection itself serves as the lock object.
            get { return this; }
        }

        #endregion

        #region IEnumerable<IDBSchemaConstraint> Members

        /// <summary>
        /// Typed enumeration yields the same order as the non-generic GetEnumerator.
        /// </summary>
        IEnumerator<IDBSchemaConstraint> IEnumerable<IDBSchemaConstraint>.GetEnumerator()
        {
            foreach (IDBSchemaUniqueKeyConstraint key in uniqueKeysIndexed)
                yield return key;
            foreach (IDBSchemaForeignKeyConstraint key in foreignKeysIndexed)
                yield return key;
        }

        #endregion
    }

    /// <summary>
    /// Binds the foreign-key wrapper to MdsSchemaForeignKey, whose instances the base constructor
    /// creates from (table, foreign key).
    /// </summary>
    internal class MdsSchemaConstraints : MdsSchemaConstraints<MdsSchemaUniqueKey,MdsSchemaForeignKey>
    {
        /// <summary>
        /// Constructor for Microsoft's data objects
        /// </summary>
        /// <param name="table"></param>
        /// <param name="uKeys"></param>
        /// <param name="fKeys"></param>
        public MdsSchemaConstraints(IDBSchemaTable table, IEnumerable<IVsDataTableUniqueKey> uKeys, IEnumerable<IVsDataTableForeignKey> fKeys)
            :base(table, uKeys, fKeys)
        {
        }
    }    
}
