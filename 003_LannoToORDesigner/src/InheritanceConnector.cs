/*
 * Provides the diagram link shape for an Inheritance model element, drawn as a line with a hollow
 * arrowhead at one end. Mouse enter, leave and up events go first to PropertiesDragDropHelper and
 * then to the base shape's handling. The style set, shape fields and decorators are each built on
 * first access and cached in static fields, so every instance of the connector shares them.
 * Subscribers to DecoratorsInitialized are notified when the decorator list is first created.
 */
namespace LannoTo.ORDesigner
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using LannoTo.ORDesigner;

	/// <summary>
	/// Domain class InheritanceConnector.
	/// </summary>
	[DisplayNameResource("LannoTo.ORDesigner.InheritanceConnector.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DomainObjectId("e15b0750-9cbd-4d4d-8119-cae8c7bfbbcd")]
	[DescriptionResource("LannoTo.ORDesigner.InheritanceConnector.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[TypeDescriptionProvider(typeof(InheritanceConnectorTypeDescriptionProvider))]
	internal partial class InheritanceConnector : BinaryLinkShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// InheritanceConnector domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xe15b0750, 0x9cbd, 0x4d4d, 0x81, 0x19, 0xca, 0xe8, 0xc7, 0xbf, 0xbb, 0xcd);

		/// <summary>
		/// InheritanceConnector Store-informed constructor. The preferred constructor for most scenarios.
		/// </summary>
		public InheritanceConnector(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// InheritanceConnector Partition-informed constructor. Useful in special scenarios such as during partition
		/// load when re-constituting an element from disk.
		/// </summary>
		public InheritanceConnector(global::Microsoft.VisualStudio.Modeling.Partition partition,  params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Convenience properties

		/// <summary>
		/// Gets the model element.
		/// </summary>
		public new Inheritance ModelElement
		{
			get
			{
				// The as cast yields null instead of throwing when the linked element is not an
				// Inheritance.
				return base.ModelElement as Inheritance;
			}
		}

		#endregion

		#region Mouse handling

		public override void OnMouseEnter(DiagramPointEventArgs e)
		{
			// The drag-drop helper sees each event before the base shape does; the other two
			// handlers keep the same order.
			global::LannoTo.ORDesigner.UI.PropertiesDragDropHelper.OnMouseEnter(this, e);
			base.OnMouseEnter(e);
		}

		public override void OnMouseLeave(DiagramPointEventArgs e)
		{
			global::LannoTo.ORDesigner.UI.PropertiesDragDropHelper.OnMouseLeave(this, e);
			base.OnMouseLeave(e);
		}

		public override void OnMouseUp(DiagramMouseEventArgs e)
		{
			global::LannoTo.ORDesigner.UI.PropertiesDragDropHelper.OnMouseUp(this, e);
			base.OnMouseUp(e);
		}

		#endregion
	}

	#region Decorators

	/// <summary>
	/// Decorators for InheritanceConnector.
	/// </summary>
	partial class InheritanceConnector
	{
		#region Cached style sets and resources.

		/// <summary>
		/// Shared by all instances: whichever instance asks first builds the style set, and every
		/// later one reuses it.
		/// </summary>
		private static StyleSet classStyleSet = null;
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
					classStyleSet = this.CreateClassStyleSet();
				return classStyleSet;
			}
		}

		private static IList<ShapeField> shapeFields = null;
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					// Built once through the base class and then cached in the static field for
					// every connector.
					shapeFields = base.CreateShapeFields();
				}

				return shapeFields;
			}
		}
		private static IList<Decorator> decorators = null;
		private static EventHandler decoratorsInitialized;
		public static event EventHandler DecoratorsInitialized
		{
			add
			{
				// Lock-free subscribe: the loop reads the current delegate and combines the new
				// handler with it. CompareExchange stores the result only if the field still holds
				// the value that was read; otherwise the loop retries with the newer value, so
				// concurrent subscribers are not lost.
				EventHandler initHandler = decoratorsInitialized;
				EventHandler currentHandler;

				do
				{
					currentHandler = initHandler;

					EventHandler changedHandler = (EventHandler)Delegate.Combine(currentHandler, value);

					initHandler = System.Threading.Interlocked.CompareExchange(
						ref decoratorsInitialized, changedHandler, currentHandler);
				} while (initHandler != currentHandler);				
			}

			remove
			{
				EventHandler initHandler = decoratorsInitialized;
				EventHandler currentHandler;
				
				do
				{
					currentHandler = initHandler;

					// Same retry pattern as add, but removing the handler from the delegate chain.
					EventHandler changedHandler = (EventHandler)Delegate.Remove(currentHandler, value);

					initHandler = System.Threading.Interlocked.CompareExchange(
						ref decoratorsInitialized, changedHandler, currentHandler);
				} while (initHandler != currentHandler);				
			}	
		}

		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = base.CreateDecorators();
					// Raised only on the access that creates the list, so handlers added
					// afterwards are never called for it.
					if (decoratorsInitialized != null)
						decoratorsInitialized(this, EventArgs.Empty);
				}

				return decorators;
			}
		}

		public static Decorator FindInheritanceConnectorDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, since the static list is only
			// filled there.
			if (decorators == null)
				return null;
			return FindDecorator(decorators, decoratorName);
		}
		#endregion

		#region Decorator initialization

       // You can override these methods in your derived class to modify the default appearance

       #region Style set initialization

		protected override void InitializeResources(StyleSet classStyleSet)
        {
            base.InitializeResources(classStyleSet);

            // Set the pen width for the connector line.
            PenSettings connectorLinePenSettings = new PenSettings();
			connectorLinePenSettings.Width = 0.01125f;
			// The style set is class-level, so this pen width applies to the connection line of
			// every InheritanceConnector.
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, connectorLinePenSettings);
        }

        #endregion

		#region Instance resources initialization

		protected override void InitializeInstanceResources()
		{
			base.InitializeInstanceResources();

            // Null leaves the from end without a decorator, and the hollow arrow marks the to end.
            SetDecorators(null, LinkDecorator.DecoratorHollowArrow, false);
		}

		#endregion
		#endregion
	}
	#endregion
}
