/*
 * Offers the names of all classes in a base class's inheritance hierarchy as a drop-down, finding
 * the base class from the property grid context through DiscriminatorColumnConverter.GetBaseClass.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LannoTo.CodeGenerator;

namespace LannoTo.ORDesigner.UI
{
	class InheritanceDefaultConverter : TypeConverter
	{
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				DataClass baseClass = DiscriminatorColumnConverter.GetBaseClass(context);
				if (baseClass != null)
				{
					List<string> classNames = new List<string>();
					foreach (DataClass derivedClass in baseClass.AllClassesInSameHierarchy)
					{
						classNames.Add(derivedClass.Name);
					}
					return new StandardValuesCollection(classNames);
				}
			}
			return base.GetStandardValues(context);
		}
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context == null)
				return false;
			DataClass baseClass = DiscriminatorColumnConverter.GetBaseClass(context);
			// The list is offered only when a base class is found and it has at least one derived
			// class.
			return baseClass != null && baseClass.DerivedClasses.Count > 0;
		}
	}
}
