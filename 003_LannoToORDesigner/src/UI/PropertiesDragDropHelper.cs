using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// Drags a property row of a class shape to another row of the same class: pressing the mouse
    /// on a property starts the drag, releasing it on another property row of that class moves the
    /// property there; releasing it anywhere else, or leaving the diagram, drops the drag.
    /// </summary>
    internal static class PropertiesDragDropHelper
    {
        private static MemberProperty draggedProperty;

        internal static void OnMouseDown(ClassShape shape, DiagramMouseEventArgs e)
        {
            draggedProperty = GetProperty(shape, e);
        }

        internal static void OnMouseUp(ShapeElement shape, DiagramMouseEventArgs e)
        {
            MemberProperty source = draggedProperty;
            draggedProperty = null;
            MemberProperty target = GetProperty(shape as ClassShape, e);
            if (source == null || target == null || source == target || source.DataClass != target.DataClass)
            {
                return;
            }
            DataClass dataClass = source.DataClass;
            using (Transaction transaction = dataClass.Store.TransactionManager.BeginTransaction())
            {
                dataClass.MemberProperty.Move(dataClass.MemberProperty.IndexOf(source), dataClass.MemberProperty.IndexOf(target));
                transaction.Commit();
            }
        }

        internal static void OnMouseEnter(ShapeElement shape, DiagramPointEventArgs e)
        {
        }

        internal static void OnMouseLeave(ShapeElement shape, DiagramPointEventArgs e)
        {
            if (shape is Diagram)
            {
                draggedProperty = null;
            }
        }

        /// <summary>The property on the row under the mouse, or null.</summary>
        private static MemberProperty GetProperty(ClassShape shape, DiagramPointEventArgs e)
        {
            DiagramItem item = e.HitDiagramItem;
            ListItemSubField row = item == null ? null : item.SubField as ListItemSubField;
            ElementListCompartment compartment = item == null ? null : item.Shape as ElementListCompartment;
            if (shape == null || row == null || compartment == null || row.Row < 0 || row.Row >= compartment.Items.Count)
            {
                return null;
            }
            return compartment.Items[row.Row] as MemberProperty;
        }
    }
}
