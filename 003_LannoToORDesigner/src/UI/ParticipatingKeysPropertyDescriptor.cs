/*
 * Exposes a property on a named element that always reads as null and discards any value written
 * to it.
 */
using System;
using Microsoft.VisualStudio.Modeling.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.CodeDom.Compiler;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.VSDesignerWrap;

namespace LannoTo.ORDesigner.UI
{
	class ParticipatingKeysPropertyDescriptor : NamedElementPropertyDescriptor
	{
		public ParticipatingKeysPropertyDescriptor(NamedElement element, Attribute[] attributes)
			: base(element, attributes)
		{
		}

		public override object GetValue(object component)
		{
			// The component argument is not consulted, so every element reads the same null.
			return null;
		}

		public override void SetValue(object component, 	object value)
		{
		}
	}
}
