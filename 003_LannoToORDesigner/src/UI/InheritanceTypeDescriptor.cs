/*
 * Supplies the property grid entries for an inheritance link. The provider creates one descriptor
 * per model element. GetProperties adds discriminator properties for the hierarchy root and for
 * both ends of the link to the default properties, plus an inheritance-default property under Linq
 * and Linq2.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.VSDesignerWrap;
using LannoTo.ORDesigner.Resources;


namespace LannoTo.ORDesigner.UI
{
	class InheritanceDescriptionProvider : ElementTypeDescriptionProvider
	{
		protected override ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element)
		{
			return new InheritanceTypeDescriptor(parent, element);
		}
	}
	class InheritanceTypeDescriptor : DesignerElementTypeDescriptorBase
	{
		public InheritanceTypeDescriptor(ICustomTypeDescriptor parent, ModelElement instance)
			: base(parent, instance)
		{
		}
		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// Add the discriminator properties of the base class and
			// the derived class.
			PropertyDescriptorCollection properties = base.GetProperties(attributes);
			Inheritance inheritance = this.ModelElement as Inheritance;
			DataClass baseClass = null;
			DataClass derivedClass = null;
			// If the element is not an Inheritance, both classes stay null and only the base
			// properties are returned.
			if (inheritance != null)
			{
				// The discriminator column belongs to the root of the hierarchy, not
				// just the direct base class.
				baseClass = Inheritance.GetRootClass(inheritance.BaseClass);
				derivedClass = inheritance.DerivedClasses;
			}
			if (baseClass != null && derivedClass != null)
			{
				// The column comes from the root while the values come from the direct ends: for A
				// to B to C, the link from B to C edits A's discriminator column, B's value and
				// C's value.
				DiscriminatorColumnPropertyDescriptor classIsProperty = new DiscriminatorColumnPropertyDescriptor(baseClass, Inheritance.baseClassDiscriminatorColumnAttributes);
				DiscriminatorValuePropertyDescriptor baseClassDiscriminatorValueProperty = new DiscriminatorValuePropertyDescriptor(inheritance.BaseClass, Inheritance.baseClassDiscriminatorValueAttributes);
				DiscriminatorValuePropertyDescriptor dicriminatorValueProperty = new DiscriminatorValuePropertyDescriptor(derivedClass, Inheritance.derivedClassDiscriminatorValueAttributes);
				properties.Add(classIsProperty);
				properties.Add(baseClassDiscriminatorValueProperty);
				properties.Add(dicriminatorValueProperty);
				// Only the Linq frameworks get this property; for the others the grid shows three
				// added entries.
				if (DslUtility.Framework == Framework.Linq || DslUtility.Framework == Framework.Linq2)
				{
					// Like the discriminator column, the default is set on the root class.
					ClassIsInheritanceDefaultPropertyDescriptor inheritanceDefault = new ClassIsInheritanceDefaultPropertyDescriptor(baseClass, Inheritance.classIsInheritanceDefaultAttributes);
					properties.Add(inheritanceDefault);
				}
			}
			return properties;
		}

		protected override string ClassName
		{
			get { return ResourceStrings.CompClassName_Inheritance; }
		}

		protected override string HelpKeyword
		{
			get
			{
				return "Microsoft.VisualStudio.LinqSQLDesigner.Inheritance";
			}
		}

	}
}
