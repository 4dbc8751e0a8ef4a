using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
namespace LannoTo.ORDesigner.Modeling
{
	/// <summary>
	/// A walker which visits the relationships going out of the start element,
	/// and visits each related element in a depth first manner.
	/// </summary>
	public class DepthFirstElementAndLinkWalker : DepthFirstElementWalker
	{
		#region Constructors
		/// <summary>
		/// Creats a new depth first walker using the given visitor.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		/// <param name="filter">The filter to apply.</param>
		public DepthFirstElementAndLinkWalker(IElementVisitor visitor, IElementVisitorFilter filter)
			: base(visitor, filter)
		{
		}

		/// <summary>
		/// Creats a new depth first walker using the given visitor.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		/// <param name="filter">The filter to apply.</param>
		/// <param name="includeLinks">True to include links in the walk, false not to.</param>
		public DepthFirstElementAndLinkWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks)
			: base(visitor, filter, includeLinks)
		{
		}
		#endregion

		#region Overridden methods

		/// <summary>
		/// Gets the related elements
		/// </summary>
		/// <param name="element">The element to obtain elements related to.</param>
		/// <returns>The related elements.</returns>
		protected override IList<ModelElement> GetRelatedElements(ModelElement element)
		{
			List<ModelElement> relatedElements = new List<ModelElement>();

			foreach (DomainRoleInfo roleInfo in (IEnumerable<DomainRoleInfo>)element.GetDomainClass().AllDomainRolesPlayed)
			{
				foreach (ElementLink link in (IEnumerable<ElementLink>)roleInfo.GetElementLinks(element, true))
				{
					DomainRelationshipInfo relationshipInfo = link.GetDomainRelationship();
					// Links the filter rejects contribute neither themselves nor any of their role
					// players.
					if (this.Filter.ShouldVisitRelationship(this, element, roleInfo, relationshipInfo, link) == VisitorFilterResult.Yes)
					{
						if (IncludeLinks)
						{
							// When links are included, each accepted link comes before its role
							// players in the list.
							relatedElements.Add(link);
						}

						IList<DomainRoleInfo> relInfoRoles = relationshipInfo.DomainRoles;
						// Every role of the relationship is checked, not only the opposite one,
						// because the element may play more than one role in the same link.
						for (int j = 0; j < relInfoRoles.Count; ++j)
						{
							DomainRoleInfo relationshipRoleInfo = relInfoRoles[j];
							ModelElement child = relationshipRoleInfo.GetRolePlayer(link);
							// Skips the element itself, empty role slots and elements already
							// visited, so a link back to the start or a cycle adds nothing again;
							// the filter is consulted only for new candidates.
							if (!ReferenceEquals(child, element)
								&& !ReferenceEquals(child, null)
								&& !Visited(child)
								&& this.Filter.ShouldVisitRolePlayer(this, element, link, relationshipRoleInfo, child) == VisitorFilterResult.Yes)
							{
								relatedElements.Add(child);
							}
						}
					}
				}
			}
			// The list is returned to the caller, so spare capacity is released first.
			relatedElements.TrimExcess();

			return relatedElements;
		}

		#endregion
	}
}
