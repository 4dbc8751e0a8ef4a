using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Shell;

 

namespace LannoTo.ORDesigner.Modeling.Shell
{
    /// <summary>
    /// Represents a logical model role (domain role) as a node in the model explorer tree.
    /// </summary>
    public class RoleTreeNode : ExplorerTreeNode
    {
        #region Fields

        private readonly DomainRoleInfo metaRole;
        private ModelElement rolePlayer;
        private bool showDomainClass = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RoleTreeNode"/> class.
        /// </summary>
        public RoleTreeNode(DomainRoleInfo metaRole)
        {
            // A null role is rejected here because ProvideNodeText reads metaRole without checking
            // it.
            if (metaRole == null)
            {
                throw new ArgumentNullException("metaRole");
            }

            this.metaRole = metaRole;
        }

        #endregion

        #region ExplorerTreeNode

        /// <summary>
        /// Creates the node text.
        /// </summary>
        /// <returns>Node text for this node.</returns>
        protected override string ProvideNodeText()
        {
            // The node is labelled with the property name seen from the opposite role. The display
            // name is used when it is set, and the plain property name otherwise.
            string roleName = metaRole.OppositeDomainRole.PropertyDisplayName;
            if (string.IsNullOrEmpty(roleName))
            {
                roleName = metaRole.OppositeDomainRole.PropertyName;
            }

            // A role with no player shows only the role name in the empty-role format.
            if (rolePlayer == null)
            {
                return string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    ShellStrings.ModelExplorerEmptyRoleFormat,
                    roleName);
            }
            
            // With ShowDomainClass off, an assigned player is still shown by its role name alone.
            if (!showDomainClass)
            {
                return roleName;
            }

            string rolePlayerName = null;
            // The result of TryGetName is ignored. A player with no name leaves rolePlayerName
            // null, and the shorter format without the player name is used.
            DomainClassInfo.TryGetName(rolePlayer, out rolePlayerName);

            // The class name comes from the player's runtime type, so a derived element shows its
            // own domain class.
            string domainClassName = rolePlayer.Store.DomainDataDirectory.FindDomainClass(rolePlayer.GetType()).DisplayName;
            if (string.IsNullOrEmpty(rolePlayerName))
            {
                return string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    ShellStrings.ModelExplorerNodeFormat,
                    roleName,
                    domainClassName);
            }

            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                ShellStrings.ModelExplorerFullRoleFormat,
                roleName,
                rolePlayerName,
                domainClassName);
        }

        #endregion

        #region PublicProperties

        /// <summary>
        /// Gets the domain role metadata for this tree node.
        /// </summary>
        /// <value>Domain role metadata.</value>
        public DomainRoleInfo RoleInfo
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return metaRole; }
        }

        /// <summary>
        /// Gets or sets the model element that plays the metaRole.
        /// </summary>
        /// <value>The model element that plays the metaRole.</value>
        public ModelElement RolePlayer
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return rolePlayer; }

            set
            {
                // The text is rebuilt only when the player actually changes.
                if (rolePlayer != value)
                {
                    rolePlayer = value;
                    UpdateNodeText();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="DomainClassInfo"/> is displayed in node text.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if <see cref="DomainClassInfo"/> is displayed in node text; otherwise, <c>false</c>.
        /// </value>
        public bool ShowDomainClass
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return showDomainClass; }

            // Changing this does not call UpdateNodeText, so the new value appears only the next
            // time the text is rebuilt.
            [System.Diagnostics.DebuggerStepThrough]
            set { showDomainClass = value; }
        }
        #endregion

    }
}
