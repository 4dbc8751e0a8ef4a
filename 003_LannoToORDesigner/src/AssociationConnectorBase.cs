/*
 * Sets up the shared drawing for association connectors: a thin dashed line, an empty diamond at
 * one end and a filled arrow at the other, and two empty text labels near the ends. The style set,
 * shape fields and decorators are static, so the first instance that reads each property builds it
 * and every later instance reuses it. When the decorator list is first built,
 * DecoratorsInitialized is raised. OnInitialize then attaches each decorator that needs a host to
 * the new shape.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
	[System.ComponentModel.TypeDescriptionProvider(typeof(AssociationConnectorBaseTypeDescriptionProvider))]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("8829cb25-4f09-493f-8df1-1375f643ec67")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.AssociationConnector.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.AssociationConnector.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	internal abstract class AssociationConnectorBase : BinaryLinkShape
	{
		/// <summary>
		/// Matches the DomainObjectId attribute on the class.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid("8829cb25-4f09-493f-8df1-1375f643ec67");

		/// <summary>
		/// Shared by all instances, so the dashed pen set in InitializeResources applies to every
		/// connector of this class.
		/// </summary>
		private static StyleSet classStyleSet;
		private static IList<ShapeField> shapeFields;
		private static IList<Decorator> decorators;

		/// <summary>
		/// Raised only once, right after the static decorator list is first built, so handlers can
		/// then look up decorators with FindAssociationConnectorDecorator.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		protected AssociationConnectorBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = base.CreateDecorators();
					// Copying the handler to a local keeps it from turning null between the check
					// and the call if a subscriber detaches.
					EventHandler handler = DecoratorsInitialized;
					if (handler != null)
					{
						handler(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		public static Decorator FindAssociationConnectorDecorator(string decoratorName)
		{
			// Returns null until some instance has read the base Decorators getter and built the
			// static list.
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		public override void OnInitialize()
		{
			base.OnInitialize();
			// Reads through the virtual property, so a subclass override such as an empty list
			// means no decorator is configured here.
			foreach (Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			PenSettings linePen = new PenSettings();
			linePen.Width = 0.01125f;
			linePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, linePen);
		}

		protected override void InitializeInstanceResources()
		{
			base.InitializeInstanceResources();
			base.SetDecorators(LinkDecorator.DecoratorEmptyDiamond, LinkDecorator.DecoratorFilledArrow, false);
		}

		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
		}

		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			// The parent label sits at the target's bottom and the child label at the source's
			// top. Both start with empty text but keep a minimum of one line and one character, so
			// they stay sized and focusable for editing. They are hidden from accessibility tools.
			TextField parentField = new TextField("ParentDecorator");
			parentField.DefaultText = string.Empty;
			parentField.DefaultFocusable = true;
			parentField.DefaultAutoSize = true;
			parentField.AnchoringBehavior.MinimumHeightInLines = 1;
			parentField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			parentField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			Decorator parentDecorator = new ConnectorDecorator(parentField, ConnectorDecoratorPosition.TargetBottom, PointD.Empty);
			decorators.Add(parentDecorator);

			TextField childField = new TextField("ChildDecorator");
			childField.DefaultText = string.Empty;
			childField.DefaultFocusable = true;
			childField.DefaultAutoSize = true;
			childField.AnchoringBehavior.MinimumHeightInLines = 1;
			childField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			childField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			Decorator childDecorator = new ConnectorDecorator(childField, ConnectorDecoratorPosition.SourceTop, PointD.Empty);
			decorators.Add(childDecorator);
		}
	}
}
