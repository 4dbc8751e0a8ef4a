using System.ComponentModel.Design;

 

namespace LannoTo.ORDesigner.UI.Diagrams
{
    /// <summary>
    /// A list field used inside list compartments whose accessible name is the compartment header
    /// rather than the field's own name.
    /// </summary>
    class MyListCompartmentListField : MyListField
    {
        /// <summary>
        /// ListCompartmentListField constructor.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        public MyListCompartmentListField(string fieldName)
            : base(fieldName)
        { }

        /// <summary>
        /// Specifies whether this field can be sizeed and positioned on a pixel boundary.
        /// Always true for ListField.
        /// </summary>
        /// <returns>True</returns>
        internal override bool CanSnapToPixel()
        {
            return true;
        }

        /// <summary>
        /// Gets the name that is accessible by the accessibility API.
        /// </summary>
        /// <param name="parentShape">Shape on which the field is displayed.</param>
        /// <returns>Name of the field.</returns>
        public override string GetAccessibleName(Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement parentShape)
        {
            // The cast assumes this field is hosted only by a ListCompartment; any other parent
            // shape throws InvalidCastException.
            return ((Microsoft.VisualStudio.Modeling.Diagrams.ListCompartment)parentShape).HeaderDisplayText;
        }
    }
}
