/*
 * Drives how an AssociationProperty's collection type appears in the property grid. The dropdown
 * is limited to the association property's own CollectionTypeClass values, labelled with their
 * CollectionType names. When the chosen type is List or Map, the value becomes expandable: it
 * shows an index-column sub-property, and Map also shows an index-type sub-property. For those
 * sub-properties, IndexColumnTypeConverter provides the index-column choices.
 */
namespace LannoTo.ORDesigner.UI
{
    using LannoTo.CodeGenerator.NHibernate;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    internal class NHCollectionTypeConverter : LanguageDependentConverter
    {
        private static readonly string[] names = new string[] { "bag", "set", "list", "map" };

        /// <summary>
        /// Only the listed standard values can be chosen; free text is not allowed.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Expansion is offered only while the association property's current collection type
            // is List or Map.
            if (context.Instance is AssociationProperty)
            {
                AssociationProperty instance = (AssociationProperty)context.Instance;
                if ((instance.MyCollectionType.CollectionType == LannoTo.CodeGenerator.NHibernate.CollectionType.List) || (instance.MyCollectionType.CollectionType == LannoTo.CodeGenerator.NHibernate.CollectionType.Map))
                {
                    return true;
                }
            }
            return false;
        }

        protected override string[] GetNames(ITypeDescriptorContext context)
        {
            if (context.Instance is AssociationProperty)
            {
                // Labels are the CollectionType enum names, in the same order as GetValues returns
                // the objects, so label i names value i.
                return ((IEnumerable<AssociationProperty.CollectionTypeClass>)((AssociationProperty)context.Instance).MyCollectionTypeValues).Select<AssociationProperty.CollectionTypeClass, string>(delegate(AssociationProperty.CollectionTypeClass o)
                {
                    return o.CollectionType.ToString();
                }).ToArray<string>();
            }
            return new string[0];
        }

        protected override object[] GetValues(ITypeDescriptorContext context)
        {
            if (context.Instance is AssociationProperty)
            {
                return ((AssociationProperty)context.Instance).MyCollectionTypeValues;
            }
            return new object[0];
        }

        /// <summary>
        /// Returns null for Bag, Set or any other context, which leaves the value with no
        /// sub-properties.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection descriptors = null;
            if ((context.Instance is AssociationProperty) && (value is AssociationProperty.CollectionTypeClass))
            {
                AssociationProperty instance = (AssociationProperty)context.Instance;
                // Uses the forward association and falls back to the reverse one when the forward
                // one is null.
                Association association = instance.ForwardAssociation ?? instance.ReverseAssociation;
                LannoTo.CodeGenerator.NHibernate.CollectionType collectionType = ((AssociationProperty.CollectionTypeClass)value).CollectionType;
                if ((collectionType == LannoTo.CodeGenerator.NHibernate.CollectionType.Map) || (collectionType == LannoTo.CodeGenerator.NHibernate.CollectionType.List))
                {
                    List<Attribute> indexColumnAttributes = new List<Attribute> {
                        new DisplayNameResourceAttribute("LannoTo.ORDesigner.AssociationProperty/CollectionIndexColumn.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
                        new DescriptionResourceAttribute("LannoTo.ORDesigner.AssociationProperty/CollectionIndexColumn.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")
                    };
                    PropertyInfo property;
                    // When the association has a TableDataClass, the index column becomes a
                    // dropdown backed by IndexColumnTypeConverter and bound to
                    // MyCollectionIndexColumn; otherwise the plain CollectionIndexColumn is edited
                    // directly.
                    if (association.TableDataClass != null)
                    {
                        indexColumnAttributes.Add(new TypeConverterAttribute(typeof(IndexColumnTypeConverter)));
                        property = typeof(AssociationProperty).GetProperty("MyCollectionIndexColumn");
                    }
                    else
                    {
                        property = typeof(AssociationProperty).GetProperty("CollectionIndexColumn");
                    }
                    MyElementPropertyDescriptor item = new MyElementPropertyDescriptor(property, instance, indexColumnAttributes.ToArray());
                    // Map produces two rows (index column and index type), while List produces
                    // only the index column.
                    if (collectionType == LannoTo.CodeGenerator.NHibernate.CollectionType.Map)
                    {
                        Attribute[] attributes1 = new Attribute[2];
                        attributes1[0] = new DisplayNameResourceAttribute("LannoTo.ORDesigner.AssociationProperty/CollectionIndexType.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx");
                        attributes1[1] = new DescriptionResourceAttribute("LannoTo.ORDesigner.AssociationProperty/CollectionIndexType.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx");
                        Attribute[] display = attributes1;
                        property = typeof(AssociationProperty).GetProperty("CollectionIndexType");
                        MyElementPropertyDescriptor descriptor2 = new MyElementPropertyDescriptor(property, instance, display);
                        descriptors = new PropertyDescriptorCollection(new PropertyDescriptor[] { item, descriptor2 });
                    }
                    else
                    {
                        descriptors = new PropertyDescriptorCollection(new PropertyDescriptor[] { item });
                    }
                }
            }
            return descriptors;
        }

        /// <summary>
        /// Suggests "int" and "string" but is not exclusive, so other text can still be typed.
        /// </summary>
        private class CollectionIndexTypeConvert : LanguageDependentConverter
        {
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return false;
            }

            protected override string[] GetNames(ITypeDescriptorContext context)
            {
                return new string[] { "int", "string" };
            }

            protected override object[] GetValues(ITypeDescriptorContext context)
            {
                return new string[] { "int", "string" };
            }
        }

        /// <summary>
        /// Here the context instance is the expanded CollectionTypeClass value, so choices come
        /// from its owning association property's MyIndexColumnValues.
        /// </summary>
        internal class IndexColumnTypeConverter : LanguageDependentConverter
        {
            protected override string[] GetNames(ITypeDescriptorContext context)
            {
                if (context.Instance is AssociationProperty.CollectionTypeClass)
                {
                    AssociationProperty.IndexColumnClass[] indexColumnValues = ((AssociationProperty.CollectionTypeClass)context.Instance).AssociationProperty.MyIndexColumnValues;
                    // Labels are each entry's CollectionIndexColumn, in the same order as the
                    // objects GetValues returns.
                    return (from o in indexColumnValues select o.CollectionIndexColumn).ToArray<string>();
                }
                return new string[0];
            }

            protected override object[] GetValues(ITypeDescriptorContext context)
            {
                if (context.Instance is AssociationProperty.CollectionTypeClass)
                {
                    AssociationProperty.IndexColumnClass[] indexColumnValues = ((AssociationProperty.CollectionTypeClass)context.Instance).AssociationProperty.MyIndexColumnValues;
                    return indexColumnValues;
                }
                return new object[0];
            }
        }
    }
}
