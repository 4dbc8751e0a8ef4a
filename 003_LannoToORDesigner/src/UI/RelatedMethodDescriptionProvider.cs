using Microsoft.VisualStudio.Modeling;
using System.ComponentModel;
using Microsoft.VSDesigner.VSDesignerPackage;
using System;
using System.ComponentModel.Design;

using System.Windows.Forms;
using LannoTo.ORDesigner.UI;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.TextManager.Interop;
using LannoTo.ORDesigner;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// New style: Each method intialized the property bag with the description, display name, editor ... for that property/event.
    /// </summary>
    /// <devnotes>Must never store references to elements! Use &lt;see cref="System.WeakReference"/>.</devnotes>
    internal class RelatedMethodDescriptionProvider : ElementTypeDescriptionProvider
    {
        /// <summary>
        /// A new descriptor is made per element; following the class rule, it must not keep the
        /// element alive.
        /// </summary>
        protected override ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element)
        {
            return new RelatedMethodTypeDescriptor(parent, element);
        }
    }
}
