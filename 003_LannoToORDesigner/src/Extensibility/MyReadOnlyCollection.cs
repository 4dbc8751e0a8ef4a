namespace LannoTo.ORDesigner.Extensibility
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

    /// <summary>
	/// Represents a strongly typed read-only list of elements.
	/// </summary>
	/// <typeparam name="T">The type of elements.</typeparam>
    internal class MyReadOnlyCollection<T, TDerieved> : IReadOnlyObjectCollection<T>
		where T : class, IObject
        where TDerieved : class, T, IObject {
        /// <summary>
        /// A copy of the input taken at construction; later changes to the source sequence do not
        /// show up here.
        /// </summary>
        private Collection<T> _Items;

        /// <summary>
        /// Initializes a new instance of the <see cref="MyReadOnlyCollection{T, TDerieved}" /> class that contains elements copied from the specified collection.
        /// </summary>
        /// <param name="items">List of items this instance wraps.</param>
        public MyReadOnlyCollection(
            IEnumerable<TDerieved> items
        ) {
            if (items == null) {
                throw new System.ArgumentNullException("items");
            }
			// Each item is upcast from TDerieved to T while it is copied.
			this._Items = CastCollection(items);
		}

        #region Static Helper Methods
        private static Collection<T> CastCollection(IEnumerable<TDerieved> collection) {

            // Never true when called from the constructor, which already rejects null.
            if (collection == null) {
                return null;
            }

            var list = new Collection<T>();

            foreach (var item in collection) {
                list.Add(item);
            }

            return list;
		}
        #endregion

#pragma warning disable 1591
        /// <summary>
        /// This returns the Collection itself, so callers can still add or remove items; the list
        /// is read-only only by convention.
        /// </summary>
        public Collection<T> Items {
			get { return this._Items; }
		}
#pragma warning restore 1591	
    }
}
