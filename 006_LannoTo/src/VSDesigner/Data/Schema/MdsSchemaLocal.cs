using System;
using System.Collections;
using System.Collections.Generic;
using LannoTo.VSDesigner.Common;
using IVs = Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using LannoTo.VSDesigner.Data.Local;
using EnvDTE;

namespace LannoTo.VSDesigner.Data.Schema
{
    /// <summary>
    /// This class is used as a enumerator for those objects contain multiple Collections, such as IDBSchemaTable.
    /// Constructor parameters are all Collections that should be inclued in the enumeration.
    /// </summary>
    internal abstract class MdsMulticolEnumerator : IEnumerator
    {
        /// <summary>
        /// Enumerates several collections as one sequence, in the order they were passed.
        /// </summary>
        protected ICollection[] collections;
        /// <summary>
        /// The total is taken once at construction, so items added later are never reached and
        /// removals break Current.
        /// </summary>
        private int count;
        protected int index;
        protected IDBSchemaServer server;

        public bool MoveNext()
        {
            // Once past the end, index stays at count, so later calls keep returning false.
            if (index == count)
                return false;
            index++;
            if (index == count)
                return false;
            return true;
        }

        public void Reset()
        {
            index = -1;
        }

        public object Current
        {
            get
            {
                if (index == -1 || index == count)
                    throw new InvalidOperationException("Enumerator is positioned before first or after last element");

                int i = index;

                // With collections of 3 and 2 items, index 4 maps to item 1 of the second
                // collection.
                foreach (ICollection c in collections)
                {
                    if (i < c.Count)
                        return GetObjectFromCollection(c, i);
                    i -= c.Count;
                }
                return null;
            }
        }

        /// <summary>
        /// Allows the derived classes to convert the Collection/index combination into an object based on what
        /// sort of Collection you're dealing with.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        protected abstract object GetObjectFromCollection(ICollection c, int index);

        protected MdsMulticolEnumerator(IDBSchemaServer server, ICollection[] collections)
        {
            if (server == null)
                throw new ArgumentNullException("MdsSchemaServer is null");

            if (collections == null)
                throw new ArgumentNullException("collections");

            this.server = server;
            index = -1;
            this.collections = collections;

            count = 0;
            foreach (ICollection c in this.collections)
            {
                if (c == null)
                    throw new ArgumentException("One or more collections passed to MdsMulticolEnumerator is null");
                // A collection of zero items adds nothing and is skipped when mapping an index.
                count += c.Count;
            }
        }
    }

    /// <summary>
    /// Trivial override of MdsMultiCollecionEnumerator that allows us to populate it with different types of collections
    /// and have the one GetObjectFromCollection that will take care of making the right class based on which collection
    /// you're in.
    /// </summary>
    internal class MdsConstraintEnumerator : MdsMulticolEnumerator
    {
        private IDBSchemaTable table;

        public MdsConstraintEnumerator(IDBSchemaTable table, ICollection[] collections)
            : base(table.Server, collections)
        {
            this.table = table;
        }
        
        protected override object GetObjectFromCollection(ICollection c, int index)
        {
            // Only these two list types are recognised; any other collection throws.
            List<MdsSchemaUniqueKey> uniqueKeys = c as List<MdsSchemaUniqueKey>;
            if (uniqueKeys != null)
                return uniqueKeys[index];

            List<MdsSchemaForeignKey> foreignKeys = c as List<MdsSchemaForeignKey>;
            if (foreignKeys != null)
                return foreignKeys[index];

            throw new InternalException("Invalid collection type in MdsMulticolEnumerator", 60008);

        }
    }                                                                                                                                    
}
