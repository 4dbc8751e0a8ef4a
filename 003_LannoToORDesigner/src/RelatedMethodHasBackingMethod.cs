using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace LannoTo.ORDesigner
{
	#region Domain-specific APIs
	
	/// <summary>
	/// Represents a domain relationship <see cref="RelatedMethodHasBackingMethod"/>.
	/// </summary>
	[DomainObjectId("e200bc88-366c-43db-95cd-9073fa839e6b")]
	[DisplayNameResource("LannoTo.ORDesigner.RelatedMethodHasBackingMethod.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DescriptionResource("LannoTo.ORDesigner.RelatedMethodHasBackingMethod.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[DomainRelationship]
	public class RelatedMethodHasBackingMethod : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain-specific
	
		/// <summary>
		/// RelatedMethodHasBackingMethod domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xe200bc88, 0x366c, 0x43db, 0x95, 0xcd, 0x90, 0x73, 0xfa, 0x83, 0x9e, 0x6b);
		
		/// <summary>
		/// SourceRelatedMethod domain role id.
		/// </summary>
		public static readonly global::System.Guid SourceRelatedMethodDomainRoleId = new global::System.Guid(0xb5bddb80, 0x6616, 0x4557, 0x82, 0xc3, 0xb4, 0x2c, 0x95, 0xf0, 0x15, 0xee);
		
		/// <summary>
		/// TargetRelatedMethod domain role id.
		/// </summary>
		public static readonly global::System.Guid TargetRelatedMethodDomainRoleId = new global::System.Guid(0xdf860a7f, 0xfb82, 0x4335, 0x9c, 0xab, 0x2b, 0xef, 0xbe, 0xc3, 0x5f, 0x88);
	
		/// <summary>
		/// Initializes a new instance of <see cref="RelatedMethodHasBackingMethod"/> for a specified
		/// source and target element.
		/// </summary>
		/// <param name="source"><see cref="RelatedMethod"/> that plays the role of the source in the relationship.</param>
		/// <param name="target"><see cref="RelatedMethod"/> that plays the role of the target in the relationship.</param>
		internal RelatedMethodHasBackingMethod(RelatedMethod source, RelatedMethod target) : base((source != null) ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(SourceRelatedMethodDomainRoleId, source), new RoleAssignment(TargetRelatedMethodDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="RelatedMethodHasBackingMethod"/> in the default partition of a specified
		/// store with a set of specified role assignments.
		/// </summary>
		/// <param name="roleAssignments">List of <see cref="RoleAssignment"/> pairs that play roles in the relationship.</param>
		/// <remarks>Creates the new instance in the <see cref="Store.DefaultPartition"/> of <paramref name="store"/>.</remarks>
		/// <param name="store"><see cref="Store"/> that will contain <see cref="RelatedMethodHasBackingMethod"/>.</param>
		public RelatedMethodHasBackingMethod(Store store, params RoleAssignment[] roleAssignments) : base((store != null) ? store.DefaultPartition : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RelatedMethodHasBackingMethod"/> in the default partition of a specified
		/// store with a set of specified role assignments and a set of display assignments.
		/// </summary>
		/// <remarks>Creates the new instance in the <see cref="Store.DefaultPartition"/> of <paramref name="store"/>.</remarks>
		/// <param name="store"><see cref="Store"/> that will contain <see cref="RelatedMethodHasBackingMethod"/>.</param>
		/// <param name="roleAssignments">List of <see cref="RoleAssignment"/> pairs that play roles in the relationship.</param>
		/// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> pairs for the relationship.</param>
		public RelatedMethodHasBackingMethod(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : base((store != null) ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{
		}
	
		/// <summary>
		/// Initializes a new instance of <see cref="RelatedMethodHasBackingMethod"/> in a specified partition with a set of specified role assignments.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> that will contain <see cref="RelatedMethodHasBackingMethod"/>.</param>
		/// <param name="roleAssignments">List of <see cref="RoleAssignment"/> pairs that play roles in the relationship.</param>
		public RelatedMethodHasBackingMethod(Partition partition, params RoleAssignment[] roleAssignments) : base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="RelatedMethodHasBackingMethod"/> in a specified partition with a set of specified role assignments and a set of display assignments.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> that will contain <see cref="RelatedMethodHasBackingMethod"/>.</param>
		/// <param name="roleAssignments">List of <see cref="RoleAssignment"/> pairs that play roles in the relationship.</param>
		/// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> pairs for the relationship.</param>
		public RelatedMethodHasBackingMethod(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion
	
		#region Source domain role 'SourceRelatedMethod'
	
		/// <summary>
		/// Gets or sets a <see cref="RelatedMethod"/> that plays the role of the source in the relationship.
		/// </summary>
		[DomainRole(DomainRoleOrder.Source, PropertyName = "BackedMethod", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany, PropertyDisplayNameKey = "LannoTo.ORDesigner.RelatedMethodHasBackingMethod/SourceRelatedMethod.PropertyDisplayName")]
		[DomainObjectId("b5bddb80-6616-4557-82c3-b42c95f015ee")]
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethodHasBackingMethod/SourceRelatedMethod.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethodHasBackingMethod/SourceRelatedMethod.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		internal virtual global::LannoTo.ORDesigner.RelatedMethod SourceRelatedMethod
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Both roles of this relationship are played by RelatedMethod, so the role id, not
				// the type, decides which end is read; swapping the two ids reverses the meaning
				// of the link.
				return (global::LannoTo.ORDesigner.RelatedMethod)DomainRoleInfo.GetRolePlayer(this, SourceRelatedMethodDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Moves this link to a different source method; the target keeps its single
				// backing link.
				DomainRoleInfo.SetRolePlayer(this, SourceRelatedMethodDomainRoleId, value);
			}
		}
	
		#endregion
	
		#region Target domain role 'TargetRelatedMethod'
	
		/// <summary>
		/// Gets or sets a <see cref="RelatedMethod"/> that plays the role of the target in the relationship.
		/// </summary>
		[DomainRole(DomainRoleOrder.Target, PropertyName = "BackingMethod", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropertyDisplayNameKey = "LannoTo.ORDesigner.RelatedMethodHasBackingMethod/TargetRelatedMethod.PropertyDisplayName")]
		[DomainObjectId("df860a7f-fb82-4335-9cab-2befbec35f88")]
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethodHasBackingMethod/TargetRelatedMethod.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethodHasBackingMethod/TargetRelatedMethod.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		internal virtual global::LannoTo.ORDesigner.RelatedMethod TargetRelatedMethod
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns null while the target role is unassigned, such as during construction
				// from partial role assignments.
				return (global::LannoTo.ORDesigner.RelatedMethod)DomainRoleInfo.GetRolePlayer(this, TargetRelatedMethodDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The target role has multiplicity One, so each method should have at most one
				// backing link; reusing a target that is already linked gives it two links.
				DomainRoleInfo.SetRolePlayer(this, TargetRelatedMethodDomainRoleId, value);
			}
		}
		#endregion
		#region Domain role 'SourceRelatedMethod' navigation methods

		/// <summary>
		/// Returns a collection of navigated elements that are related through
		/// <see cref="RelatedMethodHasBackingMethod.SourceRelatedMethod">'SourceRelatedMethod'</see> domain role.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.RelatedMethod> GetBackedMethod(global::LannoTo.ORDesigner.RelatedMethod element)
		{
			// Despite the singular name this is a many-valued live collection: one method can
			// appear as source for many links, and editing it adds or deletes links inside a
			// transaction.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.RelatedMethod>(element, SourceRelatedMethodDomainRoleId);
		}

		/// <summary>
		/// Returns an instance of <see cref="ReadOnlyCollection&lt;RelatedMethodHasBackingMethod&gt;"/>, which represents relationship instances
		/// one end of which (that is, one role) is played by the given element.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod> GetLinksToBackedMethod(global::LannoTo.ORDesigner.RelatedMethod sourceRelatedMethodInstance)
		{
			// Returns an empty collection, never null, when this method is source of no link.
			return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod>(sourceRelatedMethodInstance, SourceRelatedMethodDomainRoleId);
		}

		#endregion
	
		#region Domain role 'TargetRelatedMethod' navigation methods

		/// <summary>
		/// Returns an instance of the <see cref="RelatedMethodHasBackingMethod"/> relationship,
		/// one end of which (that is, one role) is played by the given element.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.RelatedMethod GetBackingMethod(global::LannoTo.ORDesigner.RelatedMethod element)
		{
			// Navigates from the target role; null when the method has no backing link. An element
			// can be both source and target, since both roles accept RelatedMethod.
			return DomainRoleInfo.GetLinkedElement(element, TargetRelatedMethodDomainRoleId) as global::LannoTo.ORDesigner.RelatedMethod;
		}

		/// <summary>
		/// Sets <paramref name="newSourceRelatedMethod"/> instance of the relationship,
		/// one end of which (that is, one role) is played by the given element.
		/// </summary>
		/// <remarks>
		/// Deletes  the existing link, if there any.
		/// </remarks>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static void SetBackingMethod(global::LannoTo.ORDesigner.RelatedMethod element, global::LannoTo.ORDesigner.RelatedMethod newSourceRelatedMethod)
		{
			// Replaces any existing backing link for element, since that role allows only one; a
			// null value removes the link. The value supplied becomes the source end of the new
			// link.
			DomainRoleInfo.SetLinkedElement(element, TargetRelatedMethodDomainRoleId, newSourceRelatedMethod);
		}
	
		/// <summary>
		/// Returns an instance of <see cref="RelatedMethodHasBackingMethod"/>,
		/// one end of which (that is, one role) is played by the given element.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod GetLinkToBackingMethod(global::LannoTo.ORDesigner.RelatedMethod targetRelatedMethodInstance)
		{
			// At most one link is expected for the target role, so only the first is used and
			// later ones are ignored.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod>(targetRelatedMethodInstance, TargetRelatedMethodDomainRoleId);
			// A method with no backing link gives null rather than an exception.
			if (links.Count == 0)
			{
				return null;
			}
			return links[0];
		}
		#endregion
		#region static GetLinks, GetLink
		/// <summary>
		/// Returns collection of relationships represented using <see cref="RelatedMethodHasBackingMethod"/>
		/// in which the given elements participate in the specified roles.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod> GetLinks(global::LannoTo.ORDesigner.RelatedMethod source, global::LannoTo.ORDesigner.RelatedMethod target)
		{
			// Gathers all links from source to target; nothing here rejects a method linked to
			// itself, so source and target may be the same element.
			global::System.Collections.Generic.List<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod> result = new global::System.Collections.Generic.List<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod>();
			// The search runs from the source role only, so a link where the pair plays the
			// opposite roles is not found; source must not be null.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod>(source, SourceRelatedMethodDomainRoleId);
			foreach (global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod link in links)
			{
				// A null target throws NullReferenceException once source has a link, but not when
				// it has none.
				if (target.Equals(link.TargetRelatedMethod))
				{
					result.Add(link);
				}
			}
			// Never null; an empty read-only collection means no link in that direction.
			return result.AsReadOnly();
		}
	
		/// <summary>
		/// Returns an instance of <see cref="RelatedMethodHasBackingMethod"/>
		/// in which the given elements participate in the specified roles.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod GetLink(global::LannoTo.ORDesigner.RelatedMethod source, global::LannoTo.ORDesigner.RelatedMethod target)
		{
			// Stops at the first matching link, so with duplicates only the earliest found is
			// returned.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod>(source, SourceRelatedMethodDomainRoleId);
			foreach (global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod link in links)
			{
				// Direction matters: GetLink(a, b) and GetLink(b, a) look for different links.
				if (target.Equals(link.TargetRelatedMethod))
				{
					return link;
				}
			}
			// Null means no link from source to target, even if one exists from target to source.
			return null;
		}
		#endregion
	}
	#endregion // Domain-specific APIs
}
