namespace LannoTo.ORDesigner.Modeling.Shell
{
    using System.Collections.ObjectModel;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// The model explorer's walk: from an element down its embedding relationships to the
    /// elements it embeds.
    /// </summary>
    internal class DslModelExplorerFilter : LannoTo.ORDesigner.Modeling.IElementVisitorFilter
    {
        public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            return sourceRoleInfo.IsEmbedding ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
        }

        public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            return targetDomainRole.IsEmbedded ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
        }

        /// <summary>No path of this model is hidden from the explorer.</summary>
        internal bool HideElementBasedOnHiddenPath(ReadOnlyCollection<ModelElement> traverseHistory, ModelElement element, DomainRelationshipInfo relationship)
        {
            return false;
        }
    }
}
