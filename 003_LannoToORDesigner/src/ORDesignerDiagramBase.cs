using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner 
{
	#region ORDesignerDiagram
	/// <summary>
	/// A diagram shows all or part of the elements in your model.
	/// </summary>
	[DescriptionResourceAttribute("LannoTo.ORDesigner.ORDesignerDiagram.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DisplayNameResourceAttribute("LannoTo.ORDesigner.ORDesignerDiagram.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("e03df12c-c728-4089-b095-e1e55efd3804")]
	[TypeDescriptionProvider(typeof(ORDesignerDiagramBaseTypeDescriptionProvider))]
	internal abstract class ORDesignerDiagramBase : Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		#region Constructor, domain properties
		/// <summary>
		/// Initializes a new instance of <see cref="ORDesignerDiagram"/>.
		/// </summary>
		/// <param name="partition">Partition where diagram is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected ORDesignerDiagramBase(Partition partition, PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion // Constructor, domain properties
		
		#region Base overrides
		/// <summary>
		/// Gets the StyleSet associated with this DiagramClientView
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			// CreateClassStyleSet runs only while the shared field is still null.
			get
			{
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		/// <summary>
		/// Gets the collection of shape fields associated with this diagram type.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}
		
		/// <summary>
		/// Gets the collection of toolbox item filter attributes that this diagram wants to accept.
		/// </summary>
		public override ICollection TargetToolboxItemFilterAttributes
		{
			get
			{
				// One static array is returned for every instance, and callers share it.
				return toolboxFilters;
			}
		}
		
		/// <summary>
		/// Specifies whether this diagram should auto place new child shapes.
		/// </summary>
		public override bool ShouldAutoPlaceChildShapes
		{
			// New child shapes are placed automatically instead of at a set position.
			get { return true; }
		}

		/// <summary>
		/// Add listeners for compartment item changes.
		/// </summary>
		public void SubscribeCompartmentItemsEvents()
		{
			// The flag stops the same five handlers from being added twice; with no Store yet
			// nothing is subscribed and the flag stays false.
			if (!subscribedCompartmentItemsEvents && Store != null)
			{
				subscribedCompartmentItemsEvents = true;

				Store.EventManagerDirectory.ElementAdded.Add(new EventHandler<ElementAddedEventArgs>(CompartmentItemAdded));
				Store.EventManagerDirectory.ElementDeleted.Add(new EventHandler<ElementDeletedEventArgs>(CompartmentItemDeleted));
				Store.EventManagerDirectory.ElementPropertyChanged.Add(new EventHandler<ElementPropertyChangedEventArgs>(CompartmentItemPropertyChanged));
				Store.EventManagerDirectory.RolePlayerChanged.Add(new EventHandler<RolePlayerChangedEventArgs>(CompartmentItemRolePlayerChanged));
				Store.EventManagerDirectory.RolePlayerOrderChanged.Add(new EventHandler<RolePlayerOrderChangedEventArgs>(CompartmentItemRolePlayerOrderChanged));
			}
		}

		/// <summary>
		/// Remove listeners for compartment item changes.
		/// </summary>
		public void UnsubscribeCompartmentItemsEvents()
		{
			if (subscribedCompartmentItemsEvents)
			{
				// Removal uses new delegates, which match the added ones because they have the
				// same target instance and method.
				Store.EventManagerDirectory.ElementAdded.Remove(new EventHandler<ElementAddedEventArgs>(CompartmentItemAdded));
				Store.EventManagerDirectory.ElementDeleted.Remove(new EventHandler<ElementDeletedEventArgs>(CompartmentItemDeleted));
				Store.EventManagerDirectory.ElementPropertyChanged.Remove(new EventHandler<ElementPropertyChangedEventArgs>(CompartmentItemPropertyChanged));
				Store.EventManagerDirectory.RolePlayerChanged.Remove(new EventHandler<RolePlayerChangedEventArgs>(CompartmentItemRolePlayerChanged));
				Store.EventManagerDirectory.RolePlayerOrderChanged.Remove(new EventHandler<RolePlayerOrderChangedEventArgs>(CompartmentItemRolePlayerOrderChanged));
				// The flag is cleared only after every handler has been removed, so a later
				// Subscribe call adds them again.
				subscribedCompartmentItemsEvents = false;
			}
		}

		/// <summary>
		/// Exception safe handler for CompartmentItemAdded - exceptions are ignored.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CompartmentItemAdded(object sender, ElementAddedEventArgs e)
		{
			// The true argument is passed to each rule's static handler here and in the four
			// handlers below; what it selects is decided inside the rule.
			CompartmentItemAddRule.ElementAdded(e, true);
		}
		
		/// <summary>
		/// Exception safe handler for CompartmentItemDeleted - exceptions are ignored.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CompartmentItemDeleted(object sender, ElementDeletedEventArgs e)
		{
			CompartmentItemDeleteRule.ElementDeleted(e, true);
		}
		
		/// <summary>
		/// Exception safe handler for CompartmentItemPropertyChanged - exceptions are ignored.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CompartmentItemPropertyChanged(object sender, ElementPropertyChangedEventArgs e)
		{
			CompartmentItemChangeRule.ElementPropertyChanged(e, true);
		}
		
		/// <summary>
		/// Exception safe handler for CompartmentItemRolePlayerChanged - exceptions are ignored.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CompartmentItemRolePlayerChanged(object sender, RolePlayerChangedEventArgs e)
		{
			CompartmentItemRolePlayerChangeRule.RolePlayerChanged(e, true);
		}

		/// <summary>
		/// Exception safe handler for CompartmentItemRolePlayerOrderChanged - exceptions are ignored.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CompartmentItemRolePlayerOrderChanged(object sender, RolePlayerOrderChangedEventArgs e)
		{
			CompartmentItemRolePlayerPositionChangeRule.RolePlayerPositionChanged(e, true);
		}

		/// <summary>
		/// Returns false if the shape should not be associated with the element.
		/// </summary>
		/// <param name="element">
		/// The element to which the shape will be associated.
		/// </param>
		/// <returns>
		/// True if a presentation shape should be created, false otherwise
		/// </returns>
		protected override bool ShouldAddShapeForElement(ModelElement element)
		{
			// A shape is requested for every element, with no filter.
			return true;
		}

		/// <summary>
		/// Performs any additional configuration of the specified child <paramref name="child"/>
		/// on the <see cref="Diagram"/>.
		/// </summary>
		/// <param name="child">The child shape to be configured.</param>
		/// <param name="createdDuringViewFixup">True if this call is occuring during view fixup.</param>
		protected override void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
			BinaryLinkShape connector = child as BinaryLinkShape;
			if (connector == null)
			{
				// Only binary links get their ends worked out here; every other shape gets the
				// base configuration.
				base.OnChildConfiguring(child, createdDuringViewFixup);
			}
			else
			{
				NodeShape sourceShape, targetShape;
				GetSourceAndTargetForConnector(connector, out sourceShape, out targetShape);
				// Connect gets whatever ends were found, including null ones when an end has no
				// shape on this diagram.
				connector.Connect(sourceShape, targetShape);
			}
		}

		internal void GetSourceAndTargetForConnector(BinaryLinkShape connector, out NodeShape sourceShape, out NodeShape targetShape)
		{
			sourceShape = null;
			targetShape = null;

			// Both outputs start as null, so the end shapes always come from
			// GetEndShapesForConnector; either may still be null if no shape for that end is on
			// this diagram.
			if (sourceShape == null || targetShape == null)
			{
				NodeShape[] endShapes = GetEndShapesForConnector(connector);
				if (sourceShape == null)
				{
					sourceShape = endShapes[0];
				}
				if (targetShape == null)
				{
					targetShape = endShapes[1];
				}
			}
		}

		/// <summary>
		/// Given a connector in the diagram, get the shapes to which it connects.
		/// </summary>
		/// <param name="connector">BinaryLinkShape</param>
		/// <returns>NodeShape[] array of two shapes attached to connector</returns>
		private NodeShape[] GetEndShapesForConnector(BinaryLinkShape connector)
		{			
			ElementLink connectorModelElement = connector.ModelElement as ElementLink;
			NodeShape sourceShape = null;
			NodeShape targetShape = null;
			if (connectorModelElement != null)
			{
				ReadOnlyCollection<ModelElement> linkedElements = connectorModelElement.LinkedElements;

				// Only a link with exactly two ends is resolved; any other count leaves both ends
				// null.
				if (linkedElements.Count == 2)
				{
					// Diagram here is this diagram, so only shapes drawn on it qualify; a model
					// element may have shapes on several diagrams, and linking to one elsewhere
					// would attach the connector across diagrams.
					Diagram diagram = Diagram;

					//Locate the shape in current diagram to which this connector should be connected.
					//Since individual elements may be presented in multiple diagrams.
					LinkedElementCollection<PresentationElement> Presentations2 = PresentationViewsSubject.GetPresentation(linkedElements[0]);
					// The first presentation on this diagram wins, so an element shown twice on
					// the same diagram always connects to its earlier shape.
					foreach (PresentationElement sourcePresentation in Presentations2)
					{
						NodeShape nodeShape = sourcePresentation as NodeShape;
						if (nodeShape != null && nodeShape.Diagram == diagram)
						{
							sourceShape = nodeShape;
							break;
						}
					}

					LinkedElementCollection<PresentationElement> Presentations3 = PresentationViewsSubject.GetPresentation(linkedElements[1]);
					foreach (PresentationElement targetPresentation in Presentations3)
					{
						NodeShape nodeShape = targetPresentation as NodeShape;
						if (nodeShape != null && nodeShape.Diagram == diagram)
						{
							targetShape = nodeShape;
							break;
						}
					}
				}
			}
			// Index 0 is the source and index 1 the target, matching the order of LinkedElements;
			// callers read them by position.
			return new NodeShape[2] { sourceShape, targetShape };
		}

		/// <summary>
		/// Create the child shape for the given model element
		/// </summary>
		/// <param name="element">Model element that child shape is to represent</param>
		/// <returns>ShapeElement</returns>
		protected override ShapeElement CreateChildShape(ModelElement element)
		{
			if (element is DataClass)
			{
				ClassShape newShape = new ClassShape(this.Partition, new PropertyAssignment[0]);
				// A new shape starts at DefaultSize; the null test never fails, because the
				// constructor has just returned an object.
				if (newShape != null) { newShape.Size = newShape.DefaultSize; }
				return newShape;
			}
			else if (element is Association)
			{
				AssociationConnector newConnector = new AssociationConnector(this.Partition, new PropertyAssignment[0]);
				return newConnector;
			}
			else if (element is Inheritance)
			{
				InheritanceConnector newConnector = new InheritanceConnector(this.Partition, new PropertyAssignment[0]);
				return newConnector;
			}
			// Elements that are not DataClass, Association or Inheritance fall back to the base
			// class.
			return base.CreateChildShape(element);
		}
		
		/// <summary>
		/// Subscribes the FixUpDiagram listener to notice when decorators are initialized.
		/// </summary>
		/// <param name="shapeFields">List of shape fields to initialize.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// The handlers are added on each call, so a handler can end up attached more than once
			// if shape fields are initialized more than once.
			ClassShapeBase.DecoratorsInitialized += ClassShapeDecoratorMap.OnDecoratorsInitialized;
			AssociationConnectorBase.DecoratorsInitialized += AssociationConnectorDecoratorMap.OnDecoratorsInitialized;
		}
		#endregion // Base overrides

		/// <summary>
		/// This class defines what property of the model element to associate with the shape.
		/// </summary>
		internal static class ClassShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// The sender is assumed to be a ShapeElement; anything else makes the cast throw.
				ShapeElement element = (ShapeElement)sender;
				Store store = element.Store;

				// associate the Name property of the model element to the Name decorator
				AssociatedPropertyInfo info = new AssociatedPropertyInfo(NamedElement.NameDomainPropertyId);
				// FindDecorator looks the decorator up by name, so "Name" has to match the
				// decorator name declared on the class shape.
				Decorator field = ShapeElement.FindDecorator(element.Decorators, "Name");
				field.AssociateValueWith(store, info);
			}
		}

		/// <summary>
		/// This static class defines what property of the model element to associate with the connector.
		/// </summary>
		internal static class AssociationConnectorDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				ShapeElement element = (ShapeElement)sender;
				Store store = element.Store;

				// associate the Name property of the model element to the decorator
				AssociatedPropertyInfo info = new AssociatedPropertyInfo(NamedElement.NameDomainPropertyId);
				// Needed to navigate from the Presentations to the associated ModelElements
				info.PresentationDomainNavigator = ParentDecoratorPresentationToDomain;
				// Use this function to navigate from the ModelElement to the associated Presentations
				info.DomainPresentationNavigator = ParentDecoratorDomainToPresentation;
				// "ParentDecorator" and "ChildDecorator" have to match the decorator names
				// declared on the association connector.
				Decorator field = ShapeElement.FindDecorator(element.Decorators, "ParentDecorator");
				field.AssociateValueWith(store, info);

				// associate the Name property of the model element to the decorator
				info = new AssociatedPropertyInfo(NamedElement.NameDomainPropertyId);
				// Needed to navigate from the Presentations to the associated ModelElements
				info.PresentationDomainNavigator = ChildDecoratorPresentationToDomain;
				// Use this function to navigate from the ModelElement to the associated Presentations
				info.DomainPresentationNavigator = ChildDecoratorDomainToPresentation;
				field = ShapeElement.FindDecorator(element.Decorators, "ChildDecorator");
				field.AssociateValueWith(store, info);
			}

			/// <summary>
			/// Maps a connector to the property whose Name labels its parent end; the matching
			/// domain-to-presentation function must lead back to the same connector.
			/// </summary>
			public static ModelElement ParentDecoratorPresentationToDomain(PresentationElement presentation)
			{
				Association association = presentation.ModelElement as Association;
				if (association != null)
				{
					// A presentation whose element is not an Association gives null, and that
					// decorator shows no value.
					return association.ParentReferenceProperty;
				}
				return null;
			}

			public static ICollection<PresentationElement> ParentDecoratorDomainToPresentation(ModelElement modelElement)
			{
				AssociationProperty associationType = modelElement as AssociationProperty;
				if (associationType != null)
				{
					// A deleted property can no longer reach its Association, so every
					// ORDesignerDiagram in the store is returned so that all of them redraw.
					if (associationType.IsDeleted)
					{
						// Associated Decorators are deleted so we need to redraw all of the diagrams in this view

						ReadOnlyCollection<ORDesignerDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<ORDesignerDiagram>(true);
						// FindElements returns a read-only collection, and it is copied into an
						// array to satisfy the ICollection<PresentationElement> return type.
						ORDesignerDiagram[] results = new ORDesignerDiagram[diagrams.Count];
						diagrams.CopyTo(results, 0);
						return results;
					}

					// The parent decorator shows the property reached through ForwardAssociation;
					// the child decorator below uses ReverseAssociation.
					Association association = associationType.ForwardAssociation;
					if (association != null)
					{
						return PresentationViewsSubject.GetPresentation(association);
					}
				}
				return null;
			}

			public static ModelElement ChildDecoratorPresentationToDomain(PresentationElement presentation)
			{
				Association association = presentation.ModelElement as Association;
				if (association != null)
				{
					return association.ChildCollectionProperty;
				}
				return null;
			}

			public static ICollection<PresentationElement> ChildDecoratorDomainToPresentation(ModelElement modelElement)
			{
				AssociationProperty associationType = modelElement as AssociationProperty;
				if (associationType != null)
				{
					// Mirrors the parent case: with the property deleted, all ORDesignerDiagram
					// instances in the store are returned for redraw.
					if (associationType.IsDeleted)
					{
						// Associated Decorators are deleted so we need to redraw all of the diagrams in this view

						ReadOnlyCollection<ORDesignerDiagram> diagrams = modelElement.Store.ElementDirectory.FindElements<ORDesignerDiagram>(true);
						ORDesignerDiagram[] results = new ORDesignerDiagram[diagrams.Count];
						diagrams.CopyTo(results, 0);
						return results;
					}

					Association association = associationType.ReverseAssociation;
					if (association != null)
					{
						return PresentationViewsSubject.GetPresentation(association);
					}
				}
				return null;
			}
		}

		#region Connect Action Handling

		/// <summary>
		/// ViewMouseEnter handling.
		/// </summary>
		/// <param name="pointArgs"></param>
		public override void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
			if (pointArgs == null)
			{
				throw new ArgumentNullException("pointArgs");
			}
			DiagramView view = ActiveDiagramView;
			if (view != null)
			{
				MouseAction activeMouseAction = null;
				// The filter string of the selected toolbox item picks the connect action, and
				// Association is checked before Inheritance.
				if (view.SelectedToolboxItemSupportsFilterString("Association.1.0"))
				{
					// Each connect action is created once per diagram and then reused, so its
					// deactivation handler is attached only once.
					if (associationConnectAction == null)
					{
						associationConnectAction = new AssociationConnectAction(this);
						associationConnectAction.MouseActionDeactivated += OnConnectActionDeactivated;
					}
					activeMouseAction = associationConnectAction;
				}
				else if (view.SelectedToolboxItemSupportsFilterString("Inheritance.1.0"))
				{
					if (inheritanceConnectAction == null)
					{
						inheritanceConnectAction = new InheritanceConnectAction(this);
						inheritanceConnectAction.MouseActionDeactivated += OnConnectActionDeactivated;
					}
					activeMouseAction = inheritanceConnectAction;
				}
				else
				{
					// No connect tool is selected, so any active connect action is cleared.
					activeMouseAction = null;
				}

				// The mouse action is assigned only when it differs, which avoids restarting the
				// action that is already active.
				if (pointArgs.DiagramClientView.ActiveMouseAction != activeMouseAction)
				{
					pointArgs.DiagramClientView.ActiveMouseAction = activeMouseAction;
				}
			}
		}

		/// <summary>
		/// Connect action ending handling.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>	
		private void OnConnectActionDeactivated(object sender, DiagramEventArgs e)
		{
			DiagramView view = ActiveDiagramView;
			if (view != null)
			{
				IToolboxService toolbox = view.Toolbox;
				if (toolbox != null)
				{
					// Tells the toolbox that the selected tool has been used, so it can return to
					// its usual state after one connection.
					toolbox.SelectedToolboxItemUsed();
				}
			}
		}

		#endregion // Connect Action Handling

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">If true, the object is being disposed as opposed to finalized, so it is 
		/// valid to examine other referenced objects.</param>
		protected override void Dispose(bool disposing)
		{
			// The finally block makes sure the base class disposes even when releasing the connect
			// actions or the handlers throws.
			try
			{
				if (disposing)
				{
					if (associationConnectAction != null)
					{
						associationConnectAction.Dispose();
						// The fields are cleared so that a later mouse-enter creates fresh actions
						// and does not reuse disposed ones.
						associationConnectAction = null;
					}
					if (inheritanceConnectAction != null)
					{
						inheritanceConnectAction.Dispose();
						inheritanceConnectAction = null;
					}
					// The store handlers are detached here because they hold a reference to this
					// diagram.
					UnsubscribeCompartmentItemsEvents();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		#endregion // Dispose

		#region Member Variables

		// Toolbox filters for this diagram class - passed back in TargetToolboxItemFilterAttributes
		private static ToolboxItemFilterAttribute[] toolboxFilters = new ToolboxItemFilterAttribute[] { new ToolboxItemFilterAttribute("ORDesigner.1.0", ToolboxItemFilterType.Require) };

		/// <summary>
		/// The style set and shape fields are static, so every diagram of this class shares them
		/// and they are built only once, by the first diagram that asks.
		/// </summary>
		private static StyleSet classStyleSet;
		private static IList<ShapeField> shapeFields;
		private bool subscribedCompartmentItemsEvents;

		// Toolbox native connect actions
		private AssociationConnectAction associationConnectAction;
		private InheritanceConnectAction inheritanceConnectAction;

		#endregion // Member Variables

		#region DomainClassID

		/// <summary>
		/// Domain Class Id for the ORDesignerDiagram.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xe03df12cU, 0xc728, 0x4089, 0xb0, 0x95, 0xe1, 0xe5, 0x5e, 0xfd, 0x38, 0x04);

		#endregion // DomainClassID
	}
	#endregion // ORDesignerDiagram
}
