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
    /// DomainRelationship DataClassReferencesDataContextProperties.
    /// </summary>
    [DescriptionResource("LannoTo.ORDesigner.DataClassReferencesDataContextProperties.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DisplayNameResource("LannoTo.ORDesigner.DataClassReferencesDataContextProperties.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [CLSCompliant(true)]
    [DomainObjectId("070f361b-ab70-4b19-b7f7-b4bb22e3ebb8")]
    [DomainRelationship]
    public class DataClassReferencesDataContextProperties : ElementLink
    {
        #region Constructor, domain class Id

        /// <summary>
        /// DataClassReferencesDataContextProperties domain class Id.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0x70f361b, 0xab70, 0x4b19, 0xb7, 0xf7, 0xb4, 0xbb, 0x22, 0xe3, 0xeb, 0xb8);

        /// <summary>
        /// DataClassReferencesDataContextProperties domain relationship constructor.
        /// </summary>
        internal DataClassReferencesDataContextProperties(DataClass source, DataContextProperty target)
            : base((source != null) ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(DataClassDomainRoleId, source), new RoleAssignment(DataContextPropertyDomainRoleId, target) }, null){}

        /// <summary>
        /// DataClassReferencesDataContextProperties domain relationship constructor.
        /// </summary>
        /// <param name="store">Store where the relationship is to be created.</param>
        /// <param name="roleAssignments">Role assignments for the new relationship.</param>
        public DataClassReferencesDataContextProperties(Store store, params RoleAssignment[] roleAssignments)
            : base((store != null ? store.DefaultPartition : null), roleAssignments, null){}

        /// <summary>
        /// DataClassReferencesDataContextProperties domain relationship constructor.
        /// </summary>
        /// <param name="store">Store where the relationship is to be created.</param>
        /// <param name="roleAssignments">Role assignments for the new relationship.</param>
        /// <param name="propertyAssignments">Property assignments for the new relationship.</param>
        public DataClassReferencesDataContextProperties(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base((store != null ? store.DefaultPartition : null), roleAssignments, propertyAssignments){}

        /// <summary>
        /// DataClassReferencesDataContextProperties domain relationship constructor.
        /// </summary>
        /// <param name="partition">Partition where the relationship is to be created.</param>
        /// <param name="roleAssignments">Role assignments for the new relationship.</param>
        public DataClassReferencesDataContextProperties(Partition partition, params RoleAssignment[] roleAssignments)
            : base(partition, roleAssignments, null)
        {
        }

        /// <summary>
        /// DataClassReferencesDataContextProperties domain relationship constructor.
        /// </summary>
        /// <param name="partition">Partition where the relationship is to be created.</param>
        /// <param name="roleAssignments">Role assignments for the new relationship.</param>
        /// <param name="propertyAssignments">Property assignments for the new relationship.</param>
        public DataClassReferencesDataContextProperties(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }

        #endregion
        #region Static role accessors

        /// <summary>
        /// RoleNavigationInfo for the role DataClass.
        /// </summary>
        public static readonly Guid DataClassDomainRoleId = new Guid(0xeca49749, 0x1f71, 0x4a40, 0xa6, 0x32, 0x12, 0x6a, 0x03, 0xf9, 0x90, 0x4b);

        /// <summary>
        /// Finds all DataClassReferencesDataContextProperties links with linked DataContextProperty from DataClass element collection.
        /// </summary>
        /// <param name="dataClassInstance">The DataClass element to search from.</param>
        /// <returns>ReadOnly list of links</returns>
        [DebuggerStepThrough]
        internal static ReadOnlyCollection<DataClassReferencesDataContextProperties> GetLinksToDataContextProperties(DataClass dataClassInstance)
        {
            // Returns every link from the given data class; each link leads to one data-context
            // property.
            return DomainRoleInfo.GetElementLinks<DataClassReferencesDataContextProperties>(dataClassInstance, DataClassDomainRoleId);
        }

        /// <summary>
        /// Gets DataClass for DataClassReferencesDataContextProperties instance.
        /// </summary>
        [Browsable(false)]
        [DomainObjectId("eca49749-1f71-4a40-a632-126a03f9904b")]
        [DisplayNameResource("LannoTo.ORDesigner.DataClassReferencesDataContextProperties/DataClass.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClassReferencesDataContextProperties/DataClass.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Source, PropertyName = "DataContextProperties", PropertyDisplayNameKey = "LannoTo.ORDesigner.DataClassReferencesDataContextProperties/DataClass.PropertyDisplayName", Multiplicity = Multiplicity.ZeroMany)]
        internal virtual global::LannoTo.ORDesigner.DataClass DataClass
        {
            [DebuggerStepThrough]
            get
            {
                // Read from the store by role Id, so the value always reflects the current link
                // rather than a stored field.
                return (global::LannoTo.ORDesigner.DataClass)DomainRoleInfo.GetRolePlayer(this, DataClassDomainRoleId);
            }
            [DebuggerStepThrough]
            set
            {
                // Moves the link to another data class; like every store change, this needs an
                // open transaction.
                DomainRoleInfo.SetRolePlayer(this, DataClassDomainRoleId, value);
            }
        }

        /// <summary>
        /// Gets DataContextProperty for DataClassReferencesDataContextProperties instance.
        /// </summary>
        [DomainObjectId("3e0896d9-2236-4332-9034-108b1994b5f7")]
        [DisplayNameResource("LannoTo.ORDesigner.DataClassReferencesDataContextProperties/DataContextProperty.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClassReferencesDataContextProperties/DataContextProperty.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Target, PropertyName = "DataClass", PropertyDisplayNameKey = "LannoTo.ORDesigner.DataClassReferencesDataContextProperties/DataContextProperty.PropertyDisplayName", Multiplicity = Multiplicity.ZeroOne)]
        internal virtual global::LannoTo.ORDesigner.DataContextProperty DataContextProperty
        {
            [DebuggerStepThrough]
            get
            {
                // The target role is ZeroOne, so a data-context property takes part in at most one
                // link of this kind.
                return (global::LannoTo.ORDesigner.DataContextProperty)DomainRoleInfo.GetRolePlayer(this, DataContextPropertyDomainRoleId);
            }
            [DebuggerStepThrough]
            set
            {
                // Repoints the target end; the ZeroOne multiplicity on the target role still
                // applies afterwards.
                DomainRoleInfo.SetRolePlayer(this, DataContextPropertyDomainRoleId, value);
            }
        }

        /// <summary>
        /// RoleNavigationInfo for the role DataContextProperty.
        /// </summary>
        public static readonly Guid DataContextPropertyDomainRoleId = new Guid(0x3E0896D9, 0x2236, 0x4332, 0x90, 0x34, 0x10, 0x8B, 0x19, 0x94, 0xB5, 0xF7);

        #endregion
        #region Static role collection accessors

        /// <summary>
        /// Returns LinkedElementCollection for the role collection DataClass.
        /// </summary>
        [DebuggerStepThrough]
        internal static LinkedElementCollection<global::LannoTo.ORDesigner.DataContextProperty> GetDataContextProperties(global::LannoTo.ORDesigner.DataClass element)
        {
            // Live collection: changes to it create or delete links in the store, so they need a
            // transaction.
            return new LinkedElementCollection<global::LannoTo.ORDesigner.DataContextProperty>(element, DataClassDomainRoleId);
        }
        #endregion
        #region Static element links finder methods

        /// <summary>
        /// Gets the DataClass linked to a DataContextProperty.
        /// </summary>
        [DebuggerStepThrough]
        internal static global::LannoTo.ORDesigner.DataClass GetDataClass(DataContextProperty element)
        {
            // Because the target role is ZeroOne, there is at most one linked data class; when
            // none exists the result is null, and the as cast also yields null if the player is of
            // another type.
            return DomainRoleInfo.GetLinkedElement(element, DataContextPropertyDomainRoleId) as global::LannoTo.ORDesigner.DataClass;
        }

        /// <summary>
        /// Sets the DataClass linked to a DataContextProperty.
        /// </summary>
        [DebuggerStepThrough]
        internal static void SetDataClass(DataContextProperty element, global::LannoTo.ORDesigner.DataClass newDataClass)
        {
            // Replaces any existing link from this data-context property with a link to the new
            // data class, keeping the ZeroOne rule.
            DomainRoleInfo.SetLinkedElement(element, DataContextPropertyDomainRoleId, newDataClass);
        }

        /// <summary>
        /// Finds one DataClassReferencesDataContextProperties links with linked DataClass from DataContextProperty element collection.
        /// </summary>
        /// <param name="dataContextPropertyInstance">The DataContextProperty element to search from.</param>
        /// <returns>DataClassReferencesDataContextProperties link</returns>
        [DebuggerStepThrough]
        internal static DataClassReferencesDataContextProperties GetLinkToDataClass(DataContextProperty dataContextPropertyInstance)
        {
            // ZeroOne means this list normally holds zero or one link.
            IList<DataClassReferencesDataContextProperties> linkList = DomainRoleInfo.GetElementLinks<DataClassReferencesDataContextProperties>(dataContextPropertyInstance, DataContextPropertyDomainRoleId);
            // Returns null rather than throwing when the property is not linked.
            return linkList.Count == 0 ? null : linkList[0];
        }

        /// <summary>
        /// Gets all DataClassReferencesDataContextProperties links between two elements.
        /// </summary>
        [DebuggerStepThrough]
        internal static ReadOnlyCollection<DataClassReferencesDataContextProperties> GetLinks(DataClass source, DataContextProperty target)
        {
            // Built into a fresh list so callers get a read-only snapshot, not a live view.
            List<DataClassReferencesDataContextProperties> results = new List<DataClassReferencesDataContextProperties>();
            IList<DataClassReferencesDataContextProperties> links = DomainRoleInfo.GetElementLinks<DataClassReferencesDataContextProperties>(source, DataClassReferencesDataContextProperties.DataClassDomainRoleId);
            foreach (DataClassReferencesDataContextProperties link in links)
            {
                // target is dereferenced, so a null target throws as soon as the source has any
                // link.
                if (target.Equals(link.DataContextProperty))
                    results.Add(link);
            }
            // An empty read-only collection is returned, never null, when nothing matches.
            return results.AsReadOnly();
        }

        /// <summary>
        /// Returns the first link between the two elements, or null when they are not linked.
        /// </summary>
        [DebuggerStepThrough]
        internal static DataClassReferencesDataContextProperties GetLink(DataClass  source, DataContextProperty  target)
        {
            // Scans only the links leaving the source data class.
            IList<DataClassReferencesDataContextProperties> links = DomainRoleInfo.GetElementLinks<DataClassReferencesDataContextProperties>(source, DataClassReferencesDataContextProperties.DataClassDomainRoleId);
            foreach (DataClassReferencesDataContextProperties link in links)
            {
                if (target.Equals(link.DataContextProperty))
                    return link;
            }
            // Null signals that the pair has no link.
            return null;
        }

        #endregion
    }
}
