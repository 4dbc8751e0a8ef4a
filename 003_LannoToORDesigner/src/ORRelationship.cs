/*
 * Defines two domain relationships for a Visual Studio Modeling store. Each is an ElementLink
 * subclass that joins one source element to one target element through a pair of role Guids: one
 * joins a DataContext to a DesignConnection, the other joins an Association to an
 * AssociationProperty. Each class has constructors that choose the store partition, and instance
 * properties that read or re-point one end of an existing link. Static accessors read or set the
 * element linked to a given element, and lookups return the link objects themselves. Every static
 * call passes the role that the given element plays, and DomainRoleInfo answers with the element
 * or links at the opposite end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using LannoTo.ORDesigner.UI;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// 定义 DataContextHasDesignConnection 关系类。
    /// </summary>
    [DisplayNameResource("LannoTo.ORDesigner.DataContextHasDesignConnection.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DescriptionResource("LannoTo.ORDesigner.DataContextHasDesignConnection.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DomainRelationship]
    [DomainObjectId("d5dc2eaf-a43b-454e-946a-d90c3ed166ae")]
    internal class DataContextHasDesignConnection : ElementLink
    {
        /// <summary>
        /// Same value as the class's DomainObjectId attribute, written as a Guid constructor.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0xd5dc2eaf, 0xa43b, 0x454e, 0x94, 0x6a, 0xd9, 0x0c, 0x3e, 0xd1, 0x66, 0xae);

        /// <summary>
        /// Source role id, equal to the DomainObjectId on the DesignConnection property below; a
        /// DataContext plays this role. Every lookup that starts from a DataContext passes this id.
        /// </summary>
        public static readonly Guid DesignConnectionDomainRoleId = new Guid(0xc36d2aa3, 0x8465, 0x4a61, 0xb4, 0x9b, 0x19, 0xae, 0x15, 0xf6, 0xfa, 0xc6);

        /// <summary>
        /// Target role id, equal to the DomainObjectId on the DataContext property below; a
        /// DesignConnection plays this role. Lookups that start from a DesignConnection pass this
        /// id.
        /// </summary>
        public static readonly Guid DataContextDomainRoleId = new Guid(0x5a0ffd94, 0x147a, 0x4fce, 0x8a, 0x7d, 0x02, 0x0a, 0x92, 0x88, 0xa5, 0xb2);

        /// <summary>
        /// Puts source in the DesignConnection role and target in the DataContext role, matching
        /// the property types below. The link goes into the source's partition; a null source hands
        /// a null partition to the ElementLink constructor.
        /// </summary>
        internal DataContextHasDesignConnection(
            DataContext source,
            DesignConnection target)
            : base((source != null) ? source.Partition : null, new RoleAssignment[]
            {
                new RoleAssignment(DataContextHasDesignConnection.DesignConnectionDomainRoleId, source),
                new RoleAssignment(DataContextHasDesignConnection.DataContextDomainRoleId, target)
            }, null)
        {
        }

        /// <summary>
        /// Store overloads place the link in the store's default partition, and a null store yields
        /// a null partition. The caller supplies the role players as RoleAssignment pairs.
        /// </summary>
        public DataContextHasDesignConnection(Store store, params RoleAssignment[] roleAssignments)
            : base((store != null) ? store.DefaultPartition : null, roleAssignments, null)
        {
        }

        /// <summary>
        /// Like the previous overload, but also forwards property assignments for the new link.
        /// </summary>
        public DataContextHasDesignConnection(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base((store != null) ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
        {
        }

        /// <summary>
        /// Partition overloads take the partition directly instead of the store default.
        /// </summary>
        public DataContextHasDesignConnection(Partition partition, params RoleAssignment[] roleAssignments)
            : base(partition, roleAssignments, null)
        {
        }

        public DataContextHasDesignConnection(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }

        /// <summary>
        /// Source end of the link, played by a DataContext. Browsable(false) keeps it out of the
        /// property grid. Multiplicity is declared One here and ZeroOne on the opposite role.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContextHasDesignConnection/DesignConnection.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataContextHasDesignConnection/DesignConnection.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContextHasDesignConnection/DesignConnection.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Source, PropertyName = "DesignConnection", PropertyDisplayNameKey = "LannoTo.ORDesigner.DataContextHasDesignConnection/DesignConnection.PropertyDisplayName", Multiplicity = Multiplicity.One)]
        [TypeConverter(typeof(DesignConnectionConverter))]
        [Browsable(false)]
        [DomainObjectId("c36d2aa3-8465-4a61-b49b-19ae15f6fac6")]
        internal virtual DataContext DesignConnection
        {
            [DebuggerStepThrough]
            get
            {
                // A null player passes through the cast, but a player of any other type throws
                // InvalidCastException.
                return (DataContext)DomainRoleInfo.GetRolePlayer(this, DesignConnectionDomainRoleId);
            }
            [DebuggerStepThrough]
            set
            {
                // Moves this existing link's source end to value; it does not create a new link.
                DomainRoleInfo.SetRolePlayer(this, DesignConnectionDomainRoleId, value);
            }
        }

        [DebuggerStepThrough]
        internal static DataContext GetDataContext(DesignConnection element)
        {
            // The element plays the target role, so the source end comes back; the as cast gives
            // null when nothing is linked or the result is not a DataContext.
            return DomainRoleInfo.GetLinkedElement(element, DataContextDomainRoleId) as DataContext;
        }

        [DebuggerStepThrough]
        internal static void SetDataContext(DesignConnection element, DataContext newDesignConnection)
        {
            // Links element, in the target role, to newDesignConnection, which is typed
            // DataContext and becomes the source end.
            DomainRoleInfo.SetLinkedElement(element, DataContextDomainRoleId, newDesignConnection);
        }

        /// <summary>
        /// Target end of the link, played by a DesignConnection; hidden from nothing, it stays
        /// browsable unlike the source end.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContextHasDesignConnection/DataContext.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataContextHasDesignConnection/DataContext.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Target, PropertyName = "DataContext", PropertyDisplayNameKey = "LannoTo.ORDesigner.DataContextHasDesignConnection/DataContext.PropertyDisplayName", Multiplicity = Multiplicity.ZeroOne)]
        [DomainObjectId("5a0ffd94-147a-4fce-8a7d-020a9288a5b2")]
        internal virtual DesignConnection DataContext
        {
            [DebuggerStepThrough]
            get
            {
                // Cast fails the same way as the source getter if the player has another type.
                return (DesignConnection)DomainRoleInfo.GetRolePlayer(this, DataContextDomainRoleId);
            }
            [DebuggerStepThrough]
            set
            {
                // Re-points this link's target end to value.
                DomainRoleInfo.SetRolePlayer(this, DataContextDomainRoleId, value);
            }
        }

        [DebuggerStepThrough]
        internal static DesignConnection GetDesignConnection(DataContext element)
        {
            // The element plays the source role, so the DesignConnection at the target end is
            // returned, or null when none is linked.
            return DomainRoleInfo.GetLinkedElement(element, DesignConnectionDomainRoleId) as DesignConnection;
        }

        [DebuggerStepThrough]
        internal static void SetDesignConnection(DataContext element, DesignConnection newDataContext)
        {
            // newDataContext is typed DesignConnection and becomes the target end of the link from
            // element.
            DomainRoleInfo.SetLinkedElement(element, DesignConnectionDomainRoleId, newDataContext);
        }

        [DebuggerStepThrough]
        internal static DataContextHasDesignConnection GetLinkToDesignConnection(DataContext designConnectionInstance)
        {
            // Collects every link in which designConnectionInstance, a DataContext, plays the
            // source role.
            IList<DataContextHasDesignConnection> links = DomainRoleInfo.GetElementLinks<DataContextHasDesignConnection>(designConnectionInstance, DesignConnectionDomainRoleId);
            if (links.Count == 0)
            {
                // An empty list means this DataContext has no link of this kind.
                return null;
            }
            // Only the first link is returned; any further links in the list are ignored.
            return links[0];
        }

        [DebuggerStepThrough]
        internal static DataContextHasDesignConnection GetLinkToDataContext(DesignConnection dataContextInstance)
        {
            // Same lookup from the DesignConnection side, through the target role.
            IList<DataContextHasDesignConnection> links = DomainRoleInfo.GetElementLinks<DataContextHasDesignConnection>(dataContextInstance, DataContextDomainRoleId);
            if (links.Count == 0)
            {
                return null;
            }
            return links[0];
        }

        [DebuggerStepThrough]
        internal static ReadOnlyCollection<DataContextHasDesignConnection> GetLinks(DataContext source, DesignConnection target)
        {
            // A fresh list, so the read-only view returned below does not wrap the list handed
            // back by DomainRoleInfo.
            List<DataContextHasDesignConnection> result = new List<DataContextHasDesignConnection>();
            // Only links where source plays the source role are scanned; each is then checked
            // against target.
            IList<DataContextHasDesignConnection> links = DomainRoleInfo.GetElementLinks<DataContextHasDesignConnection>(source, DesignConnectionDomainRoleId);
            foreach (DataContextHasDesignConnection link in links)
            {
                // Calls target's Equals on each link's target end, so a null target throws
                // NullReferenceException once any link exists. Example: a DataContext linked once
                // to connection A returns a one-item collection for A and an empty one for B.
                if (((object)target).Equals(link.DataContext))
                {
                    result.Add(link);
                }
            }
            // Empty read-only collection when no link matches.
            return result.AsReadOnly();
        }

        [DebuggerStepThrough]
        internal static DataContextHasDesignConnection GetLink(DataContext source, DesignConnection target)
        {
            // Same scan as GetLinks, but it returns at the first match instead of collecting all
            // of them.
            IList<DataContextHasDesignConnection> links = DomainRoleInfo.GetElementLinks<DataContextHasDesignConnection>(source, DesignConnectionDomainRoleId);
            foreach (DataContextHasDesignConnection link in links)
            {
                if (((object)target).Equals(link.DataContext))
                {
                    return link;
                }
            }
            // No link joins source to target.
            return null;
        }
    }

    /// <summary>
    /// 定义 AssociationHasForwardProperty 关系类。
    /// </summary>
    [DisplayNameResource("LannoTo.ORDesigner.AssociationHasForwardProperty.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DescriptionResource("LannoTo.ORDesigner.AssociationHasForwardProperty.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DomainRelationship]
    [CLSCompliant(true)]
    [DomainObjectId("2697f909-a6d6-40ef-8636-14d52af99c6c")]
    public class AssociationHasForwardProperty : ElementLink
    {
        /// <summary>
        /// Same value as the class's DomainObjectId attribute.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0x2697f909, 0xa6d6, 0x40ef, 0x86, 0x36, 0x14, 0xd5, 0x2a, 0xf9, 0x9c, 0x6c);

        /// <summary>
        /// Source role id, equal to the Association property's DomainObjectId; an Association plays
        /// this role. Here each role id is named after the element type that plays it.
        /// </summary>
        public static readonly Guid AssociationDomainRoleId = new Guid(0x307dafa4, 0x6c51, 0x4311, 0xba, 0x8c, 0x69, 0xca, 0x5e, 0x9e, 0x76, 0x68);

        /// <summary>
        /// Target role id, equal to the AssociationProperty property's DomainObjectId; an
        /// AssociationProperty plays this role.
        /// </summary>
        public static readonly Guid AssociationPropertyDomainRoleId = new Guid(0xf0e043ba, 0x5513, 0x4e30, 0x80, 0x09, 0x0a, 0x57, 0xd1, 0xed, 0x06, 0xa1);

        /// <summary>
        /// Puts source in the Association role and target in the AssociationProperty role, in the
        /// source's partition; a null source passes a null partition.
        /// </summary>
        internal AssociationHasForwardProperty(
            Association source,
            AssociationProperty target)
            : base((source != null) ? source.Partition : null, new RoleAssignment[]
            {
                new RoleAssignment(AssociationHasForwardProperty.AssociationDomainRoleId, source),
                new RoleAssignment(AssociationHasForwardProperty.AssociationPropertyDomainRoleId, target)
            }, null)
        {
        }

        /// <summary>
        /// Uses the store's default partition; a null store yields a null partition.
        /// </summary>
        public AssociationHasForwardProperty(Store store, params RoleAssignment[] roleAssignments)
            : base((store != null) ? store.DefaultPartition : null, roleAssignments, null)
        {
        }

        /// <summary>
        /// Also forwards property assignments for the new link.
        /// </summary>
        public AssociationHasForwardProperty(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base((store != null) ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
        {
        }

        /// <summary>
        /// Partition overloads take the caller's partition directly.
        /// </summary>
        public AssociationHasForwardProperty(Partition partition, params RoleAssignment[] roleAssignments)
            : base(partition, roleAssignments, null)
        {
        }

        public AssociationHasForwardProperty(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }

        /// <summary>
        /// Source end, hidden from the property grid and declared ZeroOne. Its PropertyName,
        /// ChildCollectionProperty, matches the static accessor that starts from an Association.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.AssociationHasForwardProperty/Association.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.AssociationHasForwardProperty/Association.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.AssociationHasForwardProperty/Association.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Source, PropertyName = "ChildCollectionProperty", PropertyDisplayNameKey = "LannoTo.ORDesigner.AssociationHasForwardProperty/Association.PropertyDisplayName", Multiplicity = Multiplicity.ZeroOne)]
        [Browsable(false)]
        [DomainObjectId("307dafa4-6c51-4311-ba8c-69ca5e9e7668")]
        internal virtual Association Association
        {
            [DebuggerStepThrough]
            get
            {
                // Throws InvalidCastException if the source player is not an Association.
                return (Association)DomainRoleInfo.GetRolePlayer(this, AssociationDomainRoleId);
            }
            [DebuggerStepThrough]
            set
            {
                // Re-points this existing link's source end to value.
                DomainRoleInfo.SetRolePlayer(this, AssociationDomainRoleId, value);
            }
        }

        [DebuggerStepThrough]
        internal static Association GetReverseAssociation(AssociationProperty element)
        {
            // The AssociationProperty plays the target role, so the Association at the source end
            // comes back, or null when none is linked.
            return DomainRoleInfo.GetLinkedElement(element, AssociationPropertyDomainRoleId) as Association;
        }

        [DebuggerStepThrough]
        internal static void SetReverseAssociation(AssociationProperty element, Association newAssociation)
        {
            // Links element, as target, to newAssociation as source.
            DomainRoleInfo.SetLinkedElement(element, AssociationPropertyDomainRoleId, newAssociation);
        }

        /// <summary>
        /// Target end, also hidden and ZeroOne; its PropertyName, ReverseAssociation, matches the
        /// static accessor that starts from an AssociationProperty.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.AssociationHasForwardProperty/AssociationProperty.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.AssociationHasForwardProperty/AssociationProperty.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainRole(DomainRoleOrder.Target, PropertyName = "ReverseAssociation", PropertyDisplayNameKey = "LannoTo.ORDesigner.AssociationHasForwardProperty/AssociationProperty.PropertyDisplayName", Multiplicity = Multiplicity.ZeroOne)]
        [Browsable(false)]
        [DomainObjectId("f0e043ba-5513-4e30-8009-0a57d1ed06a1")]
        internal virtual AssociationProperty AssociationProperty
        {
            [DebuggerStepThrough]
            get
            {
                // Throws InvalidCastException if the target player is not an AssociationProperty.
                return (AssociationProperty)DomainRoleInfo.GetRolePlayer(this, AssociationPropertyDomainRoleId);
            }
            [DebuggerStepThrough]
            set
            {
                // Re-points this link's target end to value.
                DomainRoleInfo.SetRolePlayer(this, AssociationPropertyDomainRoleId, value);
            }
        }

        [DebuggerStepThrough]
        internal static AssociationProperty GetChildCollectionProperty(Association element)
        {
            // The Association plays the source role, so the AssociationProperty at the target end
            // is returned, or null.
            return DomainRoleInfo.GetLinkedElement(element, AssociationDomainRoleId) as AssociationProperty;
        }

        [DebuggerStepThrough]
        internal static void SetChildCollectionProperty(Association element, AssociationProperty newAssociationProperty)
        {
            // Links element, as source, to newAssociationProperty as target.
            DomainRoleInfo.SetLinkedElement(element, AssociationDomainRoleId, newAssociationProperty);
        }

        [DebuggerStepThrough]
        internal static AssociationHasForwardProperty GetLinkToChildCollectionProperty(Association associationInstance)
        {
            // Every link where associationInstance plays the source role.
            IList<AssociationHasForwardProperty> links = DomainRoleInfo.GetElementLinks<AssociationHasForwardProperty>(associationInstance, AssociationDomainRoleId);
            if (links.Count == 0)
            {
                return null;
            }
            // Only the first link is returned; any others are ignored.
            return links[0];
        }

        [DebuggerStepThrough]
        internal static AssociationHasForwardProperty GetLinkToReverseAssociation(AssociationProperty associationPropertyInstance)
        {
            // Same lookup from the AssociationProperty side, through the target role.
            IList<AssociationHasForwardProperty> links = DomainRoleInfo.GetElementLinks<AssociationHasForwardProperty>(associationPropertyInstance, AssociationPropertyDomainRoleId);
            if (links.Count == 0)
            {
                return null;
            }
            return links[0];
        }

        [DebuggerStepThrough]
        internal static ReadOnlyCollection<AssociationHasForwardProperty> GetLinks(Association source, AssociationProperty target)
        {
            // Fresh list backing the read-only result.
            List<AssociationHasForwardProperty> result = new List<AssociationHasForwardProperty>();
            IList<AssociationHasForwardProperty> links = DomainRoleInfo.GetElementLinks<AssociationHasForwardProperty>(source, AssociationDomainRoleId);
            foreach (AssociationHasForwardProperty link in links)
            {
                // A null target throws NullReferenceException once any link is scanned; with no
                // links it is never touched.
                if (((object)target).Equals(link.AssociationProperty))
                {
                    result.Add(link);
                }
            }
            // Empty read-only collection when nothing matches.
            return result.AsReadOnly();
        }

        [DebuggerStepThrough]
        internal static AssociationHasForwardProperty GetLink(Association source, AssociationProperty target)
        {
            // Same scan as GetLinks, stopping at the first link whose target end equals target.
            IList<AssociationHasForwardProperty> links = DomainRoleInfo.GetElementLinks<AssociationHasForwardProperty>(source, AssociationDomainRoleId);
            foreach (AssociationHasForwardProperty link in links)
            {
                if (((object)target).Equals(link.AssociationProperty))
                {
                    return link;
                }
            }
            // No link joins source to target.
            return null;
        }
    }
}
