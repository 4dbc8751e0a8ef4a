// Stand-in for the DSL Tools element walkers (Microsoft.VisualStudio.Modeling: ElementWalker, DepthFirstElementWalker,
// IElementVisitor, IElementVisitorFilter, ChainingElementVisitorFilter).
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
    public enum VisitorFilterResult { DoNotCare, Yes, Never }

    public interface IElementVisitor
    {
        void StartTraverse(ElementWalker walker);
        bool Visit(ElementWalker walker, ModelElement element);
        void EndTraverse(ElementWalker walker);
    }

    public interface IElementVisitorFilter
    {
        VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship);
        VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer);
    }

    /// <summary>Asks its filters in turn: Never wins, then Yes.</summary>
    public class ChainingElementVisitorFilter : IElementVisitorFilter
    {
        private readonly List<IElementVisitorFilter> filters = new List<IElementVisitorFilter>();
        public void AddFilter(IElementVisitorFilter filter) => filters.Add(filter);

        private static VisitorFilterResult Combine(IEnumerable<VisitorFilterResult> results)
        {
            var all = results.ToList();
            return all.Contains(VisitorFilterResult.Never) ? VisitorFilterResult.Never : all.Contains(VisitorFilterResult.Yes) ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
        }

        public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
            => Combine(filters.Select(f => f.ShouldVisitRelationship(walker, sourceElement, sourceRoleInfo, domainRelationshipInfo, targetRelationship)));

        public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
            => Combine(filters.Select(f => f.ShouldVisitRolePlayer(walker, sourceElement, elementLink, targetDomainRole, targetRolePlayer)));
    }

    public abstract class ElementWalker
    {
        public abstract void DoTraverse(ModelElement element);
    }

    /// <summary>Visits an element, then (depth first) the elements the filter lets it reach through its links.</summary>
    public class DepthFirstElementWalker : ElementWalker
    {
        private readonly HashSet<ModelElement> visited = new HashSet<ModelElement>();
        private readonly IElementVisitor visitor;

        public DepthFirstElementWalker(IElementVisitor visitor, IElementVisitorFilter filter) : this(visitor, filter, false) { }

        public DepthFirstElementWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks)
        {
            this.visitor = visitor; Filter = filter; IncludeLinks = includeLinks;
        }

        public IElementVisitorFilter Filter { get; }
        public bool IncludeLinks { get; }
        public bool Visited(ModelElement element) => visited.Contains(element);

        public override void DoTraverse(ModelElement element)
        {
            visited.Clear();
            visitor.StartTraverse(this);
            Traverse(element);
            visitor.EndTraverse(this);
        }

        private void Traverse(ModelElement element)
        {
            if (!visited.Add(element) || !visitor.Visit(this, element)) return;
            BeginTraverseElement(element);
            foreach (var e in GetRelatedElements(element)) if (!Visited(e)) Traverse(e);
            EndTraverseElement(element);
        }

        protected virtual void BeginTraverseElement(ModelElement element) { }
        protected virtual void EndTraverseElement(ModelElement element) { }

        protected virtual IList<ModelElement> GetRelatedElements(ModelElement element)
        {
            var related = new List<ModelElement>();
            foreach (var role in element.GetDomainClass().AllDomainRolesPlayed)
            {
                foreach (var link in element.LinksOf(role.Id))
                {
                    if (Filter.ShouldVisitRelationship(this, element, role, link.GetDomainRelationship(), link) != VisitorFilterResult.Yes) continue;
                    if (IncludeLinks) related.Add(link);
                    var other = role.OppositeDomainRole;
                    var player = other.GetRolePlayer(link);
                    if (player != null && player != element && Filter.ShouldVisitRolePlayer(this, element, link, other, player) == VisitorFilterResult.Yes) related.Add(player);
                }
            }
            return related;
        }
    }
}
