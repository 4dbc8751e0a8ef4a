/*
 * Reads and writes the discriminator value of the class held since construction and ignores the
 * component the grid passes. Each write runs in its own store transaction and is committed there.
 */
using System;
using Microsoft.VisualStudio.Modeling;
using LannoTo.ORDesigner.Resources;

namespace LannoTo.ORDesigner.UI {
	/// <summary>
	/// The discriminator value of one class of an inheritance, shown on the inheritance link.
	/// </summary>
	class DiscriminatorValuePropertyDescriptor : NamedElementPropertyDescriptor {
		private DataClass dataClass;

		public DiscriminatorValuePropertyDescriptor(DataClass dataClass, Attribute[] attributes)
			: base(dataClass, attributes) {
			this.dataClass = dataClass;
		}

		public override object GetValue(object component) {
			return dataClass.DiscriminatorValue;
		}

		public override void SetValue(object component, object value) {
			using (Transaction t = dataClass.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_SetBaseClassDiscriminatorValue)) {
				// A value that is not a string, such as null, is stored as null.
				this.dataClass.DiscriminatorValue = value as string;
				t.Commit();
			}
		}

		public override Type PropertyType {
			get {
				return typeof(string);
			}
		}
	}
}
