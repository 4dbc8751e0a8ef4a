/*
 * Abstract base for property grid entries tied to a NamedElement. The constructor takes the
 * element's name as the property name and reads the converter, display name and read-only flag
 * from the supplied attributes; subclasses supply only GetValue and SetValue. CanResetValue and
 * ShouldSerializeValue report false, and ResetValue does nothing.
 */
namespace LannoTo.ORDesigner.UI {
    using System;
    using System.ComponentModel;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;

    abstract class NamedElementPropertyDescriptor : PropertyDescriptor {
        private readonly TypeConverter _converter;
        private readonly string _displayName;
        private readonly NamedElement _element;
        private readonly bool _isReadOnly;

        protected NamedElementPropertyDescriptor(NamedElement element, Attribute[] attributes) :
            base((element == null) ? " " : element.Name, attributes) {
            this._displayName = this.Name;
            this._element = element;
            if (attributes != null) {
                foreach (Attribute attribute in attributes) {
                    // The converter is created by reflection from the attribute's type name
                    // through Type.GetType and Activator; if several such attributes are passed
                    // the last one wins, and with none Converter returns null.
                    if (attribute is TypeConverterAttribute) {
                        this._converter =
                          (TypeConverter)Activator.CreateInstance(
                              Type.GetType(
                                  ((TypeConverterAttribute)attribute).ConverterTypeName),
                              null);
                    }
                    if (attribute is DisplayNameResourceAttribute) {
                        this._displayName =
                          ((DisplayNameResourceAttribute)attribute).DisplayName;
                    }
                    // The display name defaults to Name and is overwritten by each display-name
                    // attribute in array order, so the last one present decides.
                    if (attribute is DisplayNameAttribute) {
                        this._displayName = ((DisplayNameAttribute)attribute).DisplayName;
                    }
                    // A ReadOnlyAttribute sets the entry's read-only flag to its own value.
                    if (attribute is ReadOnlyAttribute) {
                        this._isReadOnly = ((ReadOnlyAttribute)attribute).IsReadOnly;
                    }
                }
            }
        }

        public override bool CanResetValue(object component) {
            return false;
        }

        public abstract override object GetValue(object component);

        public override void ResetValue(object component) {
        }

        public abstract override void SetValue(object component, object value);

        public override bool ShouldSerializeValue(object component) {
            return false;
        }

        public override Type ComponentType {
            get {
                return typeof(ModelElement);
            }
        }

        public override TypeConverter Converter {
            get {
                return this._converter;
            }
        }

        public override string DisplayName {
            get {
                return this._displayName;
            }
        }

        public NamedElement Element {
            get {
                return this._element;
            }
        }

        public override bool IsReadOnly {
            get {
                return this._isReadOnly;
            }
        }

        public override Type PropertyType {
            get {
                return typeof(Guid);
            }
        }

        /// <summary>
        /// Yields null when the descriptor has no element, so there is no store to open a
        /// transaction on.
        /// </summary>
        public Store Store {
            get {
                NamedElement element = this._element;
                if (element != null) {
                    return element.Store;
                }
                return null;
            }
        }
    }
}
