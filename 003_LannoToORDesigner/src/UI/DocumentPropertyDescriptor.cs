namespace LannoTo.ORDesigner.UI {
    using System;
    using System.ComponentModel;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// The "Document" row of the property grid: the summary and long description of a named element.
    /// </summary>
    internal class DocumentPropertyDescriptor : PropertyDescriptor {
        public DocumentPropertyDescriptor(Attribute[] attrs) : base("Document", attrs) {
        }

        public override bool CanResetValue(object component) {
            return false;
        }

        /// <summary>
        /// The element's documentation, for a named element or the shape that shows one.
        /// </summary>
        public override object GetValue(object component) {
            NamedElement element = component as NamedElement;
            if (element == null && component is ShapeElement) {
                element = ((ShapeElement)component).ModelElement as NamedElement;
            }
            return element == null ? null : new NamedElement.MyDocument(element);
        }

        public override void ResetValue(object component) {
        }

        public override void SetValue(object component, object value) {
        }

        public override bool ShouldSerializeValue(object component) {
            return false;
        }

        public override Type ComponentType {
            get { return typeof(ModelElement); }
        }

        public override bool IsReadOnly {
            get { return false; }
        }

        public override Type PropertyType {
            get { return typeof(NamedElement.MyDocument); }
        }
    }
}
