/*
 * Collects RelatedMethod elements added to a diagram. A rule fires at top-level commit and gives
 * each new method to the MethodHelper tracker of the diagram it belongs to, which keeps it only
 * while its Tracking flag is on.
 */
using LannoTo.ORDesigner.Common;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
    internal sealed class AddMethodHelper : TypeAddTracker<RelatedMethod>
    {
        [RuleOnAttribute(typeof(RelatedMethod), FireTime = TimeToFire.TopLevelCommit, Priority = 300010)]
        internal sealed class RelatedMethodAddedRule : TypeAddTracker<RelatedMethod>.Rule
        {
            #region Methods (1)

            // Protected Methods (1) 

            protected override TypeAddTracker<RelatedMethod> FindStorage(RelatedMethod obj)
            {
                ORDesignerDiagram diagram = DiagramUtils.GetDiagram(obj);
                // A method not on an ORDesignerDiagram has no tracker, so the rule drops it.
                if (diagram == null)
                {
                    return null;
                }

                return diagram.MethodHelper;
            }

            #endregion Methods

        }

    }
}
