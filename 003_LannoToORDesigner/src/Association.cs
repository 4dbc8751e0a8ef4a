/*
 * Defines the link between a parent DataClass and a child DataClass in the store. It covers the
 * link's domain properties, the two AssociationProperty ends it owns, and its Extensibility
 * interfaces. Each stored property has one shared handler. Setters write through that handler, so
 * only real changes raise store notifications, while most getters read the fields directly.
 * Constructors set defaults, create both ends unless the store is serializing, and derive a unique
 * Name from the end names. Static helpers query links by role, and validation picks a validator by
 * the data context's framework.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using System.ComponentModel.Design;
using LannoTo.ORDesigner.Common;
using LannoTo.CodeGenerator;
using System.Drawing.Design;
using System.Data;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.CodeGenerator.NHibernate;
using LannoTo.ORDesigner.Resources;
using LannoTo.ORDesigner.UI;
using LannoTo.CodeGenerator.Utility;
using System.Globalization;
using System.Text;

namespace LannoTo.ORDesigner {

    #region Association

    [DisplayNameResource("LannoTo.ORDesigner.Association.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DescriptionResource("LannoTo.ORDesigner.Association.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DomainObjectId("db761a6f-7b1e-49ab-9fcc-efa29e1c00ca")]
    [DomainRelationship(AllowsDuplicates = true )]
    [TypeDescriptionProvider(typeof(AssociationDescriptionProvider))]
    [System.Diagnostics.DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
    internal partial class Association : ElementLink, LannoTo.ORDesigner.Extensibility.IAssociation, LannoTo.ORDesigner.Extensibility.IObject, LannoTo.ORDesigner.Extensibility.IClassLink, LannoTo.ORDesigner.Common.IValidate
    {
        /// <summary>
        /// The DomainClass id for Association
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0xdb761a6f, 0x7b1e, 0x49ab, 0x9f, 0xcc, 0xef, 0xa2, 0x9e, 0x1c, 0x00, 0xca);
        
        /// <summary>
        /// The DomainRole id for role Parent in DomainClass Association
        /// </summary>
        public static readonly Guid ParentDomainRoleId = new Guid(0x1c113dfe, 0x7b6f, 0x4487, 0x96, 0x6a, 0xb8, 0x36, 0xcf, 0xe4, 0x08, 0x3f);

        /// <summary>
        /// The DomainRole id for role Child in DomainClass Association
        /// </summary>
        public static readonly Guid ChildDomainRoleId = new Guid(0x23900cdd, 0x79a0, 0x447e, 0xb0, 0xd4, 0x22, 0xd9, 0x64, 0xbe, 0xed, 0x88);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid FKTargetDomainPropertyId = new Guid(0x66867d9e, 0x09a8, 0x4b56, 0x83, 0xff, 0xe2, 0x12, 0x5f, 0x5b, 0x89, 0x3f);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid FKSourceDomainPropertyId = new Guid(0x8305f903, 0xd9b0, 0x4bba, 0xa2, 0x15, 0xd3, 0x30, 0x11, 0xe9, 0x44, 0x55);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid UniqueDomainPropertyId = new Guid(0x235db80b, 0xf90b, 0x4a04, 0xbc, 0x07, 0x9d, 0xc1, 0x5e, 0xa8, 0xcf, 0x33);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid CardinalityDomainPropertyId = new Guid(0x33f61e1f, 0xafc3, 0x4fb5, 0x9a, 0x3f, 0x1f, 0x3b, 0x58, 0xf4, 0xe5, 0xb2);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid DeleteRuleDomainPropertyId = new Guid(0x0916cdba, 0x0a98, 0x4e5d, 0xbf, 0xee, 0x3c, 0x91, 0xdb, 0x7c, 0x36, 0x38);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid DeleteOnNullDomainPropertyId = new Guid(0x52c2c025, 0x478c, 0x4669, 0x8d, 0xbd, 0xb1, 0xd3, 0x1d, 0xac, 0xaa, 0xe4);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid PropertyBagDomainPropertyId = new Guid(0x56e97cfe, 0xbf28, 0x446c, 0x9e, 0x2e, 0x08, 0x01, 0x75, 0x4d, 0x83, 0xa6);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid BiDirectionalDomainPropertyId = new Guid(0xbed349fa, 0xc941, 0x40a5, 0x9d, 0x92, 0x68, 0x19, 0xff, 0x3c, 0x8d, 0x88);

        /// <summary>
        /// Domain property id for property Name in DomainClass Association
        /// </summary>
        public static readonly Guid NameDomainPropertyId = new Guid(0xa33ed7e2, 0xf1c3, 0x4b5a, 0x80, 0x40, 0xe6, 0x36, 0x48, 0x2d, 0x04, 0x6c);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid IsForeignKeyDomainPropertyId = new Guid(0x23cf0368, 0x006f, 0x49ec, 0x93, 0xd7, 0x46, 0xc9, 0xa2, 0x19, 0xc8, 0x28);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid TableNameDomainPropertyId = new Guid(0xf88d06b6, 0xdd2e, 0x4bd8, 0x88, 0x57, 0xbd, 0x87, 0xea, 0xfc, 0xee, 0xf9);

        /// <summary>
        /// The DomainProperty id for property in DomainClass Association
        /// </summary>
        public static readonly Guid DataClassNameDomainPropertyId = new Guid(0x514280b4, 0xb0a6, 0x4514, 0x95, 0xe1, 0xa3, 0xef, 0x0d, 0x04, 0x67, 0xaa);

        /// <summary>
        /// Separator for the key lists handled by UpdateKeyName. The list is split on it and
        /// rejoined with it, with no spaces added, so "Id,Code" keeps that form.
        /// </summary>
        internal const char propertySeparator = ',';

        #region Constructors and domain-specific default and creation methods
        /// <summary>
        /// Format for the default association name. GetNameValue fills it with the parent name
        /// first and the child name second. Parent "Customer" and child "Order" give
        /// "Customer_Order" before the uniqueness step.
        /// </summary>
        internal static string nameFormat = "{0}_{1}";
        /// <summary>
        /// Set of property-grid attributes for participating keys. It holds an editor and a type
        /// converter from the UI namespace, resource keys for display name, category and
        /// description, and a help keyword. The array is public and static, so every user shares
        /// the same attribute instances.
        /// </summary>
        public static Attribute[] participatingKeysAttributes = new Attribute[]{
            new EditorAttribute(typeof(UI.AssociationEditor), typeof(UITypeEditor)),
            new TypeConverterAttribute(typeof(UI.AssociationTypeConverter)),
             new DisplayNameResourceAttribute("Assoc_ParticipatingKeysName", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
            new CategoryResourceAttribute("Assoc_ParticipatingKeysCategory", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
           new DescriptionResourceAttribute("Assoc_ParticipatingKeysDescription", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
             new HelpKeywordAttribute("Microsoft.VisualStudio.LinqSQLDesigner.Association"),
        };
        /// <summary>
        /// Initializes a new instance of <see cref="Association"/>.
        /// </summary>
        /// <param name="partition">Partition where instance is to be created. If <c>null</c>, default partition will be used.</param>
        /// <param name="roleAssignments">Role assignments to be made for the new instance.</param>
        public Association(Partition partition, params RoleAssignment[] roleAssignments)
            : this(partition, roleAssignments, null)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of <see cref="Association"/>.
        /// </summary>
        /// <param name="store">
        /// <see cref="Store"/> where instance is to be created.
        /// If <i>store</i> is <c>null</c> this constructor overload behaves like its <see cref="O:Microsoft.VisualStudio.Modeling.DomainRelationship.DomainRelationship">corresponding DomainRelationship constructor</see> that takes <see cref="Partition"/> instead of <see cref="Store"/>.
        /// </param>
        /// <param name="roleAssignments">Role assignments to be made for the new instance.</param>
        /// <remarks>To specify a particular <see cref="Partition"/>, or no partition at all, use one of the other <i>constructor overloads</i>.</remarks>
        /// <see cref="O:Microsoft.VisualStudio.Modeling.ModelElement.ModelElement">ModelElement constructors</see>
        /// <see cref="O:Microsoft.VisualStudio.Modeling.DomainRelationship.DomainRelationship">DomainRelationship constructors</see>
        public Association(Store store, params RoleAssignment[] roleAssignments)
            : this((store != null) ? store.DefaultPartition : null, roleAssignments, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Association"/> linking <paramref name="source"/> as parent to <paramref name="target"/> as child.
        /// </summary>
        /// <param name="source">The parent <see cref="DataClass"/>.</param>
        /// <param name="target">The child <see cref="DataClass"/>.</param>
        public Association(DataClass source, DataClass target)
            : base((source != null) ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(Association.ParentDomainRoleId, source), new RoleAssignment(Association.ChildDomainRoleId, target) }, null)
        {
            // Same values as the field initializers, set again here. BiDirectional starts true,
            // matching its DefaultValue(true) attribute, but GetBiDirectionalValue still reports
            // false until a forward property exists.
            biDirectionalPropertyStorage = true;
            fKTargetPropertyStorage = string.Empty;
            fKSourcePropertyStorage = string.Empty;
            // Runs after the base constructor has assigned both role players, so GetNameValue
            // inside it can read Parent and Child. Unless the store is serializing, it also
            // creates the two ends.
            InitializeMemberProperties();
        }
        
        /// <summary>
        /// Initializes a new instance of <see cref="Association"/>.
        /// </summary>
        /// <param name="partition">Partition where instance is to be created. If <c>null</c>, default partition will be used.</param>
        /// <param name="roleAssignments">Role assignments to be made for the new instance.</param>
        /// <param name="propertyAssignments">Property values to be set for the new instance.</param>
        /// <see cref="O:Microsoft.VisualStudio.Modeling.ModelElement.ModelElement">ModelElement constructors</see>
        /// <see cref="O:Microsoft.VisualStudio.Modeling.DomainRelationship.DomainRelationship">DomainRelationship constructors</see>
        public Association(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
            // The Partition and Store overloads all chain to this constructor, so they get these
            // defaults here. The DataClass pair overload calls the base constructor directly and
            // therefore repeats these lines itself.
            biDirectionalPropertyStorage = true;
            fKTargetPropertyStorage = string.Empty;
            fKSourcePropertyStorage = string.Empty;
            InitializeMemberProperties();
        }
        
        /// <summary>
        /// Initializes a new instance of <see cref="Association"/>.
        /// </summary>
        /// <param name="store">
        /// <see cref="Store"/> where instance is to be created.
        /// If <i>store</i> is <c>null</c> this constructor overload behaves like its <see cref="O:Microsoft.VisualStudio.Modeling.DomainRelationship.DomainRelationship">corresponding DomainRelationship constructor</see> that takes <see cref="Partition"/> instead of <see cref="Store"/>.
        /// </param>
        /// <param name="roleAssignments">Role assignments to be made for the new instance.</param>
        /// <param name="propertyAssignments">Property values to be set for the new instance.</param>
        /// <remarks>To specify a particular <see cref="Partition"/>, or no partition at all, use one of the other <i>constructor overloads</i>.</remarks>
        /// <see cref="O:Microsoft.VisualStudio.Modeling.ModelElement.ModelElement">ModelElement constructors</see>
        /// <see cref="O:Microsoft.VisualStudio.Modeling.DomainRelationship.DomainRelationship">DomainRelationship constructors</see>
        public Association(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : this((store != null) ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
        {

        }
        #endregion

        #region Role references in Association: Parent
        /// <summary>
        /// Domain Role 'Parent'. At the domain model level, the elements linked to this element via this role determine the 'ElementLinkedTo' role played in an ElementRoute.
        /// </summary>
        [CategoryResource("LannoTo.ORDesigner.Association/Parent.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [DescriptionResource("LannoTo.ORDesigner.Association/Parent.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/Parent.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Source, PropertyDisplayNameKey = "LannoTo.ORDesigner.Association/Parent.PropertyDisplayName", PropertyName="Children", Multiplicity = Multiplicity.ZeroMany)]
        [DomainObjectId("1c113dfe-7b6f-4487-966a-b836cfe4083f")]
        internal virtual DataClass Parent
        {
            get
            {
                // The Parent role is the source end of the link; a link has one role player
                // per end, so each returns a single DataClass or null.
                return (DataClass)DomainRoleInfo.GetRolePlayer(this, Association.ParentDomainRoleId);
            }
            set
            {
                // Rewires the source end of this link. Both roles are ZeroMany and the
                // relationship allows duplicates, so one DataClass can be the parent in many
                // associations. The same pair can also be linked more than once.
                DomainRoleInfo.SetRolePlayer(this, Association.ParentDomainRoleId, value);
            }
        }
        /// <summary>
        /// Retrieve all <see cref="P:Parent">'Parent' link(s)</see> to all <see cref="DataClass"/>s via the <see cref="P:DomainRole.OppositeDomainRole">opposite role</see>.
        /// </summary>
        /// <param name="element"><see cref="DataClass"/> whose links are being requested.</param>
        /// <returns>List representing all the 'Parent' links to all the <see cref="DataClass"/>s. Returns an empty list if there are no 'Parent' links to any <see cref="DataClass"/>s.</returns>
        internal static LinkedElementCollection<DataClass> GetParent(DataClass element)
        {
            // The given element plays the Child role here. The collection therefore lists the
            // DataClasses at the opposite, Parent, end of each link that has this element as
            // child.
            return new LinkedElementCollection<DataClass>(element, Association.ChildDomainRoleId);
        }
        #endregion

        #region Role references in Association: Child
        /// <summary>
        /// Domain Role 'Child'.
        ///  At the domain model level, the elements linked to this element via this role determine the 'ElementLinkedFrom' role played in an ElementRoute.
        /// </summary>
        [CategoryResource("LannoTo.ORDesigner.Association/Child.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [DescriptionResource("LannoTo.ORDesigner.Association/Child.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/Child.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Target, PropertyDisplayNameKey = "LannoTo.ORDesigner.Association/Child.PropertyDisplayName", PropertyName="Parent", Multiplicity = Multiplicity.ZeroMany)]
        [DomainObjectId("23900cdd-79a0-447e-b0d4-22d964beed88")]
        internal virtual DataClass Child
        {
            get
            {
                return (DataClass)DomainRoleInfo.GetRolePlayer(this, Association.ChildDomainRoleId);
            }
            set
            {
                DomainRoleInfo.SetRolePlayer(this, Association.ChildDomainRoleId, value);
            }
        }
        /// <summary>
        /// Retrieve all <see cref="P:Child">'Child' link(s)</see> to all <see cref="DataClass"/>s via the <see cref="P:DomainRole.OppositeDomainRole">opposite role</see>.
        /// </summary>
        /// <param name="element"><see cref="DataClass"/> whose links are being requested.</param>
        /// <returns>List representing all the 'Child' links to all the <see cref="DataClass"/>s. Returns an empty list if there are no 'Child' links to any <see cref="DataClass"/>s.</returns>
        internal static LinkedElementCollection<DataClass> GetChildren(DataClass element)
        {
            // Mirror of GetParent: the element plays the Parent role, so the result holds the
            // DataClasses at the Child end of its links.
            return new LinkedElementCollection<DataClass>(element, Association.ParentDomainRoleId);
        }
        #endregion

        #region Properties

        #region FKTarget

        internal sealed partial class FKTargetPropertyHandler : DomainPropertyValueHandler<Association, string>
        {
            /// <summary>
            /// Private constructor plus one shared Instance. Every FKTarget write on any
            /// Association goes through this handler, with the target element passed in.
            /// </summary>
            private FKTargetPropertyHandler() : base() {}
            public static readonly FKTargetPropertyHandler Instance = new FKTargetPropertyHandler();            
        
            /// <summary>
            /// Ties this handler to the FKTarget domain property. The notifications raised by
            /// ValueChanging and ValueChanged are reported under this id.
            /// </summary>
            public sealed override Guid DomainPropertyId	{ get { return FKTargetDomainPropertyId; } }
        
            public sealed override string GetValue(Association element)
            {
                // A null element throws ArgumentNullException in both GetValue and SetValue rather
                // than returning a default.
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.fKTargetPropertyStorage;
            
            }
        
            public sealed override void SetValue(Association element, string newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                string oldValue = GetValue(element);
                // String != compares contents, so assigning an equal string does nothing: no write
                // and no notifications. Null and empty count as different, so replacing "" with
                // null is a change.
                if(newValue != oldValue)
                {				
                    // ValueChanging runs before the field is written and ValueChanged runs after,
                    // both with the old and new values. Moving the assignment outside this pair
                    // would put the stored value out of step with the notifications.
                    ValueChanging(element, oldValue, newValue);
                    element.fKTargetPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Backing field for FKTarget. It starts empty, and the constructors set it to empty again.
        /// </summary>
        private string fKTargetPropertyStorage = string.Empty;
        /// <summary>
        /// Domain Property 'FKTarget'.
        /// </summary>
		[Browsable(false)]        
        [DomainObjectId("66867d9e-09a8-4b56-83ff-e2125f5b893f")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/FKTarget.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/FKTarget.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string FKTarget
        {
            get
            {
                // Reads the field directly; only writes go through the handler.
                return fKTargetPropertyStorage; 
            }
            set
            {
                // The handler is what raises the change notifications. Assigning
                // fKTargetPropertyStorage directly would skip them.
                FKTargetPropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //FKTarget
        
        #region FKSource

        internal sealed partial class FKSourcePropertyHandler : DomainPropertyValueHandler<Association, string>
        {
            /// <summary>
            /// Same pattern as FKTarget: one shared handler keyed by FKSourceDomainPropertyId that
            /// reads and writes fKSourcePropertyStorage.
            /// </summary>
            private FKSourcePropertyHandler() : base() {}
            public static readonly FKSourcePropertyHandler Instance = new FKSourcePropertyHandler();            
        
            public sealed override Guid DomainPropertyId	{ get { return FKSourceDomainPropertyId; } }
        
            public sealed override string GetValue(Association element)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.fKSourcePropertyStorage;
            
            }
        
            public sealed override void SetValue(Association element, string newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                string oldValue = GetValue(element);
                // Only a string with different contents triggers the notification pair, and that
                // includes a switch between null and empty.
                if(newValue != oldValue)
                {				
                    ValueChanging(element, oldValue, newValue);
                    element.fKSourcePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Starts empty. Like FKTarget, Browsable(false) hides it from the property grid.
        /// </summary>
        private string fKSourcePropertyStorage = string.Empty;
        /// <summary>
        /// Domain Property 'FKSource'.
        /// </summary>
		[Browsable(false)]        
        [DomainObjectId("8305f903-d9b0-4bba-a215-d33011e94455")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/FKSource.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/FKSource.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string FKSource
        {
            get
            {
                return fKSourcePropertyStorage; 
            }
            set
            {
                FKSourcePropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //FKSource

        #region Unique

        internal sealed partial class UniquePropertyHandler : DomainPropertyValueHandler<Association, bool>
        {
            private UniquePropertyHandler() : base() {}
            public static readonly UniquePropertyHandler Instance = new UniquePropertyHandler();            
        
            public sealed override Guid DomainPropertyId	{ get { return UniqueDomainPropertyId; } }
        
            public sealed override bool GetValue(Association element)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.uniquePropertyStorage;
            
            }
        
            public sealed override void SetValue(Association element, bool newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                bool oldValue = GetValue(element);
                // Booleans compare by value, so setting the current value again raises nothing.
                if(newValue != oldValue)
                {				
                    ValueChanging(element, oldValue, newValue);
                    element.uniquePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }
	
        /// <summary>
        /// No initializer, so Unique starts false.
        /// </summary>
        private bool uniquePropertyStorage;
        /// <summary>
        /// Domain Property 'Unique'.
        /// </summary>
        [CategoryResource("LannoTo.ORDesigner.Association/Unique.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("235db80b-f90b-4a04-bc07-9dc15ea8cf33")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/Unique.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/Unique.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public bool Unique
        {
            get
            {
                return uniquePropertyStorage; 
            }
            set
            {
                UniquePropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //Unique
        
        #region Cardinality

        internal sealed partial class CardinalityPropertyHandler : DomainPropertyValueHandler<Association, CardinalityEnum>
        {
            /// <summary>
            /// Same singleton shape as the other handlers. Unlike them, it also overrides
            /// OnValueChanging.
            /// </summary>
            private CardinalityPropertyHandler() : base() {}
            public static readonly CardinalityPropertyHandler Instance = new CardinalityPropertyHandler();            
        
            public sealed override Guid DomainPropertyId	{ get { return CardinalityDomainPropertyId; } }
        
            public sealed override CardinalityEnum GetValue(Association element)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.cardinalityPropertyStorage;
            
            }
        
            public sealed override void SetValue(Association element, CardinalityEnum newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                CardinalityEnum oldValue = GetValue(element);
                // Enum values compare by value, so setting the same member does nothing.
                // OnValueChanging below therefore runs only on a real change.
                if(newValue != oldValue)
                {				
                    ValueChanging(element, oldValue, newValue);
                    element.cardinalityPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// Called through ValueChanging, so it runs before cardinalityPropertyStorage holds the
            /// new value.
            /// </summary>
            protected override void OnValueChanging(Association element, CardinalityEnum oldValue, CardinalityEnum newValue)
            {
                // Reads the framework from DslUtility, not from the element's data context as
                // Validate does. A null value matches nothing and skips the Lazy reset.
                Framework? framework = DslUtility.Framework;
                // On any cardinality change under this framework, each end that exists gets
                // Lazy.False. A missing end is skipped, and the old and new cardinalities play no
                // part in the decision.
                if (framework == Framework.LannoToNHibernate)
                {
                    if ( element.ChildCollectionProperty != null)
                        element.ChildCollectionProperty.Lazy = Lazy.False;
                    if(element.ParentReferenceProperty != null )
                        element.ParentReferenceProperty.Lazy = Lazy.False;
                }
                // The base call comes last, so both Lazy writes happen before it.
                base.OnValueChanging(element, oldValue, newValue);
            }
        }

        /// <summary>
        /// Default obtained from the string "OneToMany", the same member the DefaultValue attribute
        /// names, so a new association starts as one-to-many.
        /// </summary>
        private CardinalityEnum cardinalityPropertyStorage = SerializationUtilities.GetValue<CardinalityEnum>("OneToMany");
        /// <summary>
        /// Domain Property 'Cardinality'.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.Association/Cardinality.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/Cardinality.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.Association/Cardinality.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DefaultValue(CardinalityEnum.OneToMany)]
        [TypeConverter(typeof(UI.CardinalityConverter))]
        [DomainObjectId("33f61e1f-afc3-4fb5-9a3f-1f3b58f4e5b2")]
        public CardinalityEnum Cardinality
        {
            get
            {
                return cardinalityPropertyStorage; 
            }
            set
            {
                CardinalityPropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //Cardinality
        
        #region DeleteRule

        internal sealed partial class DeleteRulePropertyHandler : DomainPropertyValueHandler<Association, System.Data.Rule>
        {
            /// <summary>
            /// Handler for DeleteRule. It has the same singleton shape and holds a System.Data.Rule
            /// value.
            /// </summary>
            private DeleteRulePropertyHandler() : base() {}
            public static readonly DeleteRulePropertyHandler Instance = new DeleteRulePropertyHandler();            
        
            public sealed override Guid DomainPropertyId	{ get { return DeleteRuleDomainPropertyId; } }
        
            public sealed override System.Data.Rule GetValue(Association element)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.deleteRulePropertyStorage;
            
            }
        
            public sealed override void SetValue(Association element, System.Data.Rule newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                System.Data.Rule oldValue = GetValue(element);
                // System.Data.Rule is an enum, so this compares by value; reassigning the current
                // rule raises nothing.
                if(newValue != oldValue)
                {				
                    ValueChanging(element, oldValue, newValue);
                    element.deleteRulePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Starts as Rule.None, obtained from the string "None". This matches
        /// DefaultValue(System.Data.Rule.None) below.
        /// </summary>
        private System.Data.Rule deleteRulePropertyStorage = SerializationUtilities.GetValue<System.Data.Rule>("None");
        /// <summary>
        /// Domain Property 'DeleteRule'.
        /// </summary>
        [Browsable(false)]        
        [DefaultValue(System.Data.Rule.None)]
        [DomainObjectId("0916cdba-0A98-4e5d-bfee-3c91db7c3638")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/DeleteRule.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.Association/DeleteRule.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/DeleteRule.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public System.Data.Rule DeleteRule
        {
            get
            {
                return deleteRulePropertyStorage; 
            }
            set
            {
                DeleteRulePropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //DeleteRule


        #region DeleteOnNull

        internal sealed partial class DeleteOnNullPropertyHandler : DomainPropertyValueHandler<Association, bool>
        {
            private DeleteOnNullPropertyHandler() : base() {}
            public static readonly DeleteOnNullPropertyHandler Instance = new DeleteOnNullPropertyHandler();

            public sealed override Guid DomainPropertyId	{ get { return DeleteOnNullDomainPropertyId; } }

            public sealed override bool GetValue(Association element)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.deleteOnNullPropertyStorage;

            }

            public sealed override void SetValue(Association element, bool newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                bool oldValue = GetValue(element);
                // Plain bool comparison; notifications fire only when the flag actually flips.
                if(newValue != oldValue)
                {				
                    ValueChanging(element, oldValue, newValue);
                    element.deleteOnNullPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }
	
        /// <summary>
        /// No initializer, so DeleteOnNull starts false. Browsable(false) keeps it out of the
        /// property grid.
        /// </summary>
        private bool deleteOnNullPropertyStorage;
        /// <summary>
        /// Domain Property 'DeleteOnNull'.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.Association/DeleteOnNull.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/DeleteOnNull.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [DomainObjectId("52c2c025-478c-4669-8dbd-b1d31dacaae4")]
        public bool DeleteOnNull
        {
            get
            {
                return deleteOnNullPropertyStorage; 
            }
            set
            {
                DeleteOnNullPropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //DeleteOnNull
        
        #region PropertyBag

        internal sealed partial class PropertyBagPropertyHandler : DomainPropertyValueHandler<Association, System.Collections.Hashtable>
        {
            private PropertyBagPropertyHandler() : base() {}
            public static readonly PropertyBagPropertyHandler Instance = new PropertyBagPropertyHandler();            
        
            public sealed override Guid DomainPropertyId	{ get { return PropertyBagDomainPropertyId; } }
        
            public sealed override System.Collections.Hashtable GetValue(Association element)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.propertyBagPropertyStorage;
            
            }
        
            public sealed override void SetValue(Association element, System.Collections.Hashtable newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                System.Collections.Hashtable oldValue = GetValue(element);
                // Hashtable has no equality operator, so this compares references. A different
                // table counts as a change even with the same entries. Edits made in place on the
                // current table never reach this handler and raise no notifications.
                if(newValue != oldValue)
                {				
                    ValueChanging(element, oldValue, newValue);
                    element.propertyBagPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Null until something assigns a table. IObject.SetPropertyBag creates one on first use.
        /// </summary>
        private System.Collections.Hashtable propertyBagPropertyStorage;
        /// <summary>
        /// Domain Property 'PropertyBag'.
        /// </summary>
        [Browsable(false)]        
        [DomainObjectId("56e97cfe-bf28-446c-9e2e-0801754d83a6")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/PropertyBag.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/PropertyBag.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public System.Collections.Hashtable PropertyBag
        {
            get
            {
                return propertyBagPropertyStorage; 
            }
            set
            {
                PropertyBagPropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //PropertyBag
        
        #region BiDirectional

        internal sealed partial class BiDirectionalPropertyHandler : DomainPropertyValueHandler<Association, bool>
        {
            private BiDirectionalPropertyHandler() : base() {}
            public static readonly BiDirectionalPropertyHandler Instance = new BiDirectionalPropertyHandler();            
        
            public sealed override Guid DomainPropertyId	{ get { return BiDirectionalDomainPropertyId; } }
        
            public sealed override bool GetValue(Association element)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                // Returns the derived value from GetBiDirectionalValue, not the raw field. An
                // association with no forward property therefore reads false even when the stored
                // flag is true.
                return element.GetBiDirectionalValue();
            
            }
        
            public sealed override void SetValue(Association element, bool newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                bool oldValue = GetValue(element);
                // Compared against the derived value. With no forward property and the flag
                // already true, setting true still counts as a change, because oldValue is false.
                if(newValue != oldValue)
                {				
                    ValueChanging(element, oldValue, newValue);
                    // Writes the raw flag through SetBiDirectionalValue, which does not check for
                    // the forward property.
                    element.SetBiDirectionalValue(newValue);
                    // The new value reported is read back, so it is the derived result. In the
                    // case above, the notification says false to false even though true was
                    // assigned.
                    ValueChanged(element, oldValue, GetValue(element));
                }
            }
        }

        /// <summary>
        /// Raw flag behind the custom-storage BiDirectional property. It is read only through
        /// GetBiDirectionalValue, which combines it with whether a forward property exists.
        /// </summary>
        private bool biDirectionalPropertyStorage;
        /// <summary>
        /// Domain Property 'BiDirectional'. Mark an association as bidirectional.
        /// </summary>
        [Browsable(false)]        
        [DefaultValue(true)]
        [DomainObjectId("bed349fa-c941-40a5-9d92-6819ff3c8d88")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/BiDirectional.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/BiDirectional.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainPropertyAttribute(Kind=DomainPropertyKind.CustomStorage)]
        public bool BiDirectional
        {
            get
            {
                // Unlike the other getters, this one goes through the handler, so the property and
                // the handler report the same derived value.
                return BiDirectionalPropertyHandler.Instance.GetValue(this); 
            }
            set
            {
                BiDirectionalPropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //BiDirectional
        
        #region Name
        internal sealed partial class NamePropertyHandler : DomainPropertyValueHandler<Association, string>
        {
            /// <summary>
            /// Handler for Name. Name carries ElementName, so this is the value the modeling
            /// framework treats as the element's name.
            /// </summary>
            private NamePropertyHandler() : base() {}
            public static readonly NamePropertyHandler Instance = new NamePropertyHandler();

            public sealed override Guid DomainPropertyId { get { return NameDomainPropertyId; } }

            public sealed override string GetValue(Association element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.namePropertyStorage;

            }

            public sealed override void SetValue(Association element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                string oldValue = GetValue(element);
                // Same equality rule as the other strings. The constructors' assignment from
                // GetNameValue raises notifications only when the computed name differs from the
                // current value.
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.namePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Storage for Name, starting empty. It is separate from _name, which GetNameValue fills
        /// and caches. The class's DebuggerDisplay shows this field.
        /// </summary>
        private string namePropertyStorage = string.Empty;
        /// <summary>
        /// Domain Property 'Name'.
        /// </summary>
        [DomainObjectId("a33ed7e2-f1c3-4b5a-8040-e636482d046c")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/Name.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/Name.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.Association/Name.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [ElementName]
        [HelpKeyword("Name")]                 
        public string Name
        {
            get
            {
                return namePropertyStorage;
            }
            set
            {
                NamePropertyHandler.Instance.SetValue(this, value);
            }
        }       
        #endregion //Name

        #region IsForeignKey

        internal sealed partial class IsForeignKeyPropertyHandler : DomainPropertyValueHandler<Association, bool>
        {
            private IsForeignKeyPropertyHandler() : base() {}
            public static readonly IsForeignKeyPropertyHandler Instance = new IsForeignKeyPropertyHandler();

            public sealed override Guid DomainPropertyId { get { return IsForeignKeyDomainPropertyId; } }

            public sealed override bool GetValue(Association element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.isForeignKeyPropertyStorage;

            }

            public sealed override void SetValue(Association element, bool newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                bool oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.isForeignKeyPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }
	
        /// <summary>
        /// No initializer, so IsForeignKey starts false.
        /// </summary>
        private bool isForeignKeyPropertyStorage;
        /// <summary>
        /// Domain Property 'IsForeignKey'.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.Association/IsForeignKey.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.Association/IsForeignKey.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/IsForeignKey.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [Browsable(false)]        
        [DomainObjectId("23cf0368-006f-49ec-93d7-46c9a219c828")]
        public bool IsForeignKey
        {
            get
            {
                return isForeignKeyPropertyStorage; 
            }
            set
            {
                IsForeignKeyPropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //IsForeignKey
        
        #region TableName

        internal sealed partial class TableNamePropertyHandler : DomainPropertyValueHandler<Association, string>
        {
            private TableNamePropertyHandler() : base() {}
            public static readonly TableNamePropertyHandler Instance = new TableNamePropertyHandler();            
        
            public sealed override Guid DomainPropertyId	{ get { return TableNameDomainPropertyId; } }
        
            public sealed override string GetValue(Association element)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.tableNamePropertyStorage;
            
            }
        
            public sealed override void SetValue(Association element, string newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                string oldValue = GetValue(element);
                if(newValue != oldValue)
                {				
                    ValueChanging(element, oldValue, newValue);
                    element.tableNamePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Starts empty and is hidden from the property grid. It is separate from TableDataClass,
        /// which is read from the forward property.
        /// </summary>
        private string tableNamePropertyStorage = string.Empty;
        /// <summary>
        /// Domain Property 'TableName'.
        /// </summary>
        [Browsable(false)]        
        [DomainObjectId("f88d06b6-dd2e-4bd8-8857-bd87eafceef9")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/TableName.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Association/TableName.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string TableName
        {
            get
            {
                return tableNamePropertyStorage; 
            }
            set
            {
                TableNamePropertyHandler.Instance.SetValue(this, value);
            }
        }    
        #endregion //TableName
        
        #region DataClassName

        internal sealed partial class DataClassNamePropertyHandler : DomainPropertyValueHandler<Association, string>
        {
            private DataClassNamePropertyHandler() : base() {}
            public static readonly DataClassNamePropertyHandler Instance = new DataClassNamePropertyHandler();            
        
            public sealed override Guid DomainPropertyId	{ get { return DataClassNameDomainPropertyId; } }
        
            public sealed override string GetValue(Association element)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.dataClassNamePropertyStorage;
            
            }
        
            public sealed override void SetValue(Association element, string newValue)
            {
                if(element == null)
                {
                    throw new ArgumentNullException("element");
                }
                string oldValue = GetValue(element);
                if(newValue != oldValue)
                {				
                    ValueChanging(element, oldValue, newValue);
                    element.dataClassNamePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Starts empty and is hidden from the property grid, like the other naming properties.
        /// </summary>
        private string dataClassNamePropertyStorage = string.Empty;
        /// <summary>
        /// Domain Property 'DataClassName'.
        /// </summary>		
        [DescriptionResource("LannoTo.ORDesigner.Association/DataClassName.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [Browsable(false)]        
        [DomainObjectId("514280b4-b0a6-4514-95e1-a3ef0d0467aa")]
        [DisplayNameResource("LannoTo.ORDesigner.Association/DataClassName.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string DataClassName
        {
            get
            {
                return dataClassNamePropertyStorage; 
            }
            set
            {
                DataClassNamePropertyHandler.Instance.SetValue(this, value);
            }
        }
        #endregion //DataClassName
        #endregion // Properties

        #region None Role AssociationProperty ForwardProperty
        /// <summary>
        /// Gets or sets the 'ForwardProperty' that this Association has.
        /// </summary>
        /// <value>Returns the 'ForwardProperty' whose owner is this Association.</value>
        internal virtual AssociationProperty ChildCollectionProperty
        {
            get
            {
                // Follows the AssociationHasForwardProperty link from this association's side. The
                // as cast yields null both when no link exists and when the linked element is not
                // an AssociationProperty.
                return DomainRoleInfo.GetLinkedElement(this, AssociationHasForwardProperty.AssociationDomainRoleId) as AssociationProperty;

            }
            set
            {
                // Replaces whatever element was linked through that role. This changes the store,
                // so it needs an open transaction, which the IAssociation getters below open for
                // themselves.
                DomainRoleInfo.SetLinkedElement(this, AssociationHasForwardProperty.AssociationDomainRoleId, value);
            }
        }
        #endregion

        #region None Role AssociationProperty ReverseProperty
        /// <summary>
        /// Gets or sets the 'ReverseProperty' that this Association has.
        /// </summary>
        /// <value>Returns the 'ReverseProperty' whose owner is this Association.</value>
        internal virtual AssociationProperty ParentReferenceProperty
        {
            get
            {
                // Same lookup over AssociationHasReverseProperty; null when this association has
                // no reverse end.
                return DomainRoleInfo.GetLinkedElement(this, AssociationHasReverseProperty.AssociationDomainRoleId) as AssociationProperty;

            }
            set
            {
                DomainRoleInfo.SetLinkedElement(this, AssociationHasReverseProperty.AssociationDomainRoleId, value);
            }
        }
        #endregion
        #region None Role DataClass DataClass
        /// <summary>
        /// Retrieve all links to 'Children' links from the given <see cref="DataClass"/> instance via the <see crf="P:DomainRole.Opposite"/> of <see cref="Association.ParentDomainRoleId"/> .
        /// </summary>
        /// <param name="parentInstance"><see cref="DataClass"/> whose links are being requested.</param>
        /// <returns><see cref="ReadOnlyCollection{T}"/> of <see cref="Association"/> containing 'Children' links from this instance.</returns>
        internal static ReadOnlyCollection<Association> GetLinksToChildren(DataClass parentInstance)
        {
            // Returns the Association links themselves, not the DataClasses, for every link where
            // parentInstance is the parent.
            return DomainRoleInfo.GetElementLinks<Association>(parentInstance, Association.ParentDomainRoleId);
        }
        
        /// <summary>
        /// Retrieve all links to 'Parent' link from the given <see cref="DataClass"/> instance via the <see crf="P:DomainRole.Opposite"/> of <see cref="Association.ChildDomainRoleId"/> .
        /// </summary>
        /// <param name="childInstance"><see cref="DataClass"/> whose links are being requested.</param>
        /// <returns><see cref="ReadOnlyCollection{T}"/> of <see cref="Association"/> containing 'Parent' links from this instance.</returns>
        internal static ReadOnlyCollection<Association> GetLinksToParent(DataClass childInstance)
        {
            // Links in which childInstance is the child. Since duplicates are allowed, several can
            // point at the same parent.
            return DomainRoleInfo.GetElementLinks<Association>(childInstance, Association.ChildDomainRoleId);
        }
        
        /// <summary>
        /// If Given two instances of <see cref="DataClass "/>, find <see cref="Association"/> ElementLinks if any between these instances.
        /// </summary>
        /// <param name="source"><see cref="DataClass "/> on one end of the link (from this instance of <see cref="DataClass "/>).</param>
        /// <param name="target"><see cref="DataClass "/> on the other end of the link (to this instance of <see cref="DataClass "/>).</param>
        /// <returns><see cref="ReadOnlyCollection{T}"/> of <see cref="Association"/> with 'Parent' link between the given <see cref="DataClass"/>es.</returns>
        internal static ReadOnlyCollection<Association> GetLinks(DataClass source, DataClass target)
        {
            List<Association> links = new List<Association>();
            // Only the source's links in the Parent role are scanned, so direction matters.
            // GetLinks(a, b) finds links with a as parent and b as child, not the reverse.
            IList<Association> sourceLinks = DomainRoleInfo.GetElementLinks<Association>(source, ParentDomainRoleId);
            foreach (Association link in sourceLinks)
            {
                // Keeps each link whose child equals target. Because duplicates are allowed, the
                // result can hold several links for the same pair, and it is empty when none
                // match.
                if (target.Equals(link.Child))
                {
                    links.Add(link);
                }
            }
            // Wraps the list built here, so callers get a fixed result of this scan rather than
            // the store's own collection.
            return links.AsReadOnly();
        }
        #endregion	

        #region None role Non-Propertybag properties

        private void InitializeMemberProperties()
        {
            // No ends are created here during a serializing transaction. Outside one, each new
            // association gets a fresh pair.
            if (!DesignUtils.IsSerializingTransaction(this))
            {
                AssociationProperty parentReference = new AssociationProperty(this.Store);
                AssociationProperty child = new AssociationProperty(this.Store);
                ParentReferenceProperty = parentReference;
                ChildCollectionProperty = child;
            }
            // Runs on both paths. If either end is still missing, GetNameValue returns _name as it
            // is, which is null for a new instance, and Name takes that value.
            Name = GetNameValue();
        }

        private IEnumerable<Association> AllAssociations
        {
            // Every Association in the whole store, including this one. GetNameValue uses it as
            // the set of names to stay distinct from.
            get  {return Store.ElementDirectory.FindElements<Association>();}
        }

        internal bool GetBiDirectionalValue()
        {
            // Without a forward property, the association is reported as one-way whatever the
            // stored flag says.
            if (ChildCollectionProperty == null)
                return false;
            return biDirectionalPropertyStorage;
        }

        internal bool SetBiDirectionalValue(bool value)
        {
            // Assigns the raw flag and returns the assigned value. It writes the field directly,
            // so calling it outside the handler raises no change notifications.
            return biDirectionalPropertyStorage = value;
        }
        #endregion
        #region Implementation of IObject

        object LannoTo.ORDesigner.Extensibility.IObject.GetProperty(Guid propertyId)
        {
            // The id is passed by ref, so GetPropertyInfo can replace it before the lookup. An id
            // it cannot resolve gives null, which becomes ItemNotFoundException.
            DomainPropertyInfo property = DiagramUtils.GetPropertyInfo(this, ref propertyId);
            if (property == null) throw new ItemNotFoundException();
            return property.GetValue(this);
        }

        void LannoTo.ORDesigner.Extensibility.IObject.SetProperty(Guid propertyId, object value)
        {
            DomainPropertyInfo property = DiagramUtils.GetPropertyInfo(this, ref propertyId);
            if (property == null) throw new ItemNotFoundException();
            // Writes through the domain property info rather than a setter. The same
            // ItemNotFoundException covers unknown ids.
            property.SetValue(this, value);
        }

        object LannoTo.ORDesigner.Extensibility.IObject.GetPropertyBag(string propertyName)
        {
            // A missing table, a missing key and a stored null all return null, so callers cannot
            // tell them apart.
            if (PropertyBag != null && PropertyBag.ContainsKey(propertyName)) return PropertyBag[propertyName];
            return null;
        }

        void LannoTo.ORDesigner.Extensibility.IObject.SetPropertyBag(string propertyName, object value)
        {
            // On first use the table is created through the PropertyBag setter, the only step here
            // that raises a change notification. Later edits modify that same table in place.
            if (PropertyBag == null) PropertyBag = new Hashtable();
            // Remove then Add overwrites an existing key instead of letting Add throw on a
            // duplicate. A null propertyName throws from the Hashtable.
            if (PropertyBag.ContainsKey(propertyName)) PropertyBag.Remove(propertyName);
            PropertyBag.Add(propertyName, value);
        }

       
        /// <summary>
        /// Exposes the role players as IDataClass; null when that end is unset.
        /// </summary>
        IDataClass IClassLink.Child { get { return this.Child; } }

        IDataClass IClassLink.Parent { get { return this.Parent; } }

        /// <summary>
        /// Uses the domain class of the runtime instance, so a derived class would report its own
        /// id.
        /// </summary>
        Guid IObject.ClassId
        {
            get { return this.GetDomainClass().Id; }
        }

        #endregion

        #region IAssociationElement Members

        /// <summary>
        /// Constant: every Association reports ModelElementType.Association.
        /// </summary>
        public ModelElementType ElementType
        {
            get { return ModelElementType.Association; }
        }

        IObject IAssociation.ChildCollectionProperty
        {
            get
            {
                // If the forward end is missing, a new one is created and linked in its own
                // transaction. Reading this interface property can therefore change the store.
                if (ChildCollectionProperty == null)
                {
                    using(Transaction t = Store.TransactionManager.BeginTransaction())
                    {
                        ChildCollectionProperty = new AssociationProperty(Store);
                        // Commit keeps the new end. Without it, disposing the transaction would
                        // roll the creation back and the getter would return null.
                        t.Commit();
                    }
                }
                return ChildCollectionProperty;
            }
        }

        IObject IAssociation.ParentReferenceProperty
        {
            get
            {
                // Same lazy creation and commit for the reverse end.
                if (ParentReferenceProperty == null)
                {
                    using (Transaction t = Store.TransactionManager.BeginTransaction())
                    {
                        ParentReferenceProperty = new AssociationProperty(Store);
                        t.Commit();
                    }
                }
                return ParentReferenceProperty;
            }
        }


        #endregion

        #region IAssociation: SetName,GetName and SetDefaultMemberNames
       
        public void SetDefaultMemberNames()
        {
            // Both ends are dereferenced without checks, so both must exist. For each end, its
            // default name cache is removed before defaultName is read and assigned. As with any
            // store change, this needs an open transaction.
            this.ChildCollectionProperty.RemoveDefaultNameCache();
            this.ChildCollectionProperty.Name = this.ChildCollectionProperty.defaultName;

            this.ParentReferenceProperty.RemoveDefaultNameCache();
            this.ParentReferenceProperty.Name = this.ParentReferenceProperty.defaultName;
        }

        public void SetNameValue(string newValue)
        {
            // Any call outside a serializing transaction is ignored. It sets the cached _name that
            // GetNameValue returns, not the Name property, so no change notification is raised.
            if (DesignUtils.IsSerializingTransaction(this))	 // Deserializing or Refactoring.
            {
                _name = newValue;
            }
        }

        /// <summary>
        /// Get the name of the Association from property stored in DB.
        /// </summary>
        /// <returns>Name of the Association or string.Empty.</returns>
        public string GetNameValue()
        {
            // Computed once. After _name is set, later calls return it even if the end names
            // change.
            if (_name == null)			// When storage is not yet assigned.
            {
                // Both role players must be set. With one missing, _name stays null and the next
                // call tries again.
                if (this.Parent != null && this.Child != null)
                {
                    // Parent "Customer" and child "Order" give the base "Customer_Order",
                    // formatted with the invariant culture. Uniqueness is checked against each
                    // association's cached _name. This one's _name is still null at that point, so
                    // it never clashes with itself.
                    StringBuilder defaultRoleName = new StringBuilder(string.Format(CultureInfo.InvariantCulture, nameFormat, this.Parent.Name, this.Child.Name));

                    // As we do display the Base name so we also need to check for uniqueness against the
                    // base names, else the user could accidentally create elements with the same Base but
                    // and different number
                    this._name = NamingUtils.MakeUniqueName(defaultRoleName, AllAssociations, new NamingUtils.GetObjectName<Association>(delegate(Association assoc) { return assoc._name; })).ToString();
                }
            }
            return _name;
        }

        /// <summary>
        /// _name is not used anywhere else so initialize it only for serialization where we
        /// wont have any references.
        /// </summary>
        private string _name;

        #region GenerateDefaultMemberName(bool isForward)
        /// <summary>
        /// Builds a default member name for one end. With isForward false, the name comes from
        /// Child and is made unique among Parent's generated member names; with isForward true, the
        /// roles swap. If either end is missing, the result is the empty string.
        /// </summary>
        internal string GenerateDefaultMemberName(bool isForward)
        {
            bool isReverse = !isForward;
            DataClass source, target;
            if (isReverse)
            {
                source = Parent;
                target = Child;
            }
            else
            {
                source = Child;
                target = Parent;
            }
            if (source == null || target == null) return string.Empty;
            StringBuilder sb = null;

            // Build from target DataClass
            if ((isReverse && DesignerOptions.EnablePluralization && Cardinality == CardinalityEnum.OneToMany) || Cardinality == CardinalityEnum.ManyToMany)
            {
                // Pluralized when the cardinality is ManyToMany, in either direction, or for the
                // reverse direction of a OneToMany when DesignerOptions.EnablePluralization is on.
                // Otherwise the target name is used as it is. With parent "Customer", child
                // "Order", OneToMany and pluralization on, isForward false uses the plural of
                // "Order" and isForward true uses "Customer".
                sb = new StringBuilder(Naming.MakePluralName(target.Name), 120);
            }
            else
                sb = new StringBuilder(target.Name, 120);
            // Post Processing - Do the final post-processing to make the name and valid identifier.
            NamingUtils.MakeValidIdentifierLangIndependent(sb);

            // Make Unique.
            NamingUtils.MakeUniqueName(sb, source.GeneratedMemberNames);
            // The value returned is whatever sb holds after the identifier and uniqueness helper
            // calls above. The 120 is only the builder's starting capacity, not a length limit.
            return sb.ToString();
        }
        #endregion

        #region uniqueKey part.
        internal static string UpdateKeyName(string keys, string oldValue, string newValue)
        {
            // Returns keys unchanged when keys is null or when either name is empty according to
            // StringUtil.Empty.
            if (keys != null && !StringUtil.Empty(oldValue) && !StringUtil.Empty(newValue))
            {
                string[] oldKeys = keys.Split(new char[] { propertySeparator });
                bool changed = false;

                for (int i = 0; i < oldKeys.Length; i++)
                {
                    // Only the first entry matching oldValue by StringUtil.EqualValue is replaced,
                    // and the loop stops there. For example, "Id,Code,Code" with "Code" renamed to
                    // "Key" gives "Id,Key,Code".
                    if (StringUtil.EqualValue(oldKeys[i], oldValue))
                    {
                        oldKeys[i] = newValue;
                        changed = true;
                        break;
                    }
                }

                // Without a match, the original string is returned as it is, not a rejoined copy.
                if (changed)
                    return string.Join(propertySeparator.ToString(), oldKeys);
            }
            return keys;
        }
        #endregion

        #endregion //None role Non-Propertybag properties

        #region IValidate Members

        IEnumerable<ModelElement> IValidate.ChildElements
        {
            get
            {
                List<ModelElement> childs = new List<ModelElement>();
                // The forward end is included only when BiDirectional. That is already false
                // without a forward end, so the null check repeats the guard. The reverse end is
                // included whenever it exists.
                if (BiDirectional && ChildCollectionProperty != null)
                    childs.Add(ChildCollectionProperty);
                if (ParentReferenceProperty != null)
                    childs.Add(ParentReferenceProperty);
                // A new list on each call, forward end first; empty when neither end qualifies.
                return childs;
            }
        }

        void IValidate.Validate(ValidationMode validationMode)
        {
            // The framework comes from the data context that DiagramUtils finds for this element,
            // not from DslUtility as in the cardinality handler.
            DataContext context = DiagramUtils.GetDataContext(this);
            switch (context.Framework)
            {
                // LinqToSql and CS4 share one validator and NHibernate has its own. Any other
                // framework value throws NotSupportedException, so a new framework needs its own
                // case here.
                case Framework.LannoToLinqToSql:
                case Framework.LannoToCS4:
                    ElementValidators.ValidateAssociation(this);
                    break;
                case Framework.LannoToNHibernate:
                    ElementValidators.ValidateNHAssociation(this);
                    break;
                default:
                    throw new System.NotSupportedException();
            }
        }

        void IValidate.ValidateChildren(ValidationMode validationMode)
        {
            // Child validation is delegated to the shared NamedElement helper, which receives this
            // association and the same mode.
            NamedElement.ValidateChildren(this, validationMode);
        }

        internal static ReadOnlyCollection<Association> GetLinksToChild(DataClass parentInstance)
        {
            // Same query as GetLinksToChildren: all links where parentInstance is the parent.
            return DomainRoleInfo.GetElementLinks<Association>(parentInstance, Association.ParentDomainRoleId);
        }

        internal AssociationProperty MyChildCollectionProperty
        {
            get
            {
                // Unlike ChildCollectionProperty, this returns null for a one-way association,
                // hiding its forward end.
                return BiDirectional ? ChildCollectionProperty : null;
            }
        }

        #endregion


        /// <summary>
        /// Corresponding table name on the DataClass
        /// </summary>
        public DataClass TableDataClass
        {
            get
            {
                // Null when there is no forward end; otherwise the forward end's own
                // TableDataClass.
                return ChildCollectionProperty != null ? ChildCollectionProperty.TableDataClass : null;
            }
            set
            {
                // The setter dereferences ChildCollectionProperty without a check, so the forward
                // end must exist before assigning.
                ChildCollectionProperty.TableDataClass = value;
            }
        }
        #region IObject
        void LannoTo.ORDesigner.Extensibility.IObject.Delete()
        {
           // Deletes this link from the store. When the enclosing transaction commits at top
           // level, AssociationDeleteRule deletes the table DataClass if it still finds one.
           base.Delete();
        }
        #endregion
    }
    #endregion

}
