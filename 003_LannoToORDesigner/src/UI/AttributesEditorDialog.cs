using System;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// The attributes dialog of the property grid's Attributes editor: the CLR attribute editor
    /// over the selected elements.
    /// </summary>
    internal class AttributesEditorDialog : CustomAttributesForm
    {
        public AttributesEditorDialog(NamedElement[] elements, IServiceProvider provider)
            : base(elements, provider)
        {
        }
    }
}
