using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System.Runtime.InteropServices;

namespace LannoTo.ORDesigner.Modeling.Shell
{
    /// <summary>
    /// struct class that holds the identity <hier, itemid> of a ModelingDocData instance
    /// This identity will be considered persisted if and only if the same
    /// reference is returned by GetSite, hence the custom GetHashCode and Equals methods
    /// </summary>
    internal sealed class ModelingDocDataIdentity 
    {
        #region fields
        /// <summary>
        /// The hash is computed once from the hierarchy's COM identity pointer and the item id, so
        /// it stays stable however the hierarchy is later reached.
        /// </summary>
        private int hashCode;
        private IVsHierarchy hier;	//reference to the owning project hierarchy
        private uint itemid;	//itemid of the document
        #endregion

        #region constructors
        /// <summary>
        /// A null hierarchy is accepted; the equality operator treats two null hierarchies as the
        /// same.
        /// </summary>
        internal ModelingDocDataIdentity(IVsHierarchy hier, uint itemid) 
        {
            this.hier = hier;
            this.itemid = itemid;

            // Get a proper hashcode for this, it is expected to be able to instantiate these as keys in a hash table.
            // This is a multiple step process.
            // First we need to find the IUnknown for the hierarchy object. That is the only "real" identity of the hierarchy object. You cannot just hash
            // on IVsHierarchy itself because that might bring back even different proxy objects, the result would be inconsistent.
            IntPtr hierIdentity = IntPtr.Zero;
            try
            {
                hierIdentity = this.hier != null ? Marshal.GetIUnknownForObject(this.hier) : IntPtr.Zero;
                // Only the pointer's value is hashed, so it still works as a key after the
                // reference is released below. Two identities equal under the == operator always
                // get the same hash, because they share an item id and an IUnknown pointer.
                this.hashCode = hierIdentity.GetHashCode() ^ this.itemid.GetHashCode();
            }
            finally
            {
                // Release the identity, don't leak it.
                if (hierIdentity != IntPtr.Zero)
                {
                    // GetIUnknownForObject adds a COM reference that must be released on every
                    // path, including when hashing throws.
                    Marshal.Release(hierIdentity);
                }
            }
        }
        #endregion

        #region overridden methods
        public override bool Equals(object obj) 
        {
            // A non-identity or null argument becomes null through the cast, so it is equal only
            // when this side is null too, which never holds inside an instance method.
            return this == (obj as ModelingDocDataIdentity);
		}

		public override int GetHashCode() 
        {
			return this.hashCode;
		}
        #endregion

        #region helper methods
        public bool InHierarchy(IVsHierarchy hier) 
        {
            return IsSameHierarchy(this.hier, hier);
		}
		
		private static bool IsSameHierarchy(IVsHierarchy hier1, IVsHierarchy hier2) 
        {
            // Comparing the references is not enough: the same hierarchy may be
            // reached through different proxy objects. Querying each object for
            // IUnknown returns the COM identity pointer, which is what gets compared.
            //
            // If both hierarchies are null, they are considered the same.

            // If both are null, no doubt, same hierarchy
            if (hier1 == null && hier2 == null)
            {
                return true;
            }

            // If one is null, not the same.
            if (hier1 != null && hier2 != null)
            {
                // Same managed reference: skip the COM identity queries.
                if (hier1 == hier2)
                {
                    return true;
                }

                IntPtr iUnk = IntPtr.Zero;
                try
                {
                    iUnk = Marshal.GetIUnknownForObject(hier1);

                    IntPtr iUnk2 = IntPtr.Zero;
                    try
                    {
                        // The inner try releases the second pointer even when the equality test
                        // returns early; the outer finally still releases the first.
                        iUnk2 = Marshal.GetIUnknownForObject(hier2);
                        if (iUnk == iUnk2)
                        {
                            return true;
                        }
                    }
                    finally
                    {
                        if (iUnk2 != IntPtr.Zero)
                        {
                            Marshal.Release(iUnk2);
                        }
                    }
                }
                finally
                {
                    if (iUnk != IntPtr.Zero)
                    {
                        Marshal.Release(iUnk);
                    }
                }
            }

            // Reached when exactly one hierarchy is null, or when the two IUnknown pointers
            // differ.
            return false;
		}
        #endregion

        #region operator overrides
        public static bool operator ==(ModelingDocDataIdentity lhs, ModelingDocDataIdentity rhs) 
        {
            // Code for identity is a little hairier because both could be null or have null hierarchies. 
            // Most likely explanation is the current doc data is from a hierarchy and the previouos doc 
            // data isn't from hierarchy, has null for the hierarchy.
            if (ReferenceEquals(lhs, null) && ReferenceEquals(rhs, null))
            {
                return true;
            }
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
            {
                return false;
            }
            // Item ids are compared first, so IsSameHierarchy and its COM calls run only when the
            // ids already match.
            return lhs.itemid == rhs.itemid && IsSameHierarchy(lhs.hier, rhs.hier);
		}
		
		public static bool operator !=(ModelingDocDataIdentity lhs, ModelingDocDataIdentity rhs) 
        {
			return !(lhs == rhs);
		}
        #endregion

        #region properties
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal IVsHierarchy Hierarchy 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{
				return this.hier;
			}
		}
		
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal uint Itemid
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{
				return this.itemid;
			}
		}
        #endregion
    }
}
