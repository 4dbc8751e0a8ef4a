/*
 * Decides whether a DataClass may reference a DataContextProperty through a
 * DataClassReferencesDataContextProperties link, and creates that link. The single-end checks test
 * type only. The pair check adds two rules once a target is known: a property may be referenced by
 * only one data class, and a pair may not be linked twice. Connect calls the pair check first and
 * throws instead of returning null when the check fails.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Modeling;

    internal static class DataClassReferencesDataContextPropertiesBuilder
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
            if (candidate is DataClass)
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
            if (candidate is DataContextProperty)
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
            // Passing a target without a source throws. Passing neither returns false.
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
                // With a null target the result reduces to whether the source is a DataClass. This
                // lets a caller validate a source on its own.
                if (!canAccept || null == candidateTarget)
                {
                    return canAccept;
                }

                if (candidateSource is DataClass && candidateTarget is DataContextProperty)
                {
                    DataClass source = ((DataClass)(candidateSource));
                    DataContextProperty target = ((DataContextProperty)(candidateTarget));
                    if (null != target)
                    {
                        // The property side is exclusive. If data class A already references
                        // property P, then linking data class B to P returns false here.
                        if (null != DataClassReferencesDataContextProperties.GetLinkToDataClass(target))
                        {
                            return false;
                        }
                    }
                    if (null != source && null != target)
                    {
                        // This catches a repeat of the same DataClass and property pair. In
                        // practice the check above already refuses it, because such a property
                        // already has a data class link.
                        if (DataClassReferencesDataContextProperties.GetLinks(source, target).Count > 0)
                        {
                            return false;
                        }
                    }

                    // 检查完成，可以链接
                    return true;
                }
                // The source passed, but the target is some other model element type.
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
            // Both arguments are known to be non-null here, so the pair check cannot take its
            // throwing branch.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is DataClass && target is DataContextProperty)
                {
                    DataClass theSource = ((DataClass)(source));
                    DataContextProperty theTarget = ((DataContextProperty)(target));

                    ElementLink link = new DataClassReferencesDataContextProperties(theSource, theTarget);
                    // Naming is applied only when the link's domain class carries a name property.
                    // Otherwise the link is returned unnamed.
                    if (DomainClassInfo.HasNameProperty(link))
                    {
                        DomainClassInfo.SetUniqueName(link);
                    }
                    return link;
                }
            }
            // Raised whenever the pair check refuses the connection, so callers should test with
            // CanAcceptSourceAndTarget first.
            throw new InvalidOperationException();
        }
    }
}
