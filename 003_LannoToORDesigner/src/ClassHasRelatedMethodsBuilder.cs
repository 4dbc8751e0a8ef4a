/*
 * Decides whether a ClassHasRelatedMethods link may attach a RelatedMethod to a DataClass, and
 * creates it. The two single-end tests check only the element type. CanAcceptSourceAndTarget also
 * requires that the method is not yet attached to any class and that the pair is not already
 * linked. Connect repeats the combined check and throws InvalidOperationException when it fails.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
    internal static class ClassHasRelatedMethodsBuilder
    {
        // The following methods are used to determine if
        // a relationship can be drawn.

        #region Test to see if a an ClassHasRelatedMethods can be drawn

        public static bool CanAcceptSource(ModelElement candidate)
        {
            if (null == candidate) return false;

            if (candidate is DataClass) return true;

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
            // Two null ends give false. A null source with a non-null target is a caller error and
            // throws ArgumentNullException.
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

            // With no target, the decision rests on whether the source is a DataClass.
            if (!result || (candidateTarget == null))
                return result;


            if (candidateSource is DataClass && candidateTarget is RelatedMethod)
            {
                DataClass source = candidateSource as DataClass;
                RelatedMethod target = candidateTarget as RelatedMethod;

                // A related method that already belongs to a data class is refused. If method M is
                // attached to class A, the pair (B, M) fails here, and so does (A, M).
                if (target == null || ClassHasRelatedMethods.GetLinkToDataClass(target) != null)
                    return false; 

                // This also rules out a second identical link between the same class and method.
                if (target == null || source == null || ClassHasRelatedMethods.GetLinks(source, target).Count > 0)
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

            // The full check runs again, so Connect never adds a link the check would refuse.
            // Instead it throws.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is DataClass && target is RelatedMethod)
                {
                    ElementLink result = new ClassHasRelatedMethods(source as DataClass, target as RelatedMethod);

                    // A unique name is set only when the link type defines a name property.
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
