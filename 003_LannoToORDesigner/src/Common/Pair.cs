/*
 * Base class holding two readonly values with value equality. Equals requires the exact same
 * runtime type and then compares both components, with null handled. GetHashCode XORs the
 * component hashes and counts null as 0. Subclasses read the values through First and Second.
 */
using System;

namespace LannoTo.ORDesigner.Common
{
    internal abstract class Pair<P, Q>
    {
        #region Fields (2)

        private readonly P first;
        private readonly Q second;

        #endregion Fields

        #region Constructors (1)

        internal Pair(P first, Q second)
        {
            this.first = first;
            this.second = second;
        }

        #endregion Constructors

        #region Methods (2)

        // Public Methods (2) 

        public override Boolean Equals(Object obj)
        {
            // Requiring an exact type match means a subclass instance never equals a base or
            // sibling instance, even when their values match.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Pair<P, Q> p = (Pair<P, Q>)obj;
            if (p == this)
            {
                return true;
            }
            // Each component is compared in both directions, so they are equal only when both are
            // null or each one Equals the other.
            if (p.First != null && !p.First.Equals(first))
            {
                return false;
            }
            if (first != null && !first.Equals(p.First))
            {
                return false;
            }
            if (p.Second != null && !p.Second.Equals(second))
            {
                return false;
            }
            if (second != null && !second.Equals(p.Second))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Because XOR is symmetric, swapped components of one type hash alike, e.g. (a,b) and
            // (b,a). Equal pairs still always get equal hashes.
            return (this.first == null ? 0 : this.first.GetHashCode()) ^
                (this.second == null ? 0 : this.second.GetHashCode());
        }

        #endregion Methods

        #region Properties (2)

        // Protected Properties (2) 

        protected virtual P First
        {
            get { return this.first; }
        }

        protected virtual Q Second
        {
            get { return this.second; }
        }

        #endregion Properties

    }

}
