/*
 * Picks the property-grid descriptor for an inheritance connector: a connector without an
 * underlying model element shows its data context's properties, otherwise the inheritance element
 * it links to is described.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using LannoTo.ORDesigner.UI;

namespace LannoTo.ORDesigner
{
    internal class InheritanceConnectorTypeDescriptionProvider : ElementTypeDescriptionProvider
    {
        #region ElementTypeDescriptionProvider overrides

        protected override ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element)
        {
            // The cast requires element to be an InheritanceConnector; any other element type
            // throws InvalidCastException.
            if (((InheritanceConnector)element).ModelElement == null)
            {
                var dataContext = DiagramUtils.GetDataContext(element);

                return new LannoTo.ORDesigner.UI.DataContextTypeDescriptor(parent, dataContext);
            }
            return new LannoTo.ORDesigner.UI.InheritanceTypeDescriptor(parent, ((InheritanceConnector)element).ModelElement);
        }
        #endregion

    }
}
