/*
 * Abstract base for the schema object collections. Subclasses supply Count, CopyTo, GetEnumerator
 * and SyncRoot. This class adds a shared argument check for CopyTo, a fixed name service and a
 * settable Supported flag that starts true, and it reports every collection as not synchronized.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Microsoft.VisualStudio.Data.Services;

using LannoTo.VSDesigner.Common;

namespace LannoTo.VSDesigner.Data.Schema
{
    #region MdsSchemaCollection

    internal abstract class MdsSchemaCollection : IDBSchemaCollection 
    {
        protected bool supported = true;

        protected MdsSchemaCollection()
        {
        }

        /// <summary>
        /// Validates CopyTo arguments. Example: with Count 3 and an array of length 5, index 2
        /// passes (2 + 3 = 5) and index 3 fails. The array's element type must accept
        /// desiredArrayElementType, so an object[] passes. An index equal to the array length fails
        /// even when Count is 0.
        /// </summary>
        protected void DoCopyToChecks(Array array, int index, Type desiredArrayElementType)
        {
            if (array == null)
                throw new ArgumentNullException("'array' parameter should not be null");
            if (index < 0)
                throw new ArgumentOutOfRangeException("'index' parameter cannot be less than zero");
            if (array.Rank != 1)
                throw new ArgumentException("Array is multidimensional");
            if (index >= array.Length)
                throw new ArgumentException("Index is too big");
            if ((index + this.Count) > array.Length)
                throw new ArgumentException("Elements won't fit into array");
            if (!array.GetType().GetElementType().IsAssignableFrom(desiredArrayElementType))
                throw new ArgumentException("Invalid array type");
        }

        /// <summary>
        /// Every collection returns the same SimpleNameService.DefaultInstance.
        /// </summary>
        public INameService GetNameService()
        {
            return SimpleNameService.DefaultInstance;
        }

        #region IDBSchemaCollection implementation

        public abstract void CopyTo(Array arr, int index);

        public abstract IEnumerator GetEnumerator();

        public abstract int Count
        { 
            get;
        }

        public bool IsSynchronized
        {
            get {return false;}
        }

        public abstract object SyncRoot
        { 
            get;
        }
        public bool Supported
        {
            get { return this.supported; }
            set { this.supported = value; }
        }
        #endregion
    }
    #endregion
}
