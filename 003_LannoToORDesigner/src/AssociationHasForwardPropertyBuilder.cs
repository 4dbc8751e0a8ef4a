/*
 * Decides whether an AssociationHasForwardProperty link may join an Association to an
 * AssociationProperty, and creates that link. CanAcceptSource and CanAcceptTarget check only the
 * element type. CanAcceptSourceAndTarget adds three rules: the property must not already have such
 * a link, the association must not already have one, and the pair must not already be linked.
 * Connect reruns that combined check before it builds the link, so a pair the check refuses makes
 * Connect throw.
 */
using System;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
    // This class links an association to its forward property
    internal static class AssociationHasForwardPropertyBuilder
    {
        // The following methods are used to determine if
        // a relationship can be drawn.

        #region Test to see if a an AssociationHasForwardProperty can be drawn

        public static bool CanAcceptSource(ModelElement candidate)
        {
            if (null == candidate) return false;

            if (candidate is Association) return true;

            return false;
        }

        public static bool CanAcceptTarget(ModelElement candidate)
        {
            if (null == candidate) return false;

            if (candidate is AssociationProperty) return true;

            return false;
        }

        public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
        {
            // If both ends are null there is nothing to test, so the result is false. A missing
            // source with a present target is treated as a caller error.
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

            // When there is no target yet, the answer rests on the source type alone.
            if (!result || (candidateTarget == null))
                return result;


            if (candidateSource is Association && candidateTarget is AssociationProperty)
            {
                Association source = candidateSource as Association;
                AssociationProperty target = candidateTarget as AssociationProperty;

                // A property that GetLinkToReverseAssociation already finds linked is refused, so
                // through this builder a property gets at most one such link.
                if (target == null || AssociationHasForwardProperty.GetLinkToReverseAssociation(target) != null)
                    return false;

                // The association may also hold only one forward property. If association A
                // already links to P1, the pair (A, P2) fails here.
                if (source == null || AssociationHasForwardProperty.GetLinkToChildCollectionProperty(source) != null)
                    return false;

                if (target == null || source == null || AssociationHasForwardProperty.GetLinks(source, target).Count > 0)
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

            // The pair is checked again here, so a refused pair ends in InvalidOperationException
            // instead of a second link.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is Association && target is AssociationProperty)
                {
                    ElementLink tracker = new AssociationHasForwardProperty(source as Association, target as AssociationProperty);
                    // A unique name is given only when the link's domain class defines a name
                    // property.
                    if (DomainClassInfo.HasNameProperty(tracker))
                        DomainClassInfo.SetUniqueName(tracker);
                    return tracker;
                }
            }

            throw new InvalidOperationException();
        }

        #endregion
    }
 
}
