/*
 * Adds a store rule: when an Association is deleted, the rule also deletes the DataClass that the
 * association reports as its table. The rule runs once, when the top-level transaction commits.
 */
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Resources;
using LannoTo.ORDesigner.Extensibility;

namespace LannoTo.ORDesigner
{
    partial class Association : IValidate
    {
        #region Rules
        /// <summary>
        /// Deleting rule for Association
        /// </summary>
        [RuleOn(typeof(Association), FireTime = TimeToFire.TopLevelCommit)]
        internal class AssociationDeleteRule : Microsoft.VisualStudio.Modeling.DeleteRule
        {
            /// <summary>
            /// When deleting a Association, Delete its table also.
            /// </summary>
            /// <param name="e"></param>
            public override void ElementDeleted(ElementDeletedEventArgs e)
            {
                if (e.ModelElement != null)
                {
                    // TableDataClass is null when the association has no forward property, and in
                    // that case nothing else is deleted.
                    DataClass table = (e.ModelElement as Association).TableDataClass;
                    if ( table != null)
                        table.Delete();
                }
            }
        }
        #endregion
    }

}
