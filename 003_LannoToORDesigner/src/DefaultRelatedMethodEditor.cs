#pragma warning disable 1591 // warning CS1591: Missing XML comment for publicly visible type or member

namespace LannoTo.ORDesigner
{
	using System;
	using System.Diagnostics.CodeAnalysis;

	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing.Design;
	using Microsoft.VisualStudio.Modeling;
	using LannoTo.ORDesigner.Properties;
	
	/// <summary>
	/// Editor that sets the related method of a data class as its default.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated via generated code.")]
	internal class DefaultRelatedMethodEditor : System.ComponentModel.Design.ObjectSelectorEditor
	{
		/// <summary>
		/// Returns the type of edit style supported.
		/// </summary>
		/// <param name="context">ITypeDescriptorContext</param>
		/// <returns>An instance of UITypeEditorEditStyle.Modal.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal style makes the grid show a button; clicking it runs EditValue immediately
			// instead of opening a list.
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Sets the related method of the edited data class as the default.
		/// </summary>
		/// <param name="context">A callback through which context information about
		/// the object can be returned.</param>
		/// <param name="provider">A callback through which your editor can retrieve
		/// other services.</param>
		/// <param name="value">The current value of the object for which this call edits the value.</param>
		/// <returns>The value passed in.</returns>
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
		    // A missing context or a descriptor of another type leaves the model unchanged.
		    if (context != null && context.PropertyDescriptor != null)
		    {
                var defaultRelatedMethodDescriptor = context.PropertyDescriptor as LannoTo.ORDesigner.UI.DefaultRelatedMethodPropertyDescriptor;
		        if (defaultRelatedMethodDescriptor != null)
		        {
		            var dataClass = defaultRelatedMethodDescriptor.Element as DataClass;
		            if (dataClass != null)
		            {
		                // The null argument means no specific method was chosen; the related
		                // method for RMType becomes the class default.
		                UI.RelatedMethodMappingEditorDialog.SetRelatedMethodAsDefault(dataClass, null, defaultRelatedMethodDescriptor.RMType);
		            }
		        }
		    }

		    // The value is returned unchanged; the edit works by changing the model, not the
		    // property value.
		    return value;
		}

	}
}

#pragma warning restore 1591 // warning CS1591: Missing XML comment for publicly visible type or member
