/*
 * Supplies a copy filter for the modeling framework's element walker. It answers Yes for a
 * relationship or role player whose domain role id is in its private role table, and DoNotCare
 * otherwise, so other filters decide those cases.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Collections.Specialized;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// Copy closure that only follows the relationships and role players of the domain roles it registers.
    /// </summary>
    public class ORDesignerCopyClosureBase : IElementVisitorFilter
    {
        /// <summary>
        /// Keys are domain role ids; only membership is checked.
        /// </summary>
        private HybridDictionary domainRoles;

        #region Constructor
        public ORDesignerCopyClosureBase()
        {
        }
        #endregion

        #region IElementVisitorFilter 成员
        public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            // A null role throws instead of being treated as unregistered.
            if (sourceRoleInfo == null) { throw new ArgumentNullException("sourceRoleInfo"); }
            if (!DomainRoles.Contains(sourceRoleInfo.Id))
            {
                // DoNotCare does not veto the visit; the choice is left to other filters.
                return VisitorFilterResult.DoNotCare;
            }
            return VisitorFilterResult.Yes;
        }

        public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            if (targetDomainRole == null) { throw new ArgumentNullException("targetDomainRole"); }

            if (!DomainRoles.Contains(targetDomainRole.Id))
            {
                return VisitorFilterResult.DoNotCare;
            }
            return VisitorFilterResult.Yes;
        }
        #endregion

        #region 业务方法
        /// <summary>
        /// Creates the table on first access, so callers never see null.
        /// </summary>
        private HybridDictionary DomainRoles
        {
            get
            {
                if (domainRoles == null)
                {
                    domainRoles = new HybridDictionary();
                }
                return domainRoles;
            }
        }
        #endregion
    }
    //
    //目的:扩展CLSCompliant=true属性
    //
    [CLSCompliant(true)]
    public class ORDesignerCopyClosure : ORDesignerCopyClosureBase, IElementVisitorFilter
    {
        //Empty by intent
    }
}
