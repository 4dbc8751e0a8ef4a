using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling;
using System.ComponentModel;
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Design.FeatureSpecific;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.UI;
using System.Reflection;

 

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Provides the type descriptor for association (navigation) properties.
    /// 
    /// For NHibernate models, many-to-many navigation properties additionally
    /// expose an editable collection type property.
    /// </summary>
    class AssociationPropertyDescriptionProvider : ElementTypeDescriptionProvider
    {
        #region Overrides
        /// <summary>
        /// Every element gets its own descriptor instance.
        /// </summary>
        protected override ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element)
        {
            return new AssociationPropertyTypeDescriptor(parent, element);
        }
        #endregion // Overrides

        #region AssociationPropertyTypeDescriptor
        internal class AssociationPropertyTypeDescriptor : DesignerElementTypeDescriptorBase
        {
            #region Constructors
            public AssociationPropertyTypeDescriptor(ICustomTypeDescriptor parent, ModelElement instance)
                : base(parent, instance)
            {
            }
            #endregion // Constructors

            #region Overrides
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                // The generated properties are extended with document and custom-attribute entries
                // before the NHibernate-only setting is considered.
                PropertyDescriptorCollection descriptors = base.GetProperties(attributes);
                NamedElement.AddDocumentToProperties(descriptors);
                NamedElement.AddCustomAttributesToProperties(descriptors);
                DataContext dc = DiagramUtils.GetDataContext(ModelElement);
                // The collection type setting is exposed only when the model targets NHibernate.
                if (dc.Framework == global::LannoTo.CodeGenerator.Framework.NHibernate)
                {
                    AssociationProperty association = ModelElement as AssociationProperty;
                    // The forward association is preferred, and the reverse one is used when there
                    // is no forward association.
                    Association ass = association.ForwardAssociation ?? association.ReverseAssociation;
                    // Unknown cardinality is treated as many-to-many when the property has a
                    // reverse association.
                    if (ass.Cardinality == CardinalityEnum.ManyToMany || (ass.Cardinality == CardinalityEnum.Unknown && association.ReverseAssociation != null))
                    {
                        // The property is found by its name through reflection, so renaming
                        // MyCollectionType leaves info null.
                        PropertyInfo info = typeof(AssociationProperty).GetProperty("MyCollectionType");
                        // The display name, category and description come from the generated
                        // domain-model resources. Values are converted through
                        // NHCollectionTypeConverter.
                        var attCollectionTypes = new Attribute[] { 
                            new DisplayNameResourceAttribute("LannoTo.ORDesigner.AssociationProperty/CollectionType.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"), 
                            new CategoryResourceAttribute("LannoTo.ORDesigner.AssociationProperty/CollectionType.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"), 
                            new DescriptionResourceAttribute("LannoTo.ORDesigner.AssociationProperty/CollectionType.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
                            new TypeConverterAttribute(typeof(NHCollectionTypeConverter))
                        };
                        MyElementPropertyDescriptor descriptor = new MyElementPropertyDescriptor(info, base.ModelElement, attCollectionTypes);
                        // The descriptor is made explicitly editable so the collection type can be
                        // changed in the property grid.
                        descriptor.ReadOnly = false;
                        descriptors.Add(descriptor);
                    }
                }
                return descriptors;
            }
            #endregion // Overrides

            #region Properties
            protected override String ClassName
            {
                get
                {
                    // The class name shown for the selected element in the property grid.
                    return "Navigation Property";
                }
            }
            protected override String HelpKeyword
            {
                // No help keyword is supplied for this element.
                get { return String.Empty; }
            }
            #endregion // Properties
        }
        #endregion // AssociationPropertyTypeDescriptor
    }
}
