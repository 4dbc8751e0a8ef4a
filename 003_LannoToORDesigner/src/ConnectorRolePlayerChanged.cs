#pragma warning disable 1591 // warning CS1591: Missing XML comment for publicly visible type or member

namespace LannoTo.ORDesigner
{
	using System;
	using System.Collections.ObjectModel;

	using System.Diagnostics.CodeAnalysis;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;


	#region ConnectorRolePlayerChanged class

	/// <summary>
	/// A utility rule to ensure that proxy links stay synchronized with their underlying semantic link.
	/// </summary>
	[RuleOn(typeof(Inheritance), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(Association), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]

	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	internal sealed class ConnectorRolePlayerChanged : RolePlayerChangeRule
	{
		/// <summary>
		/// RolePlayerChanged
		/// </summary>
		/// <param name="e"></param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated code.")]
		public override void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
			// Priority 300100 orders this rule against other top-level-commit rules, so connector
			// updates happen in a fixed sequence after the model link changes.
			if (e == null)
		    {
		        throw new ArgumentNullException("e");
		    }
			// A single model link may have several connector shapes, for example on different
			// diagrams, and each one is reconciled on its own.
			ReadOnlyCollection<PresentationViewsSubject> currentReps = PresentationViewsSubject.GetLinksToPresentation(e.ElementLink);
			foreach (PresentationViewsSubject presentation in currentReps)
			{
  				BinaryLinkShape repLink = presentation.Presentation as BinaryLinkShape;
				if (repLink != null)
				{
					ORDesignerDiagram parent = repLink.Diagram as ORDesignerDiagram;
					// Connectors on diagrams other than ORDesignerDiagram are left unchanged.
					if (parent != null)
					{
						// We are told to ensure connectivity
						if (e.NewRolePlayer != null)
						{
							// Get the NodeShapes that we should be connected to
							NodeShape newSourceNode;
							NodeShape newTargetNode;
							// Source and target nodes are worked out again from the updated link,
							// not from the old connector ends.
							parent.GetSourceAndTargetForConnector(repLink, out newSourceNode, out newTargetNode);
							// If either end has no shape on this diagram, the connector cannot be
							// drawn, so it is deleted instead of being left dangling.
							if (newSourceNode != null && newTargetNode != null)
							{
								// Just re-establish the links. This is the best way of handling
								// role player change when the new role player corresponds to the
								// same presentation element. Merely updating LineRoute.VirtualPoints
								// doesn't work because the corresponding FromNode/ToNode may have
								// changed too, and this could only be detected and fixed by comparing
								// FromNode/ToNode.

								if (!object.Equals(newSourceNode, repLink.FromShape))
								{
									// Ends are assigned only when they differ, so a role player
									// change that maps to the same shape does no extra work.
									repLink.FromShape = newSourceNode;
								}
								if (!object.Equals(repLink.ToShape, newTargetNode))
								{
									repLink.ToShape = newTargetNode;
								}
							}
							else
							{
								// Should not happen
								repLink.Delete();
							}
						}
						else
						{
							// A null new role player means the link lost an end, so the connector
							// is removed.
							repLink.Delete();
						}
					}
				}
			}
		}
	}

	#endregion // ConnectorRolePlayerChanged class
}

#pragma warning restore 1591 // warning CS1591: Missing XML comment for publicly visible type or member
