using System;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
    // This class encapsulates Association creation between two data classes
    internal static class AssociationBuilder
    {
        // The following methods are used to determine if
        // a relationship can be drawn.

        #region Test to see if a an Association can be drawn

        public static bool CanAcceptSource(ModelElement candidate)
        {
            if (null == candidate) return false;

            if (candidate is DataClass) return true;

            return false;
        }

        public static bool CanAcceptTarget(ModelElement candidate)
        {
            if (null == candidate) return false;

            if (candidate is DataClass) return true;

            return false;
        }

        /// <summary>
        /// Throws when only the source is null; both null gives false, and a null target only
        /// checks the source.
        /// </summary>
        public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
        {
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

            if (!result || (candidateTarget == null))
                return result;


            // Any two data classes may be linked, including a class with itself and pairs that
            // already have an association.
            if (candidateSource is DataClass && candidateTarget is DataClass)
            {
                // Two classes can always be connected by a duplex association.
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

            // Connect throws InvalidOperationException whenever the pair is rejected, so callers
            // should test first.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is DataClass && target is DataClass)
                {
                    ElementLink association = new Association(source as DataClass, target as DataClass);

                    // A unique name is assigned only when the link type has a name property.
                    if (DomainClassInfo.HasNameProperty(association))
                        DomainClassInfo.SetUniqueName(association);

                    return association;
                }
            }

            throw new InvalidOperationException();
        }

        #endregion
    }

}
