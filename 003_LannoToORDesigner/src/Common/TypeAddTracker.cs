/*
 * Collects model elements of type T that are added while tracking is on. A subclass of the nested
 * Rule receives each added element. It filters the element through ShouldTrack, finds the owning
 * tracker with FindStorage, and appends the element only if that tracker's Tracking flag is true.
 * Setting Tracking, to either value, empties TrackedObjects. Callers must therefore switch it on
 * before making changes and read the list before switching it off.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.Common
{
    internal class TypeAddTracker<T> : ITracking where T : ModelElement
    {
        #region Constants (1)

        private const string TypeName = "Microsoft.VisualStudio.ORDesigner.Common.TypeAddTracker<T>";

        #endregion Constants

        #region Fields (2)

        private bool _Tracking;

        /// <summary>
        /// Filled only by Rule.ElementAdded, in the order elements are added.
        /// </summary>
        public List<T> TrackedObjects;

        #endregion Fields

        #region Constructors (1)

        public TypeAddTracker()
        {
            this.TrackedObjects = new List<T>();
        }

        #endregion Constructors

        #region Classes (1)

        public abstract class Rule : AddRule
        {
            #region Methods (3)

            // Public Methods (1) 

            public override void ElementAdded(ElementAddedEventArgs e)
            {
                T obj = e.ModelElement as T;
                // Elements of another type, and those ShouldTrack rejects, are ignored. So are
                // elements for which FindStorage returns null.
                if (e.ModelElement as T != null && ShouldTrack(obj))
                {
                    TypeAddTracker<T> storage = FindStorage(obj);
                    if (storage != null)
                    {
                        // Adds made while tracking is off are dropped, not queued for later.
                        if (storage.Tracking)
                        {
                            storage.TrackedObjects.Add(obj);
                        }
                    }
                }
            }

            // Protected Methods (2) 

            protected abstract TypeAddTracker<T> FindStorage(T obj);

            /// <summary>
            /// By default every element of type T is tracked.
            /// </summary>
            protected virtual bool ShouldTrack(T obj)
            {
                return true;
            }

            #endregion Methods

        }


        #endregion Classes

        #region Properties (2)

        public int Count
        {
            get { return this.TrackedObjects.Count; }
        }

        public bool Tracking
        {
            get { return this._Tracking; }
            set
            {
                this._Tracking = value;
                this.TrackedObjects.Clear();
            }
        }

        #endregion Properties

    }

}
