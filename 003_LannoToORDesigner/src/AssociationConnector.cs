/*
 * Adapts the association link shape for user interaction. Double-clicking opens an editor for the
 * linked Association before the base double-click handling runs. Mouse enter, leave and up events
 * go to PropertiesDragDropHelper first and then to the base shape. The decorator list is chosen
 * once per connector from a designer option.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
	internal class AssociationConnector : AssociationConnectorBase
	{
		/// <summary>
		/// A null store passes a null partition on to the partition constructor.
		/// </summary>
		public AssociationConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		public AssociationConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public override void OnDoubleClick(DiagramPointEventArgs e) 
		{
			EditDialog();
			base.OnDoubleClick(e);
		}

		internal void EditDialog() 
		{
			Association ele = this.ModelElement;
			if (ele != null)
			{
				UI.AssociationEditor.EditAssociation(ele);
			}
		}

		/// <summary>
		/// Hides the base property; the cast throws InvalidCastException if the linked element is
		/// not an Association.
		/// </summary>
		public new Association ModelElement 
		{
			get
			{
				return (LannoTo.ORDesigner.Association)base.ModelElement;
			}
		}

		IList<Decorator> decorators;
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// The option is read only on the first access, so later changes to it do not
					// affect this connector; an empty list means no label decorators are shown.
					if(DesignerOptions.DisplayAssociationDecoratorText)
					{
						decorators = base.Decorators;
					}
					else
					{
						decorators = new List<Decorator>();
					}
				}
				return decorators;
			}
		}

		public override void OnMouseEnter(DiagramPointEventArgs e)
		{
			LannoTo.ORDesigner.UI.PropertiesDragDropHelper.OnMouseEnter(this, e);
			base.OnMouseEnter(e);
		}

		/// <summary>
		/// called when the mouse leaves the shape
		/// </summary>		
		public override void OnMouseLeave(DiagramPointEventArgs e)
		{
			LannoTo.ORDesigner.UI.PropertiesDragDropHelper.OnMouseLeave(this, e);
			base.OnMouseLeave(e);
		}

		public override void OnMouseUp(DiagramMouseEventArgs e)
		{
			LannoTo.ORDesigner.UI.PropertiesDragDropHelper.OnMouseUp(this, e);
			base.OnMouseUp(e);
		}
	}
}
