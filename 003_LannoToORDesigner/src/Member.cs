/*
 * Declares Member, an abstract domain class of the modeling store derived from NamedElement, with
 * three domain properties: AccessModifier, InheritanceModifier and SetterAccessModifier. Each
 * property keeps its value in a private storage field and has a static GUID identifier. Each is
 * written only through a singleton DomainPropertyValueHandler, whose SetValue compares the old and
 * new values and wraps the field write between ValueChanging and ValueChanged. Getters read the
 * field directly. Browsable(false) hides AccessModifier and SetterAccessModifier from the property
 * grid. Warning 169 is turned off for the class body and restored after it.
 */
#pragma warning disable 169

namespace LannoTo.ORDesigner

{
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;

	#region Base classes

	#region Member

	/// <summary>
	/// DomainClass Member.
	/// </summary>
	[DescriptionResource("LannoTo.ORDesigner.Member.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DomainObjectId("d80e35ac-b0ed-4fd9-96a5-1ae017deedf2")]
	[DisplayNameResource("LannoTo.ORDesigner.Member.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	internal abstract partial class Member : NamedElement
	{
		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of <see cref="Member"/>.
		/// </summary>
		protected Member(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}	
		#endregion
		
		#region Domain properties

		/// <summary>
		/// Domain Property AccessModifier.
		/// Description for LannoTo.ORDesigner.Member/AccessModifier.Description
		/// </summary>
		[DescriptionResource("LannoTo.ORDesigner.Member/AccessModifier.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.Member/AccessModifier.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(typeof(LannoTo.CodeGenerator.AccessModifier), "Public")]
		[DomainObjectId("98f88be7-2fd2-4d2b-a06e-9b0802410c66")]
		[DisplayNameResource("LannoTo.ORDesigner.Member/AccessModifier.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.TypeConverterAttribute(typeof(global::LannoTo.ORDesigner.UI.AccessModifierConverter))]
		public global::LannoTo.CodeGenerator.AccessModifier AccessModifier
		{
			// Tells the debugger to step over this accessor instead of into it.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the storage field directly, without going through
				// AccessModifierPropertyHandler.
				return this.accessModifierPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Every write goes through the singleton handler, so ValueChanging and
				// ValueChanged fire. Assigning the value already stored changes nothing and raises
				// nothing.
				global::LannoTo.ORDesigner.Member.AccessModifierPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Starts at the value parsed from the text "Public" by SerializationUtilities.GetValue,
		/// the same text the DefaultValue attribute names, so a new Member begins there.
		/// </summary>
		private global::LannoTo.CodeGenerator.AccessModifier accessModifierPropertyStorage = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetValue<LannoTo.CodeGenerator.AccessModifier>("Public");
		/// <summary>
		/// DomainProperty ID for LannoTo.ORDesigner.Member.AccessModifier.
		/// </summary>
		public static readonly global::System.Guid AccessModifierDomainPropertyId = new global::System.Guid(0x98f88be7, 0x2fd2, 0x4d2b, 0xa0, 0x6e, 0x9b, 0x08, 0x02, 0x41, 0x0c, 0x66);
		/// <summary>
		/// Description for LannoTo.ORDesigner.Member/InheritanceModifier.Description
		/// </summary>
		[DescriptionResource("LannoTo.ORDesigner.Member/InheritanceModifier.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.Member/InheritanceModifier.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DomainObjectId("342ebc08-14ca-43e8-8785-f3a67b663508")]
		[global::System.ComponentModel.TypeConverterAttribute(typeof(global::LannoTo.ORDesigner.UI.MemberModifierConverter))]
		[DisplayNameResource("LannoTo.ORDesigner.Member/InheritanceModifier.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(typeof(LannoTo.CodeGenerator.MemberModifier), "None")]
		public global::LannoTo.CodeGenerator.MemberModifier InheritanceModifier
		{
			// Same step-over marker as on the other accessors.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Direct field read, the same as the other getters.
				return this.inheritanceModifierPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes through InheritanceModifierPropertyHandler, the same change-notification
				// path the other two properties use.
				global::LannoTo.ORDesigner.Member.InheritanceModifierPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Starts at MemberModifier parsed from "None", matching the DefaultValue attribute above.
		/// </summary>
		private global::LannoTo.CodeGenerator.MemberModifier inheritanceModifierPropertyStorage = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetValue<LannoTo.CodeGenerator.MemberModifier>("None");
		/// <summary>
		/// DomainProperty ID for LannoTo.ORDesigner.Member.InheritanceModifier.
		/// </summary>
		public static readonly global::System.Guid InheritanceModifierDomainPropertyId = new global::System.Guid(0x342ebc08, 0x14ca, 0x43e8, 0x87, 0x85, 0xf3, 0xa6, 0x7b, 0x66, 0x35, 0x08);
		/// <summary>
		/// Description for LannoTo.ORDesigner.Member/SetterAccessModifier.Description
		/// </summary>
		[DescriptionResource("LannoTo.ORDesigner.Member/SetterAccessModifier.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(typeof(LannoTo.CodeGenerator.AccessModifier), "Public")]
		[CategoryResource("LannoTo.ORDesigner.Member/SetterAccessModifier.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DomainObjectId("322a5316-98cb-4c34-8781-27e62da1db86")]
		[DisplayNameResource("LannoTo.ORDesigner.Member/SetterAccessModifier.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.TypeConverterAttribute(typeof(global::LannoTo.ORDesigner.UI.AccessModifierConverter))]
		public global::LannoTo.CodeGenerator.AccessModifier SetterAccessModifier
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Direct field read. It does not compare the value with AccessModifier.
				return this.setterAccessModifierPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes through SetterAccessModifierPropertyHandler, which stores the given value
				// as it is.
				global::LannoTo.ORDesigner.Member.SetterAccessModifierPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Also starts at "Public", so a new Member begins with equal getter and setter access.
		/// </summary>
		private global::LannoTo.CodeGenerator.AccessModifier setterAccessModifierPropertyStorage = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetValue<LannoTo.CodeGenerator.AccessModifier>("Public");
		/// <summary>
		/// DomainProperty ID for LannoTo.ORDesigner.Member.SetterAccessModifier.
		/// </summary>
		public static readonly global::System.Guid SetterAccessModifierDomainPropertyId = new global::System.Guid(0x322a5316, 0x98cb, 0x4c34, 0x87, 0x81, 0x27, 0xe6, 0x2d, 0xa1, 0xdb, 0x86);
		#endregion
		
		#region DomainClassId
		/// <summary>
		/// Domain class ID for LannoTo.ORDesigner.Member.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xd80e35ac, 0xb0ed, 0x4fd9, 0x96, 0xa5, 0x1a, 0xe0, 0x17, 0xde, 0xed, 0xf2);
		#endregion

		#region Domain property change fixup
		
		/// <summary>
		/// AccessModifierPropertyHandler.
		/// </summary>
		internal sealed class AccessModifierPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Member, global::LannoTo.CodeGenerator.AccessModifier>
		{
			
			/// <summary>
			/// The constructor is private, so the static Instance field is the only object of this
			/// handler.
			/// </summary>
			private AccessModifierPropertyHandler() : 
					base()
			{
			}
			/// <summary>
			/// This property's ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to the AccessModifier property by returning that
					// property's ID.
					return Member.AccessModifierDomainPropertyId;
				}
			}
			/// <summary>
			/// Singleton handler instance.
			/// </summary>
			public static readonly global::LannoTo.ORDesigner.Member.AccessModifierPropertyHandler Instance = new global::LannoTo.ORDesigner.Member.AccessModifierPropertyHandler();
			/// <summary>
			/// Gets the property value.
			/// </summary>
			/// <param name="element">The element on which the value is being requested.</param>
			/// <returns>Value of AccessModifier for the associated element.</returns>
			public sealed override global::LannoTo.CodeGenerator.AccessModifier GetValue(Member element)
			{
				// Casting to object makes this a plain reference test that no overloaded == can
				// change.
				if ((object) element == null)
				{
					// A null element is rejected before its storage is read.
					throw new global::System.ArgumentNullException("element");
				}
				// Reads the private storage field, which this nested class can reach.
				return element.accessModifierPropertyStorage;
			}
			/// <summary>
			/// Sets the property value.
			/// </summary>
			/// <param name="element">The element on which the value is being set.</param>
			/// <param name="newValue">new value of the property</param>
			public sealed override void SetValue(Member element, global::LannoTo.CodeGenerator.AccessModifier newValue)
			{
				// Null check done the same way as in GetValue.
				if ((object) element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Reads the current value through GetValue, so a null element would already have
				// been rejected.
				global::LannoTo.CodeGenerator.AccessModifier oldValue = this.GetValue(element);
				// Comparing first means an unchanged value raises no notifications at all.
				if (newValue != oldValue)
				{
					// ValueChanging and ValueChanged wrap the write, so the field still holds the
					// old value during ValueChanging and already holds the new one during
					// ValueChanged.
					this.ValueChanging(element, oldValue, newValue);
					// The only place the AccessModifier storage field is written in this class.
					element.accessModifierPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}}
		
		/// <summary>
		/// InheritanceModifierPropertyHandler.
		/// </summary>
		internal sealed class InheritanceModifierPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Member, global::LannoTo.CodeGenerator.MemberModifier>
		{
			
			/// <summary>
			/// Private constructor, as for the other handlers, so Instance is the only object.
			/// </summary>
			private InheritanceModifierPropertyHandler() : 
					base()
			{
			}
			/// <summary>
			/// This property's ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to the InheritanceModifier property ID.
					return Member.InheritanceModifierDomainPropertyId;
				}
			}
			/// <summary>
			/// Singleton handler instance.
			/// </summary>
			public static readonly global::LannoTo.ORDesigner.Member.InheritanceModifierPropertyHandler Instance = new global::LannoTo.ORDesigner.Member.InheritanceModifierPropertyHandler();
			/// <summary>
			/// Gets the property value.
			/// </summary>
			/// <param name="element">The element on which the value is being requested.</param>
			/// <returns>Value of InheritanceModifier for the associated element.</returns>
			public sealed override global::LannoTo.CodeGenerator.MemberModifier GetValue(Member element)
			{
				// Reference-only null test, the same as in the other handlers.
				if ((object) element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Returns the raw stored MemberModifier.
				return element.inheritanceModifierPropertyStorage;
			}
			/// <summary>
			/// Sets the property value.
			/// </summary>
			/// <param name="element">The element on which the value is being set.</param>
			/// <param name="newValue">new value of the property</param>
			public sealed override void SetValue(Member element, global::LannoTo.CodeGenerator.MemberModifier newValue)
			{
				// Rejects a null element before reading or notifying.
				if ((object) element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Same compare-then-notify order as the AccessModifier handler.
				global::LannoTo.CodeGenerator.MemberModifier oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					// Raised before the field changes, carrying both the old and new modifier.
					this.ValueChanging(element, oldValue, newValue);
					// The only write to the InheritanceModifier storage field.
					element.inheritanceModifierPropertyStorage = newValue;
					// Raised after the field holds the new value.
					this.ValueChanged(element, oldValue, newValue);
				}
			}}
		
		/// <summary>
		/// SetterAccessModifierPropertyHandler.
		/// </summary>
		internal sealed class SetterAccessModifierPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Member, global::LannoTo.CodeGenerator.AccessModifier>
		{
			
			/// <summary>
			/// Private constructor. The static Instance field is the single handler object.
			/// </summary>
			private SetterAccessModifierPropertyHandler() : 
					base()
			{
			}
			/// <summary>
			/// This property's ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to the SetterAccessModifier property ID.
					return Member.SetterAccessModifierDomainPropertyId;
				}
			}
			/// <summary>
			/// Singleton handler instance.
			/// </summary>
			public static readonly global::LannoTo.ORDesigner.Member.SetterAccessModifierPropertyHandler Instance = new global::LannoTo.ORDesigner.Member.SetterAccessModifierPropertyHandler();
			/// <summary>
			/// Gets the property value.
			/// </summary>
			/// <param name="element">The element on which the value is being requested.</param>
			/// <returns>Value of SetterAccessModifier for the associated element.</returns>
			public sealed override global::LannoTo.CodeGenerator.AccessModifier GetValue(Member element)
			{
				// Reference-only null test.
				if ((object) element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Returns the stored setter access value as it is.
				return element.setterAccessModifierPropertyStorage;
			}
			/// <summary>
			/// Sets the property value.
			/// </summary>
			/// <param name="element">The element on which the value is being set.</param>
			/// <param name="newValue">new value of the property</param>
			public sealed override void SetValue(Member element, global::LannoTo.CodeGenerator.AccessModifier newValue)
			{
				// Rejects a null element before any read or notification.
				if ((object) element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Reading through GetValue again applies the null check.
				global::LannoTo.CodeGenerator.AccessModifier oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					// Raised before the write. Equal old and new values never reach this point.
					this.ValueChanging(element, oldValue, newValue);
					// Stores the new setter value.
					element.setterAccessModifierPropertyStorage = newValue;
					// Raised after the field holds the new setter value.
					this.ValueChanged(element, oldValue, newValue);
				}
			}}
		
		#endregion
	}
	#endregion
	#endregion // Base Classes

}

#pragma warning restore 169
