/*
 * Decides whether an Inheritance link may join two DataClass elements, and creates it. Each
 * single-end test accepts any DataClass. CanAcceptSourceAndTarget also refuses a source that
 * already has a base class and a pair that is already linked. Connect reruns the combined check
 * and throws InvalidOperationException when it fails.
 */
using System;
using Microsoft.VisualStudio.Modeling;
using System.Windows.Forms;

namespace LannoTo.ORDesigner
{
    // This class encapsulates Inheritance creation between two data classes
    internal static class InheritanceBuilder
    {
        // The following methods are used to determine if
        // a relationship can be drawn.

        #region Test to see if a an Inheritance can be drawn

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

        public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
        {
            // Two null ends yield false. A null source with a real target throws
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

            // Without a target, the result is just whether the source is a DataClass.
            if (!result || (candidateTarget == null))
                return result;


            if (candidateSource is DataClass && candidateTarget is DataClass)
            {
                DataClass source = candidateSource as DataClass;
                DataClass target = candidateTarget as DataClass;

                // The source is the class that takes a base. A class that already has one is
                // refused, so each class has at most one base through this builder. If B already
                // derives from A, the pair (B, C) fails here.
                if (source == null || Inheritance.GetLinkToBaseClass(source) != null)
                    return false;

                // A pair that is already linked is also refused, so the same edge is never added
                // twice.
                if (target == null || source == null || Inheritance.GetLinks(source, target).Count > 0)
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

            // The check is repeated here, so Connect throws rather than add a second base.
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is DataClass && target is DataClass)
                {
                    ElementLink tracker = new Inheritance(source as DataClass, target as DataClass);
                    // The link is named only when its domain class has a name property.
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
