using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.Modeling.Design;
using System.Drawing.Drawing2D;

namespace LannoTo.ORDesigner.UI
{
	/// <summary>
	/// This is a UITypeEditor for editing the elements in an Association.
	/// </summary>
	internal class AssociationEditor : ObjectSelectorEditor
	{
		/// <summary>
		/// Edits the given association object. (Just happens to be how this editor is invoked.)
		/// </summary>
		/// <param Name="assoc"></param>
		public static void EditAssociation(Association assoc)
		{
			// The form is disposed when the modal dialog closes.
			using (Form form = AssociationEditorDialog.Create(assoc))
			{
				form.ShowDialog();
			}
		}
		/// <summary>
		/// Shows the edit dialog when the user clicks the ellipsis button
		/// on the property grid.
		/// </summary>
		/// <param Name="context">ITypeDescriptorContext</param>
		/// <param Name="provider">IServiceProvider</param>
		/// <param Name="value">Object representing the current value of the property.</param>
		/// <returns>New value of the property.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			// Only association connectors open the dialog; any other instance is ignored.
			if (context != null && context.Instance != null) 
			{
				AssociationConnector cxn = context.Instance as AssociationConnector;
				if (cxn != null) 
				{
					Association assoc = cxn.ModelElement as Association;
					if (assoc != null) 
					{
						EditAssociation(assoc);
					}
				}
			}
			// The dialog edits the association itself, so the original property value is always
			// returned unchanged.
			return value;
		}
		
		/// <summary>
		/// Specifies that this editor displays a modal dialog when invoked.
		/// </summary>
		/// <param Name="context"></param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
