/*
 * Type converter for an association or its connector in the property grid. The value itself
 * displays as an empty string, and when expanded it lists the properties of the association's
 * ParentReferenceProperty, minus a fixed set of hidden names, with a document property added
 * through NamedElement.AddDocumentToProperties.
 */
using System.ComponentModel;
using System.Globalization;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling;
using LannoTo.ORDesigner.Common;
using LannoTo.VSDesigner;

namespace LannoTo.ORDesigner.UI
{
    // The PropertGrid we use doesn't use a TypeConverter with exclusive property list, but in one case the GAX PropertyGrid
    // did: the association connection.  So for backward compatibility this name and functionality is preserved. This type
    // is used by the EntityReferenceConnector.ModelElement member's TypeConverter
    internal class ParentReferencePropertyConverter : TypeConverter
    {
        /// <summary>
        /// Built on the first successful GetProperties call and reused by this converter instance
        /// on later calls, whichever association they receive.
        /// </summary>
        private PropertyDescriptorCollection _filteredCollection;

        /// <summary>
        /// Names are matched against each property's Name through StringUtil.ListContains, with its
        /// flag set to false.
        /// </summary>
        static readonly string[] hiddenProperties
            = new string[]{"Association", "Document", "ClrAttributes", "ReverseAssociation", "ForwardAssociation", "CollectionType"};

        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            return (destinationType == typeof(string)) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Shows an empty string in place of the object's default text.
                return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            Association association = null;

            if (context != null &&
                context.Instance != null)
            {
                // Accepts the association itself or its connector; any other instance returns
                // null, so no sub-properties are offered.
                if (context.Instance is Association)
                {
                    association = (Association)context.Instance;
                }
                else if (context.Instance is AssociationConnector)
                {
                    association = ((AssociationConnector)context.Instance).ModelElement;
                }
            }

            if (association == null)
            {
                return null;
            }

            if (_filteredCollection == null)
            {
                _filteredCollection = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(association.ParentReferenceProperty))
                {
                    // Exclude
                    if (!StringUtil.ListContains(hiddenProperties, property.Name, false))
                    {
                        _filteredCollection.Add(property);
                    }
                }
            }

            // Called on every request, including requests that reuse the cached collection.
            NamedElement.AddDocumentToProperties(_filteredCollection);

            return _filteredCollection;
        }
    }
}
