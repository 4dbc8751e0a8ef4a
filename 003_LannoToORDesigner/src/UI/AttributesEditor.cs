/*
 * A modal property-grid editor that opens AttributesEditorDialog on the CLR attributes of the
 * selected named element or elements. It accepts a NamedElement directly, a list compartment
 * through its parent shape, a multi-selection array, or any other shape through its model element.
 * The value passed in is always returned unchanged, so the grid's value is never replaced by this
 * editor.
 */
namespace LannoTo.ORDesigner.UI
{
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Linq;
    using System.Runtime.CompilerServices;

    internal class AttributesEditor : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ((context != null) && (context.Instance != null))
            {
                NamedElement instance = null;
                if (context.Instance is NamedElement)
                {
                    instance = (NamedElement)context.Instance;
                }
                else if (context.Instance is ElementListCompartment)
                {
                    // A compartment inside a shape edits the element behind the shape that owns
                    // it.
                    ShapeElement parentShape = ((ElementListCompartment)context.Instance).ParentShape;
                    instance = (NamedElement)parentShape.ModelElement;
                }
                else if (context.Instance is object[])
                {
                    // Keeps named elements, plus the model elements behind shapes, so a mixed
                    // selection of elements and shapes opens one dialog for all of them.
                    var elements = (from NamedElement ele in ((object[])context.Instance).Where(o => o is NamedElement || o is ShapeElement).Select(o => o is NamedElement ? o : ((ShapeElement)o).ModelElement).Cast<NamedElement>() select ele).ToArray();
                    if (elements.Length > 0)
                    {
                        AttributesEditorDialog dialog = new AttributesEditorDialog(elements, provider);
                        dialog.ShowDialog();
                    }
                }
                else
                {
                    // Any other instance is cast to a shape, and the shape's model element is cast
                    // to NamedElement.
                    instance = (NamedElement)((ShapeElement)context.Instance).ModelElement;
                }
                // instance stays null on the multi-selection path, so the single-element dialog is
                // not shown a second time.
                if (instance != null)
                {
                    LinkedElementCollection<ClrAttribute> attributes = instance.ClrAttributes;
                    if (attributes != null)
                    {
                        AttributesEditorDialog dialog = new AttributesEditorDialog(new NamedElement[] { instance }, provider);
                        dialog.ShowDialog();
                    }
                }
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
