/*
 * Keeps the diagram's selection on a nearby element as member properties are added or removed.
 * Construction subscribes to the store's element-added and element-deleted events. An inline
 * deleting rule calls ElementDeleting before a property goes, and that records the next sibling,
 * else the previous sibling, else the owning class. After the deletion the recorded element is
 * selected and cleared. A newly added property of an entity class is selected directly unless the
 * add is part of undo, redo or rollback. The public Listening flag turns off all three reactions.
 */
namespace LannoTo.ORDesigner {
	using System;
	using Microsoft.VisualStudio.Modeling;

	internal class SelectionHelper : IDisposable {
		#region Fields

		private readonly ORDesignerDiagram m_Diagram;
		/// <summary>
		/// When false, additions, deletions and deleting notifications are all ignored, and no
		/// pending target is recorded.
		/// </summary>
		public bool Listening = true;
		private bool m_Disposed;
		/// <summary>
		/// Written by ElementDeleting and consumed and cleared by the next ElementDeleted for any
		/// MemberProperty.
		/// </summary>
		private ModelElement m_ElementToSelect;
		private bool m_SubscribedStoreEvents;

		#endregion

		#region Constructors

		public SelectionHelper(ORDesignerDiagram diagram) {
			m_Diagram = diagram;
			SubscribeStoreEvents();
		}

		#endregion

		#region IDisposable Members

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region ProtectedMethods

		/// <summary>
		/// Only the managed path unsubscribes. The finalizer path just marks the instance disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (!m_Disposed) {
				if (disposing) {
						UnsubscribeStoreEvents();
				}
			}
			m_Disposed = true;
		}

		#endregion

		#region Helper

		private void ElementAdded(object sender, ElementAddedEventArgs e) {
			if (Listening) {
				MemberProperty property = e.ModelElement as MemberProperty;

				if (property != null && property.DataClass != null && property.DataClass.IsEntityClass && !Common.DesignUtils.IsInUndoRedoRollback(property)) {
					SelectModelElement(m_Diagram, property);
				}
			}
		}

		private void ElementDeleted(object sender, ElementDeletedEventArgs e) {
			if (Listening && e.ModelElement is MemberProperty) {
				if (m_ElementToSelect != null) {
					SelectModelElement(m_Diagram, m_ElementToSelect);
					m_ElementToSelect = null;
				}
			}
		}

		public void ElementDeleting(ModelElement element) {
			if (element != null && Listening) {
				MemberProperty property = element as MemberProperty;

				// Skipped while the owning class is itself being deleted, so no element of a class
				// being removed is recorded.
				if (property != null && property.DataClass != null && !property.DataClass.IsDeleting) {
					LinkedElementCollection<MemberProperty> properties = property.DataClass.MemberProperty;

					if (properties != null) {
						// Example: with properties [a, b, c], deleting b (index 1) records c,
						// deleting c (index 2) records b, and deleting the only property a records
						// the DataClass.
						int propertyIndex = properties.IndexOf(property);
						if (propertyIndex >= 0) {
							if (propertyIndex < properties.Count - 1) {
								m_ElementToSelect = properties[propertyIndex + 1];
							}
							else if (propertyIndex > 0) {
								m_ElementToSelect = properties[propertyIndex - 1];
							}
							else {
								m_ElementToSelect = property.DataClass;
							}
						}
					}
				}
			}
		}

		~SelectionHelper() {
			Dispose(false);
		}

		private static void SelectModelElement(ORDesignerDiagram diagram, ModelElement element) {
			if (diagram != null && element != null) {
				if (diagram.SelectionManager != null && diagram.SelectionManager.MainDiagramClientView != null) {
					diagram.SelectionManager.SelectModelElement(element);
				}
			}
		}

		private void SubscribeStoreEvents() {
			// With no store nothing is subscribed, and the flag prevents double subscription.
			if (!m_SubscribedStoreEvents && m_Diagram.Store != null) {
				m_Diagram.Store.EventManagerDirectory.ElementAdded.Add(new EventHandler<ElementAddedEventArgs>(ElementAdded));
				m_Diagram.Store.EventManagerDirectory.ElementDeleted.Add(new EventHandler<ElementDeletedEventArgs>(ElementDeleted));
				m_SubscribedStoreEvents = true;
			}
		}

		private void UnsubscribeStoreEvents() {
			if (m_SubscribedStoreEvents) {
				// New delegates with the same target and method compare equal, so these removals
				// detach the handlers added in SubscribeStoreEvents.
				m_Diagram.Store.EventManagerDirectory.ElementAdded.Remove(new EventHandler<ElementAddedEventArgs>(ElementAdded));
				m_Diagram.Store.EventManagerDirectory.ElementDeleted.Remove(new EventHandler<ElementDeletedEventArgs>(ElementDeleted));
			}
		}

		#endregion

		#region Nested type: MemberPropertyDeletingRule

		/// <summary>
		/// Fires inline so the neighbour to select is worked out before the property
		/// is gone.
		/// </summary>
		[RuleOn(typeof(MemberProperty), FireTime = TimeToFire.Inline)]
		internal class MemberPropertyDeletingRule : DeletingRule {
			#region Overrides of DeletingRule

			/// <summary>
			/// The diagram is found from the element. If there is no diagram, nothing is recorded.
			/// </summary>
			public override void ElementDeleting(ElementDeletingEventArgs e) {
				if (e.ModelElement != null) {
					ORDesignerDiagram diagram = DiagramUtils.GetDiagram(e.ModelElement);

					if (diagram != null) {
						diagram.SelectionHelper.ElementDeleting(e.ModelElement);
					}
				}
			}

			#endregion
		}

		#endregion
	}
}
