using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// A named sub-view of the model: a second diagram over the same data context that shows only
    /// the classes its view definition lists (the doc view creates the shapes).
    /// </summary>
    [DomainObjectId("73abfa67-581b-45bf-8763-5cd9dffcccf7")]
    internal class ORDesignerDiagramView : ORDesignerDiagram
    {
        public ORDesignerDiagramView(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
