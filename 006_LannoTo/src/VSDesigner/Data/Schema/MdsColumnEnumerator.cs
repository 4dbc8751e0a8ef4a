/*
 * Provides a non-generic IEnumerator base that walks an ICollection by position and leaves
 * producing each element to derived classes, plus a column enumerator over a list of
 * IVsDataColumn. The base rejects a null schema server or collection, then takes a snapshot of the
 * count, so items added to the collection later are not visited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using LannoTo.VSDesigner.Common;

namespace LannoTo.VSDesigner.Data.Schema
{
    /// <summary>
    /// Abstract, non-generic class for collections that provide Enumerators
    /// </summary>
    internal abstract class MdsEnumeratorBase : IEnumerator
    {
        protected ICollection collection;
        private int count;
        protected int index;
        protected IMdsSchemaServer server;

        protected MdsEnumeratorBase(IMdsSchemaServer server, ICollection collection)
        {
            if (server == null)
                throw new ArgumentNullException("MdsSchemaServer is null");

            if (collection == null)
                throw new ArgumentNullException("MetaDataMappedObjectCollection is null");
            this.server = server;
            this.collection = collection;
            index = -1;
            count = collection.Count;
        }

        /// <summary>
        /// index runs from -1 up to count and stops there: with count 2, successive calls return
        /// true (index 0), true (index 1), false (index 2), and every later call stays false at 2.
        /// </summary>
        public bool MoveNext()
        {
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
                // GetObject is reached only for positions 0 to count-1.
                if (index == -1 || index == count)
                    throw new InvalidOperationException("Enumerator is positioned before first or after last element");

                return GetObject();
            }
        }

        protected abstract object GetObject();
    }

    /// <summary>
    /// Generically tied over the IVsDataColumn interface.
    /// </summary>
    internal class MdsColumnEnumerator : MdsEnumeratorBase<IVsDataColumn>
    {
        public MdsColumnEnumerator(IMdsSchemaServer server, List<IVsDataColumn> columns) : base (server, columns)
        {
        }
    }                                                                                           
}
