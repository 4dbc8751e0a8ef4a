/*
 * Supplies the shared look of every class shape on the diagram: a style set, shape fields and
 * decorators that all instances reuse. Each is held in a static field and built on the first read
 * of its property, so later shapes get the same objects. Building the decorator list runs
 * InitializeDecorators, which adds a top-centre decorator for the field named "Name".
 * DecoratorsInitialized is raised after that list is built.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("5f2b8d3e-9a41-4c6e-b7d2-0e8f1a3c5b97")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.ClassShape.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.ClassShape.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	internal abstract class ClassShapeBase : CompartmentShape
	{
		/// <summary>
		/// Same value as the Guid in the DomainObjectId attribute above.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid("5f2b8d3e-9a41-4c6e-b7d2-0e8f1a3c5b97");

		/// <summary>
		/// Shared by every class shape, built by whichever instance asks first.
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// Built from the base class's field factory on first use, then returned to every instance.
		/// </summary>
		private static IList<ShapeField> shapeFields;
		private static IList<Decorator> decorators;

		/// <summary>
		/// Raised once, when the shared decorator list is first built.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		protected ClassShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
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
					// Copying the handler first means that a subscriber removed between the check
					// and the call cannot cause a null invocation.
					EventHandler handler = DecoratorsInitialized;
					if (handler != null)
					{
						handler(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// The "Name" text field shows the class name at the top of the shape.
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			foreach (ShapeField field in shapeFields)
			{
				if (field.Name == "Name")
				{
					// Uses a zero offset from the inner top centre. A field list with no field of
					// that name gets no extra decorator.
					decorators.Add(new ShapeDecorator(field, ShapeDecoratorPosition.InnerTopCenter, PointD.Empty));
				}
			}
		}
	}
}
