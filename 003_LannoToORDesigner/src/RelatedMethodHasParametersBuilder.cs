/*
 * Decides whether a RelatedMethodHasParameters link may attach a MethodParameter to a
 * RelatedMethod, and creates it. The single-end tests check only the element type.
 * CanAcceptSourceAndTarget also requires that the parameter is not already attached to any method
 * and that the pair is not already linked. Connect repeats the combined check and throws
 * InvalidOperationException if it fails.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
    internal static class RelatedMethodHasParametersBuilder
    {
        // The following methods are used to determine if
        // a relationship can be drawn.

        #region Test to see if a an RelatedMethodHasParameters can be drawn

        public static bool CanAcceptSource(ModelElement candidate)
        {
            if (null == candidate) return false;

            if (candidate is RelatedMethod) return true;

            return false;
        }

        public static bool CanAcceptTarget(ModelElement candidate)
        {
            if (null == candidate) return false;

            if (candidate is MethodParameter) return true;

            return false;
        }

        public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
        {
            // If both ends are null the answer is false. A null source with a real target throws
            // ArgumentNullException.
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

            // When the target is absent, the source type alone decides.
            if (!result || (candidateTarget == null))
                return result;


            if (candidateSource is RelatedMethod && candidateTarget is MethodParameter)
            {
                RelatedMethod source = candidateSource as RelatedMethod;
                MethodParameter target = candidateTarget as MethodParameter;

                // A parameter that already belongs to a related method is refused. If parameter P
                // is on method M1, the pair (M2, P) fails here, and so does (M1, P).
                if (target == null || RelatedMethodHasParameters.GetLinkToRelatedMethod(target) != null)
                    return false;

                // This also prevents a duplicate link between the same method and parameter.
                if (target == null || source == null || RelatedMethodHasParameters.GetLinks(source, target).Count > 0)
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

            // The rules are applied again, so no link is created for a refused pair. Instead an
            // exception is thrown.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is RelatedMethod && target is MethodParameter)
                {
                    ElementLink result = new RelatedMethodHasParameters(source as RelatedMethod, target as MethodParameter);

                    // The link is named only if its domain class has a name property.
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
