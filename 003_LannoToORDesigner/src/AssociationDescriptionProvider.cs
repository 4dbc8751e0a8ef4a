namespace LannoTo.ORDesigner
{
	using System.ComponentModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;

	/// <remarks>
	/// TypeDescriptionProviders are responsible for returning the right TypeDescriptor for a given component and
	/// for creating TypeDescriptors for that component.  This class does that for elements of type Association.
	/// </remarks>
	internal class AssociationDescriptionProvider : ElementTypeDescriptionProvider
	{
		/// <summary>
		/// Each call gives a new AssociationTypeDescriptor wrapping the parent descriptor for this
		/// association element.
		/// </summary>
		protected override ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element)
		{
			return new LannoTo.ORDesigner.UI.AssociationTypeDescriptor(parent, element);
		}
	}
}
