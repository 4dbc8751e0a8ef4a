/*
 * Two add rules, run at commit time, keep the diagram in step with the model. FixUpDiagram handles
 * new data classes, associations and inheritances. It finds the model element whose diagram or
 * swimlane should hold the new element and passes both to the framework's Diagram.FixUpDiagram,
 * which builds the shape or connector there. CompartmentItemAddRule reacts to a property being
 * linked to a data class. It finds the owning class, then either repaints that class's shapes or
 * re-reads the named compartment from the model. Both rules start disabled, so they fire only
 * after they are enabled in the store.
 */
namespace LannoTo.ORDesigner
{
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Fires once per added element of these three types when the outermost transaction commits.
    /// </summary>
    [RuleOn(typeof(Association), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true), RuleOn(typeof(DataClass), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true), RuleOn(typeof(Inheritance), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
    internal sealed class FixUpDiagram : AddRule
    {
        /// <summary>
        /// 将一个来自 ELT 装配件的新元素添加到给定模型时由规则调用。
        /// </summary>
        /// <param name="e">包含要添加的元素的数据。</param>
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            ModelElement element = e.ModelElement;
            // An element added and then deleted in the same transaction is skipped, since there is
            // nothing left to draw.
            if (element.IsDeleted)
            {
                return;
            }
            ModelElement parent;
            // Links are placed according to where their end shapes sit, and data classes under
            // their owning DataContext. Any other element gets no parent and is ignored.
            if (element is ElementLink)
            {
                parent = GetParentForRelationship((ElementLink)element);
            }
            else if (element is DataClass)
            {
                parent = GetParentForDataClass((DataClass)element);
            }
            else
            {
                parent = null;
            }
            if (parent != null)
            {
                Diagram.FixUpDiagram(parent, element);
            }
        }

        /// <summary>
        /// Returns the class's DataContext, or null for a class with no context, in which case
        /// ElementAdded draws nothing.
        /// </summary>
        public static DataContext GetParentForDataClass(DataClass root)
        {
            DataContext dataContext = root.DataContext;
            if (dataContext == null)
            {
                return null;
            }
            return dataContext;
        }

        /// <summary>
        /// Finds the nearest shape that contains both ends of the link, then climbs from it to the
        /// first Diagram or SwimlaneShape and returns that shape's model element.
        /// </summary>
        private static ModelElement GetParentForRelationship(ElementLink elementLink)
        {
            ReadOnlyCollection<ModelElement> linkedElements = elementLink.LinkedElements;
            if (linkedElements.Count == 2)
            {
                // An end may itself be a shape; otherwise it is a model element, and its first
                // presentation that is a shape is used instead.
                ShapeElement sourceShape = linkedElements[0] as ShapeElement;
                ShapeElement targetShape = linkedElements[1] as ShapeElement;
                if (sourceShape == null)
                {
                    foreach (PresentationElement pel in PresentationViewsSubject.GetPresentation(linkedElements[0]))
                    {
                        ShapeElement shape = pel as ShapeElement;
                        if (shape != null)
                        {
                            sourceShape = shape;
                            break;
                        }
                    }
                }
                if (targetShape == null)
                {
                    foreach (PresentationElement pel in PresentationViewsSubject.GetPresentation(linkedElements[1]))
                    {
                        ShapeElement shape = pel as ShapeElement;
                        if (shape != null)
                        {
                            targetShape = shape;
                            break;
                        }
                    }
                }

                if (sourceShape != null && targetShape != null)
                {
                    // Common-ancestor search: each ancestor of the source's parent is looked for
                    // on the target parent's chain. Example: the source sits under swimlane S
                    // inside diagram D, and the target sits directly under D. S is not on D's
                    // chain, so shape moves up to D, which equals targetParent and ends the loop.
                    ShapeElement shape = sourceShape.ParentShape;
                    ShapeElement targetParent = targetShape.ParentShape;
                    while ((shape != targetParent) && (shape != null))
                    {
                        ShapeElement ancestor = targetParent;
                        while (shape != ancestor && ancestor != null)
                        {
                            ancestor = ancestor.ParentShape;
                        }
                        // Found on the target's chain, so shape is now the nearest shape
                        // containing both ends.
                        if (shape == ancestor)
                        {
                            break;
                        }
                        shape = shape.ParentShape;
                    }
                    // From that common ancestor, climb until reaching a container that can hold
                    // the connector: a diagram or a swimlane.
                    while ((shape != null) && !(shape is Diagram) && !(shape is SwimlaneShape))
                    {
                        shape = shape.ParentShape;
                    }
                    // A shape chain with no diagram or swimlane above it gives no parent.
                    return (shape != null) ? shape.ModelElement : null;
                }
            }
            // Reached when the link does not have exactly two ends, or when either end has no
            // shape yet.
            return null;
        }
    }

    /// <summary>
    /// Fires for each new link between a data class and a property once the outermost transaction
    /// commits.
    /// </summary>
    [RuleOn(typeof(DataClassHasProperties), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
    internal sealed class CompartmentItemAddRule : AddRule
    {
        /// <summary>
        /// The rule path always rebuilds the compartment; the static overload lets other callers
        /// ask for a repaint only.
        /// </summary>
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            ElementAdded(e, false);
        }

        /// <summary>
        /// 将一个来自 ELT 装配件的新元素添加到给定模型时由规则调用。
        /// </summary>
        /// <param name="e">包含要添加的元素的数据。</param>
        internal static void ElementAdded(ElementAddedEventArgs e, bool repaintOnly)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Deleted links are skipped.
            if (e.ModelElement.IsDeleted)
            {
                return;
            }
            // Only property links are handled. The owning class is looked up from the link, and
            // its ClassShape views get the DataClassHasProperties compartment refreshed.
            if (e.ModelElement is DataClassHasProperties)
            {
                System.Collections.IEnumerable contextRoots = GetDataClassForClassShapeDataClassHasPropertiesFromLastLink((DataClassHasProperties)e.ModelElement);

                UpdateCompartments(contextRoots, typeof(ClassShape), "DataClassHasProperties", repaintOnly);
            }
        }

        /// <summary>
        /// Wraps the link's DataClass in a one-element array, or returns an empty array when there
        /// is no class, so UpdateCompartments simply loops zero times.
        /// </summary>
        internal static System.Collections.ICollection GetDataClassForClassShapeDataClassHasPropertiesFromLastLink(DataClassHasProperties root)
        {
            DataClass dataClass = root.DataClass;
            if (dataClass == null)
            {
                return new ModelElement[0];
            }
            return new ModelElement[] { dataClass };
        }

        /// <summary>
        /// The same lookup, starting from a property instead of from the link.
        /// </summary>
        internal static System.Collections.ICollection GetDataClassForClassShapeDataClassHasProperties(MemberProperty root)
        {
            DataClass dataClass = root.DataClass;
            if (dataClass == null)
            {
                return new ModelElement[0];
            }
            return new ModelElement[] { dataClass };
        }

        /// <summary>
        ///     In situations where we repaint all shapes we need to read static data in compartments again.
        /// </summary>
        internal static void UpdateCompartments(System.Collections.IEnumerable elements, Type shapeType, string compartmentName, bool repaintOnly)
        {
            // Visits every presentation of every given element that is a compartment shape of
            // shapeType or a subclass. It either invalidates the shape so it redraws, or
            // reinitialises from the model the compartment whose CompartmentId equals
            // compartmentName. Shapes without such a mapping are left as they are.
            foreach (ModelElement element in elements)
            {
                foreach (PresentationElement presentationElement in PresentationViewsSubject.GetPresentation(element))
                {
                    CompartmentShape shape = presentationElement as CompartmentShape;
                    if ((shape != null) && shapeType.IsAssignableFrom(shape.GetType()))
                    {
                        if (repaintOnly)
                        {
                            shape.Invalidate();
                        }
                        else
                        {
                            foreach (CompartmentMapping mapping in shape.GetCompartmentMappings())
                            {
                                if (mapping.CompartmentId == compartmentName)
                                {
                                    mapping.InitializeCompartmentShape(shape);
                                    // Only the first mapping with that id is applied.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
