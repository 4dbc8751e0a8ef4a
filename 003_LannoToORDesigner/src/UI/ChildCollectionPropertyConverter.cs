/*
 * Shows an association's bidirectional flag as a true/false property and, when it is true, exposes
 * the filtered properties of its child collection property as expandable sub-properties. Reading
 * the value through a context caches the association in a field. Converting a true bool afterwards
 * uses that cached association to create a missing child collection property and refresh the
 * parent shape's second compartment inside one store transaction. GetPropertiesSupported allows
 * expansion only when BiDirectional is set, and GetProperties returns one collection built on
 * first use, with hidden names chosen by the data context's framework.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using System.Globalization;
using Microsoft.VisualStudio.Modeling.Diagrams;

using Microsoft.VisualStudio.VirtualTreeGrid;
using Microsoft.VisualStudio.Shell.Design;
using System.Windows.Forms;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Common;

namespace LannoTo.ORDesigner.UI
{
    internal class ChildCollectionPropertyConverter : BooleanConverter
    {
        /// <summary>
        /// Built once by GetFilteredCollection and returned on every later call, so it reflects the
        /// child collection property of the first association seen.
        /// </summary>
        PropertyDescriptorCollection _filteredCollection;
        /// <summary>
        /// Set only by the context branch of ConvertTo; the bool branch relies on that having run
        /// first.
        /// </summary>
        private Association association;
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value is bool)
                {
                    // this is the case when conversing for editing purpose.
                    if ((bool)value)
                    {
                        // Creating the property and refreshing the compartment share one
                        // transaction, so a failure in either rolls back both before the exception
                        // is rethrown.
                        using (Transaction t = association.Store.TransactionManager.BeginTransaction())
                        {
                            try
                            {
                                if (this.association.ChildCollectionProperty == null)
                                    this.association.ChildCollectionProperty = new AssociationProperty(this.association.Partition);
                                // also need to initialize the compartments of the shapes
                                ORDesignerDiagram diagram = DiagramUtils.GetDiagram(this.association);
                                ClassShape shape = diagram.FindShape(association.Parent) as ClassShape;
                                CompartmentMapping[] mappings = shape.GetCompartmentMappings();
                                // Only a shape with at least two compartment mappings gets its
                                // second one reinitialized, so the new child collection property
                                // can appear there.
                                if (mappings.Length > 1)
                                {
                                    CompartmentMapping mapping = shape.GetCompartmentMappings()[1];
                                    mapping.InitializeCompartmentShape(shape as CompartmentShape);
                                }
                                t.Commit();
                            }
                            catch (Exception)
                            {
                                t.Rollback();
                                throw;
                            }
                        }
                    }
                    return value.ToString();
                }
                else if (context.Instance != null)
                {
                    Association association = GetAssociationFromContext(context);

                    if (association == null)
                        return null;

                    // Cached for the bool branch above, which reads the association from this
                    // field rather than from its context.
                    this.association = association;
                    return association.BiDirectional.ToString();
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Accepts either a diagram connector, whose model element is taken, or an association
        /// itself; any other instance or a null context gives null.
        /// </summary>
        internal static Association GetAssociationFromContext(ITypeDescriptorContext context)
        {
            Association association = null;

            if (context != null && context.Instance != null)
            {
                if (context.Instance is AssociationConnector)
                {
                    association = ((AssociationConnector)context.Instance).ModelElement;
                }
                else if (context.Instance is Association)
                {
                    association = (Association)context.Instance;
                }
            }

            return association;
        }

        private PropertyDescriptorCollection GetFilteredCollection(ITypeDescriptorContext context, Association assoc)
        {
            if (_filteredCollection == null)
            {
                //filter the properties for Association
                _filteredCollection = new PropertyDescriptorCollection(null);

                // A descriptor is kept unless its name is in the hidden list for the current
                // framework; Linq and None share one list and NHibernate uses another, while any
                // other framework keeps nothing and leaves the collection empty.
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(assoc.ChildCollectionProperty))
                {
                    Framework? framework = DataContext.GetFramework(context);
                    string[] HiddenProperties = null;
                    if (framework == Framework.Linq || framework == Framework.None)
                    {
                        HiddenProperties = linqHiddenProperties;
                    }
                    else if (framework == Framework.NHibernate)
                    {
                        HiddenProperties = nhHiddenProperties;
                    }
                    if (HiddenProperties != null && !StringUtil.ListContains(HiddenProperties, property.Name, false))
                    {
                        _filteredCollection.Add(property);
                    }
                }
            }
            NamedElement.AddDocumentToProperties(_filteredCollection);
            return _filteredCollection;
        }



        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            Association association = GetAssociationFromContext(context);
            if (association == null)
                return null;

            return this.GetFilteredCollection(context, association);
        }

        /// <summary>
        /// The Linq list differs from the NHibernate one only by also hiding CollectionType.
        /// </summary>
        static string[] linqHiddenProperties = { "Nullable", "ForwardAssociation", "ReverseAssociation", "Association", "Document", "ClrAttributes", "CollectionType" };
        static string[] nhHiddenProperties = { "Nullable", "ForwardAssociation", "ReverseAssociation", "Association", "Document", "ClrAttributes" };
        /// <summary>
        /// Expansion into sub-properties is offered only for a bidirectional association, and not
        /// at all when no association can be resolved from the context.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            Association association = GetAssociationFromContext(context);
            if (association == null)
                return false;
            return association.BiDirectional;
        }
    }
}
