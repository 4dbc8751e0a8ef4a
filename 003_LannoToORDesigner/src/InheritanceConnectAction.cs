namespace LannoTo.ORDesigner
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using LannoTo.ORDesigner.Common;
    using LannoTo.ORDesigner.Resources;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Connect action that creates inheritance links between data classes.
    /// </summary>
    internal class InheritanceConnectAction : ConnectAction
    {
        public InheritanceConnectAction(Diagram diagram)
            : base(diagram, true)
        {
        }

        public override Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
        {
            if ((MouseDownHitShape == null) && (currentCursor != Cursors.No))
            {
                DiagramHitTestInfo hitDiagramItem = new DiagramHitTestInfo(diagramClientView);
                Diagram.DoHitTest(mousePosition, hitDiagramItem);

                ShapeElement targetShape = hitDiagramItem.HitDiagramItem.Shape;
                // Only one connection type is ever returned, so index zero is always the
                // inheritance type.
                ConnectionType ct = this.GetConnectionTypes(targetShape, null)[0];

                // Check connection type
                string warning = string.Empty;
                // A null target asks only whether the hovered shape can start an inheritance link;
                // a refusal shows the no-entry cursor before the drag begins.
                if (!ct.CanCreateConnection(targetShape, null, ref warning))
                {
                    return Cursors.No;
                }
            }

            return base.GetCursor(currentCursor, diagramClientView, mousePosition);
        }

        private ConnectionType[] connectionTypes;
        protected override ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            // Built once and reused for every call, since the list does not depend on the shapes
            // passed in.
            if (connectionTypes == null)
            {
                connectionTypes = new ConnectionType[] { new InheritanceConnectionType() };
            }
            return connectionTypes;
        }

        private class InheritanceConnectionTypeBase : ConnectionType
        {
            protected InheritanceConnectionTypeBase()
            {
            }

            /// <summary>
            /// If dragging from/to a compartment, this method forwards the shape to the parent shape.
            /// </summary>
            /// <param name="shape">The source shape that the entity being dragged from</param>
            /// <returns>ShapeElement that represents the entity</returns>
            private static ShapeElement RemovePassThroughShapes(ShapeElement shape)
            {
                // Dragging from a compartment or a forwarding swimlane acts on the enclosing
                // shape, so the link is made between whole class shapes.
                if (shape is Compartment)
                {
                    return shape.ParentShape;
                }
                else if ((shape is SwimlaneShape) && ((SwimlaneShape)shape).ForwardDragDropToParent)
                {
                    return shape.ParentShape;
                }
                else
                {
                    return shape;
                }
            }

            /// <summary>Returns true if the ConnectionType can create a connection
            /// between the specified source and target shapes. If false, connectionWarning
            /// should contain a suitable error to present to the user. This method must
            /// always be overridden by derived classes</summary>
            /// <param name="sourceShapeElement">The source shape being connected from.
            /// Cannot be null. If null, treated as an argument exception.</param>
            /// <param name="targetShapeElement">The target shape being connected to.
            /// May be null if only the source can be validated (mouse-down condition).</param>
            /// <param name="connectionWarning">A warning (error) message to present
            /// to the user if the connection cannot be created.</param>
            /// <returns>true if a connection can be created, false if not.</returns>
            public override bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
            {
                if (sourceShapeElement == null)
                {
                    throw new ArgumentNullException("sourceShapeElement");
                }

                // Prevent the connection from being made at the presentation element level AND
                // ALSO from being made at the model element level along with the possibility that
                // two passthrough shapes are being connected to each other.
                sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
                // A shape with no model element is validated as itself, so the builder always
                // receives a non-null element.
                ModelElement fromShapeElement = sourceShapeElement.ModelElement;
                if (fromShapeElement == null)
                {
                    fromShapeElement = sourceShapeElement;
                }

                // A null target means the mouse is only down on the source, so only the source is
                // checked.
                if (targetShapeElement == null)
                {
                    // If target is null, then two shapes are not being connected.
                    // We are just updating the mouse pointer.
                    return InheritanceBuilder.CanAcceptSource(fromShapeElement);
                }

                // Prevent the connection from being made at the presentation element level AND
                // ALSO from being made at the model element level along with the possibility that
                // two passthrough shapes are being connected to each other.
                targetShapeElement = RemovePassThroughShapes(targetShapeElement);
                ModelElement toShapeElement = targetShapeElement.ModelElement;
                if (toShapeElement == null)
                {
                    toShapeElement = targetShapeElement;
                }

                // Following call to CanAcceptSourceAndTarget will check all the scenarios 
                // necessary to support a short form inheritance connection.
                return InheritanceBuilder.CanAcceptSourceAndTarget(fromShapeElement, toShapeElement);
            }


            public override bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
            {
                return true;
            }

            /// <summary>Creates the connection between the domain elements. This
            /// method must always be overridden by derived classes</summary>
            /// <param name="sourceShapeElement">The source <see cref="ShapeElement"/>. Cannot be null.</param>
            /// <param name="targetShapeElement">The target <see cref="ShapeElement"/>. Cannot be null.</param>
            public override void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs)
            {
                if (sourceShapeElement == null)
                {
                    throw new ArgumentNullException("sourceShapeElement");
                }
                if (targetShapeElement == null)
                {
                    throw new ArgumentNullException("targetShapeElement");
                }

                // Prevent the connection from being made at the presentation element level AND
                // ALSO from being made at the model element level along with the possibility that
                // two passthrough shapes are being connected to each other.
                sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
                targetShapeElement = RemovePassThroughShapes(targetShapeElement);

                ModelElement fromShapeElement = sourceShapeElement.ModelElement;
                if (fromShapeElement == null)
                {
                    fromShapeElement = sourceShapeElement;
                }

                ModelElement toShapeElement = targetShapeElement.ModelElement;
                if (toShapeElement == null)
                {
                    toShapeElement = targetShapeElement;
                }

                InheritanceBuilder.Connect(fromShapeElement, toShapeElement);
            }
        }

        /// <summary>
        /// Connection type for inheritance links between data classes.
        /// </summary>
        private class InheritanceConnectionType : InheritanceConnectionTypeBase
        {
            /// <summary>
            /// Check whether it can create the inheritance
            /// </summary>        
            public override bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
            {
                // Drag action
                if (sourceShapeElement != null)
                {
                    // Only check source availability
                    if (targetShapeElement == null)
                    {
                        // With no target yet, any source is accepted here; the real checks run
                        // once a target is known.
                        return true;
                    }

                    // Source must be an available inheritance source
                    if (!base.CanCreateConnection(sourceShapeElement, targetShapeElement, ref connectionWarning))
                    {
                        return false;
                    }

                    DataClass childClass = DiagramUtils.GetTopLevelShape(DiagramUtils.GetTargetShape(sourceShapeElement).ModelElement) as DataClass;
                    DataClass fatherClass = DiagramUtils.GetTopLevelShape(DiagramUtils.GetTargetShape(targetShapeElement).ModelElement) as DataClass;

                    // A class cannot inherit from itself; shapes that do not resolve to data
                    // classes are refused by the false at the end.
                    if (childClass != null && fatherClass != null && childClass != fatherClass)
                    {
                        DataClass loopTopClass = fatherClass;

                        // Walks up from the proposed base class; meeting the child on the way
                        // means the new link would close a cycle. For example, if C derives from B
                        // and B from A, linking A to C as its base finds A among C's ancestors and
                        // is refused.
                        while (loopTopClass.BaseClass != null)
                        {
                            if (loopTopClass.BaseClass == childClass)
                            {
                                return false;
                            }

                            loopTopClass = loopTopClass.BaseClass;
                        }

                        return true;
                    }
                }

                return false;
            }

            public override void CreateConnection(ShapeElement sourceShape, ShapeElement targetShape, PaintFeedbackArgs paintFeedbackArgs)
            {
                if (sourceShape != null && targetShape != null)
                {
                    DataClass sourceClass = DiagramUtils.GetTargetShape(sourceShape).ModelElement as DataClass;
                    DataClass targetClass = DiagramUtils.GetTargetShape(targetShape).ModelElement as DataClass;
                    // A subclass may not declare its own primary key, and when it names a table
                    // that table must match the base class's table; an empty source on the
                    // subclass passes.
                    if (sourceClass != null && targetClass != null &&
                        (
                        sourceClass.MemberProperty.Any(x => x.PrimaryKey)
                        || ((!string.IsNullOrEmpty(sourceClass.Source)) && !StringUtil.EqualValue(targetClass.Source, sourceClass.Source))))
                    {
                        MessageCanʾtCreateInheritance();
                        // The link is refused after the user is told, and the open transaction is
                        // rolled back so no partial inheritance remains in the model.
                        DesignUtils.AbortCurrentTransaction(targetClass);
                        return;
                    }
                }

                base.CreateConnection(sourceShape, targetShape, paintFeedbackArgs);
            }

            public override string GetConnectTransactionName(ShapeElement sourceShape, ShapeElement targetShape)
            {
                if (sourceShape != null && targetShape != null)
                {
                    DataClass sourceClass = DiagramUtils.GetTargetShape(sourceShape).ModelElement as DataClass;
                    DataClass targetClass = DiagramUtils.GetTargetShape(targetShape).ModelElement as DataClass;
                    if (sourceClass != null && targetClass != null)
                    {
                        // Check inheritance relation
                        return String.Format(CultureInfo.CurrentUICulture, ResourceStrings.Trans_CreateInheritance,
                            targetClass.Name, sourceClass.Name);
                    }
                }
                return base.GetConnectTransactionName(sourceShape, targetShape);
            }

            private static void MessageCanʾtCreateInheritance()
            {
                DesignUtils.ShowMessageBox(ResourceStrings.CannotCreateInheritanceMessage, ResourceStrings.CannotCreateInheritanceTitle,
                                  MessageBoxButtons.OK, MessageBoxIcon.Error, "Microsoft.VisualStudio.LinqSQLDesigner.CannotCreateInheritanceMessage");
            }
        }
    }

}
