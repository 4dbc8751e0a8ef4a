/*
 * Decides whether a MethodParameter may be tied to a MemberProperty through a
 * MethodParameterHasMemberProperty link, and creates that link. The one-sided checks look only at
 * the element's type. The pair check limits the source side: a parameter that already has a member
 * property link is refused, while a member property may be the target of many parameters. Connect
 * validates through the pair check, then builds and optionally names the link, or throws.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Modeling;

    internal static class MethodParameterHasMemberPropertyBuilder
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
            if (candidate is MethodParameter)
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
            if (candidate is MemberProperty)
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
            // A missing source alongside a present target throws ArgumentNullException. Two nulls
            // return false.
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
                // If the source is not a MethodParameter, or no target has been supplied yet, the
                // source test result is returned as is.
                if (!canAccept || null == candidateTarget)
                {
                    return canAccept;
                }

                if (candidateSource is MethodParameter && candidateTarget is MemberProperty)
                {
                    MethodParameter source = ((MethodParameter)(candidateSource));
                    MemberProperty target = ((MemberProperty)(candidateTarget));
                    if (null != source)
                    {
                        // Unlike the attribute and data class builders, the exclusive end here is
                        // the source. A parameter already linked to property P1 cannot also be
                        // linked to P2, but P1 can still be linked from other parameters.
                        if (null != MethodParameterHasMemberProperty.GetLinkToMemberProperty(source))
                        {
                            return false;
                        }
                    }
                    if (null != source && null != target)
                    {
                        // Rejects a pair that is already linked, so no duplicate link is created
                        // between the same parameter and property.
                        if (MethodParameterHasMemberProperty.GetLinks(source, target).Count > 0)
                        {
                            return false;
                        }
                    }

                    // 检查完成，可以链接
                    return true;
                }
                // Reached when the target is not a MemberProperty.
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
            // Connect repeats no checks of its own beyond null and type. Whether the link is
            // allowed is decided by the pair check.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is MethodParameter && target is MemberProperty)
                {
                    MethodParameter theSource = ((MethodParameter)(source));
                    MemberProperty theTarget = ((MemberProperty)(target));

                    ElementLink link = new MethodParameterHasMemberProperty(theSource, theTarget);
                    // Assigns a unique name only if the link's domain class has a name property.
                    if (DomainClassInfo.HasNameProperty(link))
                    {
                        DomainClassInfo.SetUniqueName(link);
                    }
                    return link;
                }
            }
            // Every refused or mistyped pair ends here as InvalidOperationException.
            throw new InvalidOperationException();
        }
    }
}
