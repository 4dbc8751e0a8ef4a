namespace LannoTo.ORDesigner
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	
	#region AssociationHasReverseProperty domain class
	/// <summary>
	/// Domain relationship AssociationHasReverseProperty.
	/// </summary>
	[CLSCompliant(true)]
	[DomainRelationship]
	[DomainObjectId("58a75ede-ac74-4a3d-bf23-f949b194efbf")]
	[DisplayNameResource("LannoTo.ORDesigner.AssociationHasReverseProperty.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"), DescriptionResource("LannoTo.ORDesigner.AssociationHasReverseProperty.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	public class AssociationHasReverseProperty : ElementLink
	{
		#region Constructor, domain properties
		/// <summary>
		/// AssociationHasReverseProperty domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x58a75ede, 0xac74, 0x4a3d, 0xbf, 0x23, 0xf9, 0x49, 0xb1, 0x94, 0xef, 0xbf);

		/// <summary>
		/// AssociationHasReverseProperty domain relationship constructor.
		/// </summary>
		internal AssociationHasReverseProperty(Association source, AssociationProperty target)
			: base(source != null ? source.Partition : null,
				new RoleAssignment[] {
				new RoleAssignment(AssociationDomainRoleId, source),
				new RoleAssignment(AssociationPropertyDomainRoleId, target) }, null)
		{
		}

		#region Constructor
		/// <summary>
		/// AssociationHasReverseProperty domain relationship constructor.
		/// </summary>
		public AssociationHasReverseProperty(Store store, params RoleAssignment[] roleAssignments)
			: this(store != null ? store.DefaultPartition : null, roleAssignments, null)
		{
		}

		/// <summary>
		/// AssociationHasReverseProperty domain relationship constructor.
		/// </summary>
		public AssociationHasReverseProperty(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// AssociationHasReverseProperty domain relationship constructor.
		/// </summary>
		public AssociationHasReverseProperty(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// AssociationHasReverseProperty domain relationship constructor.
		/// </summary>
		public AssociationHasReverseProperty(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#endregion

		#region AssociationDomainRole domain role
		/// <summary>
		/// AssociationHasReverseProperty domain role 'Association'.
		/// Source role of the AssociationHasReverseProperty domain relationship.
		/// An Association can play this 'Association' role in more than one domain relationship.
		/// </summary>
		public static readonly Guid AssociationDomainRoleId = new Guid(0xa8bd943b, 0x9836, 0x4e96, 0x81, 0xe9, 0x4d, 0x0a, 0x8b, 0xeb, 0xbc, 0x7e);
		#region Association domain property code

		#region Association domain property CLR Get accessor
		/// <summary>
		/// Gets the AssociationHasReverseProperty domain property 'Association'.
		/// </summary>
		[DomainObjectId("a8bd943b-9836-4e96-81e9-4d0a8bebbc7e")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "ParentReferenceProperty", Multiplicity = Multiplicity.One, PropertyDisplayNameKey = "LannoTo.ORDesigner.AssociationHasReverseProperty/Association.PropertyDisplayName")]
		[DescriptionResource("LannoTo.ORDesigner.AssociationHasReverseProperty/Association.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.AssociationHasReverseProperty/Association.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.AssociationHasReverseProperty/Association.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		internal virtual Association Association
		{
			// DebuggerStepThrough makes the debugger step over these accessors instead of into
			// them, because they only forward to DomainRoleInfo.
			[DebuggerStepThrough]
			get
			{
				// The explicit cast throws if the role player is not an Association, unlike the
				// "as" casts in the static helpers, which yield null.
				return (Association)DomainRoleInfo.GetRolePlayer(this, AssociationHasReverseProperty.AssociationDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// This moves the source end of this existing link to another Association. Like any
				// change to the store, it must run inside an open store transaction.
				DomainRoleInfo.SetRolePlayer(this, AssociationHasReverseProperty.AssociationDomainRoleId, value);
			}
		}
		#endregion
		#endregion

		#region Convenience methods to convert from the domain role type to the domain relationship type

		/// <summary>
		/// Convenience method to get verb phrase 'ForwardAssociation' from domain role 'AssociationProperty'.
		/// Gets the linked element acting as 'Association'.
		/// </summary>
		/// <param name="element">Instance of 'AssociationProperty'.</param>
		/// <returns>Element linked to the input as 'Association'.</returns>
		[DebuggerStepThrough]
		internal static Association GetForwardAssociation(AssociationProperty element)
		{
			// Looking up from the AssociationProperty side through its own role id gives the
			// player at the opposite end. The result is null when no link exists, because "as"
			// turns a missing or mistyped player into null.
			return DomainRoleInfo.GetLinkedElement(element, AssociationHasReverseProperty.AssociationPropertyDomainRoleId) as Association;
		}

		/// <summary>
		/// Convenience method to set verb phrase 'ForwardAssociation' for domain role 'AssociationProperty'.
		/// Set the linked element acting as 'Association'.
		/// </summary>
		/// <param name="element">Instance of 'AssociationProperty'.</param>
		/// <param name="newAssociation">New 'Association' to be set.</param>
		[DebuggerStepThrough]
		internal static void SetForwardAssociation(AssociationProperty element, Association newAssociation)
		{
			// The AssociationProperty role has multiplicity One, so setting a new Association
			// replaces any existing link from this element rather than adding a second one.
			DomainRoleInfo.SetLinkedElement(element, AssociationPropertyDomainRoleId, newAssociation);
		}
		#endregion
		#endregion

		#region AssociationPropertyDomainRole domain role
		/// <summary>
		/// AssociationHasReverseProperty domain role 'AssociationProperty'.
		/// Target role of the AssociationHasReverseProperty domain relationship.
		/// An AssociationProperty can play this 'AssociationProperty' role in more than one domain relationship.
		/// </summary>
		public static readonly Guid AssociationPropertyDomainRoleId = new Guid(0xff118a0b, 0x321a, 0x4cbe, 0x88, 0xd5, 0x0a, 0x75, 0xec, 0x55, 0x5a, 0x1d);
		#region AssociationProperty domain property code

		#region AssociationProperty domain property CLR Get accessor
		/// <summary>
		/// Gets the AssociationHasReverseProperty domain property 'AssociationProperty'.
		/// </summary>
		[DomainObjectId("ff118a0b-321a-4cbe-88d5-0a75ec555a1d")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "ForwardAssociation", Multiplicity = Multiplicity.One, PropertyDisplayNameKey = "LannoTo.ORDesigner.AssociationHasReverseProperty/AssociationProperty.PropertyDisplayName")]
		[DescriptionResource("LannoTo.ORDesigner.AssociationHasReverseProperty/AssociationProperty.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.AssociationHasReverseProperty/AssociationProperty.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[Browsable(false), ReadOnly(true)]
		internal virtual AssociationProperty AssociationProperty
		{
			[DebuggerStepThrough]
			get
			{
				// The explicit cast throws if the target player is not an AssociationProperty.
				return (AssociationProperty)DomainRoleInfo.GetRolePlayer(this, AssociationHasReverseProperty.AssociationPropertyDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// The target role is marked ReadOnly(true) for the property grid, but code can
				// still repoint it here.
				DomainRoleInfo.SetRolePlayer(this, AssociationHasReverseProperty.AssociationPropertyDomainRoleId, value);
			}
		}
		#endregion
		#endregion

		#region Convenience methods to convert from the domain role type to the domain relationship type

		/// <summary>
		/// Convenience method to get verb phrase 'ParentReferenceProperty' from domain role 'Association'.
		/// Gets the linked element acting as 'AssociationProperty'.
		/// </summary>
		/// <param name="element">Instance of 'Association'.</param>
		/// <returns>Element linked to the input as 'AssociationProperty'.</returns>
		[DebuggerStepThrough]
		internal static AssociationProperty GetParentReferenceProperty(Association element)
		{
			// The Association role is also multiplicity One, so this yields the single reverse
			// property, or null when none is linked.
			return DomainRoleInfo.GetLinkedElement(element, AssociationHasReverseProperty.AssociationDomainRoleId) as AssociationProperty;
		}

		/// <summary>
		/// Convenience method to set verb phrase 'ParentReferenceProperty' for domain role 'Association'.
		/// Set the linked element acting as 'AssociationProperty'.
		/// </summary>
		/// <param name="element">Instance of 'Association'.</param>
		/// <param name="newAssociationProperty">New 'AssociationProperty' to be set.</param>
		[DebuggerStepThrough]
		internal static void SetParentReferenceProperty(Association element, AssociationProperty newAssociationProperty)
		{
			// This replaces the Association's current reverse-property link instead of adding
			// another one.
			DomainRoleInfo.SetLinkedElement(element, AssociationDomainRoleId, newAssociationProperty);
		}
		#endregion
		#endregion

		#region Convenience methods to convert from the domain role type to the domain relationship type

		/// <summary>
		/// Convenience method to get the link element from the source end.
		/// </summary>
		[DebuggerStepThrough]
		internal static AssociationHasReverseProperty GetLinkToParentReferenceProperty(Association associationInstance)
		{
			// Both ends have multiplicity One, so this list holds at most one link in a consistent
			// model.
			IList<AssociationHasReverseProperty> links = DomainRoleInfo.GetElementLinks<AssociationHasReverseProperty>(associationInstance, AssociationHasReverseProperty.AssociationDomainRoleId);
			if (links.Count == 0)
			{
				// An unlinked Association gives null here, not an exception.
				return null;
			}
			// Only the first link is returned. Any further links that an inconsistent model might
			// hold are ignored.
			return links[0];
		}

		/// <summary>
		/// Convenience method to get the link element from the target end.
		/// </summary>
		[DebuggerStepThrough]
		internal static AssociationHasReverseProperty GetLinkToForwardAssociation(AssociationProperty associationPropertyInstance)
		{
			// This is the same lookup as above, but from the target end, using the
			// AssociationProperty role id.
			IList<AssociationHasReverseProperty> links = DomainRoleInfo.GetElementLinks<AssociationHasReverseProperty>(associationPropertyInstance, AssociationHasReverseProperty.AssociationPropertyDomainRoleId);
			if (links.Count == 0)
			{
				return null;
			}
			return links[0];
		}

		/// <summary>
		/// Convenience method to get all the link elements relating a particular element pair.
		/// </summary>
		[DebuggerStepThrough]
		internal static ReadOnlyCollection<AssociationHasReverseProperty> GetLinks(Association source, AssociationProperty target)
		{
			// A new list is built on every call, so callers never share or change the store's own
			// link list.
			List<AssociationHasReverseProperty> returnvalue = new List<AssociationHasReverseProperty>();
			// The search starts from the source end. Only links whose source is this Association
			// are candidates.
			IList<AssociationHasReverseProperty> links = DomainRoleInfo.GetElementLinks<AssociationHasReverseProperty>(source, AssociationHasReverseProperty.AssociationDomainRoleId);
			foreach (AssociationHasReverseProperty link in links)
			{
				// Equals is called on target, so target must not be null. Source must not be null
				// either, for the lookup above.
				if (target.Equals(link.AssociationProperty))
				{
					returnvalue.Add(link);
				}
			}
			// The read-only wrapper keeps callers from adding to the result. An empty collection,
			// never null, means no match.
			return returnvalue.AsReadOnly();
		}

		/// <summary>
		/// Convenience method to get one link element relating a particular element pair.
		/// </summary>
		[DebuggerStepThrough]
		internal static AssociationHasReverseProperty GetLink(Association source, AssociationProperty target)
		{
			// This scans the same links as GetLinks but stops at the first match. The two methods
			// differ only when duplicate links exist.
			IList<AssociationHasReverseProperty> links = DomainRoleInfo.GetElementLinks<AssociationHasReverseProperty>(source, AssociationHasReverseProperty.AssociationDomainRoleId);
			foreach (AssociationHasReverseProperty link in links)
			{
				// As in GetLinks, a null target throws here.
				if (target.Equals(link.AssociationProperty))
				{
					return link;
				}
			}
			// Null means no link joins this pair.
			return null;
		}
		#endregion
	}
	#endregion


	#region ClassHasRelatedMethods domain class
	/// <summary>
	/// Domain relationship ClassHasRelatedMethods.
	/// </summary>
	[DomainRelationship]
	[DomainObjectId("6a4d4de4-471c-4a7e-a288-5e4fe1c5911b")]
	[DisplayNameResource("LannoTo.ORDesigner.ClassHasRelatedMethods.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"), DescriptionResource("LannoTo.ORDesigner.ClassHasRelatedMethods.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	internal class ClassHasRelatedMethods : ElementLink
	{
		#region Constructor, domain properties
		/// <summary>
		/// ClassHasRelatedMethods domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x6a4d4de4, 0x471c, 0x4a7e, 0xa2, 0x88, 0x5e, 0x4f, 0xe1, 0xc5, 0x91, 0x1b);

		/// <summary>
		/// ClassHasRelatedMethods domain relationship constructor.
		/// </summary>
		internal ClassHasRelatedMethods(DataClass source, RelatedMethod target)
			: base(source != null ? source.Partition : null,
				new RoleAssignment[] {
				new RoleAssignment(ClassHasRelatedMethods.DataClassDomainRoleId, source),
				new RoleAssignment(ClassHasRelatedMethods.RelatedMethodDomainRoleId, target) }, null)
		{
		}

		#region Constructor
		/// <summary>
		/// ClassHasRelatedMethods domain relationship constructor.
		/// </summary>
		public ClassHasRelatedMethods(Store store, params RoleAssignment[] roleAssignments)
			: this(store != null ? store.DefaultPartition : null, roleAssignments, null)
		{
		}

		/// <summary>
		/// ClassHasRelatedMethods domain relationship constructor.
		/// </summary>
		public ClassHasRelatedMethods(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// ClassHasRelatedMethods domain relationship constructor.
		/// </summary>
		public ClassHasRelatedMethods(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// ClassHasRelatedMethods domain relationship constructor.
		/// </summary>
		public ClassHasRelatedMethods(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#endregion

		#region DataClassDomainRole domain role
		/// <summary>
		/// ClassHasRelatedMethods domain role 'DataClass'.
		/// Source role of the ClassHasRelatedMethods domain relationship.
		/// An DataClass can play this 'DataClass' role in more than one domain relationship.
		/// </summary>
		public static readonly Guid DataClassDomainRoleId = new Guid(0xd1d5a2af, 0xa1bb, 0x45a8, 0x9f, 0x79, 0xea, 0x0f, 0x16, 0x01, 0x36, 0xba);
		#region DataClass domain property code

		#region DataClass domain property CLR Get accessor
		/// <summary>
		/// Gets the ClassHasRelatedMethods domain property 'DataClass'.
		/// </summary>
		[DomainObjectId("d1d5a2af-a1bb-45a8-9f79-ea0f160136ba")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "RelatedMethod", Multiplicity = Multiplicity.ZeroMany, PropertyDisplayNameKey = "LannoTo.ORDesigner.ClassHasRelatedMethods/DataClass.PropertyDisplayName")]
		[DescriptionResource("LannoTo.ORDesigner.ClassHasRelatedMethods/DataClass.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.ClassHasRelatedMethods/DataClass.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual DataClass DataClass
		{
			[DebuggerStepThrough]
			get
			{
				// The explicit cast throws if the source player is not a DataClass.
				return (DataClass)DomainRoleInfo.GetRolePlayer(this, ClassHasRelatedMethods.DataClassDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Repointing the source moves this method to another class. A store transaction
				// must be open.
				DomainRoleInfo.SetRolePlayer(this, ClassHasRelatedMethods.DataClassDomainRoleId, value);
			}
		}
		#endregion
		#endregion

		#region Convenience methods to convert from the domain role type to the domain relationship type

		/// <summary>
		/// Convenience method to get verb phrase 'DataClass' from domain role 'RelatedMethod'.
		/// Gets the linked element acting as 'DataClass'.
		/// </summary>
		/// <param name="element">Instance of 'RelatedMethod'.</param>
		/// <returns>Element linked to the input as 'DataClass'.</returns>
		[DebuggerStepThrough]
		internal static DataClass GetDataClass(RelatedMethod element)
		{
			// RelatedMethod has multiplicity One on its side, so there is at most one owning
			// DataClass. The result is null when the method is unlinked.
			return DomainRoleInfo.GetLinkedElement(element, ClassHasRelatedMethods.RelatedMethodDomainRoleId) as DataClass;
		}

		/// <summary>
		/// Convenience method to set verb phrase 'DataClass' for domain role 'RelatedMethod'.
		/// Set the linked element acting as 'DataClass'.
		/// </summary>
		/// <param name="element">Instance of 'RelatedMethod'.</param>
		/// <param name="newDataClass">New 'DataClass' to be set.</param>
		[DebuggerStepThrough]
		internal static void SetDataClass(RelatedMethod element, DataClass newDataClass)
		{
			// This replaces the method's current DataClass link, because the RelatedMethod role
			// allows only one.
			DomainRoleInfo.SetLinkedElement(element, ClassHasRelatedMethods.RelatedMethodDomainRoleId, newDataClass);
		}
		#endregion
		#endregion

		#region RelatedMethodDomainRole domain role
		/// <summary>
		/// ClassHasRelatedMethods domain role 'RelatedMethod'.
		/// Target role of the ClassHasRelatedMethods domain relationship.
		/// An RelatedMethod can play this 'RelatedMethod' role in more than one domain relationship.
		/// </summary>
		public static readonly Guid RelatedMethodDomainRoleId = new Guid(0x05afb18c, 0x0b03, 0x44a3, 0x89, 0xa4, 0xec, 0x2f, 0x23, 0xf2, 0xa8, 0x0e);
		#region RelatedMethod domain property code

		#region RelatedMethod domain property CLR Get accessor
		/// <summary>
		/// Gets the ClassHasRelatedMethods domain property 'RelatedMethod'.
		/// </summary>
		[DomainObjectId("05afb18c-0b03-44a3-89a4-ec2f23f2a80e")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "DataClass", Multiplicity = Multiplicity.One, PropertyDisplayNameKey = "LannoTo.ORDesigner.ClassHasRelatedMethods/RelatedMethod.PropertyDisplayName")]
		[DescriptionResource("LannoTo.ORDesigner.ClassHasRelatedMethods/RelatedMethod.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.ClassHasRelatedMethods/RelatedMethod.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		internal virtual RelatedMethod RelatedMethod
		{
			[DebuggerStepThrough]
			get
			{
				// The explicit cast throws if the target player is not a RelatedMethod.
				return (RelatedMethod)DomainRoleInfo.GetRolePlayer(this, ClassHasRelatedMethods.RelatedMethodDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// This repoints the target end. The DataClass end stays the same.
				DomainRoleInfo.SetRolePlayer(this, ClassHasRelatedMethods.RelatedMethodDomainRoleId, value);
			}
		}
		#endregion
		#endregion

		#region Convenience methods to convert from the domain role type to the domain relationship type

		/// <summary>
		/// Convenience method to get verb phrase 'RelatedMethod' from domain role 'DataClass'.
		/// Gets the linked elements acting as 'RelatedMethod'.
		/// </summary>
		/// <param name="element">Instance of 'DataClass'.</param>
		/// <returns>Read only list of elements linked to the input as 'RelatedMethod'.</returns>
		[DebuggerStepThrough]
		internal static LinkedElementCollection<RelatedMethod> GetRelatedMethod(DataClass element)
		{
			// The DataClass role is ZeroMany, so a class can hold any number of methods. This
			// collection is a view over the links, not a copy, so it follows later link changes.
			return new LinkedElementCollection<RelatedMethod>(element, ClassHasRelatedMethods.DataClassDomainRoleId);
		}

		/// <summary>
		/// Convenience method to get the link elements from the source end.
		/// </summary>
		[DebuggerStepThrough]
		internal static ReadOnlyCollection<ClassHasRelatedMethods> GetLinksToRelatedMethod(DataClass dataClassInstance)
		{
			// This returns every link from the class, which is an empty collection when the class
			// has no methods.
			return DomainRoleInfo.GetElementLinks<ClassHasRelatedMethods>(dataClassInstance, ClassHasRelatedMethods.DataClassDomainRoleId);
		}

		/// <summary>
		/// Convenience method to get the link element from the target end.
		/// </summary>
		[DebuggerStepThrough]
		internal static ClassHasRelatedMethods GetLinkToDataClass(RelatedMethod relatedMethodInstance)
		{
			// Each RelatedMethod has at most one DataClass link, so taking the first is enough.
			IList<ClassHasRelatedMethods> links = DomainRoleInfo.GetElementLinks<ClassHasRelatedMethods>(relatedMethodInstance, ClassHasRelatedMethods.RelatedMethodDomainRoleId);
			if (links.Count == 0)
			{
				// An orphan RelatedMethod gives null here.
				return null;
			}
			return links[0];
		}

		/// <summary>
		/// Convenience method to get all the link elements relating a particular element pair.
		/// </summary>
		[DebuggerStepThrough]
		internal static ReadOnlyCollection<ClassHasRelatedMethods> GetLinks(DataClass source, RelatedMethod target)
		{
			// This is a fresh list for each call. An empty result means the pair is not linked.
			List<ClassHasRelatedMethods> returnvalue = new List<ClassHasRelatedMethods>();
			IList<ClassHasRelatedMethods> links = DomainRoleInfo.GetElementLinks<ClassHasRelatedMethods>(source, ClassHasRelatedMethods.DataClassDomainRoleId);
			foreach (ClassHasRelatedMethods link in links)
			{
				// A null target throws here.
				if (target.Equals(link.RelatedMethod))
				{
					returnvalue.Add(link);
				}
			}
			// The returned collection cannot be changed through this wrapper.
			return returnvalue.AsReadOnly();
		}

		/// <summary>
		/// Convenience method to get one link element relating a particular element pair.
		/// </summary>
		[DebuggerStepThrough]
		internal static ClassHasRelatedMethods GetLink(DataClass source, RelatedMethod target)
		{
			IList<ClassHasRelatedMethods> links = DomainRoleInfo.GetElementLinks<ClassHasRelatedMethods>(source, ClassHasRelatedMethods.DataClassDomainRoleId);
			foreach (ClassHasRelatedMethods link in links)
			{
				// This returns on the first match, so if duplicates exist, the later ones are not
				// returned.
				if (target.Equals(link.RelatedMethod))
				{
					return link;
				}
			}
			// Null means no link joins this class and this method.
			return null;
		}
		#endregion
		#endregion
	}
	#endregion
}
