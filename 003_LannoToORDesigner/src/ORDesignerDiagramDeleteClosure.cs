/*
 * Supplies a delete filter for the element walker. Every relationship is visited, but walking on
 * to role players is limited to the domain roles registered in the constructor.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Collections.Specialized;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// Delete closure that only follows the role players of the domain roles it registers.
    /// </summary>
    public class ORDesignerDeleteClosureBase : IElementVisitorFilter
    {
        /// <summary>
        /// Holds role ids as keys with true as values; only membership is checked.
        /// </summary>
        private HybridDictionary domainRoles;

        #region Constructor
        /// <summary>
        /// Registers three roles: elements of a data context, properties of a data class and
        /// parameters of a related method. Adding the same id twice would throw, so each role is
        /// added once.
        /// </summary>
        public ORDesignerDeleteClosureBase()
        {
            // Add the domainrole guids that are to be visited
            DomainRoles.Add(DataContextHasElements.ElementDomainRoleId, true);
            DomainRoles.Add(DataClassHasProperties.MemberPropertyDomainRoleId, true);
            DomainRoles.Add(RelatedMethodHasParameters.MethodParameterDomainRoleId, true);
        }
        #endregion

        #region IElementVisitorFilter 成员

        public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            // Returns Yes for every relationship, so the restriction happens only at the role
            // player step.
            return VisitorFilterResult.Yes;
        }

        public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            if (targetDomainRole == null) { throw new ArgumentNullException("targetDomainRole"); }

            if (!DomainRoles.Contains(targetDomainRole.Id))
            {
                // Role players reached through unregistered roles get DoNotCare, so this filter
                // alone does not cascade deletion to them.
                return VisitorFilterResult.DoNotCare;
            }
            return VisitorFilterResult.Yes;
        }
        #endregion

        #region 业务方法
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
    public class ORDesignerDeleteClosure : ORDesignerDeleteClosureBase, IElementVisitorFilter
    {
        //Empty by intent
    }
}
