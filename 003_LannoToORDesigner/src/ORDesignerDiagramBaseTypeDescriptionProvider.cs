/*
 * Supplies the designer's type descriptor for a diagram element by resolving the element's
 * DataContext through DiagramUtils and wrapping it, together with the parent descriptor, in a
 * DataContextTypeDescriptor.
 */
using System.ComponentModel;
using LannoTo.ORDesigner.Translator;
using LannoTo.ORDesigner.UI;
using Microsoft.VisualStudio.Modeling.Design;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Generate descriptors for DataContext types
    /// </summary>
    class ORDesignerDiagramBaseTypeDescriptionProvider : ElementTypeDescriptionProvider
    {
        protected override ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, Microsoft.VisualStudio.Modeling.ModelElement element)
        {
            DataContext dataContext = DiagramUtils.GetDataContext(element);
            return new DataContextTypeDescriptor(parent, dataContext);
        }
    }
}
