namespace LannoTo.ORDesigner
{
    #region Using Directives

    using NHibernateCodeGenerator = LannoTo.CodeGenerator.NHibernate;
    using LannoTo.CodeGenerator.NHibernate;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using LannoTo.ORDesigner.Resources;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Validation;
    
    #endregion
    
    /// <summary>
    /// The member that exposes one end of an association on a data class.
    /// </summary>
    [ValidationState(ValidationState.Enabled)]
    [DomainObjectId("fd2099c4-9c87-4cfb-8d06-575096f3c79f")]
    [TypeDescriptionProvider(typeof(AssociationPropertyDescriptionProvider))]
    [DisplayNameResource("LannoTo.ORDesigner.AssociationProperty.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DescriptionResource("LannoTo.ORDesigner.AssociationProperty.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    internal class AssociationProperty : Member, Common.IValidate
    {
        #region Constructor, Domain Model Reflection
        
        /// <summary>
        /// AssociationProperty domain class Id.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0xfd2099c4, 0x9c87, 0x4cfb, 0x8d, 0x06, 0x57, 0x50, 0x96, 0xf3, 0xc7, 0x9f);

        #region Custom constructor code
        /// <summary>
        /// Resource base name repeated in the attributes of this class; keep it in step with them
        /// if the resource file moves.
        /// </summary>
        private const string ResourceString = "LannoTo.ORDesigner.GeneratedCode.DomainModelResx";

        /// <summary>
        /// Explicit implementation, reached only through Common.IValidate. It ignores the mode and
        /// runs the same shared check every time.
        /// </summary>
        void Common.IValidate.Validate(Common.ValidationMode validationMode)
        {
            Common.ElementValidators.ValidateAssociationProperty(this);
        }

        // Log a "Missing Association" error for each of the forward and the reverse
        // association when neither is linked to this association property.
        [ValidationMethod(ValidationCategories.Menu | ValidationCategories.Open | ValidationCategories.Save)]
        private void ValidateAssociationPropertyMultiplicity(ValidationContext context)
        {
            // An element with neither link logs this error and the next one, so it reports two
            // violations. A linked end reports nothing.
            if (ReverseAssociation == null && ForwardAssociation == null)
                context.LogViolation(
                    ViolationType.Error,
                    string.Format(CultureInfo.CurrentCulture,
                        ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"),
                        "AssociationProperty", this.Name, "ReverseAssociation"),
                    "DSL0001",
                    this);

            if (ForwardAssociation == null && ReverseAssociation == null)
                context.LogViolation(
                    ViolationType.Error,
                    string.Format(CultureInfo.CurrentCulture,
                        ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"),
                        "AssociationProperty", this.Name, "ForwardAssociation"),
                    "DSL0001",
                    this);
        } 
        #endregion
        #endregion
        
        #region CustomStorage handling
        
        // Fields for storage of model properties with custom storage.

        /// <summary>Storage for AssociationName.</summary>
        private System.String associationNamePropertyStorage = System.String.Empty;

        /// <summary>Storage for Lazy.</summary>
        private Lazy lazyPropertyStorage = (Lazy)System.Enum.Parse(
            typeof(Lazy),
            "None");
        
        /// <summary>Storage for Cascade.</summary>
        private System.String cascadePropertyStorage = "none";
        
        /// <summary>Storage for CollectionType.</summary>
        private NHibernateCodeGenerator.CollectionType collectionTypePropertyStorage = (NHibernateCodeGenerator.CollectionType)
            System.Enum.Parse(
                typeof(NHibernateCodeGenerator.CollectionType),
                "bag");
        
        /// <summary>Storage for CollectionIndexColumn.</summary>
        private System.String collectionIndexColumnPropertyStorage = System.String.Empty;
        
        /// <summary>Storage for CollectionIndexType.</summary>
        private System.String collectionIndexTypePropertyStorage = System.String.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// AssociationProperty domain class constructor.
        /// </summary>
        /// <param name="store">Store in which this instance is to be created.</param>
        /// <param name="propertyAssignments">Property assignments for this instance.</param>
        public AssociationProperty(Store store, params PropertyAssignment[] propertyAssignments)
            : this((store != null ? store.DefaultPartition : null), propertyAssignments)
        {
        }

        /// <summary>
        /// AssociationProperty domain class constructor.
        /// </summary>
        /// <param name="partition">Partition in which this instance is to be created.</param>
        /// <param name="propertyAssignments">Property assignments for this instance.</param>
        public AssociationProperty(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion

        #region Domain Properties
        
        #region AssociationName
        /// <summary>
        /// Association Name Domain Property Id.
        /// </summary>
        public static readonly Guid AssociationNameDomainPropertyId = new Guid(0x45c254c7, 0x96e2, 0x41ca, 0x8a, 0x29, 0xb9, 0x34, 0xd0, 0xa9, 0x98, 0x28);
        
        /// <summary>
        /// Gets or sets the AssociationName value.
        /// </summary>
        /// <value>
        /// Value of the AssociationName domain property is of type System.String.
        /// </value>
        [DisplayNameResource("LannoTo.ORDesigner.AssociationProperty/AssociationName.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.AssociationProperty/AssociationName.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [DomainObjectId("45c254c7-96e2-41ca-8a29-b934d0a99828")]
        public System.String AssociationName
        {
            // The accessors below are only reads and hand-offs, so the debugger steps over them.
            [DebuggerStepThrough]
            get
            {
                return this.associationNamePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Writes go through the handler so the store sees the change as a domain property
                // change rather than a raw field write.
                AssociationNamePropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        /// <summary>
        /// Stateless handler that reads and writes associationNamePropertyStorage for any
        /// AssociationProperty. One shared instance serves every element.
        /// </summary>
        internal sealed class AssociationNamePropertyHandler : DomainPropertyValueHandler<AssociationProperty, System.String>
        {
            // The class is a singleton, because it is stateless.
            private AssociationNamePropertyHandler()
            {
            }
            
            /// <summary>
            /// AssociationName Domain Property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return AssociationNameDomainPropertyId;
                }
            }
            
            /// <summary>
            /// Returns AssociationName value.
            /// </summary>
            /// <param name="element">AssociationProperty whose AssociationName property value is being returned.</param>
            /// <returns>Value of the AssociationName property the element parameter is of type System.String.</returns>
            public sealed override System.String GetValue(AssociationProperty element)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.associationNamePropertyStorage;
            }
            
            /// <summary>
            /// Sets AssociationName value.
            /// </summary>
            /// <param name="element">AssociationProperty whose AssociationName property value is being set.</param>
            /// <param name="newValue">New value for the AssociationName property the element parameter is of type System.String.</param>
            public sealed override void SetValue(AssociationProperty element, System.String newValue)
            {
                if(element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                // The old value is read through GetValue so that a null element is rejected before
                // anything changes.
                System.String oldValue = this.GetValue(element);
                // Strings compare by content here. Setting an equal value raises no events and
                // records no change.
                if(newValue != oldValue)
                {
                    // ValueChanging must run before the field is written and ValueChanged after
                    // it. Listeners rely on that order to see the old value first and the new
                    // value after.
                    this.ValueChanging(element, oldValue, newValue);
                    element.associationNamePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            
            /// <summary>
            /// AssociationName Value Handler Singleton.
            /// </summary>
            /// <value>
            /// Handler for the AssociationName domain property.
            /// </value>
            public static readonly AssociationNamePropertyHandler Instance = new AssociationNamePropertyHandler();
        }
        #endregion
        
        #region Lazy
        /// <summary>
        /// Lazy Domain Property Id.
        /// </summary>
        public static readonly Guid LazyDomainPropertyId = new Guid(0xb4b6f8d1, 0xd3a5, 0x47ef, 0x8b, 0x97, 0x8d, 0xc8, 0x6a, 0x3e, 0x09, 0x49);
        
        /// <summary>
        /// Gets or sets the Lazy value.
        /// </summary>
        /// <value>
        /// Value of the Lazy domain property is a value type.
        /// </value>
        [DefaultValue(typeof(Lazy), "None")]
        [CategoryResource("LannoTo.ORDesigner.AssociationProperty/Lazy.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.AssociationProperty/Lazy.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("LannoTo.ORDesigner.AssociationProperty/Lazy.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("b4b6f8d1-d3a5-47ef-8b97-8dc86a3e0949")]
        [TypeConverter(typeof(UI.LazyConverter))]
        public Lazy Lazy
        {
            [DebuggerStepThrough]
            get
            {
                return this.lazyPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Writes go through the handler so the store sees the change as a domain property
                // change rather than a raw field write.
                LazyPropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        /// <summary>
        /// Stateless handler for the Lazy property. The single shared instance works for every
        /// element.
        /// </summary>
        internal sealed class LazyPropertyHandler : DomainPropertyValueHandler<AssociationProperty, Lazy>
        {
            // The class is a singleton, because it is stateless.
            private LazyPropertyHandler()
            {
            }
            
            /// <summary>
            /// Lazy Domain Property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return LazyDomainPropertyId;
                }
            }
            
            /// <summary>
            /// Returns Lazy value.
            /// </summary>
            /// <param name="element">AssociationProperty whose Lazy property value is being returned.</param>
            /// <returns>Value of the Lazy property the element parameter is a value type.</returns>
            public sealed override Lazy GetValue(AssociationProperty element)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.lazyPropertyStorage;
            }
            
            /// <summary>
            /// Sets Lazy value.
            /// </summary>
            /// <param name="element">AssociationProperty whose Lazy property value is being set.</param>
            /// <param name="newValue">New value for the Lazy property the element parameter is a value type.</param>
            public sealed override void SetValue(AssociationProperty element, Lazy newValue)
            {
                if(element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                Lazy oldValue = this.GetValue(element);
                // Lazy is an enum, so this compares underlying values. An unchanged value raises
                // no events.
                if(newValue != oldValue)
                {
                    // ValueChanging must run before the store and ValueChanged after it, as for
                    // every handler in this class.
                    this.ValueChanging(element, oldValue, newValue);
                    element.lazyPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            
            /// <summary>
            /// Lazy Value Handler Singleton.
            /// </summary>
            /// <value>
            /// Handler for the Lazy domain property.
            /// </value>
            public static readonly LazyPropertyHandler Instance = new LazyPropertyHandler();
        }
        #endregion
        
        #region Cascade
        /// <summary>
        /// Cascade Domain Property Id.
        /// </summary>
        public static readonly Guid CascadeDomainPropertyId = new Guid(0x3f21dc3d, 0x236c, 0x4ef6, 0xb2, 0x34, 0x49, 0xc6, 0x37, 0xb6, 0x0d, 0x44);
        
        /// <summary>
        /// Gets or sets the Cascade value.
        /// </summary>
        /// <value>
        /// Value of the Cascade domain property is of type System.String.
        /// </value>
        [DefaultValue("none")]
        [CategoryResource("LannoTo.ORDesigner.AssociationProperty/Cascade.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.AssociationProperty/Cascade.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("LannoTo.ORDesigner.AssociationProperty/Cascade.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("3f21dc3d-236c-4ef6-b234-49c637b60d44")]
        [TypeConverter(typeof(UI.NHCascadeConverter))]
        public System.String Cascade
        {
            [DebuggerStepThrough]
            get
            {
                return this.cascadePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Any string is accepted here. The type converter shapes what the property grid
                // offers, but it does not limit values set from code.
                CascadePropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        /// <summary>
        /// Stateless handler for Cascade. It has the same null check and change-only notification
        /// as the other handlers.
        /// </summary>
        internal sealed class CascadePropertyHandler : DomainPropertyValueHandler<AssociationProperty, System.String>
        {
            // The class is a singleton, because it is stateless.
            private CascadePropertyHandler()
            {
            }
            
            /// <summary>
            /// Cascade Domain Property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return CascadeDomainPropertyId;
                }
            }
            
            /// <summary>
            /// Returns Cascade value.
            /// </summary>
            /// <param name="element">AssociationProperty whose Cascade property value is being returned.</param>
            /// <returns>Value of the Cascade property the element parameter is of type System.String.</returns>
            public sealed override System.String GetValue(AssociationProperty element)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.cascadePropertyStorage;
            }
            
            /// <summary>
            /// Sets Cascade value.
            /// </summary>
            /// <param name="element">AssociationProperty whose Cascade property value is being set.</param>
            /// <param name="newValue">New value for the Cascade property the element parameter is of type System.String.</param>
            public sealed override void SetValue(AssociationProperty element, System.String newValue)
            {
                if(element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                System.String oldValue = this.GetValue(element);
                // Comparing the text is case-sensitive, so "None" and "none" count as different
                // values and raise a change.
                if(newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.cascadePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            
            /// <summary>
            /// Cascade Value Handler Singleton.
            /// </summary>
            /// <value>
            /// Handler for the Cascade domain property.
            /// </value>
            public static readonly CascadePropertyHandler Instance = new CascadePropertyHandler();
        }

        private class CascadeConverter
        {
        }
        #endregion

        #region CollectionType
        /// <summary>
        /// CollectionType Domain Property Id.
        /// </summary>
        public static readonly Guid CollectionTypeDomainPropertyId = new Guid(0x6578df70, 0xefb4, 0x4e03, 0x93, 0x10, 0x13, 0xa7, 0x7c, 0x52, 0xf7, 0x76);
        
        /// <summary>
        /// Gets or sets the CollectionType value.
        /// </summary>
        /// <value>
        /// Value of the CollectionType domain property is a value type.
        /// </value>
        [DefaultValue(typeof(NHibernateCodeGenerator.CollectionType), "bag")]
        [CategoryResource("LannoTo.ORDesigner.AssociationProperty/CollectionType.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.AssociationProperty/CollectionType.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("LannoTo.ORDesigner.AssociationProperty/CollectionType.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("6578df70-efb4-4e03-9310-13a77c52f776")]
        [Browsable(false)]
        public NHibernateCodeGenerator.CollectionType CollectionType
        {
            [DebuggerStepThrough]
            get
            {
                return this.collectionTypePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Setting this directly leaves CollectionIndexColumn and CollectionIndexType
                // untouched. Only the MyCollectionType setter clears them.
                CollectionTypePropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        /// <summary>
        /// Stateless handler for CollectionType. The single instance serves every element.
        /// </summary>
        internal sealed class CollectionTypePropertyHandler : DomainPropertyValueHandler<AssociationProperty, NHibernateCodeGenerator.CollectionType>
        {
            // The class is a singleton, because it is stateless.
            private CollectionTypePropertyHandler()
            {
            }
            
            /// <summary>
            /// CollectionType Domain Property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return CollectionTypeDomainPropertyId;
                }
            }
            
            /// <summary>
            /// Returns CollectionType value.
            /// </summary>
            /// <param name="element">AssociationProperty whose CollectionType property value is being returned.</param>
            /// <returns>Value of the CollectionType property the element parameter is a value type.</returns>
            public sealed override NHibernateCodeGenerator.CollectionType GetValue(AssociationProperty element)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.collectionTypePropertyStorage;
            }
            
            /// <summary>
            /// Sets CollectionType value.
            /// </summary>
            /// <param name="element">AssociationProperty whose CollectionType property value is being set.</param>
            /// <param name="newValue">New value for the CollectionType property the element parameter is a value type.</param>
            public sealed override void SetValue(AssociationProperty element, NHibernateCodeGenerator.CollectionType newValue)
            {
                if(element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                NHibernateCodeGenerator.CollectionType oldValue = this.GetValue(element);
                if(newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.collectionTypePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            
            /// <summary>
            /// CollectionType Value Handler Singleton.
            /// </summary>
            /// <value>
            /// Handler for the CollectionType domain property.
            /// </value>
            public static readonly CollectionTypePropertyHandler Instance = new CollectionTypePropertyHandler();
        }
        #endregion
        
        #region CollectionIndexColumn
        /// <summary>
        /// CollectionIndexColumn Domain Property Id.
        /// </summary>
        public static readonly Guid CollectionIndexColumnDomainPropertyId = new Guid(0xaa74dde9, 0xfce5, 0x4ecc, 0xac, 0xe7, 0x67, 0xcd, 0xb9, 0x67, 0xb5, 0x23);
        
        /// <summary>
        /// Gets or sets the CollectionIndexColumn value.
        /// </summary>
        /// <value>
        /// Value of the CollectionIndexColumn domain property is of type System.String.
        /// </value>
        [DisplayNameResource("LannoTo.ORDesigner.AssociationProperty/CollectionIndexColumn.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.AssociationProperty/CollectionIndexColumn.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [DomainObjectId("aa74dde9-fce5-4ecc-ace7-67cdb967b523")]
        public System.String CollectionIndexColumn
        {
            [DebuggerStepThrough]
            get
            {
                return this.collectionIndexColumnPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Usually set together with CollectionIndexType through MyCollectionIndexColumn,
                // so the column and its type stay paired.
                CollectionIndexColumnPropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        /// <summary>
        /// Stateless handler for CollectionIndexColumn. The single instance serves every element.
        /// </summary>
        internal sealed class CollectionIndexColumnPropertyHandler : DomainPropertyValueHandler<AssociationProperty, System.String>
        {
            // The class is a singleton, because it is stateless.
            private CollectionIndexColumnPropertyHandler()
            {
            }
            
            /// <summary>
            /// CollectionIndexColumn Domain Property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return CollectionIndexColumnDomainPropertyId;
                }
            }
            
            /// <summary>
            /// Returns CollectionIndexColumn value.
            /// </summary>
            /// <param name="element">AssociationProperty whose CollectionIndexColumn property value is being returned.</param>
            /// <returns>Value of the CollectionIndexColumn property the element parameter is of type System.String.</returns>
            public sealed override System.String GetValue(AssociationProperty element)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.collectionIndexColumnPropertyStorage;
            }
            
            /// <summary>
            /// Sets CollectionIndexColumn value.
            /// </summary>
            /// <param name="element">AssociationProperty whose CollectionIndexColumn property value is being set.</param>
            /// <param name="newValue">New value for the CollectionIndexColumn property the element parameter is of type System.String.</param>
            public sealed override void SetValue(AssociationProperty element, System.String newValue)
            {
                if(element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                System.String oldValue = this.GetValue(element);
                // An unchanged column name raises no events.
                if(newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.collectionIndexColumnPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            
            /// <summary>
            /// CollectionIndexColumn Value Handler Singleton.
            /// </summary>
            /// <value>
            /// Handler for the CollectionIndexColumn domain property.
            /// </value>
            public static readonly CollectionIndexColumnPropertyHandler Instance = new CollectionIndexColumnPropertyHandler();
        }
        #endregion
        
        #region CollectionIndexType
        /// <summary>
        /// CollectionIndexType Domain Property Id.
        /// </summary>
        public static readonly Guid CollectionIndexTypeDomainPropertyId = new Guid(0x24b5ac9f, 0x0104, 0x41d2, 0x9d, 0xb9, 0xf3, 0xa9, 0x3f, 0x89, 0x52, 0x96);
        
        /// <summary>
        /// Gets or sets the CollectionIndexType value.
        /// </summary>
        /// <value>
        /// Value of the CollectionIndexType domain property is of type System.String.
        /// </value>
        [DisplayNameResource("LannoTo.ORDesigner.AssociationProperty/CollectionIndexType.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [DomainObjectId("24b5ac9f-0104-41d2-9db9-f3a93f895296")]
        [DescriptionResource("LannoTo.ORDesigner.AssociationProperty/CollectionIndexType.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public System.String CollectionIndexType
        {
            [DebuggerStepThrough]
            get
            {
                return this.collectionIndexTypePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Holds the type name of the chosen index column, as copied from
                // MemberProperty.Type.
                CollectionIndexTypePropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        /// <summary>
        /// Stateless handler for CollectionIndexType. The single instance serves every element.
        /// </summary>
        internal sealed class CollectionIndexTypePropertyHandler : DomainPropertyValueHandler<AssociationProperty, System.String>
        {
            // The class is a singleton, because it is stateless.
            private CollectionIndexTypePropertyHandler()
            {
            }

            /// <summary>
            /// CollectionIndexType Domain Property Id.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return CollectionIndexTypeDomainPropertyId;
                }
            }
            
            /// <summary>
            /// Returns CollectionIndexType value.
            /// </summary>
            /// <param name="element">AssociationProperty whose CollectionIndexType property value is being returned.</param>
            /// <returns>Value of the CollectionIndexType property the element parameter is of type System.String.</returns>
            public sealed override System.String GetValue(AssociationProperty element)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.collectionIndexTypePropertyStorage;
            }
            
            /// <summary>
            /// Sets CollectionIndexType value.
            /// </summary>
            /// <param name="element">AssociationProperty whose CollectionIndexType property value is being set.</param>
            /// <param name="newValue">New value for the CollectionIndexType property the element parameter is of type System.String.</param>
            public sealed override void SetValue(AssociationProperty element, System.String newValue)
            {
                if(element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                System.String oldValue = this.GetValue(element);
                // An unchanged type name raises no events.
                if(newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.collectionIndexTypePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            
            /// <summary>
            /// CollectionIndexType Value Handler Singleton.
            /// </summary>
            /// <value>
            /// Handler for the CollectionIndexType domain property.
            /// </value>
            public static readonly CollectionIndexTypePropertyHandler Instance = new CollectionIndexTypePropertyHandler();
        }
        #endregion
        
        #endregion

        #region Opposite linked archetypes
        #region Custom code for linking
        /// <summary>
        /// This end counts as the reverse end when it fills the AssociationProperty role of
        /// AssociationHasForwardProperty. Null means no such link exists.
        /// </summary>
        internal virtual Association ReverseAssociation
        {
            [DebuggerStepThrough]
            get
            {
                // The cast yields null both when there is no link and when the linked element is
                // not an Association.
                return DomainRoleInfo.GetLinkedElement(this, AssociationHasForwardProperty.AssociationPropertyDomainRoleId) as Association;
            }
            [DebuggerStepThrough]
            set
            {
                // Assigning null removes the link, and the validation rule then reports the
                // missing ReverseAssociation.
                DomainRoleInfo.SetLinkedElement(this, AssociationHasForwardProperty.AssociationPropertyDomainRoleId, value);
            }
        }

        /// <summary>
        /// Property-grid attributes for the ReverseAssociation link: its converter, display name,
        /// category, description and help keyword.
        /// </summary>
        internal static Attribute[] ChildCollectionPropertyAttributes = new Attribute[] {
                    new TypeConverterAttribute(typeof(UI.ChildCollectionPropertyConverter)),
                    new DisplayNameResourceAttribute("LannoTo.ORDesigner.AssociationHasForwardProperty.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				    new CategoryResourceAttribute("LannoTo.ORDesigner.AssociationHasForwardProperty/Association.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				    new DescriptionResourceAttribute("LannoTo.ORDesigner.AssociationHasForwardProperty.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				    new HelpKeywordAttribute("Microsoft.VisualStudio.LinqSQLDesigner.Association")};

        #endregion
        #endregion
        #region Opposite linked archetypes
        #region Custom code for linking
        /// <summary>
        /// This end counts as the forward end when it fills the AssociationProperty role of
        /// AssociationHasReverseProperty. Null means no such link exists.
        /// </summary>
        internal virtual Association ForwardAssociation
        {
            [DebuggerStepThrough]
            get
            {
                return DomainRoleInfo.GetLinkedElement(this, AssociationHasReverseProperty.AssociationPropertyDomainRoleId) as Association;
            }
            [DebuggerStepThrough]
            set
            {
                DomainRoleInfo.SetLinkedElement(this, AssociationHasReverseProperty.AssociationPropertyDomainRoleId, value);
            }
        }
        /// <summary>
        /// Property-grid attributes for the ForwardAssociation link, built the same way as
        /// ChildCollectionPropertyAttributes.
        /// </summary>
        internal static Attribute[] ParentReferencePropertyAttributes = new Attribute[] {
                    new TypeConverterAttribute(typeof(UI.ParentReferencePropertyConverter)),
                    new DisplayNameResourceAttribute("LannoTo.ORDesigner.AssociationHasReverseProperty.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				    new CategoryResourceAttribute("LannoTo.ORDesigner.AssociationHasReverseProperty/Association.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				    new DescriptionResourceAttribute("LannoTo.ORDesigner.AssociationHasReverseProperty.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				    new HelpKeywordAttribute("Microsoft.VisualStudio.LinqSQLDesigner.Association")};
        #endregion
        #endregion

        #region Common Code for AssociationProperty
        /// <summary>
        /// True whenever a ForwardAssociation link exists, whether or not a reverse link exists
        /// too.
        /// </summary>
        private bool isForwardProperty
        {
            get { return (ForwardAssociation != null); }
        }

        private bool isReverseProperty
        {
            get { return (ReverseAssociation != null); }
        }

        /// <summary>
        /// Raised only while defaultName runs, so other code can tell that a name is being
        /// generated rather than set by a user.
        /// </summary>
        internal bool fGeneratingDefaultName;
        /// <summary>
        /// Forward wins when both links exist. The flag is cleared in finally, so a return or an
        /// exception never leaves it set. The result is null when neither link exists.
        /// </summary>
        internal override string defaultName
        {
            get
            {
                try
                {
                    fGeneratingDefaultName = true;
                    if (this.isForwardProperty)
                    {
                        // Passes true for the forward end and false for the reverse end, so the
                        // association can build a different name for each side.
                        return this.ForwardAssociation.GenerateDefaultMemberName(true);
                    }
                    else if (this.isReverseProperty)
                    {
                        return this.ReverseAssociation.GenerateDefaultMemberName(false);
                    }
                }
                finally
                {
                    fGeneratingDefaultName=false;
                }
                return null;
            }
        }

        public override ModelElementType ElementType
        {
            get { return ModelElementType.AssociationProperty; }
        }

        /// <summary>
        /// Only an element with a ForwardAssociation link gets the forward text. Every other
        /// element, including an unlinked one, gets the reverse text.
        /// </summary>
        protected internal override string GetNamePropertyDescription()
        {
            if (isForwardProperty)
            {
                return ResourceStrings.AssocMProp_NameDescription;
            }
            return ResourceStrings.AssocRMProp_NameDescription;
        }
        
        /// <summary>
        /// Association prefers ReverseAssociation, so this is true exactly when a
        /// ReverseAssociation link exists.
        /// </summary>
        private bool IsForwardRelation
        {
            get
            {
                return this.Association == this.ReverseAssociation;
            }
        }

        internal Association Association
        {
            get
            {
                // Prefers the reverse link and falls back to the forward link. The result is null
                // when neither exists.
                return ReverseAssociation ?? ForwardAssociation;
            }
        }

        /// <summary>
        /// Built once per element on first use and then reused, so every caller sees the same
        /// option objects.
        /// </summary>
        private CollectionTypeClass[] myCollectionTypeValues;
       
        public AssociationProperty.CollectionTypeClass[] MyCollectionTypeValues
        {
            get
            {
                if (myCollectionTypeValues == null)
                {
                    // The order here is the order in which the choices are listed. Each item
                    // starts as the current CollectionType inside its constructor, and the
                    // initializer then overwrites it.
                    myCollectionTypeValues = new CollectionTypeClass[]{
                        new CollectionTypeClass(this) { CollectionType = NHibernateCodeGenerator.CollectionType.bag },
                        new CollectionTypeClass(this) { CollectionType = NHibernateCodeGenerator.CollectionType.set },
                        new CollectionTypeClass(this) { CollectionType = NHibernateCodeGenerator.CollectionType.list },
                        new CollectionTypeClass(this) { CollectionType = NHibernateCodeGenerator.CollectionType.array },
                    };
                }
                return myCollectionTypeValues;
            }
        }
        #region Custom code for CollectionType
        /// <summary>
        /// One choice of collection kind. It keeps the owning element so a selection can be traced
        /// back to that element.
        /// </summary>
        public class CollectionTypeClass
        {
            private AssociationProperty ap;

            public CollectionTypeClass(AssociationProperty associationProperty)
            {
                ap = associationProperty;
                // Copies the owner's current kind as a starting value. Callers that list choices
                // replace it straight away.
                CollectionType = ap.CollectionType;
            }

            /// <summary>
            /// Parameterless constructor. AssociationProperty stays null for instances built this
            /// way.
            /// </summary>
            public CollectionTypeClass() { }

            public NHibernateCodeGenerator.CollectionType CollectionType { get; set; }
            public AssociationProperty AssociationProperty { get { return ap; } }
        }
        #endregion
        /// <summary>
        /// The getter returns the cached option whose kind equals CollectionType. The four options
        /// hold different kinds, so at most one matches.
        /// </summary>
        public CollectionTypeClass MyCollectionType
        {
            get
            {
                return
                    MyCollectionTypeValues.SingleOrDefault(o => o.CollectionType == CollectionType);
            }
            set
            {
                // Choosing a different kind clears the index column and its type, because an index
                // picked for one kind may not be valid for another. For example, a list only
                // offers integer index columns. Choosing the same kind keeps them.
                if (CollectionType != value.CollectionType)
                {
                    CollectionType = value.CollectionType;
                    CollectionIndexColumn = string.Empty;
                    CollectionIndexType = string.Empty;
                }
            }
        }
        /// <summary>
        /// The column selected as the index of the collection.
        /// </summary>
        public IndexColumnClass MyCollectionIndexColumn
        {
            get
            {
                // Matches on column name only. An empty CollectionIndexColumn matches no option
                // unless some column has an empty name.
                var result = MyIndexColumnValues.SingleOrDefault(o => o.CollectionIndexColumn == CollectionIndexColumn); 
                return result;
            }
            set
            {
                // Column and type are copied from the same option so they always describe the same
                // member.
                CollectionIndexColumn = value.CollectionIndexColumn;
                CollectionIndexType = value.CollectionIndexType;
            }
        }

        #region Custom code for CollectionIndexColumn

        /// <summary>
        /// Goes by which link is present. With a reverse link the result is the association's
        /// Child. With only a forward link it is the association's Parent.
        /// </summary>
        internal static DataClass GetBaseClass(AssociationProperty context)
        {
            var castContext = context as AssociationProperty;
            var association = castContext.ReverseAssociation ?? castContext.ForwardAssociation;
            var result = association == castContext.ForwardAssociation ? association.Parent : association.Child;
            return result;
        }

        /// <summary>
        /// Full CLR type names that a list index column may have. They are compared with
        /// MemberProperty.Type as text, so a property typed "System.Int32" is offered and one typed
        /// "System.String" is not.
        /// </summary>
        private static readonly string[] listSupportedTypeNames = new string[] {
            typeof(int).FullName,
            typeof(long).FullName,
            typeof(sbyte).FullName,
            typeof(ushort).FullName,
            typeof(uint).FullName,
            typeof(ulong).FullName };

        /// <summary>
        /// Grows over the element's lifetime. Members are added as they appear and are never
        /// removed here.
        /// </summary>
        private List<IndexColumnClass> myIndexColumnValues;
        /// <summary>
        /// The columns that can be chosen as the index of the collection.
        /// </summary>
        public IndexColumnClass[] MyIndexColumnValues
        {
            get 
            {
                if (myIndexColumnValues == null)
                {
                    myIndexColumnValues = new List<IndexColumnClass>();
                }
                // The columns come from the association's TableDataClass, not from this element's
                // own TableDataClass.
                var dataClass = Association.TableDataClass;
                if (dataClass != null)
                {
                    foreach (var _property in dataClass.MemberProperty)
                    {
                        var property = _property;
                        // Matching is by MemberProperty reference, so repeated reads do not add
                        // the same member twice.
                        var existing = myIndexColumnValues.SingleOrDefault(o => o.MemberProperty == property);
                        if (existing == null)
                        {
                            myIndexColumnValues.Add(new IndexColumnClass(_property));
                        }
                    }
                    // Only the list kind filters by type. Every other kind offers all known
                    // columns.
                    if (CollectionType == NHibernateCodeGenerator.CollectionType.list)
                    {
                        return myIndexColumnValues.Where(o => listSupportedTypeNames.Contains(o.CollectionIndexType)).ToArray();
                    }
                }
                return myIndexColumnValues.ToArray();
            }
        }

        public class IndexColumnClass
        {
            /// <summary>
            /// The mapped column name is used when Source is set; otherwise the member name is
            /// used. For example, Source "cust_id" gives "cust_id", and an empty Source with Name
            /// "CustomerId" gives "CustomerId".
            /// </summary>
            internal IndexColumnClass(MemberProperty property)
            {
                this.MemberProperty = property;
                string columnNameToUse = string.IsNullOrEmpty(property.Source) ? property.Name : property.Source;
                CollectionIndexColumn = columnNameToUse;
                CollectionIndexType = property.Type;
            }

            public string CollectionIndexType { get; set; }

            public string CollectionIndexColumn { get; set; }

            public MemberProperty MemberProperty { get; set; }
       }


        #endregion
        #endregion

        #region Custom code for TableDataClass
        /// <summary>
        /// Plain auto-property outside the domain property system, so changes to it raise no store
        /// events and are not validated.
        /// </summary>
        public DataClass TableDataClass { get; set; }
        #endregion
    }
}
