/*
 * One parameter of a ClrAttribute, kept as an element of the modeling store. Name, Value, Order
 * and Type each follow the same pattern: a Guid id, a private backing field, and a singleton
 * handler. The public setter hands the new value to that handler. The handler writes the field
 * only when the value differs, and raises the store's changing and changed notifications around
 * the write. The parent attribute is reached through the AttributeHasParameters link rather than
 * through a field.
 */
#pragma warning disable 1591

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// One parameter of a ClrAttribute: a named (or, with Order above zero, positional) argument with its value and type.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("b8e4d6f2-1a3c-4e5b-9d7f-2c4e6a8b0d15")]
	internal partial class AttributeParameter : global::Microsoft.VisualStudio.Modeling.ModelElement, global::LannoTo.CodeGenerator.Linq.IAttributeParameter
	{
		/// <summary>
		/// AttributeParameter domain class Id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0xb8e4d6f2, 0x1a3c, 0x4e5b, 0x9d, 0x7f, 0x2c, 0x4e, 0x6a, 0x8b, 0x0d, 0x15);

		/// <summary>
		/// Forwards to the partition constructor with the store's default partition. A null store
		/// gives a null partition, which is passed on as it is.
		/// </summary>
		public AttributeParameter(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
				this((store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// The property assignments let the store set initial domain property values, matched by
		/// their ids, when the element is created.
		/// </summary>
		public AttributeParameter(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
				base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// The attribute this parameter belongs to, through AttributeHasParameters.
		/// </summary>
		public virtual global::LannoTo.ORDesigner.ClrAttribute Attribute
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The 'as' cast gives null when no link exists or when the linked element is not a
				// ClrAttribute.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::LannoTo.ORDesigner.AttributeHasParameters.AttributeParameterDomainRoleId) as global::LannoTo.ORDesigner.ClrAttribute;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes the relationship link through the store instead of a field, so the change
				// is a link change within the store.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::LannoTo.ORDesigner.AttributeHasParameters.AttributeParameterDomainRoleId, value);
			}
		}
		#region Name domain property code
		/// <summary>
		/// The same id appears in text form on the DomainObjectId attribute of Name below; the two
		/// denote one id.
		/// </summary>
		public static readonly global::System.Guid NameDomainPropertyId = new System.Guid(0x6b0e2c1a, 0x4f3d, 0x4b8e, 0x9c, 0x2a, 0x1d, 0x5e, 0x7f, 0x9a, 0x0b, 0x31);

		/// <summary>
		/// Starts as the empty string, so a new parameter reports "" rather than null for Name.
		/// </summary>
		private string namePropertyStorage = string.Empty;

		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("6b0e2c1a-4f3d-4b8e-9c2a-1d5e7f9a0b31")]
		public string Name
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the field directly: getting the value goes around the handler and raises
				// no events.
				return this.namePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting goes through the handler so the store sees the change. Like other store
				// changes, it needs an open transaction.
				global::LannoTo.ORDesigner.AttributeParameter.NamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// NamePropertyHandler: reads and writes the storage, raising the store's change events around a change.
		/// </summary>
		internal sealed class NamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<AttributeParameter, string>
		{
			/// <summary>
			/// Private, so the static Instance below is the only handler object.
			/// </summary>
			private NamePropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// Ties this handler to Name's id, which is how the store knows which property a change
			/// event concerns.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return AttributeParameter.NameDomainPropertyId;
				}
			}

			public sealed override string GetValue(AttributeParameter element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.namePropertyStorage;
			}

			public sealed override void SetValue(AttributeParameter element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The string != compares values, so setting "Size" when Name is already "Size"
				// raises no events and writes nothing.
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					// Changing fires before the write and Changed after it, both carrying the old
					// and new values; swapping the order would show listeners the wrong state.
					this.ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}

			public static readonly global::LannoTo.ORDesigner.AttributeParameter.NamePropertyHandler Instance = new global::LannoTo.ORDesigner.AttributeParameter.NamePropertyHandler();
		}
		#endregion
		#region Value domain property code
		public static readonly global::System.Guid ValueDomainPropertyId = new System.Guid(0xa47c93d2, 0x5e18, 0x4f6b, 0xb3, 0xa9, 0x2c, 0x8d, 0x0e, 0x1f, 0x4a, 0x62);

		/// <summary>
		/// Empty by default, like Name, so Value is never null on a new element.
		/// </summary>
		private string valuePropertyStorage = string.Empty;

		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("a47c93d2-5e18-4f6b-b3a9-2c8d0e1f4a62")]
		public string Value
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.valuePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Routed through ValuePropertyHandler for the same change notifications that Name
				// gets.
				global::LannoTo.ORDesigner.AttributeParameter.ValuePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// ValuePropertyHandler: reads and writes the storage, raising the store's change events around a change.
		/// </summary>
		internal sealed class ValuePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<AttributeParameter, string>
		{
			private ValuePropertyHandler()
				: base()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return AttributeParameter.ValueDomainPropertyId;
				}
			}

			public sealed override string GetValue(AttributeParameter element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.valuePropertyStorage;
			}

			public sealed override void SetValue(AttributeParameter element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// An equal string, such as assigning the current value again, skips both events
				// and the write.
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.valuePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}

			public static readonly global::LannoTo.ORDesigner.AttributeParameter.ValuePropertyHandler Instance = new global::LannoTo.ORDesigner.AttributeParameter.ValuePropertyHandler();
		}
		#endregion
		#region Order domain property code
		public static readonly global::System.Guid OrderDomainPropertyId = new System.Guid(0x3d9f1b7e, 0xc2a4, 0x4d85, 0x8e, 0x6f, 0x0a, 0x1b, 0x2c, 0x3d, 0x4e, 0x53);

		/// <summary>
		/// No initializer, so Order starts at zero; per the summary, zero means the parameter is
		/// named rather than positional.
		/// </summary>
		private int orderPropertyStorage;

		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("3d9f1b7e-c2a4-4d85-8e6f-0a1b2c3d4e53")]
		public int Order
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.orderPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting Order to 2 when it is 0 raises ValueChanging(0, 2), stores 2, then
				// raises ValueChanged(0, 2).
				global::LannoTo.ORDesigner.AttributeParameter.OrderPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// OrderPropertyHandler: reads and writes the storage, raising the store's change events around a change.
		/// </summary>
		internal sealed class OrderPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<AttributeParameter, int>
		{
			private OrderPropertyHandler()
				: base()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return AttributeParameter.OrderDomainPropertyId;
				}
			}

			public sealed override int GetValue(AttributeParameter element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.orderPropertyStorage;
			}

			public sealed override void SetValue(AttributeParameter element, int newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The comparison is on int values, so writing the current Order again does
				// nothing.
				int oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.orderPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}

			public static readonly global::LannoTo.ORDesigner.AttributeParameter.OrderPropertyHandler Instance = new global::LannoTo.ORDesigner.AttributeParameter.OrderPropertyHandler();
		}
		#endregion
		#region Type domain property code
		public static readonly global::System.Guid TypeDomainPropertyId = new System.Guid(0xe5b2a8c4, 0x7d19, 0x4e3f, 0xa6, 0xb0, 0x9c, 0x8d, 0x7e, 0x6f, 0x5a, 0x44);

		/// <summary>
		/// Holds the parameter's type as a string and starts empty, not null.
		/// </summary>
		private string typePropertyStorage = string.Empty;

		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("e5b2a8c4-7d19-4e3f-a6b0-9c8d7e6f5a44")]
		public string Type
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.typePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Goes through TypePropertyHandler, so changes to Type are reported to the store
				// like those of the other three properties.
				global::LannoTo.ORDesigner.AttributeParameter.TypePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// TypePropertyHandler: reads and writes the storage, raising the store's change events around a change.
		/// </summary>
		internal sealed class TypePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<AttributeParameter, string>
		{
			private TypePropertyHandler()
				: base()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return AttributeParameter.TypeDomainPropertyId;
				}
			}

			public sealed override string GetValue(AttributeParameter element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.typePropertyStorage;
			}

			public sealed override void SetValue(AttributeParameter element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Only a different string reaches the notifications and the field write.
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.typePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// A single shared handler serves every AttributeParameter, since the element to change
			/// is passed in on each call.
			/// </summary>
			public static readonly global::LannoTo.ORDesigner.AttributeParameter.TypePropertyHandler Instance = new global::LannoTo.ORDesigner.AttributeParameter.TypePropertyHandler();
		}
		#endregion
	}
}
#pragma warning restore 1591
