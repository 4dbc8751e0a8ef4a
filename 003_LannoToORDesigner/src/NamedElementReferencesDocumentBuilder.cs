/*
 * Decides whether a NamedElement may reference a Document through a NamedElementReferencesDocument
 * link, and creates that link. The single-end checks test type only. The pair check makes the
 * relationship one-to-one: it refuses a document already referenced by any element, an element
 * that already references any document, and a pair already linked. Connect calls the pair check,
 * then builds the link and names it if the link class has a name property, or throws.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Modeling;

    internal static class NamedElementReferencesDocumentBuilder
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
            if (candidate is Document)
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
            // A null source combined with a non-null target throws. When both are null, the method
            // returns false without throwing.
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
                // When no target is given, only the source type decides, so any NamedElement
                // returns true.
                if (!canAccept || null == candidateTarget)
                {
                    return canAccept;
                }

                if (candidateSource is NamedElement && candidateTarget is Document)
                {
                    NamedElement source = ((NamedElement)(candidateSource));
                    Document target = ((Document)(candidateTarget));
                    if (null != target)
                    {
                        // First exclusivity test, on the document side: a document already
                        // referenced by some element cannot be claimed by another.
                        if (null != NamedElementReferencesDocument.GetLinkToNamedElement(target))
                        {
                            return false;
                        }
                    }
                    if (null != source)
                    {
                        // Second exclusivity test, on the element side. If element A already
                        // references document D1, linking A to D2 fails here even though D2 is
                        // free.
                        if (null != NamedElementReferencesDocument.GetLinkToDocument(source))
                        {
                            return false;
                        }
                    }
                    if (null != source && null != target)
                    {
                        // Duplicate pair check. Any pair already linked has already failed both
                        // tests above.
                        if (NamedElementReferencesDocument.GetLinks(source, target).Count > 0)
                        {
                            return false;
                        }
                    }

                    // 检查完成，可以链接
                    return true;
                }
                // Reached when the target is not a Document.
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
            // Both ends are non-null here, so the pair check returns a plain true or false and
            // never throws.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is NamedElement && target is Document)
                {
                    NamedElement theSource = ((NamedElement)(source));
                    Document theTarget = ((Document)(target));

                    ElementLink link = new NamedElementReferencesDocument(theSource, theTarget);
                    // Gives the link a unique name only when its domain class defines a name
                    // property.
                    if (DomainClassInfo.HasNameProperty(link))
                    {
                        DomainClassInfo.SetUniqueName(link);
                    }
                    return link;
                }
            }
            // Thrown when either end already has a document link, or when the types do not match.
            throw new InvalidOperationException();
        }
    }
}
