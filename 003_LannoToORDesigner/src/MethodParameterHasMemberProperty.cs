/*
 * Models the link from a MethodParameter (source role, which must have exactly one member
 * property) to a MemberProperty (target role, which any number of method parameters may refer to),
 * registered under fixed GUIDs. Construction, import constructors and role access follow the same
 * DomainRoleInfo pattern: each helper passes the role ID the given element plays and gets back
 * what sits at the other end. From a method parameter the helpers return a single property or
 * link, or null when none is found; from a member property they return collections. The pair-based
 * lookups scan the method parameter's links and compare each link's target.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
	#region MethodParameterHasMemberProperty domain relationship


	/// <summary>
	/// There are no comments for MethodParameterHasMemberProperty in the schema.
	/// </summary>
	[DomainObjectId("ae70ec12-91e8-4575-827e-3e437112fe7f")]
	[DisplayNameResource("LannoTo.ORDesigner.MethodParameterHasMemberProperty.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DescriptionResource("LannoTo.ORDesigner.MethodParameterHasMemberProperty.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainRelationship]
	public class MethodParameterHasMemberProperty : ElementLink
	{
		#region Constructor, domain properties
		/// <summary>
		/// MethodParameterHasMemberProperty domain relationship Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xae70ec12, 0x91e8, 0x4575, 0x82, 0x7e, 0x3e, 0x43, 0x71, 0x12, 0xfe, 0x7f);

		/// <summary>
		/// MethodParameterHasMemberProperty domain role 'MethodParameter'
		/// Method parameter
		/// </summary>
		public static readonly Guid MethodParameterDomainRoleId = new Guid(0xcb99f56e, 0x6600, 0x4f15, 0x97, 0x50, 0x73, 0xac, 0x56, 0x34, 0xe5, 0x43);

		/// <summary>
		/// MethodParameterHasMemberProperty domain role 'MemberProperty'
		/// Member property
		/// </summary>
		public static readonly Guid MemberPropertyDomainRoleId = new Guid(0xfecfdd5f, 0x6c32, 0x438b, 0xb0, 0x50, 0xa8, 0x69, 0x3f, 0x2c, 0x1f, 0xab);

		/// <summary>
		/// Constructor.
		/// </summary>
		internal MethodParameterHasMemberProperty(global::LannoTo.ORDesigner.MethodParameter source, global::LannoTo.ORDesigner.MemberProperty target)
			: base((source == null) ? null : source.Partition, new RoleAssignment[] { new RoleAssignment(MethodParameterDomainRoleId, source), new RoleAssignment(MemberPropertyDomainRoleId, target) }, null)
		{ }
		#endregion

		#region Constructor for import
		/// <summary>
		/// Constructor for import.
		/// </summary>
		public MethodParameterHasMemberProperty(Store store, params RoleAssignment[] roleAssignments)
			: this((store == null) ? null : store.DefaultPartition, roleAssignments, null) { }
		/// <summary>
		/// Constructor for import.
		/// </summary>
		public MethodParameterHasMemberProperty(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: this((store == null) ? null : store.DefaultPartition, roleAssignments, propertyAssignments) { }
		/// <summary>
		/// Constructor for import.
		/// </summary>
		public MethodParameterHasMemberProperty(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null) { }
		/// <summary>
		/// Constructor for import.
		/// </summary>
		public MethodParameterHasMemberProperty(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments) { }
		#endregion

		#region Domain Properties
		#region MethodParameter domain property code
		/// <summary>
		/// Method parameter
		/// </summary>
		[CLSCompliant(false)]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "MemberProperty", PropertyDisplayNameKey = "LannoTo.ORDesigner.MethodParameterHasMemberProperty/MethodParameter.PropertyDisplayName", Multiplicity = Multiplicity.One)]
		[DomainObjectId("cb99f56e-6600-4f15-9750-73ac5634e543")]
		[DisplayNameResource("LannoTo.ORDesigner.MethodParameterHasMemberProperty/MethodParameter.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.MethodParameterHasMemberProperty/MethodParameter.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.MethodParameter MethodParameter
		{
			// DebuggerStepThrough on both accessors keeps the debugger from stopping inside these
			// one-line store lookups.
			[DebuggerStepThrough]
			get
			{
				// Returns the source-role player; the direct cast throws InvalidCastException if
				// that player is not a MethodParameter, whereas the static helpers below use as
				// and yield null.
				return (global::LannoTo.ORDesigner.MethodParameter)DomainRoleInfo.GetRolePlayer(this, MethodParameterDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Replaces the source end of this same link; the link instance and its
				// MemberProperty end are unchanged.
				DomainRoleInfo.SetRolePlayer(this, MethodParameterDomainRoleId, value);
			}
		}
		#endregion // MethodParameter domain property code

		#region MemberProperty domain property code
		/// <summary>
		/// Member property
		/// </summary>
		[CLSCompliant(false)]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "MethodParameters", PropertyDisplayNameKey = "LannoTo.ORDesigner.MethodParameterHasMemberProperty/MemberProperty.PropertyDisplayName", Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("fecfdd5f-6c32-438b-b050-a8693f2c1fab")]
		[DisplayNameResource("LannoTo.ORDesigner.MethodParameterHasMemberProperty/MemberProperty.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.MethodParameterHasMemberProperty/MemberProperty.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.MemberProperty MemberProperty
		{
			[DebuggerStepThrough]
			get
			{
				// Target-role counterpart of the MethodParameter getter, returning the property
				// this link points at.
				return (global::LannoTo.ORDesigner.MemberProperty)DomainRoleInfo.GetRolePlayer(this, MemberPropertyDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Re-points this link at another member property while keeping the same link and
				// its method parameter.
				DomainRoleInfo.SetRolePlayer(this, MemberPropertyDomainRoleId, value);
			}
		}
		#endregion // MemberProperty domain property code

		#endregion // Domain Properties
		#region Custom code

		/// <summary>
		///  MethodParameters
		/// </summary>
		[DebuggerStepThrough]
		internal static LinkedElementCollection<LannoTo.ORDesigner.MethodParameter> GetMethodParameters(LannoTo.ORDesigner.MemberProperty element)
		{
			// The member property plays the target role, so the collection lists the method
			// parameters at the source end of every link reaching it; a property no parameter
			// refers to gives an empty collection.
			return new LinkedElementCollection<LannoTo.ORDesigner.MethodParameter>(element, (Guid)(MemberPropertyDomainRoleId));
		}
		/// <summary>
		///  MemberProperty
		/// </summary>
		[DebuggerStepThrough]
		internal static LannoTo.ORDesigner.MemberProperty GetMemberProperty(LannoTo.ORDesigner.MethodParameter element)
		{
			// Reads the property at the far end of the parameter's source role; the as cast yields
			// null when no link exists or the element is not a MemberProperty, even though the
			// role is declared as exactly one.
			return DomainRoleInfo.GetLinkedElement(element, MethodParameterDomainRoleId) as LannoTo.ORDesigner.MemberProperty;
		}
		/// <summary>
		///  MemberProperty
		/// </summary>
		[DebuggerStepThrough]
		internal static void SetMemberProperty(LannoTo.ORDesigner.MethodParameter element, LannoTo.ORDesigner.MemberProperty newMemberProperty)
		{
			// Write counterpart of GetMemberProperty, setting the element at the opposite end of
			// the parameter's single-valued role through the same role ID.
			DomainRoleInfo.SetLinkedElement(element, MethodParameterDomainRoleId, newMemberProperty);
		}


		#region ** Static Methods for role LannoTo.ORDesigner.MethodParameter **
		/// <summary>
		/// Returns the MethodParameterHasMemberProperty element link instance for a given MethodParameter instance.
		/// </summary>
		/// <param name="methodParameterInstance">Instance of MethodParameter.</param>
		/// <returns>Instance of MethodParameterHasMemberProperty.</returns>
		[DebuggerStepThrough]
		internal static MethodParameterHasMemberProperty GetLinkToMemberProperty(LannoTo.ORDesigner.MethodParameter methodParameterInstance)
		{
			// Queries from the parameter side, where the declared multiplicity is one, so the
			// first link is treated as the only one.
			IList<MethodParameterHasMemberProperty> links = DomainRoleInfo.GetElementLinks<MethodParameterHasMemberProperty>(methodParameterInstance, MethodParameterDomainRoleId);
			if (links.Count == 0)
			{
				// An empty list returns null instead of throwing, so callers reading a parameter
				// without a link must handle null.
				return null;
			}
			return links[0];
		}
		#endregion // LannoTo.ORDesigner.MethodParameter

		#region ** Static Methods for role LannoTo.ORDesigner.MemberProperty **
		/// <summary>
		/// Returns the read-only collection of MethodParameterHasMemberProperty element link instances for a given MemberProperty instance.
		/// </summary>
		/// <param name="memberPropertyInstance">Instance of MemberProperty.</param>
		/// <returns>Read-only collection of MethodParameterHasMemberProperty element link instances.</returns>
		[DebuggerStepThrough]
		internal static ReadOnlyCollection<MethodParameterHasMemberProperty> GetLinksToMethodParameters(LannoTo.ORDesigner.MemberProperty memberPropertyInstance)
		{
			// Returns link instances, not parameters: one entry for each link whose target is the
			// given property, empty when none.
			return DomainRoleInfo.GetElementLinks<MethodParameterHasMemberProperty>(memberPropertyInstance, MemberPropertyDomainRoleId);
		}
		#endregion // LannoTo.ORDesigner.MemberProperty
		#endregion

		#region ** Static Methods for instances of MethodParameterHasMemberProperty **
		/// <summary>
		/// Returns a read-only collection of MethodParameterHasMemberProperty element link instances for a given MethodParameter instance and given MemberProperty instance.
		/// </summary>
		/// <param name="source">Instance of MethodParameter.</param>
		/// <param name="target">Instance of MemberProperty.</param>
		/// <returns>Read-only collection of MethodParameterHasMemberProperty element link instances.</returns>
		[DebuggerStepThrough]
		internal static ReadOnlyCollection<MethodParameterHasMemberProperty> GetLinks(LannoTo.ORDesigner.MethodParameter source, LannoTo.ORDesigner.MemberProperty target)
		{
			// Fresh list, so the returned read-only wrapper is a snapshot that later link changes
			// in the store do not alter.
			List<MethodParameterHasMemberProperty> result = new List<MethodParameterHasMemberProperty>();
			// The search starts from the source parameter's links, not from the property's side,
			// where the multiplicity allows many links.
			IList<MethodParameterHasMemberProperty> links = DomainRoleInfo.GetElementLinks<MethodParameterHasMemberProperty>(source, MethodParameterDomainRoleId);
			foreach (MethodParameterHasMemberProperty link in links)
			{
				// Equals is called on target, so target must be non-null whenever source has a
				// link. Example: a parameter linked to property A with target A gives a one-item
				// result; with target B the result is empty.
				if (target.Equals(link.MemberProperty))
				{
					result.Add(link);
				}
			}
			// AsReadOnly wraps the list so callers cannot add to or remove from the returned
			// collection.
			return result.AsReadOnly();
		}

		/// <summary>
		/// Returns a MethodParameterHasMemberProperty element link instance for a given MethodParameter instance and given MemberProperty instance.
		/// </summary>
		/// <param name="source">Instance of MethodParameter.</param>
		/// <param name="target">Instance of MemberProperty.</param>
		/// <returns>Instance of the link.</returns>
		[DebuggerStepThrough]
		internal static MethodParameterHasMemberProperty GetLink(LannoTo.ORDesigner.MethodParameter source, LannoTo.ORDesigner.MemberProperty target)
		{
			// Same scan as GetLinks, but returns the first link whose target equals the given
			// property.
			IList<MethodParameterHasMemberProperty> links = DomainRoleInfo.GetElementLinks<MethodParameterHasMemberProperty>(source, MethodParameterDomainRoleId);
			foreach (MethodParameterHasMemberProperty link in links)
			{
				// As in GetLinks, target must not be null when source has a link, because Equals
				// is called on it.
				if (target.Equals(link.MemberProperty))
				{
					return link;
				}
			}
			// Null covers both a parameter with no link and one linked to a different property; a
			// parameter linked to A with target B ends here.
			return null;
		}
		#endregion // ** Static Methods for instances of MethodParameterHasMemberProperty **
	}
	#endregion // MethodParameterHasMemberProperty domain relationship
}
