namespace LannoTo.ORDesigner.Modeling.Shell
{
    using System;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// The node that groups the elements playing a many-role under their parent.
    /// </summary>
    public class RoleGroupTreeNode : ExplorerTreeNode
    {
        private readonly DomainRoleInfo metaRole;

        public RoleGroupTreeNode(DomainRoleInfo metaRole)
        {
            if (metaRole == null)
            {
                throw new ArgumentNullException("metaRole");
            }
            this.metaRole = metaRole;
        }

        public DomainRoleInfo RoleInfo
        {
            get { return metaRole; }
        }

        /// <summary>The property name the parent has for the role.</summary>
        protected override string ProvideNodeText()
        {
            string roleName = metaRole.OppositeDomainRole.PropertyDisplayName;
            return string.IsNullOrEmpty(roleName) ? metaRole.OppositeDomainRole.PropertyName : roleName;
        }
    }
}
