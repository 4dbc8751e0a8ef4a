/*
 * Places or lays out shapes that were added while tracking is on. A rule that fires at top-level
 * commit records class shapes, association connectors and inheritance connectors into the
 * diagram's Arranger, but only while its Tracking flag is set. TransactionCommit then opens its
 * own transaction. It either moves a single added class shape to DropPoint or runs auto layout on
 * every tracked shape and scrolls them into view. Afterwards it turns tracking off, which also
 * empties the list.
 */
using System.Linq;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Resources;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
    internal sealed class AutoArrangeHelper : TypeAddTracker<ShapeElement>
    {
        #region Constants (1)

        private const string TypeName = "Microsoft.VisualStudio.ORDesigner.AutoArrangeHelper";

        #endregion Constants

        #region Fields (1)

        /// <summary>
        /// Target location for a newly dropped class. It is used only when exactly one class shape
        /// was tracked; otherwise it is ignored.
        /// </summary>
        public PointD DropPoint;

        #endregion Fields

        #region Methods (1)

        // Public Methods (1) 

        public void TransactionCommit(ORDesignerDiagram diagram)
        {
            if (Tracking)
            {
                // With nothing tracked, no transaction is opened, but tracking is still switched
                // off below.
                if (this.TrackedObjects.Count > 0)
                {
                    using (Transaction t = diagram.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_Arrange))
                    {
                        if (TrackedObjects.Count > 0)
                        {
                            // DropPoint only applies if it's just one Class added.
                            bool isSingleClass = TrackedObjects.OfType<ClassShape>().Count() == 1; ;
                            // An empty DropPoint means no drop location was given, so the else
                            // branch lays the shapes out instead.
                            bool dropPoint = !this.DropPoint.IsEmpty;

                            if (isSingleClass && dropPoint)
                            {
                                // Only the first tracked item is moved. The null check skips the
                                // move when that item is not a ClassShape.
                                ClassShape cs = TrackedObjects[0] as ClassShape;
                                if (cs != null)
                                {
                                    cs.Location = DropPoint;
                                }
                            }
                            else
                            {
                                // Lays out and reveals all tracked shapes, connectors included,
                                // e.g. two new classes plus the association between them.
                                diagram.AutoLayoutDiagram(TrackedObjects);
                                DiagramUtils.EnsureVisible(diagram, TrackedObjects);
                            }
                            t.Commit();
                        }
                        // Cleared whether or not layout ran, so the same shapes are not arranged
                        // twice.
                        TrackedObjects.Clear();
                    }
                }
                // The setter also clears TrackedObjects, so the next tracked operation starts
                // empty.
                this.Tracking = false;
            }
        }

        #endregion Methods

        [RuleOnAttribute(typeof(ShapeElement), FireTime = TimeToFire.TopLevelCommit, Priority = 300010)]
        internal sealed class ShapeAddedToDiagramRule : TypeAddTracker<ShapeElement>.Rule
        {
            #region Methods (2)

            // Protected Methods (2) 

            protected override TypeAddTracker<ShapeElement> FindStorage(ShapeElement obj)
            {
                ORDesignerDiagram diagram = obj.Diagram as ORDesignerDiagram;
                if (diagram == null)
                {
                    return null;
                }

                return diagram.Arranger;
            }

            protected override bool ShouldTrack(ShapeElement obj)
            {
                // Other shape types, such as method shapes, are never collected for arranging.
                return obj is ClassShape || obj is AssociationConnector || obj is InheritanceConnector;
            }

            #endregion Methods

        }
    }
}
