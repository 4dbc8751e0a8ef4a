#pragma warning disable 1591 // warning CS1591: Missing XML comment for publicly visible type or member

namespace LannoTo.ORDesigner.UI
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Type descriptor for Association
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated via TypeDescriptionProvider mechanism.")]
    internal class AssociationTypeDescriptor : DesignerElementTypeDescriptorBase
    {
		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="parent">An existing type descriptor that this class serves as a proxy for.</param>
		/// <param name="instance">Model element.</param>
		public AssociationTypeDescriptor(ICustomTypeDescriptor parent, ModelElement instance)
			: base(parent, instance)
		{
		}
		/// <summary>
		/// Returns the collection of properties for this instance of a component.
		/// </summary>
		/// <param name="attributes">Attributes used to filter the base properties.</param>
		/// <returns>PropertyDescriptorCollection.</returns>
		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// Extra descriptors are added to the collection returned by the base class.
			PropertyDescriptorCollection properties = base.GetProperties(attributes);
			Association association = this.ModelElement as Association;
			// The child and parent property descriptors are offered only when the style is not
			// EntityFramework; participating keys are always added.
			if (ClassShapeStyle.Instance != ClassShapeStyle.EntityFramework)
			{
                var childCollectionPropertyDescriptor = new AssociationPropertyPropertyDescriptor(association.ChildCollectionProperty, AssociationProperty.ChildCollectionPropertyAttributes);
                var parentReferencePropertyDescriptor = new AssociationPropertyPropertyDescriptor(association.ParentReferenceProperty, AssociationProperty.ParentReferencePropertyAttributes);

                properties.Add(childCollectionPropertyDescriptor);
                properties.Add(parentReferencePropertyDescriptor);
            }
            // Participating keys are tied to the child collection property.
            var participatingKeysDescriptor = new ParticipatingKeysPropertyDescriptor(association.ChildCollectionProperty, Association.participatingKeysAttributes);
            properties.Add(participatingKeysDescriptor);
			return properties;
		}

		/// <summary>
		/// Returns the localizable string name of the class.
		/// </summary>
		protected override string ClassName
		{
			get { return "Association"; }
		}

		/// <summary>
		/// Returns the text to use as the help keyword for the F1 help handler.
		/// </summary>
		protected override string HelpKeyword
		{
			// The F1 keyword is kept as this fixed string, and help lookup depends on it matching
			// exactly.
			get { return "Microsoft.VisualStudio.LinqSQLDesigner.Association"; }
		}
    }
}

#pragma warning restore 1591 // warning CS1591: Missing XML comment for publicly visible type or member
