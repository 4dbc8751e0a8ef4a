/*
 * Index-based enumerator over an IList. The count is read once in the constructor, so items
 * appended to the list later are not reached. MdsTableEnumerator adds nothing to the base, and
 * subclasses can override GetObject to change what each position yields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class MdsTableEnumerator<T> : MdsEnumeratorBase<T>
    {
        public MdsTableEnumerator(IMdsSchemaServer server, IList<T> tables)
            : base(server, tables)
        {
        }
    }
    internal abstract class MdsEnumeratorBase<T> : IEnumerator<T>
    {
        protected IMdsSchemaServer server;
        protected IList<T> collection;

        protected int index;
        private readonly int count;


        protected MdsEnumeratorBase(IMdsSchemaServer server, IList<T> collection)
            : base()
        {
            if (server == null)
                throw new ArgumentNullException("MdsSchemaServer is null");

            if (collection == null)
                throw new ArgumentNullException("MetaDataMappedObjectCollection is null");

            this.server = server;
            this.collection = collection;
            // -1 means before the first element and count means past the last; Current throws in
            // both states.
            index = -1; // Before first element
            count = collection.Count;
        }

        protected virtual T GetObject()
        {
            return collection[index];
        }

        #region IEnumerator Implementation

        /// <summary>
        /// Example with count 2: the first two calls move index to 0 and then 1 and return true;
        /// the third moves it to 2 and returns false, and later calls stay at 2. With an empty
        /// list, the first call moves index from -1 to 0 and returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (index == count)
                return false;
            index++;
            if (index == count)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns to before the first element; the count is not read again.
        /// </summary>
        public void Reset()
        {
            index = -1;
        }

        T IEnumerator<T>.Current
        {
            get
            {
                if (index == -1 || index == count)
                    throw new InvalidOperationException("Enumerator is positioned before first or after last element");
                return GetObject();
            }
        }

        // Non-generic version
        public Object Current
        {
            get
            {
                if (index == -1 || index == count)
                    throw new InvalidOperationException("Enumerator is positioned before first or after last element");
                return GetObject();
            }
        }

        public void Dispose() // Empty function
        { }
        #endregion
    }
}
