/*
 * Visitor and filter contracts for walking a modeling store with ElementWalker, each extending its
 * Visual Studio Modeling counterpart, plus flags for store states.
 */
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.Modeling
{
    public interface IElementVisitor : Microsoft.VisualStudio.Modeling.IElementVisitor
    {
        void EndTraverse(ElementWalker walker);
        void StartTraverse(ElementWalker walker);
        bool Visit(ElementWalker walker, ModelElement element);
    }

    public interface IElementVisitorFilter : Microsoft.VisualStudio.Modeling.IElementVisitorFilter
    {
        VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship);
        VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer);
    }

    /// <summary>
    /// InTransaction, InUndoRedo and DemandLoading are the distinct bits 1, 2 and 4, although the
    /// enum has no Flags attribute.
    /// </summary>
    internal enum StoreStates
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        None = 0,
        InTransaction = 1,
        InUndoRedo = 2,
        DemandLoading = 4,
    }
}
