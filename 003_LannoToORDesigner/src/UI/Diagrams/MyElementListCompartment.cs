using System.Drawing;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling;
using LannoTo.ORDesigner.UI;

namespace LannoTo.ORDesigner.UI.Diagrams
{
    class MyElementListCompartment : ElementListCompartment
    {

        /// <summary>
        /// ElementListCompartment constructor
        /// </summary>
        /// <param name="store">The store to store the compartment in.</param>
        /// <param name="propertyAssignments">The property values.</param>
        public MyElementListCompartment(Store store, params PropertyAssignment[] propertyAssignments) :base(store, propertyAssignments)
        {
        }

        /// <summary>
        /// ElementListCompartment constructor
        /// </summary>
        /// <param name="partition">The partition to store the compartment in.</param>
        /// <param name="propertyAssignments">The property values.</param>
        public MyElementListCompartment(Partition partition, params PropertyAssignment[] propertyAssignments) :base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// When this method is overriden, updates the size of this compartment according
        /// to the size of its contents.
        /// </summary>
        public override void UpdateSize()
        {
            // A collapsed compartment uses the base sizing; only an expanded one is resized to
            // fit its items.
            if (IsExpanded)
            {
                int displayRowCount = ShapeFields.Count;  // always display without the scrollbar
                SizeD oldSize = Size;
                SizeD newSize = new SizeD(oldSize.Width, 0);  // for now, don't change the width

                // Set the new height
                int itemCount = this.GetItemCount(ListField);
                // The height is the header plus one row per item, so every item is visible without
                // scrolling. For example, a 0.2 header, 0.15 rows and 4 items give 0.8. With no
                // items, the height equals the header height.
                double height = HeaderBounds.Height + ListField.GetItemHeight(this) * itemCount;
                newSize.Height = height;

                // Size is assigned only when it differs, so an unchanged layout does not set the
                // property again.
                if (oldSize != newSize)
                {
                    Size = newSize;
                }
            }
            else
            {
                base.UpdateSize();
            }
        }
    }
}
