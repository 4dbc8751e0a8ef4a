/*
 * Adds creation to a read-only element collection: new model elements are made in the given store
 * partition and appended to the wrapped collection.
 */
using System;
using System.Collections.Generic;
using LannoTo.ORDesigner.Common;
using EnvDTE;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.Extensibility
{
    class MyCollection<T, TDerieved> : MyReadOnlyCollection<T, TDerieved>, IObjectCollection<T>
        where T : class, IObject
        where TDerieved : class, T, IObject
    {
        private readonly Partition Partition;
        private readonly ICollection<TDerieved> ItemsCollection;
        public MyCollection(ICollection<TDerieved> items, Partition partition)
            : base(items)
        {
            if (items == null)
                throw new ArgumentNullException("items");
            if (partition == null)
                throw new ArgumentNullException("partition");
            this.Partition = partition;
            this.ItemsCollection = items;
        }
	
        public T CreateClass()
        {
            // The as cast gives null when the created element is not a TDerieved; nothing is then
            // added, and null is returned.
            TDerieved c = DiagramUtils.CreateClass(Partition, typeof(TDerieved)) as TDerieved;
            if (c != null) ItemsCollection.Add(c);
            return c;
        }

        public T CreateSubclass(Guid classId)
        {
            if (RegistryUtils.IsEmptyGuid(classId))
                throw new ArgumentException("classId");

            // classId is passed by reference, so the call can change the caller's copy.
            TDerieved c = DiagramUtils.CreateClass(Partition, ref classId, typeof(TDerieved)) as TDerieved;
            if (c != null) ItemsCollection.Add(c);
            return c;
        }
    }
}
