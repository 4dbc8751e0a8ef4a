using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Supplies property grid descriptors for association connectors: the association's properties.
    /// </summary>
    internal class AssociationConnectorBaseTypeDescriptionProvider : ElementTypeDescriptionProvider
    {
        protected override ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element)
        {
            ModelElement association = ((PresentationElement)element).ModelElement;
            // A connector with no association behind it shows the data context properties.
            if (association == null)
            {
                return new LannoTo.ORDesigner.UI.DataContextTypeDescriptor(parent, DiagramUtils.GetDataContext(element));
            }
            return new LannoTo.ORDesigner.UI.AssociationTypeDescriptor(parent, association);
        }
    }
}
