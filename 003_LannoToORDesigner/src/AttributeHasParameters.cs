/*
 * Models the link from a ClrAttribute (source role, which may hold any number of parameters) to an
 * AttributeParameter (target role, which belongs to at most one attribute), registered with the
 * modeling store through the fixed GUIDs declared below. Links are built either from a source and
 * target, taking the partition from the source, or from role and property assignments during
 * import, where the Store overloads fall back to the store's default partition. Every role
 * property and static helper goes through DomainRoleInfo with one of the two role IDs: the ID
 * names the role the given element plays, and the result comes from the opposite end. Queries from
 * the attribute side yield collections, while queries from the parameter side yield at most one
 * element or link, matching the declared multiplicities.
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
	#region AttributeHasParameters domain relationship


	/// <summary>
	/// There are no comments for AttributeHasParameters in the schema.
	/// </summary>
	[DomainObjectId("2a39c312-af94-484e-861c-497819955ca2")]
	[DisplayNameResource("LannoTo.ORDesigner.AttributeHasParameters.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DescriptionResource("LannoTo.ORDesigner.AttributeHasParameters.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainRelationship]
	public class AttributeHasParameters : ElementLink
	{
		#region Constructor, domain properties
		/// <summary>
		/// AttributeHasParameters domain relationship Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x2a39c312, 0xaf94, 0x484e, 0x86, 0x1c, 0x49, 0x78, 0x19, 0x95, 0x5c, 0xa2);

		/// <summary>
		/// AttributeHasParameters domain role 'ClrAttribute'
		/// CLR attribute
		/// </summary>
		public static readonly Guid ClrAttributeDomainRoleId = new Guid(0xa6a0a3a3, 0x0b41, 0x4694, 0x9c, 0xe3, 0x9c, 0xa2, 0x2c, 0x93, 0xaf, 0xbe);

		/// <summary>
		/// AttributeHasParameters domain role 'AttributeParameter'
		/// Attribute parameter
		/// </summary>
		public static readonly Guid AttributeParameterDomainRoleId = new Guid(0x99dda393, 0x2ec7, 0x4175, 0x9b, 0x48, 0x3e, 0x7b, 0x1e, 0x48, 0x25, 0x78);


		/// <summary>
		/// Constructor.
		/// </summary>
		internal AttributeHasParameters(global::LannoTo.ORDesigner.ClrAttribute source, global::LannoTo.ORDesigner.AttributeParameter target)
			: base((source == null) ? null : source.Partition, new RoleAssignment[] { new RoleAssignment(ClrAttributeDomainRoleId, source), new RoleAssignment(AttributeParameterDomainRoleId, target) }, null)
		{ }
		#endregion

		#region Constructor for import
		/// <summary>
		/// Constructor for import.
		/// </summary>
		public AttributeHasParameters(Store store, params RoleAssignment[] roleAssignments)
			: this((store == null) ? null : store.DefaultPartition, roleAssignments, null) { }
		/// <summary>
		/// Constructor for import.
		/// </summary>
		public AttributeHasParameters(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: this((store == null) ? null : store.DefaultPartition, roleAssignments, propertyAssignments) { }
		/// <summary>
		/// Constructor for import.
		/// </summary>
		public AttributeHasParameters(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null) { }
		/// <summary>
		/// Constructor for import.
		/// </summary>
		public AttributeHasParameters(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments) { }
		#endregion

		#region Domain Properties
		#region ClrAttribute domain property code
		/// <summary>
		/// CLR attribute
		/// </summary>
		[CLSCompliant(false)]
		[DomainObjectId("a6a0a3a3-0b41-4694-9ce3-9ca22c93afbe")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "Parameters", PropertyDisplayNameKey = "LannoTo.ORDesigner.AttributeHasParameters/ClrAttribute.PropertyDisplayName", Multiplicity = Multiplicity.ZeroMany)]
		[DisplayNameResource("LannoTo.ORDesigner.AttributeHasParameters/ClrAttribute.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.AttributeHasParameters/ClrAttribute.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.ClrAttribute ClrAttribute
		{
			// DebuggerStepThrough makes the debugger step over this accessor, so stepping into a
			// read of ClrAttribute lands back in the caller.
			[DebuggerStepThrough]
			get
			{
				// Reads the element playing the source role of this link; the direct cast throws
				// InvalidCastException rather than returning null if that player is not a
				// ClrAttribute.
				return (global::LannoTo.ORDesigner.ClrAttribute)DomainRoleInfo.GetRolePlayer(this, ClrAttributeDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Re-points this existing link at a different attribute instead of creating a new
				// link, so the link instance and its parameter end stay the same.
				DomainRoleInfo.SetRolePlayer(this, ClrAttributeDomainRoleId, value);
			}
		}
		#endregion // ClrAttribute domain property code

		#region AttributeParameter domain property code
		/// <summary>
		/// Attribute parameter
		/// </summary>
		[CLSCompliant(false)]
		[DomainObjectId("99dda393-2ec7-4175-9b48-3e7b1e482578")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "Attribute", PropertyDisplayNameKey = "LannoTo.ORDesigner.AttributeHasParameters/AttributeParameter.PropertyDisplayName", Multiplicity = Multiplicity.ZeroOne)]
		[DisplayNameResource("LannoTo.ORDesigner.AttributeHasParameters/AttributeParameter.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.AttributeHasParameters/AttributeParameter.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.AttributeParameter AttributeParameter
		{
			[DebuggerStepThrough]
			get
			{
				// Same pattern as the ClrAttribute getter, but for the target role, so it returns
				// the parameter end of this link.
				return (global::LannoTo.ORDesigner.AttributeParameter)DomainRoleInfo.GetRolePlayer(this, AttributeParameterDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Moves the target end of this link to another parameter while keeping the same
				// link and its source attribute.
				DomainRoleInfo.SetRolePlayer(this, AttributeParameterDomainRoleId, value);
			}
		}
		#endregion // AttributeParameter domain property code

		#endregion // Domain Properties
		#region Custom code

		/// <summary>
		///  Parameters
		/// </summary>
		[DebuggerStepThrough]
		internal static LinkedElementCollection<LannoTo.ORDesigner.AttributeParameter> GetParameters(LannoTo.ORDesigner.ClrAttribute element)
		{
			// The role ID passed is the one the given attribute plays, so the collection lists the
			// parameters at the far end of each link whose source is this attribute; an attribute
			// with no links gives an empty collection.
			return new LinkedElementCollection<LannoTo.ORDesigner.AttributeParameter>(element, (Guid)(ClrAttributeDomainRoleId));
		}
		/// <summary>
		///  Attribute
		/// </summary>
		[DebuggerStepThrough]
		internal static LannoTo.ORDesigner.ClrAttribute GetAttribute(LannoTo.ORDesigner.AttributeParameter element)
		{
			// The given parameter plays the target role, so the element returned sits at the
			// source end; the as cast yields null when no attribute is linked or the linked
			// element is not a ClrAttribute, unlike the direct casts in the role properties.
			return DomainRoleInfo.GetLinkedElement(element, AttributeParameterDomainRoleId) as LannoTo.ORDesigner.ClrAttribute;
		}
		/// <summary>
		///  Attribute
		/// </summary>
		[DebuggerStepThrough]
		internal static void SetAttribute(LannoTo.ORDesigner.AttributeParameter element, LannoTo.ORDesigner.ClrAttribute newClrAttribute)
		{
			// Write counterpart of GetAttribute: sets which attribute sits at the opposite end of
			// the parameter's single-valued role, using the same role ID.
			DomainRoleInfo.SetLinkedElement(element, AttributeParameterDomainRoleId, newClrAttribute);
		}




		#region ** Static Methods for role LannoTo.ORDesigner.ClrAttribute **
		/// <summary>
		/// Returns the read-only collection of AttributeHasParameters element link instances for a given ClrAttribute instance.
		/// </summary>
		/// <param name="clrAttributeInstance">Instance of ClrAttribute.</param>
		/// <returns>Read-only collection of AttributeHasParameters element link instances.</returns>
		[DebuggerStepThrough]
		internal static ReadOnlyCollection<AttributeHasParameters> GetLinksToParameters(LannoTo.ORDesigner.ClrAttribute clrAttributeInstance)
		{
			// Returns the link instances rather than the linked parameters, for callers that must
			// read or change the links themselves; each link whose source is the given attribute
			// is included.
			return DomainRoleInfo.GetElementLinks<AttributeHasParameters>(clrAttributeInstance, ClrAttributeDomainRoleId);
		}
		#endregion // LannoTo.ORDesigner.ClrAttribute

		#region ** Static Methods for role LannoTo.ORDesigner.AttributeParameter **
		/// <summary>
		/// Returns the AttributeHasParameters element link instance for a given AttributeParameter instance.
		/// </summary>
		/// <param name="attributeParameterInstance">Instance of AttributeParameter.</param>
		/// <returns>Instance of AttributeHasParameters.</returns>
		[DebuggerStepThrough]
		internal static AttributeHasParameters GetLinkToAttribute(LannoTo.ORDesigner.AttributeParameter attributeParameterInstance)
		{
			// Looks up links from the parameter's side; because the Attribute role allows at most
			// one link, only the first entry is used.
			IList<AttributeHasParameters> links = DomainRoleInfo.GetElementLinks<AttributeHasParameters>(attributeParameterInstance, AttributeParameterDomainRoleId);
			if (links.Count == 0)
			{
				// A parameter not attached to any attribute gives null rather than an exception,
				// so callers must check the result.
				return null;
			}
			return links[0];
		}
		#endregion // LannoTo.ORDesigner.AttributeParameter
		#endregion

		#region ** Static Methods for instances of AttributeHasParameters **
		/// <summary>
		/// Returns a read-only collection of AttributeHasParameters element link instances for a given ClrAttribute instance and given AttributeParameter instance.
		/// </summary>
		/// <param name="source">Instance of ClrAttribute.</param>
		/// <param name="target">Instance of AttributeParameter.</param>
		/// <returns>Read-only collection of AttributeHasParameters element link instances.</returns>
		[DebuggerStepThrough]
		internal static ReadOnlyCollection<AttributeHasParameters> GetLinks(LannoTo.ORDesigner.ClrAttribute source, LannoTo.ORDesigner.AttributeParameter target)
		{
			// Matches go into a new list, so the returned wrapper is a snapshot that later link
			// changes in the store do not alter.
			List<AttributeHasParameters> result = new List<AttributeHasParameters>();
			IList<AttributeHasParameters> links = DomainRoleInfo.GetElementLinks<AttributeHasParameters>(source, ClrAttributeDomainRoleId);
			foreach (AttributeHasParameters link in links)
			{
				// Equals is called on target, so target must not be null whenever source has
				// links. Example: if source links to P1, P2 and P3 and target is P2, only the
				// second link passes and the result holds one link; with no links the result is
				// empty.
				if (target.Equals(link.AttributeParameter))
				{
					result.Add(link);
				}
			}
			// AsReadOnly wraps the list so callers cannot add or remove entries through the
			// returned collection.
			return result.AsReadOnly();
		}

		/// <summary>
		/// Returns a AttributeHasParameters element link instance for a given ClrAttribute instance and given AttributeParameter instance.
		/// </summary>
		/// <param name="source">Instance of ClrAttribute.</param>
		/// <param name="target">Instance of AttributeParameter.</param>
		/// <returns>Instance of the link.</returns>
		[DebuggerStepThrough]
		internal static AttributeHasParameters GetLink(LannoTo.ORDesigner.ClrAttribute source, LannoTo.ORDesigner.AttributeParameter target)
		{
			// Same scan as GetLinks, but stops at the first match instead of gathering all of
			// them.
			IList<AttributeHasParameters> links = DomainRoleInfo.GetElementLinks<AttributeHasParameters>(source, ClrAttributeDomainRoleId);
			foreach (AttributeHasParameters link in links)
			{
				// Target must be non-null here too, for the same Equals call.
				if (target.Equals(link.AttributeParameter))
				{
					return link;
				}
			}
			// Null means source has no link to target; with links to P1, P2 and P3 and target P4,
			// all three links are checked before null is returned.
			return null;
		}
		#endregion // ** Static Methods for instances of AttributeHasParameters **
	}
	#endregion // AttributeHasParameters domain relationship
}
