/*
 * Carries the details of one property change for event handlers: the property's name, its Guid and
 * the old and new values wrapped in a ChangedValues object. The generic subclass stores a typed
 * wrapper and also assigns that same object to the base field, so handlers reading either Value
 * see one instance. ChangedValues exposes its pair both typed and as object through explicit
 * interface members.
 */
namespace LannoTo.ORDesigner.Common {
    using System;

    internal class ValueChangedEventArgs: System.EventArgs {
        public Guid PropertyId;
        public string PropertyName;
        public IChangedValues Value;
        /// <summary>
        /// Sets only name and id and leaves Value for the calling constructor to fill.
        /// </summary>
        protected ValueChangedEventArgs(string PropertyName, Guid id) {
            this.PropertyName = PropertyName;
            this.PropertyId = id;
        }
        public ValueChangedEventArgs(string PropertyName, Guid id, Object OldValue, Object NewValue) :
            this(PropertyName, id) {
            this.Value = new ChangedValues<object>(OldValue, NewValue);
        }
    }
    internal class ValueChangedEventArgs<T> : ValueChangedEventArgs {
        public new IChangedValues<T> Value;
        public ValueChangedEventArgs(string PropertyName, Guid id, T OldValue, T NewValue):
            base(PropertyName, id) {
            this.Value = new ChangedValues<T>(OldValue, NewValue);
            // The new field hides the base one, so without this line the base Value would stay
            // null.
            base.Value = this.Value;
        }
    }
    internal class ChangedValues<T> : IChangedValues<T>, IChangedValues {
        public ChangedValues(T OldValue, T NewValue) {
            _OldValue = OldValue;
            _NewValue = NewValue;
        }
        #region IChangedValues Members
        object IChangedValues.NewValue {
            get { return _NewValue; }
        }
        object IChangedValues.OldValue {
            get { return _OldValue; }
        }

        #endregion

        #region IChangedValues<T> Members
        public T NewValue {
            get { return _NewValue; }
        }
        public T OldValue {
            get { return _OldValue; }
        }
        private T _NewValue;
        private T _OldValue;
        #endregion
    }
}
