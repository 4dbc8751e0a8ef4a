/*
 * Decides whether a RelatedMethodHasBackingMethod link may join two RelatedMethod elements, and
 * creates it. Both single-end tests accept any RelatedMethod. CanAcceptSourceAndTarget also
 * refuses a target for which a backing-method link already exists, and a pair that is already
 * linked. Connect repeats the check before building the link and throws InvalidOperationException
 * when the pair is refused.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
    // This class links a related method to its backing method
    internal static class RelatedMethodHasBackingMethodBuilder
    {
        // The following methods are used to determine if
        // a relationship can be drawn.

        #region Test to see if a an RelatedMethodHasBackingMethod can be drawn

        public static bool CanAcceptSource(ModelElement candidate)
        {
            if (null == candidate) return false;

            if (candidate is RelatedMethod) return true;

            return false;
        }

        public static bool CanAcceptTarget(ModelElement candidate)
        {
            if (null == candidate) return false;

            if (candidate is RelatedMethod) return true;

            return false;
        }

        public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
        {
            // Two null ends give false. Only a null source paired with a real target is a caller
            // error.
            if (candidateSource == null)
            {
                if (candidateTarget != null)
                {
                    throw new ArgumentNullException("candidateSource");
                }

                return false;
            }

            // Test the source so that we don't duplicate code.
            bool result = CanAcceptSource(candidateSource);

            // With no target, the decision depends only on the source being a RelatedMethod.
            if (!result || (candidateTarget == null))
                return result;


            if (candidateSource is RelatedMethod && candidateTarget is RelatedMethod)
            {
                RelatedMethod source = candidateSource as RelatedMethod;
                RelatedMethod target = candidateTarget as RelatedMethod;

                // The target is refused when GetLinkToBackingMethod already returns a link for it.
                // For example, if target T already has such a link, the pair (S, T) fails here
                // whatever S is.
                if (target == null || RelatedMethodHasBackingMethod.GetLinkToBackingMethod(target) != null)
                    return false;

                // This blocks a second copy of an existing link between the same two methods.
                if (target == null || source == null || RelatedMethodHasBackingMethod.GetLinks(source, target).Count > 0)
                    return false;

                return true;
            }
            return false;
        }

        #endregion


        // The following method is used by Domain-Specific Language handlers.

        #region Create duplex navigational properties
        public static ElementLink Connect(ModelElement source, ModelElement target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // Connect reruns the combined check, so a refused pair reaches the
            // InvalidOperationException below.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is RelatedMethod && target is RelatedMethod)
                {
                    ElementLink result = new RelatedMethodHasBackingMethod(source as RelatedMethod, target as RelatedMethod);

                    // A unique name is set only when the link's domain class has a name property.
                    if (DomainClassInfo.HasNameProperty(result))
                        DomainClassInfo.SetUniqueName(result);

                    return result;
                }
            }

            throw new InvalidOperationException();
        }
        #endregion
    }

}
