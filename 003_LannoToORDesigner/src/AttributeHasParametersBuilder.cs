/*
 * Decides whether a ClrAttribute may be linked to an AttributeParameter through an
 * AttributeHasParameters link, and builds that link. CanAcceptSource and CanAcceptTarget each test
 * one end by its type only. CanAcceptSourceAndTarget reuses the source test. When a target is
 * present, it also refuses a parameter that already has an attribute link, and it refuses any pair
 * that is already linked. Connect runs that pair check before it creates anything, so a caller
 * gets either a new link or an exception.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Modeling;

    internal static class AttributeHasParametersBuilder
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
            if (candidate is ClrAttribute)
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
            if (candidate is AttributeParameter)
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
            // A null source with a non-null target counts as a caller error and throws. When both
            // are null, the method simply returns false.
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
                // When no target is given, the answer is the source test alone: a ClrAttribute
                // with a null target returns true, and anything else returns false.
                if (!canAccept || null == candidateTarget)
                {
                    return canAccept;
                }

                if (candidateSource is ClrAttribute && candidateTarget is AttributeParameter)
                {
                    ClrAttribute source = ((ClrAttribute)(candidateSource));
                    AttributeParameter target = ((AttributeParameter)(candidateTarget));
                    if (null != target)
                    {
                        // A parameter that already has a link to any attribute is refused. Links
                        // made here therefore give each AttributeParameter at most one attribute.
                        if (null != AttributeHasParameters.GetLinkToAttribute(target))
                        {
                            return false;
                        }
                    }
                    if (null != source && null != target)
                    {
                        // Any existing link between this exact attribute and parameter blocks a
                        // second one.
                        if (AttributeHasParameters.GetLinks(source, target).Count > 0)
                        {
                            return false;
                        }
                    }

                    // 检查完成，可以链接
                    return true;
                }
                // Reached when the source is a ClrAttribute but the target is not an
                // AttributeParameter.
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
            // Connect depends entirely on the pair check. A rejected pair falls through to the
            // exception at the end.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is ClrAttribute && target is AttributeParameter)
                {
                    ClrAttribute theSource = ((ClrAttribute)(source));
                    AttributeParameter theTarget = ((AttributeParameter)(target));

                    ElementLink link = new AttributeHasParameters(theSource, theTarget);
                    // The link gets a unique name only if its domain class defines a name
                    // property.
                    if (DomainClassInfo.HasNameProperty(link))
                    {
                        DomainClassInfo.SetUniqueName(link);
                    }
                    return link;
                }
            }
            // Thrown for every rejected pair, for example a parameter already linked to another
            // attribute.
            throw new InvalidOperationException();
        }
    }
}
