/*
 * Exposes a data class's discriminator column as a string property in the property grid, writing
 * changes inside a store transaction.
 */
using System;

using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using LannoTo.ORDesigner.Resources;

namespace LannoTo.ORDesigner.UI {
	class DiscriminatorColumnPropertyDescriptor : NamedElementPropertyDescriptor {
		private DataClass baseClass;

		public DiscriminatorColumnPropertyDescriptor(DataClass baseClass, Attribute[] attributes)
			: base(baseClass, attributes) {
			this.baseClass = baseClass;
		}

		public override object GetValue(object component) {
			// Ignores the component argument and always reads from the class given to the
			// constructor.
			return baseClass.DiscriminatorColumn;
		}

		public override void SetValue(object component, object value) {
			using (Transaction t = baseClass.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_SetBaseClassDiscriminatorColumn)) {
				// A value that is not a string is stored as null; if Commit is not reached,
				// disposing the transaction discards the change.
				this.baseClass.DiscriminatorColumn = value as string;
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
