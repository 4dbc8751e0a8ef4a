#pragma warning disable 1591 // warning CS1591: Missing XML comment for publicly visible type or member

namespace LannoTo.ORDesigner.Modeling.Shell
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Collections.Generic;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
    using System.Collections.ObjectModel;

	/// <summary>
	/// Class that walks the ModelExplorer tree. This is used by the DslModelExplorerViewModel.
	/// This class based on the DepthFirstElementAndLinkWalker class in the SDK. While walking, it records
	/// the current traversal path and the elements whose children are hidden by the explorer filter.
	/// </summary>
	internal class DslModelExplorerWalker : DepthFirstElementAndLinkWalker
	{
		/// <summary>
		/// List that holds the current traversal path 
		/// </summary>
		private List<ModelElement> currentTraversalPath;

		/// <summary>
		/// Dictionary of elements with its children that has not been traversed. 
		/// The list contains domain relationship info representing the child types not traversed per element.
		/// </summary>
		private Dictionary<ModelElement, List<DomainRelationshipInfo>> elementChildrenNotTraversed;

        /// <summary>
		/// ModelExplorer walker constructor 
		/// </summary>
		/// <param name="visitor">Visitor in charge of visiting model tree</param>
        /// <param name="filter">Filter in charge omitting certain child for different elements</param>
        public DslModelExplorerWalker(LannoTo.ORDesigner.Modeling.IElementVisitor visitor, LannoTo.ORDesigner.Modeling.IElementVisitorFilter filter)
            : base(visitor, filter)
        {
		    // Both constructors must create the path list; BeginTraverseElement adds to it without
		    // a null check.
		    this.Initialize();
		}

		/// <summary>
		/// ModelExplorer walker constructor 
		/// </summary>
		/// <param name="visitor">Visitor in charge of visiting model tree</param>
		/// <param name="filter">Filter in charge omitting certain child for different elements</param>
		/// <param name="includeLinks">specifies whether to visit links as well as model elements. Default is true</param>
        public DslModelExplorerWalker(LannoTo.ORDesigner.Modeling.IElementVisitor visitor, LannoTo.ORDesigner.Modeling.IElementVisitorFilter filter, bool includeLinks)
            : base(visitor, filter, includeLinks)
        {
		    // Path storage is set up the same way whatever includeLinks is.
		    this.Initialize();
		}

		/// <summary>
		/// Implements Walker BeginTraverseElement interface
		/// </summary>
		/// <param name="element">ModelElement.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated code.")]
		protected override void BeginTraverseElement(ModelElement element)
		{
			//
			// Collecting the current traversal path
			//
			this.currentTraversalPath.Add(element);

			//
			// Do the elements omitting logic here.
			//
			DslModelExplorerFilter explorerFilter = this.Filter as DslModelExplorerFilter; 
            // The hidden-child bookkeeping runs only with DslModelExplorerFilter; with any other
            // filter nothing is recorded, and every IsElementChildrenNotTraversedBasedOnHiddenPath
            // query returns false.
            if (explorerFilter != null) 
            { 
				// Every role the element's class plays is checked, so one element can be recorded
				// against several hidden relationships.
				foreach (DomainRoleInfo oppositeDomainRole in element.GetDomainClass().AllDomainRolesPlayed)
				{
					// The path passed includes the element itself, because it was added to the
					// path just above.
					bool result = explorerFilter.HideElementBasedOnHiddenPath(this.CurrentTraverseHistory, element, oppositeDomainRole.DomainRelationship);
                    if (result)
                    {
                        // The same relationship can be recorded more than once for an element if
                        // it plays several roles in it; Contains-based lookups tolerate the
                        // duplicates.
                        this.RecordElementWithHiddenChildren(element, oppositeDomainRole.DomainRelationship);
                    }
				}
			}
		}

		/// <summary>
		/// Implements Walker EndTraverseElement interface
		/// </summary>
		/// <param name="element">ModelElement.</param>
		protected override void EndTraverseElement(ModelElement element)
		{
			//
			// Pruning the current traversal path
			//
			if (currentTraversalPath.Count > 0)
			{
				// The count check makes an unmatched End call a no-op instead of an index error.
				int currentTraversalPathLength = currentTraversalPath.Count;

				//
				// This depth-first traversal implies that the element passed must be
				// the last element in our current traversal path. This is true because
				// these begin/end traverse calls are matches
				//
				Debug.Assert(object.ReferenceEquals(element, currentTraversalPath[currentTraversalPathLength - 1]));

				//
				// Remove the current element from the list as we are done traversing it
				//
				currentTraversalPath.RemoveAt(currentTraversalPathLength - 1);
			}
		}

		/// <summary>
		/// Initializes internal data members.
		/// </summary>
		private void Initialize()
		{
			// The hidden-children dictionary is not created here; it is created on first record,
			// and queries treat null as empty.
			this.currentTraversalPath = new List<ModelElement>();
		}

		/// <summary>
		/// Determines whether all of the children of an element are to be traversed. This is used mainly to disable the expansion 
		/// indicator on the model tree control.
		/// </summary>
		/// <param name="element">ModelElement.</param>
		/// <param name="relationshipInfo">relationship domain class</param>
		/// <returns>Boolean.</returns>
		internal bool IsElementChildrenNotTraversedBasedOnHiddenPath(ModelElement element, DomainRelationshipInfo relationshipInfo)
		{
			// Null arguments read as having all children traversed.
			if (element == null || relationshipInfo == null)
			{
				return false;
			}

            List<DomainRelationshipInfo> value;
		    // False unless this exact relationship was recorded for the element during a walk.
		    return this.elementChildrenNotTraversed != null && this.elementChildrenNotTraversed.TryGetValue(element, out value) && value.Contains(relationshipInfo);
		}

		/// <summary>
		/// Records an element, its relationship to children, that has hidden (not to be traversed) children. 
		/// </summary>
		/// <param name="sourceElement">element.</param>
		/// <param name="domainRelationshipInfo">DomainRelationshipInfo.</param>
		internal void RecordElementWithHiddenChildren(ModelElement sourceElement, DomainRelationshipInfo domainRelationshipInfo)
		{
			// The dictionary is created lazily, so walks that hide nothing never allocate it.
			if (this.elementChildrenNotTraversed == null)
			{
				this.elementChildrenNotTraversed = new Dictionary<ModelElement, List<DomainRelationshipInfo>>();
			}

            List<DomainRelationshipInfo> value;
			if (!this.elementChildrenNotTraversed.TryGetValue(sourceElement, out value))
			{
				value = new List<DomainRelationshipInfo>();
				// A new list is stored before the add, so later records for the same element
				// extend the same list.
				this.elementChildrenNotTraversed[sourceElement] = value;
				
			}
			value.Add(domainRelationshipInfo);
		}

		/// <summary>
		/// Returns the current traversal history.
		/// </summary>
		internal ReadOnlyCollection<ModelElement> CurrentTraverseHistory
		{
			get
			{
				// Callers get a live read-only view that changes as the walk goes on, not a
				// snapshot.
				return this.currentTraversalPath.AsReadOnly();
			}
		}
	}
}

#pragma warning restore 1591 // warning CS1591: Missing XML comment for publicly visible type or member
