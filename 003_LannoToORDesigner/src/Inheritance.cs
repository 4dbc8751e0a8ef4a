/*
 * Models the link in a designer's domain model that ties a derived DataClass to its base
 * DataClass, as an ElementLink stored in a Visual Studio modeling store. Two role ids drive every
 * accessor: role properties and static helpers read or set the class at either end through
 * DomainRoleInfo. The link's Name is not stored but computed on each read from the names at both
 * ends, while a property bag hashtable holds extra values and raises change events only when the
 * whole table is replaced. On deletion, a deleting rule first records both end classes on the link
 * so that the deleted rule can clear discriminator settings from any class left with no
 * inheritance at all. The IObject, IClassLink and IValidate implementations expose the link to
 * other designer code by property id, as a parent and child pair, and for validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.Common;
using System.Globalization;
using System.Collections.ObjectModel;
using LannoTo.ORDesigner.UI;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Domain relationship whose first role is played by the derived class and second by the base
    /// class; the ZeroOne multiplicity on the derived role and ZeroMany on the base role let a
    /// class have at most one base and any number of derived classes.
    /// </summary>
    [DebuggerDisplay("{GetType().Name,nq} (Name = {Name})")]
    [DisplayNameResource("LannoTo.ORDesigner.Inheritance.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DescriptionResource("LannoTo.ORDesigner.Inheritance.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DebuggerDisplay("{GetType().Name,nq} (Name = {Name})")]
    [DomainObjectId("9b31bf58-1d9c-4b06-af60-1b7215dd3828")]
    [TypeDescriptionProvider(typeof(InheritanceDescriptionProvider))]
    [DomainRelationship]
    internal class Inheritance : ElementLink, IInheritance, IObject, IValidate, IClassLink
    {
        #region Constructors

        /// <summary>
        /// Creates a link from a derived class to its base class.
        /// </summary>
        internal Inheritance(DataClass source, DataClass target)
            : base(source != null ? source.Partition : null, new[] { 
				new RoleAssignment(Inheritance.DerivedClassesDomainRoleId, (source as global::Microsoft.VisualStudio.Modeling.ModelElement)),new RoleAssignment(Inheritance.BaseClassDomainRoleId, (target as global::Microsoft.VisualStudio.Modeling.ModelElement))}, null)
        {
        }

        /// <summary>
        /// This constructor should be used by deserialization engine.
        /// </summary>
        public Inheritance(
        Store store,
            params RoleAssignment[] roleAssignments)
            : base(store != null ? store.DefaultPartition : null, roleAssignments, null)
        {
        }

        /// <summary>
        /// This constructor should be used by deserialization engine.
        /// </summary>
        public Inheritance(
            Store store,
            RoleAssignment[] roleAssignments,
            PropertyAssignment[] propertyAssignments)
            : base(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
        {
        }
        /// <summary>
        /// This constructor should be used by deserialization engine.
        /// </summary>
        public Inheritance(Partition partition, params RoleAssignment[] roleAssignments)
            : base(partition, roleAssignments, null)
        {
        }

        /// <summary>
        /// This constructor should be used by deserialization engine.
        /// </summary>
        public Inheritance(
            Partition partition,
            RoleAssignment[] roleAssignments,
            PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }
        #endregion

        #region Role Properties

        /// <summary>
        /// DomainRole 'BaseClass'
        /// Derived Classes
        /// </summary>
        [Browsable(false)]
        [DomainObjectId("82fe819b-76d6-4398-8e7e-74a358ff9c2b")]
        [DisplayNameResource("LannoTo.ORDesigner.Inheritance/DerivedClasses.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.Inheritance/DerivedClasses.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Inheritance/DerivedClasses.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.First, PropertyName = "BaseClass", PropertyDisplayNameKey = "LannoTo.ORDesigner.Inheritance/DerivedClasses.PropertyDisplayName", Multiplicity = Multiplicity.ZeroOne)]
        internal virtual global::LannoTo.ORDesigner.DataClass DerivedClasses
        {
            [DebuggerStepThrough]
            get
            {
                // Returns the player of the first role, the derived end of this one link, so the
                // result is a single DataClass or null, not a collection.
                return ((LannoTo.ORDesigner.DataClass)(DomainRoleInfo.GetRolePlayer(this, Inheritance.DerivedClassesDomainRoleId)));
            }

            [DebuggerStepThrough]
            set
            {
                // Reassigning the role player moves this existing link to another derived class
                // instead of creating a new link.
                DomainRoleInfo.SetRolePlayer(this, Inheritance.DerivedClassesDomainRoleId, value);
            }
        }

        /// <summary>
        /// Constructor for Linked Elements Collection.
        /// </summary>
        [DebuggerStepThrough]
        internal static LinkedElementCollection<DataClass> GetDerivedClasses(LannoTo.ORDesigner.DataClass element)
        {
            // The element is passed with the base-class role id because it sits at the base end;
            // the collection lists the classes at the opposite, derived end of its links.
            return new LinkedElementCollection<DataClass>(element, BaseClassDomainRoleId);
        }

        /// <summary>
        /// DomainRole 'DerivedClasses'
        /// Base Class
        /// </summary>
        [Browsable(false)]
        [DomainObjectId("4dc7cddd-acbd-4e2a-a076-f7549a8ed2b5")]
        [DisplayNameResource("LannoTo.ORDesigner.Inheritance/BaseClass.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Inheritance/BaseClass.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Second, PropertyName = "DerivedClasses", PropertyDisplayNameKey = "LannoTo.ORDesigner.Inheritance/BaseClass.PropertyDisplayName", Multiplicity = Multiplicity.ZeroMany)]
        internal virtual global::LannoTo.ORDesigner.DataClass BaseClass
        {
            [DebuggerStepThrough]
            get
            {
                // Returns the player of the second role, the base end of this link, or null when
                // that end is unset.
                return ((LannoTo.ORDesigner.DataClass)(DomainRoleInfo.GetRolePlayer(this, Inheritance.BaseClassDomainRoleId)));
            }

            [DebuggerStepThrough]
            set
            {
                DomainRoleInfo.SetRolePlayer(this, Inheritance.BaseClassDomainRoleId, value);
            }
        }

        /// <summary>
        /// Looks up from the derived side: the element plays the derived role and the class at the
        /// other end is returned, or null when there is none or it is not a DataClass.
        /// </summary>
        [DebuggerStepThrough]
        internal static global::LannoTo.ORDesigner.DataClass GetBaseClass(LannoTo.ORDesigner.DataClass element)
        {
            return DomainRoleInfo.GetLinkedElement(element, Inheritance.DerivedClassesDomainRoleId) as DataClass;
        }

        /// <summary>
        /// Passes the derived role id, so element is treated as the derived class and newBaseClass
        /// becomes the class at the opposite end.
        /// </summary>
        [DebuggerStepThrough]
        internal static void SetBaseClass(LannoTo.ORDesigner.DataClass element, DataClass newBaseClass)
        {
            DomainRoleInfo.SetLinkedElement(element, Inheritance.DerivedClassesDomainRoleId, newBaseClass);
        }
        #endregion
        #region Domain Properties

        /// <summary>
        /// DomainProperty Id: DomainPropertyId
        /// Display name: Name
        /// </summary>
        [Browsable(false)]
        [DomainObjectId("714ecf9c-6039-4a79-8848-a3563521801e")]
        [DisplayNameResource("LannoTo.ORDesigner.Inheritance/Name.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Inheritance/Name.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [ElementName]
        [DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
        public string Name
        {
            [DebuggerStepThrough]
            get
            {
                // No field backs Name: the handler recomputes it from the two end classes, so each
                // read reflects their current names.
                return NamePropertyHandler.Instance.GetValue(this);
            }
            [DebuggerStepThrough]
            set
            {
                // Goes through the handler so change events are raised, but the value itself is
                // dropped because SetNameValue stores nothing.
                NamePropertyHandler.Instance.SetValue(this, value);
            }
        }
  
        /// <summary>
        /// DomainProperty Id: PropertyBagDomainPropertyId
        /// Display name: Property Bag
        /// </summary>
        [Browsable(false)]
        [DomainObjectId("e3b359da-2e2e-4816-8ead-1a210dbac374")]
        [DisplayNameResource("LannoTo.ORDesigner.Inheritance/PropertyBag.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.Inheritance/PropertyBag.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public System.Collections.Hashtable PropertyBag
        {
            [DebuggerStepThrough]
            get
            {
                // Read straight from the field, while writes go through the handler.
                return this.propertyBagPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Only replacing the whole table raises change events; adding or removing keys in
                // the current table does not, since the handler compares references.
                PropertyBagPropertyHandler.Instance.SetValue(this, value);
            }
        }

        #endregion
        #region Parts of collection
        /// <summary>
        /// Finds the links in which the class plays the derived role and returns the first, or null
        /// when the class has no base class.
        /// </summary>
        [DebuggerStepThrough]
        internal static Inheritance GetLinkToBaseClass(DataClass derivedClassesInstance)
        {
            IList<Inheritance> linksIn
                    = DomainRoleInfo.GetElementLinks<Inheritance>(derivedClassesInstance, Inheritance.DerivedClassesDomainRoleId);
            if (linksIn.Count == 0)
            {
                return null;
            }
            else
            {
                // Only the first link is returned; the derived role's zero-or-one multiplicity
                // means there is normally no other.
                return linksIn[0];
            }
        }

        /// <summary>
        /// Lists the links in which the class plays the base role, one per derived class, and is
        /// empty when nothing derives from it.
        /// </summary>
        [DebuggerStepThrough]
        internal static ReadOnlyCollection<Inheritance> GetLinksToDerivedClasses(DataClass baseClassInstance)
        {
            return DomainRoleInfo.GetElementLinks<Inheritance>(baseClassInstance, Inheritance.BaseClassDomainRoleId);
        }

        /// <summary>
        /// Gets a ReadOnlyCollection of Inheritance links from the model's domain data directory.
        /// </summary>
        /// <param name="source">The source node for this link.</param>
        /// <param name="target">The target node for this link.</param>
        /// <returns>All Inheritance links that exist from source to target.</returns>
        [DebuggerStepThrough]
        internal static ReadOnlyCollection<Inheritance> GetLinks(DataClass source, DataClass target)
        {
            // Collects every link whose derived end is source and whose base end equals target,
            // returned as a read-only wrapper; normally it holds zero or one entries.
            List<Inheritance> foundLinks = new List<Inheritance>();
            IList<Inheritance> linksOut
                    = DomainRoleInfo.GetElementLinks<Inheritance>(source, Inheritance.DerivedClassesDomainRoleId);
            foreach (Inheritance linkOut in linksOut)
            {
                // Equals is called on target, so target must be non-null whenever source has any
                // links.
                if (target.Equals(linkOut.BaseClass))
                {
                    foundLinks.Add(linkOut);
                }
            }

            return foundLinks.AsReadOnly();
        }

        /// <summary>
        /// Gets the Inheritance link from the model's domain data directory.
        /// </summary>
        /// <param name="source">The source node for this link.</param>
        /// <param name="target">The target node for this link.</param>
        /// <returns>Inheritance link that exist from source to target.</returns>
        [DebuggerStepThrough]
        internal static Inheritance GetLink(DataClass source, DataClass target)
        {
            // Same search as GetLinks but stops at the first match and returns null when none is
            // found.
            IList<Inheritance> linksOut
                    = DomainRoleInfo.GetElementLinks<Inheritance>(source, Inheritance.DerivedClassesDomainRoleId);

            foreach (Inheritance linkOut in linksOut)
            {
                if (target.Equals(linkOut.BaseClass))
                {
                    return linkOut;
                }
            }

            return null;
        }

        #endregion
        /// <summary>
        /// Follows BaseClass upward to the top of the hierarchy. Example: for C whose base is B
        /// whose base is A, the loop visits B, then A, and returns A; null, or a class with no
        /// base, is returned unchanged.
        /// </summary>
        internal static DataClass GetRootClass(DataClass dataClass)
        {
            if (dataClass == null || dataClass.BaseClass == null)
            {
                return dataClass;
            }
            else
            {
                DataClass root = dataClass;
                // Stops only at a class whose BaseClass is null, so the chain must end in such a
                // class.
                while (root.BaseClass != null)
                {
                    root = root.BaseClass;
                }
                return root;
            }
        }

        /// <summary>
        /// Builds the link's Name. With both ends set, the InheritanceNameRoot format gets the
        /// derived name as argument 0 and the base name as argument 1; with only the base end set
        /// the link's Id is used; otherwise, including when only the derived end is set, the result
        /// is empty.
        /// </summary>
        public string GetNameValue()
        {
            if (this.DerivedClasses != null && this.BaseClass != null)
            {
                // Uses CurrentUICulture, the culture used for displayed text, rather than
                // CurrentCulture.
                return string.Format(CultureInfo.CurrentUICulture, Resources.ResourceStrings.InheritanceNameRoot, this.DerivedClasses.Name, this.BaseClass.Name);
            }
            else if (this.BaseClass != null)
            {
                return this.Id.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Does nothing, so Name cannot be changed; the handler still raises its changing and
        /// changed events around this call.
        /// </summary>
        public void SetNameValue(string newValue)
        {
        }

        public override string ToString()
        {
            // Returns the computed Name, so anywhere the link is turned into a string it shows the
            // end class names.
            return this.Name;
        }

        /// <summary>
        /// Class attributes
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0x9b31bf58, 0x1d9c, 0x4b06, 175, 96, 27, 0x72, 0x15, 0xdd, 0x38, 40);

        /// <summary>
        /// DomainRole 'DerivedClasses' Id
        /// </summary>
        public static readonly Guid DerivedClassesDomainRoleId = new Guid(0x82fe819b, 0x76d6, 0x4398, 0x8e, 0x7e, 0x74, 0xa3, 0x58, 0xff, 0x9c, 0x2b);

        /// <summary>
        /// DomainRole 'BaseClass' Id
        /// </summary>
        public static readonly Guid BaseClassDomainRoleId = new Guid(0x4dc7cddd, 0xacbd, 0x4e2a, 160, 0x76, 0xf7, 0x54, 0x9a, 142, 210, 0xb5);

        #region Properties related to 'Name' DomainProperty
        /// <summary>
        /// Property helper Id for Name DomainProperty.
        /// </summary>
        public static readonly Guid NameDomainPropertyId = new Guid(0x714ecf9c, 0x6039, 0x4a79, 0x88, 0x48, 0xa3, 0x56, 0x35, 0x21, 0x80, 30);
        /// <summary>
        /// Handler for Name domain property.
        /// </summary>
        internal sealed class NamePropertyHandler : DomainPropertyValueHandler<Inheritance, string>
        {
            #region Constructor, domain property Id

            /// <summary>
            /// Private constructor; the single instance lives in the static Instance field and is
            /// shared by every Inheritance.
            /// </summary>
            private NamePropertyHandler()
                : base()
            {
            }

            /// <summary>
            /// Gets domain Id for domain property.
            /// </summary>
            public override sealed Guid DomainPropertyId
            {
                // Ties this handler to the Name property id used by the store.
                [DebuggerStepThrough]
                get { return NameDomainPropertyId; }
            }
            #endregion
            #region Methods
            /// <summary>
            /// Gets value of domain property from specified element.
            /// </summary>
            public override sealed string GetValue(Inheritance element)
            {
                if (element == null) throw new ArgumentNullException("element");

                // Reads are always computed through GetNameValue, never taken from stored state.
                return element.GetNameValue();
            }

            /// <summary>
            /// Sets new value for domain property for specified element.
            /// It raises appropriate events.
            /// </summary>
            public override sealed void SetValue(Inheritance element, string newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                // The old value is the computed name, so the comparison below is against the
                // current end class names, not a previous assignment.
                string oldPropertyStorage = GetValue(element);
                // String inequality compares contents ordinally; when newValue matches the
                // computed name no events fire.
                if (newValue != oldPropertyStorage)
                {
                    ValueChanging(element, oldPropertyStorage, newValue);

                    element.SetNameValue(newValue);

                    // The new value reported is recomputed after SetNameValue rather than taken
                    // from newValue, so listeners see the name the link actually has.
                    ValueChanged(element, oldPropertyStorage, GetValue(element));
                }
            }
            #endregion
            #region Singleton
            /// <summary>
            /// Gets singleton instance of handler for Name property.
            /// </summary>
            public static readonly Inheritance.NamePropertyHandler Instance = new Inheritance.NamePropertyHandler();
            #endregion
        }
        #endregion


        #region Properties related to 'PropertyBag' DomainProperty
        /// <summary>
        /// Property helper Id for PropertyBag DomainProperty.
        /// </summary>
        public static readonly Guid PropertyBagDomainPropertyId = new Guid(0xe3b359da, 0x2e2e, 0x4816, 0x8e, 0xad, 0x1a, 0x21, 13, 0xba, 0xc3, 0x74);
        /// <summary>
        /// Handler for PropertyBag domain property.
        /// </summary>
        internal sealed class PropertyBagPropertyHandler : DomainPropertyValueHandler<Inheritance, System.Collections.Hashtable>
        {
            #region Constructor, domain property Id

            /// <summary>
            /// Private constructor; shared through Instance like the Name handler.
            /// </summary>
            private PropertyBagPropertyHandler()
                : base()
            {
            }

            /// <summary>
            /// Gets domain Id for domain property.
            /// </summary>
            public override sealed Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return PropertyBagDomainPropertyId; }
            }
            #endregion
            #region Methods
            /// <summary>
            /// Gets value of domain property from specified element.
            /// </summary>
            public override sealed System.Collections.Hashtable GetValue(Inheritance element)
            {
                if (element == null) throw new ArgumentNullException("element");

                // Returns the field as it is, which is null until a bag has been assigned.
                return element.propertyBagPropertyStorage;
            }

            /// <summary>
            /// Sets new value for domain property for specified element.
            /// It raises appropriate events.
            /// </summary>
            public override sealed void SetValue(Inheritance element, System.Collections.Hashtable newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                System.Collections.Hashtable oldValue = GetValue(element);
                // Hashtable has no overloaded inequality operator, so this is a reference
                // comparison: assigning the same table again raises no events.
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);

                    // Stored only after ValueChanging has been raised; ValueChanged then reports
                    // both the old and the new table.
                    element.propertyBagPropertyStorage = newValue;

                    ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion
            #region Singleton
            /// <summary>
            /// Gets singleton instance of handler for PropertyBag property.
            /// </summary>
            public static readonly Inheritance.PropertyBagPropertyHandler Instance = new Inheritance.PropertyBagPropertyHandler();
            #endregion
        }
        #endregion

        #region PropertyBag Property Storage Member
        /// <summary>
        /// Backing field for PropertyBag; starts null and is created lazily by
        /// IObject.SetPropertyBag.
        /// </summary>
        private System.Collections.Hashtable propertyBagPropertyStorage;
        #endregion

        #region Rule: InheritanceDeletedRule

        /// <summary>
        /// Rule: InheritanceDeletedRule, FireTime=Inline.
        /// </summary>
        [RuleOn(typeof(Inheritance), FireTime = TimeToFire.Inline)]
        internal class InheritanceDeletedRule : DeleteRule
        {
            /// <summary>
            /// Clears the discriminator column, the discriminator value and the inheritance-default
            /// flag, but only on a class that still exists and now has neither a base nor any
            /// derived class. Example: base A has derived B and C; removing the B link leaves A
            /// with C, so A keeps its settings, while B is cleared if nothing derives from it.
            /// </summary>
            private static void CleanupInheritance(DataClass dataClass)
            {
                // IsDeleted is checked so that an end class that has itself been deleted is not
                // modified.
                if (dataClass != null && dataClass.IsDeleted != true && dataClass.BaseClass == null && dataClass.DerivedClasses.Count == 0)
                {
                    dataClass.DiscriminatorColumn = null;
                    dataClass.DiscriminatorValue = null;
                    dataClass.IsInheritanceDefault = false;
                }
            }

            /// <summary>
            /// Called when Inheritance is deleted.
            /// </summary>
            public override void ElementDeleted(ElementDeletedEventArgs e)
            {
                // Runs after the link is removed and reads the ends from fields filled before
                // removal by InheritanceDeletingRule, not from the link's roles.
                Inheritance link = e.ModelElement as Inheritance;
                if (link != null)
                {
                    // Either end is null when the deleting rule found no class in that role.
                    if (link._oldBaseClass != null)
                    {
                        CleanupInheritance(link._oldBaseClass);
                    }
                    if (link._oldDerivedClass != null)
                    {
                        CleanupInheritance(link._oldDerivedClass);
                        // After cleanup, a derived class with an empty MemberName that still
                        // belongs to a DataContext is passed to UpdateMemberNameProperty;
                        // StringUtil.Empty decides what counts as empty.
                        if (StringUtil.Empty(link._oldDerivedClass.MemberName) && link._oldDerivedClass.DataContext != null)
                        {
                            DataClass.UpdateMemberNameProperty(link._oldDerivedClass, link._oldDerivedClass.DataContext);
                        }
                    }
                }
            }
        }

        #endregion

        #region Rule: InheritanceDeletingRule

        /// <summary>
        /// Rule: InheritanceDeletingRule, FireTime=Inline.
        /// </summary>
        [RuleOn(typeof(Inheritance), FireTime = TimeToFire.Inline)]
        internal class InheritanceDeletingRule : DeletingRule
        {
            /// <summary>
            /// Fires before the link is removed, while both role players can still be read, and
            /// stores them on the link for InheritanceDeletedRule.
            /// </summary>
            public override void ElementDeleting(ElementDeletingEventArgs e)
            {
                Inheritance link = e.ModelElement as Inheritance;
                if (link != null)
                {
                    link._oldBaseClass = link.BaseClass;
                    link._oldDerivedClass = link.DerivedClasses;
                }
            }
        }
        #endregion

        /// <summary>
        /// Set only by InheritanceDeletingRule and read only by InheritanceDeletedRule; both stay
        /// null on a link that has not begun deleting.
        /// </summary>
        DataClass _oldBaseClass;
        DataClass _oldDerivedClass;
        #region IObject Members

        Guid IObject.ClassId
        {
            // Reports the id of the link's domain class as found through the store, not a
            // hard-coded constant.
            get { return this.GetDomainClass().Id; }
        }
        
        #region ElementType
        public ModelElementType ElementType
        {
            // Fixed kind tag that identifies this element to callers as an inheritance link.
            get { return ModelElementType.Inheritance; }
        }
        #endregion
        void IObject.Delete()
        {
            // Delegates to the modeling Delete on this link, which is where the deleting and
            // deleted rules above come into play.
            this.Delete();
        }
        object IObject.GetProperty(Guid propertyId)
        {
            // GetPropertyInfo receives the id by reference, so it may replace it; a null result
            // means no property matched and is turned into ItemNotFoundException.
            DomainPropertyInfo info = DiagramUtils.GetPropertyInfo(this, ref propertyId);
            if (info == null)
            {
                throw new ItemNotFoundException();
            }
            return info.GetValue(this);
        }

        void IObject.SetProperty(Guid propertyId, object value)
        {
            // Same lookup as GetProperty; setting Name this way has no lasting effect because
            // SetNameValue stores nothing.
            DomainPropertyInfo info = DiagramUtils.GetPropertyInfo(this, ref propertyId);
            if (info == null)
            {
                throw new ItemNotFoundException();
            }
            info.SetValue(this, value);
        }
        object IObject.GetPropertyBag(string propertyName)
        {
            // Returns null for a missing bag, a missing key, or a key stored with a null value, so
            // callers cannot tell these cases apart.
            if (this.PropertyBag != null && this.PropertyBag.ContainsKey(propertyName))
            {
                return this.PropertyBag[propertyName];
            }
            return null;
        }
        void IObject.SetPropertyBag(string propertyName, object value)
        {
            if (this.PropertyBag == null)
            {
                // Creating the bag goes through the PropertyBag setter, so this first write raises
                // change events; later key changes mutate the same table and raise none.
                this.PropertyBag = new Hashtable();
            }
            // Removing first makes Add act as an overwrite, since Hashtable.Add throws on a key
            // that already exists.
            if (this.PropertyBag.ContainsKey(propertyName))
            {
                this.PropertyBag.Remove(propertyName);
            }
            this.PropertyBag.Add(propertyName, value);
        }
        #endregion

        #region IClassLink Members

        /// <summary>
        /// Child is the derived end and Parent the base end; either may be null on an incomplete
        /// link.
        /// </summary>
        IDataClass IClassLink.Child
        {
            get { return this.DerivedClasses; }
        }

        IDataClass IClassLink.Parent
        {
            get { return this.BaseClass; }
        }
        #endregion

        #region internal DiscriminatorColumn
        /// <summary>
        /// Attribute set for a discriminator column property: display name, category and
        /// description resource keys, a help keyword, and DiscriminatorColumnConverter as the type
        /// converter.
        /// </summary>
        internal static System.Attribute[] baseClassDiscriminatorColumnAttributes = new Attribute[] {
                new TypeConverterAttribute(typeof(DiscriminatorColumnConverter)),
				new DisplayNameResourceAttribute("LannoTo.ORDesigner.DataClass/DiscriminatorColumn.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				new CategoryResourceAttribute("LannoTo.ORDesigner.DataClass/DiscriminatorColumn.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				new DescriptionResourceAttribute("LannoTo.ORDesigner.DataClass/DiscriminatorColumn.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				new HelpKeywordAttribute(@"Microsoft.VisualStudio.LinqSQLDesigner.Inheritance")
		};

        /// <summary>
        /// Same shape for a base class's discriminator value, but its resource keys come from
        /// ResourceStrings instead of the domain model resources, and it has no type converter.
        /// </summary>
        internal static System.Attribute[] baseClassDiscriminatorValueAttributes = new Attribute[] {
				new DisplayNameResourceAttribute(@"Inherit_BaseClassDiscriminatorValueName", typeof(global::LannoTo.ORDesigner.Resources.ResourceStrings), @"LannoTo.ORDesigner.Properties.DslResources"),
				new CategoryResourceAttribute(@"Inherit_BaseClassDiscriminatorValueCategory", typeof(global::LannoTo.ORDesigner.Resources.ResourceStrings), @"LannoTo.ORDesigner.Properties.DslResources"),
				new DescriptionResourceAttribute(@"Inherit_BaseClassDiscriminatorValueDescription", typeof(global::LannoTo.ORDesigner.Resources.ResourceStrings), @"LannoTo.ORDesigner.Properties.DslResources"),
				new HelpKeywordAttribute(@"Microsoft.VisualStudio.LinqSQLDesigner.Inheritance")
		};

        /// <summary>
        /// Discriminator value attributes for a derived class, taken from the domain model
        /// resources, with no type converter.
        /// </summary>
        internal static System.Attribute[] derivedClassDiscriminatorValueAttributes = new Attribute[] {
				new DisplayNameResourceAttribute("LannoTo.ORDesigner.DataClass/DiscriminatorValue.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				new CategoryResourceAttribute("LannoTo.ORDesigner.DataClass/DiscriminatorValue.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				new DescriptionResourceAttribute("LannoTo.ORDesigner.DataClass/DiscriminatorValue.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				new HelpKeywordAttribute(@"Microsoft.VisualStudio.LinqSQLDesigner.Inheritance")
		};

        /// <summary>
        /// Attributes for the inheritance-default flag, using InheritanceDefaultConverter as its
        /// type converter.
        /// </summary>
        internal static System.Attribute[] classIsInheritanceDefaultAttributes = new Attribute[] {
                new TypeConverterAttribute(typeof(InheritanceDefaultConverter)),
				new DisplayNameResourceAttribute("LannoTo.ORDesigner.DataClass/IsInheritanceDefault.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				new CategoryResourceAttribute("LannoTo.ORDesigner.DataClass/IsInheritanceDefault.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				new DescriptionResourceAttribute("LannoTo.ORDesigner.DataClass/IsInheritanceDefault.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
				new HelpKeywordAttribute(@"Microsoft.VisualStudio.LinqSQLDesigner.Inheritance")
		};
        #endregion

        #region IValidate Members

        void IValidate.Validate(LannoTo.ORDesigner.Common.ValidationMode validationMode)
        {
            // Ignores validationMode and always calls ValidateInheritance with the same two flag
            // values.
            ElementValidators.ValidateInheritance(this, false, true);
        }

        /// <summary>
        /// A link has no child elements to validate, so this does nothing.
        /// </summary>
        void IValidate.ValidateChildren(LannoTo.ORDesigner.Common.ValidationMode validationMode)
        {
        }

        IEnumerable<global::Microsoft.VisualStudio.Modeling.ModelElement> IValidate.ChildElements
        {
            // Returns null, not an empty sequence, so callers must check for null before
            // enumerating.
            get { return null; }
        }

        #endregion
    }
}
