/*
 * Connect action for the association tool in the designer diagram. It offers a single connection
 * type, cached on first use. While a drag is in progress, that type asks AssociationBuilder
 * whether the source alone, or the source and target together, can take part. On drop it passes
 * both ends to AssociationBuilder.Connect. Before each call, a compartment is replaced by the
 * class shape around it.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Connect action of the association tool: a drag from one data class to another creates an association.
    /// </summary>
    internal class AssociationConnectAction : ConnectAction
    {
        /// <summary>
        /// Filled lazily by GetConnectionTypes and reused for the life of this action.
        /// </summary>
        private ConnectionType[] connectionTypes;

        public AssociationConnectAction(Diagram diagram)
            : base(diagram, true)
        {
        }

        /// <summary>
        /// The source and target are ignored: every call returns the same one-element array.
        /// </summary>
        protected override ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            if (connectionTypes == null)
            {
                connectionTypes = new ConnectionType[] { new AssociationConnectionType() };
            }
            return connectionTypes;
        }

        private class AssociationConnectionType : ConnectionType
        {
            /// <summary>
            /// A drag from or to a compartment acts on the class shape around it.
            /// </summary>
            private static ModelElement GetElement(ShapeElement shape)
            {
                // Moves up exactly one level, from the compartment to its parent shape.
                if (shape is Compartment)
                {
                    shape = shape.ParentShape;
                }
                // When the shape has no model element, the shape itself is passed on, since a
                // ShapeElement is itself a ModelElement.
                return shape.ModelElement ?? shape;
            }

            public override bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
            {
                if (sourceShapeElement == null)
                {
                    throw new ArgumentNullException("sourceShapeElement");
                }
                // With no target yet, for example before the pointer reaches another shape, only
                // the source is checked.
                if (targetShapeElement == null)
                {
                    return AssociationBuilder.CanAcceptSource(GetElement(sourceShapeElement));
                }
                return AssociationBuilder.CanAcceptSourceAndTarget(GetElement(sourceShapeElement), GetElement(targetShapeElement));
            }

            public override void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs)
            {
                if (sourceShapeElement == null)
                {
                    throw new ArgumentNullException("sourceShapeElement");
                }
                // Unlike CanCreateConnection, creation needs both ends, so a missing target throws
                // here.
                if (targetShapeElement == null)
                {
                    throw new ArgumentNullException("targetShapeElement");
                }
                AssociationBuilder.Connect(GetElement(sourceShapeElement), GetElement(targetShapeElement));
            }
        }
    }
}
