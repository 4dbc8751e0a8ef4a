using System;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
namespace LannoTo.ORDesigner
{
    /// <summary>
    /// DomainRelationship DataClassHasAssociationProperties.
    /// </summary>
    [DescriptionResource("LannoTo.ORDesigner.DataClassHasAssociationProperties.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DisplayNameResource("LannoTo.ORDesigner.DataClassHasAssociationProperties.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [CLSCompliant(true)]
    [DomainObjectId("0ea81db5-ab5a-42e3-955e-7c7c689711e1")]
    [DomainRelationship]
    public class DataClassHasAssociationProperties : ElementLink
    {
        #region Constructor, domain class Id

        /// <summary>
        /// DataClassHasAssociationProperties domain class Id.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0xea81db5, 0xab5a, 0x42e3, 0x95, 0x5e, 0x7c, 0x7c, 0x68, 0x97, 0x11, 0xe1);

        /// <summary>
        /// DataClassHasAssociationProperties domain relationship constructor.
        /// </summary>
        internal DataClassHasAssociationProperties(DataClass source, AssociationProperty target)
            : base((source != null) ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(DataClassDomainRoleId, source), new RoleAssignment(AssociationPropertyDomainRoleId, target) }, null){}

        /// <summary>
        /// DataClassHasAssociationProperties domain relationship constructor.
        /// </summary>
        /// <param name="store">Store where the relationship is to be created.</param>
        /// <param name="roleAssignments">Role assignments for the new relationship.</param>
        public DataClassHasAssociationProperties(Store store, params RoleAssignment[] roleAssignments)
            : base((store != null ? store.DefaultPartition : null), roleAssignments, null){}

        /// <summary>
        /// DataClassHasAssociationProperties domain relationship constructor.
        /// </summary>
        /// <param name="store">Store where the relationship is to be created.</param>
        /// <param name="roleAssignments">Role assignments for the new relationship.</param>
        /// <param name="propertyAssignments">Property assignments for the new relationship.</param>
        public DataClassHasAssociationProperties(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base((store != null ? store.DefaultPartition : null), roleAssignments, propertyAssignments){}

        /// <summary>
        /// DataClassHasAssociationProperties domain relationship constructor.
        /// </summary>
        /// <param name="partition">Partition where the relationship is to be created.</param>
        /// <param name="roleAssignments">Role assignments for the new relationship.</param>
        public DataClassHasAssociationProperties(Partition partition, params RoleAssignment[] roleAssignments)
            : base(partition, roleAssignments, null)
        {
        }

        /// <summary>
        /// DataClassHasAssociationProperties domain relationship constructor.
        /// </summary>
        /// <param name="partition">Partition where the relationship is to be created.</param>
        /// <param name="roleAssignments">Role assignments for the new relationship.</param>
        /// <param name="propertyAssignments">Property assignments for the new relationship.</param>
        public DataClassHasAssociationProperties(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }

        #endregion

        #region Static role accessors

        /// <summary>
        /// RoleNavigationInfo for the role DataClass.
        /// </summary>
        public static readonly Guid DataClassDomainRoleId = new Guid(0xfa224530, 0xa7e3, 0x4ec7, 0xb1, 0x72, 0x6e, 0x66, 0x7a, 0xe7, 0x34, 0x16);

        /// <summary>
        /// Finds all DataClassHasAssociationProperties links with linked AssociationProperty from DataClass element collection.
        /// </summary>
        /// <param name="dataClassInstance">The DataClass element to search from.</param>
        /// <returns>ReadOnly list of links</returns>
        [DebuggerStepThrough]
        internal static ReadOnlyCollection<DataClassHasAssociationProperties> GetLinksToAssociationProperties(DataClass dataClassInstance)
        {
            // Returns the links where the given data class plays the source role; each link leads
            // to one association property. An element with no such links yields an empty
            // collection.
            return DomainRoleInfo.GetElementLinks<DataClassHasAssociationProperties>(dataClassInstance, DataClassDomainRoleId);
        }

        /// <summary>
        /// Gets DataClass for DataClassHasAssociationProperties instance.
        /// </summary>
        [Browsable(false)]
        [DomainObjectId("fa224530-a7e3-4ec7-b172-6e667ae73416")]
        [DisplayNameResource("LannoTo.ORDesigner.DataClassHasAssociationProperties/DataClass.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClassHasAssociationProperties/DataClass.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Source, PropertyName = "AssociationProperties", PropertyDisplayNameKey = "LannoTo.ORDesigner.DataClassHasAssociationProperties/DataClass.PropertyDisplayName", Multiplicity = Multiplicity.ZeroMany)]
        internal virtual global::LannoTo.ORDesigner.DataClass DataClass
        {
            [DebuggerStepThrough]
            get
            {
                // The role player is read from the store through the role Id, so the value follows
                // any change made to the link elsewhere rather than a cached field.
                return (global::LannoTo.ORDesigner.DataClass)DomainRoleInfo.GetRolePlayer(this, DataClassDomainRoleId);
            }
            [DebuggerStepThrough]
            set
            {
                // Assigning a new role player moves this link to another data class; the store
                // records the change, so this must run inside a store transaction.
                DomainRoleInfo.SetRolePlayer(this, DataClassDomainRoleId, value);
            }
        }

        /// <summary>
        /// Gets AssociationProperty for DataClassHasAssociationProperties instance.
        /// </summary>
        [Browsable(false)]
        [DomainObjectId("21d642c6-f81a-4426-b754-e6a741706d98")]
        [DisplayNameResource("LannoTo.ORDesigner.DataClassHasAssociationProperties/AssociationProperty.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClassHasAssociationProperties/AssociationProperty.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Target, PropertyName = "DataClasses", PropertyDisplayNameKey = "LannoTo.ORDesigner.DataClassHasAssociationProperties/AssociationProperty.PropertyDisplayName", Multiplicity = Multiplicity.ZeroMany)]
        internal virtual global::LannoTo.ORDesigner.AssociationProperty AssociationProperty
        {
            [DebuggerStepThrough]
            get
            {
                // Both roles are declared ZeroMany, so one association property may be reached
                // from several data classes through separate links.
                return (global::LannoTo.ORDesigner.AssociationProperty)DomainRoleInfo.GetRolePlayer(this, AssociationPropertyDomainRoleId);
            }
            [DebuggerStepThrough]
            set
            {
                // Repoints the target end of this link; as with the source setter, the store only
                // accepts this inside a transaction.
                DomainRoleInfo.SetRolePlayer(this, AssociationPropertyDomainRoleId, value);
            }
        }

        /// <summary>
        /// RoleNavigationInfo for the role AssociationProperty.
        /// </summary>
        public static readonly Guid AssociationPropertyDomainRoleId = new Guid(0x21d642c6, 0xf81a, 0x4426, 0xb7, 0x54, 0xe6, 0xa7, 0x41, 0x70, 0x6d, 0x98);

        #endregion
        #region Static role collection accessors

        /// <summary>
        /// Returns LinkedElementCollection for the role collection DataClass.
        /// </summary>
        [DebuggerStepThrough]
        internal static LinkedElementCollection<global::LannoTo.ORDesigner.AssociationProperty> GetAssociationProperties(global::LannoTo.ORDesigner.DataClass element)
        {
            // The collection is a live view over the links from this data class: adding or
            // removing items creates or deletes links rather than editing a copy.
            return new LinkedElementCollection<global::LannoTo.ORDesigner.AssociationProperty>(element, DataClassDomainRoleId);
        }

        /// <summary>
        /// Returns LinkedElementCollection for the role collection AssociationProperty.
        /// </summary>
        [DebuggerStepThrough]
        internal static LinkedElementCollection<global::LannoTo.ORDesigner.DataClass> GetDataClasses(global::LannoTo.ORDesigner.AssociationProperty element)
        {
            // Live view in the opposite direction, listing every data class linked to the given
            // association property.
            return new LinkedElementCollection<global::LannoTo.ORDesigner.DataClass>(element, AssociationPropertyDomainRoleId);
        }
        #endregion
        #region Static element links finder methods

        /// <summary>
        /// Finds all DataClassHasAssociationProperties links with linked DataClass from AssociationProperty collection.
        /// </summary>
        /// <param name="associationPropertyInstance">The AssociationProperty element to search from.</param>
        /// <returns>ReadOnly list of links</returns>
        [DebuggerStepThrough]
        internal static ReadOnlyCollection<DataClassHasAssociationProperties> GetLinksToDataClasses(AssociationProperty associationPropertyInstance)
        {
            // Searches from the target end, so the result holds every link whose target is this
            // association property, one for each linked data class.
            return DomainRoleInfo.GetElementLinks<DataClassHasAssociationProperties>(associationPropertyInstance, AssociationPropertyDomainRoleId);
        }

        /// <summary>
        /// Gets all DataClassHasAssociationProperties links between two elements.
        /// </summary>
        [DebuggerStepThrough]
        internal static ReadOnlyCollection<DataClassHasAssociationProperties> GetLinks(DataClass source, AssociationProperty target)
        {
            // Results are gathered in a new list so the caller receives a read-only snapshot that
            // later link changes do not alter.
            List<DataClassHasAssociationProperties> results = new List<DataClassHasAssociationProperties>();
            IList<DataClassHasAssociationProperties> links = DomainRoleInfo.GetElementLinks<DataClassHasAssociationProperties>(source, DataClassHasAssociationProperties.DataClassDomainRoleId);
            // Only the source's own links are scanned, so the cost grows with the number of
            // association properties on that data class.
            foreach (DataClassHasAssociationProperties link in links)
            {
                // target is dereferenced, so a null target throws here unless the source has no
                // links at all.
                if (target.Equals(link.AssociationProperty))
                    results.Add(link);
            }
            // An empty read-only collection, not null, is returned when the two elements are
            // unlinked.
            return results.AsReadOnly();
        }

        /// <summary>
        /// Gets one DataClassHasAssociationProperties link from two elements if linked, otherwise returns null.
        /// </summary>
        [DebuggerStepThrough]
        internal static DataClassHasAssociationProperties GetLink(DataClass  source, AssociationProperty  target)
        {
            // The same scan as GetLinks, but it stops at the first match; if duplicate links
            // exist, the first one the store returns wins.
            IList<DataClassHasAssociationProperties> links = DomainRoleInfo.GetElementLinks<DataClassHasAssociationProperties>(source, DataClassHasAssociationProperties.DataClassDomainRoleId);
            foreach (DataClassHasAssociationProperties link in links)
            {
                if (target.Equals(link.AssociationProperty))
                    return link;
            }
            // Null means the two elements are not linked.
            return null;
        }

        #endregion
    }
}
