using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace LannoTo.ORDesigner
{
	#region Domain-specific APIs
	
	/// <summary>
	/// Represents a domain relationship <see cref="RelatedMethodHasParameters"/>.
	/// </summary>
	[DomainObjectId("86dc6089-ab4d-433d-a24e-22fe259073e1")]
	[DisplayNameResource("LannoTo.ORDesigner.RelatedMethodHasParameters.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DescriptionResource("LannoTo.ORDesigner.RelatedMethodHasParameters.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[DomainRelationship]
	public class RelatedMethodHasParameters : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain-specific
	
		/// <summary>
		/// RelatedMethodHasParameters domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x86dc6089, 0xab4d, 0x433d, 0xa2, 0x4e, 0x22, 0xfe, 0x25, 0x90, 0x73, 0xe1);
		
		/// <summary>
		/// RelatedMethod domain role id.
		/// </summary>
		public static readonly global::System.Guid RelatedMethodDomainRoleId = new global::System.Guid(0x0a2e3b81, 0x9618, 0x49b3, 0xb8, 0xbf, 0x98, 0x7a, 0x77, 0x7f, 0x19, 0xbe);
	
		/// <summary>
		/// MethodParameter domain role id.
		/// </summary>
		public static readonly global::System.Guid MethodParameterDomainRoleId = new global::System.Guid(0x7ddb8dfd, 0x75dd, 0x43cf, 0x9f, 0xbf, 0x8c, 0xa7, 0x28, 0x1a, 0x2f, 0xa1);
	
		/// <summary>
		/// Initializes a new instance of <see cref="RelatedMethodHasParameters"/> for a specified
		/// source and target element.
		/// </summary>
		/// <param name="source"><see cref="RelatedMethod"/> that plays the role of the source in the relationship.</param>
		/// <param name="target"><see cref="MethodParameter"/> that plays the role of the target in the relationship.</param>
		internal RelatedMethodHasParameters(RelatedMethod source, MethodParameter target) : base((source != null) ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(RelatedMethodDomainRoleId, source), new RoleAssignment(MethodParameterDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="RelatedMethodHasParameters"/> in the default partition of a specified
		/// store with a set of specified role assignments.
		/// </summary>
		/// <param name="roleAssignments">List of <see cref="RoleAssignment"/> pairs that play roles in the relationship.</param>
		/// <remarks>Creates the new instance in the <see cref="Store.DefaultPartition"/> of <paramref name="store"/>.</remarks>
		/// <param name="store"><see cref="Store"/> that will contain <see cref="RelatedMethodHasParameters"/>.</param>
		public RelatedMethodHasParameters(Store store, params RoleAssignment[] roleAssignments) : base((store != null) ? store.DefaultPartition : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RelatedMethodHasParameters"/> in the default partition of a specified
		/// store with a set of specified role assignments and a set of display assignments.
		/// </summary>
		/// <remarks>Creates the new instance in the <see cref="Store.DefaultPartition"/> of <paramref name="store"/>.</remarks>
		/// <param name="store"><see cref="Store"/> that will contain <see cref="RelatedMethodHasParameters"/>.</param>
		/// <param name="roleAssignments">List of <see cref="RoleAssignment"/> pairs that play roles in the relationship.</param>
		/// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> pairs for the relationship.</param>
		public RelatedMethodHasParameters(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : base((store != null) ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{
		}
	
		/// <summary>
		/// Initializes a new instance of <see cref="RelatedMethodHasParameters"/> in a specified partition with a set of specified role assignments.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> that will contain <see cref="RelatedMethodHasParameters"/>.</param>
		/// <param name="roleAssignments">List of <see cref="RoleAssignment"/> pairs that play roles in the relationship.</param>
		public RelatedMethodHasParameters(Partition partition, params RoleAssignment[] roleAssignments) : base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="RelatedMethodHasParameters"/> in a specified partition with a set of specified role assignments and a set of display assignments.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> that will contain <see cref="RelatedMethodHasParameters"/>.</param>
		/// <param name="roleAssignments">List of <see cref="RoleAssignment"/> pairs that play roles in the relationship.</param>
		/// <param name="propertyAssignments">List of <see cref="PropertyAssignment"/> pairs for the relationship.</param>
		public RelatedMethodHasParameters(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion
	
		#region Source domain role 'RelatedMethod'
	
		/// <summary>
		/// Gets or sets a <see cref="RelatedMethod"/> that plays the role of the source in the relationship.
		/// </summary>
		[DomainRole(DomainRoleOrder.Source, PropertyName = "MethodParameters", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany, PropertyDisplayNameKey = "LannoTo.ORDesigner.RelatedMethodHasParameters/RelatedMethod.PropertyDisplayName")]
		[DomainObjectId("0a2e3b81-9618-49b3-b8bf-987a777f19be")]
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethodHasParameters/RelatedMethod.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethodHasParameters/RelatedMethod.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.RelatedMethod RelatedMethod
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The link stores the method under its role id; the cast fails only if something
				// other than a RelatedMethod was assigned to that role, which the typed
				// constructor and setter never do.
				return (global::LannoTo.ORDesigner.RelatedMethod)DomainRoleInfo.GetRolePlayer(this, RelatedMethodDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Reassigning the role player moves this same link to another method instead of
				// deleting and recreating it, so the parameter keeps its single owning link.
				DomainRoleInfo.SetRolePlayer(this, RelatedMethodDomainRoleId, value);
			}
		}
	
		#endregion
	
		#region Target domain role 'MethodParameter'
	
		/// <summary>
		/// Gets or sets a <see cref="MethodParameter"/> that plays the role of the target in the relationship.
		/// </summary>
		[DomainRole(DomainRoleOrder.Target, PropertyName = "RelatedMethod", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropagatesDelete = true, PropertyDisplayNameKey = "LannoTo.ORDesigner.RelatedMethodHasParameters/MethodParameter.PropertyDisplayName")]
		[DomainObjectId("7ddb8dfd-75dd-43cf-9fbf-8ca7281a2fa1")]
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethodHasParameters/MethodParameter.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethodHasParameters/MethodParameter.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.MethodParameter MethodParameter
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns null while the parameter role is unassigned, for example during
				// construction from an incomplete role assignment array.
				return (global::LannoTo.ORDesigner.MethodParameter)DomainRoleInfo.GetRolePlayer(this, MethodParameterDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The parameter role has multiplicity One, so a parameter must end up in exactly
				// one such link; pointing this link at a parameter that already has one leaves
				// that parameter with two until one is removed.
				DomainRoleInfo.SetRolePlayer(this, MethodParameterDomainRoleId, value);
			}
		}
		#endregion
		#region Domain role 'RelatedMethod' navigation methods

		/// <summary>
		/// Returns a collection of navigated elements that are related through
		/// <see cref="RelatedMethodHasParameters.RelatedMethod">'RelatedMethod'</see> domain role.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.MethodParameter> GetMethodParameters(global::LannoTo.ORDesigner.RelatedMethod element)
		{
			// The collection is a live view over the store, not a copy: adding or removing items
			// creates or deletes RelatedMethodHasParameters links, and those changes need an open
			// transaction.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.MethodParameter>(element, RelatedMethodDomainRoleId);
		}

		/// <summary>
		/// Returns an instance of <see cref="ReadOnlyCollection&lt;RelatedMethodHasParameters&gt;"/>, which represents relationship instances
		/// one end of which (that is, one role) is played by the given element.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.RelatedMethodHasParameters> GetLinksToMethodParameters(global::LannoTo.ORDesigner.RelatedMethod relatedMethodInstance)
		{
			// A method may have any number of parameter links, including none, in which case the
			// collection is empty rather than null.
			return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.RelatedMethodHasParameters>(relatedMethodInstance, RelatedMethodDomainRoleId);
		}

		#endregion
	
		#region Domain role 'MethodParameter' navigation methods

		/// <summary>
		/// Returns an instance of the <see cref="RelatedMethodHasParameters"/> relationship,
		/// one end of which (that is, one role) is played by the given element.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.RelatedMethod GetRelatedMethod(global::LannoTo.ORDesigner.MethodParameter element)
		{
			// Navigates from the parameter side; the result is null when the parameter has no
			// link, and the as cast also gives null rather than throwing if the linked element
			// were some other type.
			return DomainRoleInfo.GetLinkedElement(element, MethodParameterDomainRoleId) as global::LannoTo.ORDesigner.RelatedMethod;
		}

		/// <summary>
		/// Sets <paramref name="newRelatedMethod"/> instance of the relationship,
		/// one end of which (that is, one role) is played by the given element.
		/// </summary>
		/// <remarks>
		/// Deletes  the existing link, if there any.
		/// </remarks>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static void SetRelatedMethod(global::LannoTo.ORDesigner.MethodParameter element, global::LannoTo.ORDesigner.RelatedMethod newRelatedMethod)
		{
			// Because the parameter role allows only one link, this replaces any existing link to
			// a method; passing null removes the link, which leaves the parameter without its
			// required owner.
			DomainRoleInfo.SetLinkedElement(element, MethodParameterDomainRoleId, newRelatedMethod);
		}
	
		/// <summary>
		/// Returns an instance of <see cref="RelatedMethodHasParameters"/>,
		/// one end of which (that is, one role) is played by the given element.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.RelatedMethodHasParameters GetLinkToRelatedMethod(global::LannoTo.ORDesigner.MethodParameter methodParameterInstance)
		{
			// Multiplicity One means at most one link is expected, so only the first entry is used
			// and any extra links are ignored.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.RelatedMethodHasParameters> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.RelatedMethodHasParameters>(methodParameterInstance, MethodParameterDomainRoleId);
			// An unlinked parameter yields null instead of throwing, so callers must check the
			// result.
			if (links.Count == 0)
			{
				return null;
			}
			return links[0];
		}
		#endregion
		#region static GetLinks, GetLink
		/// <summary>
		/// Returns collection of relationships represented using <see cref="RelatedMethodHasParameters"/>
		/// in which the given elements participate in the specified roles.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.RelatedMethodHasParameters> GetLinks(global::LannoTo.ORDesigner.RelatedMethod source, global::LannoTo.ORDesigner.MethodParameter target)
		{
			// Collects every link between the pair; duplicates are not prevented by the query
			// itself, so more than one match is returned as is.
			global::System.Collections.Generic.List<global::LannoTo.ORDesigner.RelatedMethodHasParameters> result = new global::System.Collections.Generic.List<global::LannoTo.ORDesigner.RelatedMethodHasParameters>();
			// Searches from the method side, so cost grows with the number of parameters on
			// source; source must not be null.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.RelatedMethodHasParameters> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.RelatedMethodHasParameters>(source, RelatedMethodDomainRoleId);
			foreach (global::LannoTo.ORDesigner.RelatedMethodHasParameters link in links)
			{
				// target is dereferenced here, so a null target throws NullReferenceException as
				// soon as source has at least one link, but not when it has none.
				if (target.Equals(link.MethodParameter))
				{
					result.Add(link);
				}
			}
			// Returns an empty read-only collection, never null, when no link matches.
			return result.AsReadOnly();
		}
	
		/// <summary>
		/// Returns an instance of <see cref="RelatedMethodHasParameters"/>
		/// in which the given elements participate in the specified roles.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.RelatedMethodHasParameters GetLink(global::LannoTo.ORDesigner.RelatedMethod source, global::LannoTo.ORDesigner.MethodParameter target)
		{
			// Same search as GetLinks but stops at the first match, so with duplicate links only
			// one is returned.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.RelatedMethodHasParameters> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.RelatedMethodHasParameters>(source, RelatedMethodDomainRoleId);
			foreach (global::LannoTo.ORDesigner.RelatedMethodHasParameters link in links)
			{
				// A null target throws here only when source has links; with no links the method
				// returns null without touching target.
				if (target.Equals(link.MethodParameter))
				{
					return link;
				}
			}
			// Null means the two elements are not directly linked by this relationship.
			return null;
		}
		#endregion
	}
	#endregion // Domain-specific APIs
}
