/*
 * Decides whether any NamedElement may reference a ClrAttribute through a
 * NamedElementReferencesClrAttributes link, and creates that link. Source and target are checked
 * by type. The only pair rule is that the same element and attribute must not already be linked,
 * so one element may reference many attributes, and one attribute may be referenced by many
 * elements. Connect applies the pair check and either returns the new link or throws.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Modeling;

    internal static class NamedElementReferencesClrAttributesBuilder
    {
        /// <summary>
        ///  对来源角色的链接是否有效
        /// </summary>
        public static bool CanAcceptSource(Microsoft.VisualStudio.Modeling.ModelElement candidate)
        {
            if (null == candidate)
            {
                return false;
            }
            if (candidate is NamedElement)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///  对目标角色的连接是否有效
        /// </summary>
        public static bool CanAcceptTarget(Microsoft.VisualStudio.Modeling.ModelElement candidate)
        {
            if (null == candidate)
            {
                return false;
            }
            if (candidate is ClrAttribute)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否可以接受源角色和目标角色的连接
        /// </summary>
        public static bool CanAcceptSourceAndTarget(Microsoft.VisualStudio.Modeling.ModelElement candidateSource, Microsoft.VisualStudio.Modeling.ModelElement candidateTarget)
        {
            // A target supplied without a source throws. Both missing returns false.
            if (null == candidateSource)
            {
                if (null != candidateTarget)
                {
                    throw new ArgumentNullException("candidateSource");
                }
                return false;
            }
            else
            {
                bool canAccept = CanAcceptSource(candidateSource);
                // Without a target, the answer is just whether the source is a NamedElement.
                if (!canAccept || null == candidateTarget)
                {
                    return canAccept;
                }

                if (candidateSource is NamedElement && candidateTarget is ClrAttribute)
                {
                    NamedElement source = ((NamedElement)(candidateSource));
                    ClrAttribute target = ((ClrAttribute)(candidateTarget));
                    if (null != source && null != target)
                    {
                        // The sole restriction in this relationship is against duplicates. Element
                        // E linked to attribute X can still be linked to attribute Y, but not to X
                        // a second time.
                        if (NamedElementReferencesClrAttributes.GetLinks(source, target).Count > 0)
                        {
                            return false;
                        }
                    }

                    // 检查完成，可以链接
                    return true;
                }
                // The source is a NamedElement but the target is not a ClrAttribute.
                return false;
            }
        }

        public static Microsoft.VisualStudio.Modeling.ElementLink Connect(Microsoft.VisualStudio.Modeling.ModelElement source, Microsoft.VisualStudio.Modeling.ModelElement target)
        {
            if (null == source)
            {
                throw new ArgumentNullException("source");
            }
            if (null == target)
            {
                throw new ArgumentNullException("target");
            }
            // Non-null arguments reach the pair check, so a refusal there can only mean the wrong
            // type or a duplicate.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is NamedElement && target is ClrAttribute)
                {
                    NamedElement theSource = ((NamedElement)(source));
                    ClrAttribute theTarget = ((ClrAttribute)(target));

                    ElementLink link = new NamedElementReferencesClrAttributes(theSource, theTarget);
                    // Naming is skipped for link classes without a name property.
                    if (DomainClassInfo.HasNameProperty(link))
                    {
                        DomainClassInfo.SetUniqueName(link);
                    }
                    return link;
                }
            }
            // Thrown when the element and attribute are already linked or the target has the wrong
            // type.
            throw new InvalidOperationException();
        }
    }
}
