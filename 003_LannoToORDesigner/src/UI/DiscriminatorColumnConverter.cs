using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner.UI
{
	/// <summary>
	/// Offers the properties of the root class of an inheritance hierarchy as its discriminator column.
	/// </summary>
	class DiscriminatorColumnConverter : TypeConverter
	{
		/// <summary>
		/// The root class of the hierarchy of the inheritance, class or shape being edited; null for anything else.
		/// </summary>
		internal static DataClass GetBaseClass(ITypeDescriptorContext context)
		{
			object instance = context.Instance;
			if (instance is PresentationElement)
			{
				instance = ((PresentationElement)instance).ModelElement;
			}
			if (instance is Inheritance)
			{
				return Inheritance.GetRootClass(((Inheritance)instance).BaseClass);
			}
			return instance is DataClass ? Inheritance.GetRootClass((DataClass)instance) : null;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return context != null && GetBaseClass(context) != null;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<string> names = new List<string>();
			DataClass baseClass = context == null ? null : GetBaseClass(context);
			if (baseClass != null)
			{
				foreach (MemberProperty property in baseClass.MemberProperty)
				{
					names.Add(property.Name);
				}
			}
			return new StandardValuesCollection(names);
		}
	}
}
