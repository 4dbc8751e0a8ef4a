/*
 * Defines a modeling-store element that describes one CLR attribute. It holds three stored values
 * (Name, Tag, Assembly), two relationship-backed collections (Parameters and NamedElements) and a
 * validation rule that requires at least one parameter. Getters read the private storage fields
 * directly. Every setter instead hands the value to a nested singleton handler, which compares the
 * old and new values and wraps the field write in ValueChanging and ValueChanged calls so the
 * store sees the change. The property grid does not build its rows from these properties: the
 * class-level attribute routes type description to ClrAttributeDescriptionProvider, which supplies
 * rows based on the resolved CLR type.
 */
#pragma warning disable 1591

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// There is no documentation for this type.
	/// </summary>
	[global::System.ComponentModel.TypeDescriptionProviderAttribute(typeof(ClrAttribute.ClrAttributeDescriptionProvider))]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.ClrAttribute.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.ClrAttribute.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1A0B1AB3-9793-41be-AF48-28292748D5C0")]
	[global::Microsoft.VisualStudio.Modeling.Validation.ValidationStateAttribute(global::Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	internal partial class ClrAttribute : global::Microsoft.VisualStudio.Modeling.ModelElement
	{
		/// <summary>
		/// ClrAttribute domain class Id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x1A0B1AB3, 0x9793, 0x41be, 0xAF, 0x48, 0x28, 0x29, 0x27, 0x48, 0xD5, 0xC0);
		#region Constructor, domain class Id

		/// <summary>
		/// Initializes a new instance of <see cref="ClrAttribute"/>.
		/// </summary>
		/// <param name="store">Store in which this instance should be created.</param>
		/// <param name="propertyAssignments">New property assignments.</param>
		public ClrAttribute(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
				this((store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ClrAttribute"/>.
		/// </summary>
		/// <param name="partition">Partition in which this instance should be created.</param>
		/// <param name="propertyAssignments">New property assignments.</param>
		public ClrAttribute(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Validation
		/// <summary>
		/// Reports an error when the attribute has no parameters.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethodAttribute(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Save | 
																global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open | 
																global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu)]
		private void ValidateClrAttributeMultiplicity(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			// Runs during save, open and menu-triggered validation. Parameters builds a new linked
			// collection over the AttributeHasParameters links, so Count reflects the store at the
			// time of the check. An attribute with no linked parameter at all, whether constructor
			// argument or named property, fails here.
			if (this.Parameters.Count == 0)
			{
				// The violation is logged as an error, not a warning, with code DSL0001 and this
				// element attached. The resource format receives three arguments: the class name,
				// an empty string and the role name Parameters.
				context.LogViolation(global::Microsoft.VisualStudio.Modeling.Validation.ViolationType.Error,
					string.Format(global::System.Globalization.CultureInfo.CurrentCulture,
						global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"),
						"ClrAttribute",
						"",
						"Parameters"),
					"DSL0001", this);
			}
		}
		#endregion
		#region Name domain property code
		

		/// <summary>
		/// <para xmlns="http://schemas.microsoft.com/dsltools/DomainObjectGenerator/XmlDocumentation">Metadata for the LannoTo.ORDesigner.ClrAttribute.Name domain property.</para>
		/// </summary>
		public static readonly global::System.Guid NameDomainPropertyId = new System.Guid(0x3d783dcb, 0x800f, 0x4d3e, 0xb3, 0x4a, 0x15, 0x4c, 0xbc, 0x50, 0x5b, 0x0d);
		
		/// <summary>
		/// Storage for Name domain property.
		/// </summary>
		private string namePropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the value of Name domain property.
		/// <para>Metadata for the LannoTo.ORDesigner.ClrAttribute.Name domain property.</para>
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Style", "CSE0004:ElementMustHaveDescriptorAttribute", Justification="Not user-authored code")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.ClrAttribute/Name.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.ClrAttribute/Name.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("3d783dcb-800f-4d3e-b34a-154cbc505b0d")]
		public string Name
		{
			// DebuggerStepThrough makes the debugger step over these accessors instead of into
			// them.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the field without going through NamePropertyHandler, so reads raise no
				// events; the field starts as an empty string rather than null.
				return this.namePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writing through the handler rather than to the field is what raises the store's
				// change notifications; assigning namePropertyStorage directly would change the
				// value without any notice.
				global::LannoTo.ORDesigner.ClrAttribute.NamePropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region Tag domain property code
		
		/// <summary>
		/// Tag domain property Id.
		/// </summary>
		public static readonly global::System.Guid TagDomainPropertyId = new System.Guid(0x8ad8b703, 0x4d3b, 0x4c27, 0x9b, 0x13, 0x67, 0xb8, 0x32, 0xc0, 0x18, 0xba);
		
		/// <summary>
		/// Storage for Tag domain property.
		/// </summary>
		private int tagPropertyStorage;
		
		/// <summary>
		/// Gets or sets the value of Tag domain property.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Style", "CSE0004:ElementMustHaveDescriptorAttribute", Justification="Not user-authored code")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.ClrAttribute/Tag.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.ClrAttribute/Tag.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.BrowsableAttribute(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("8ad8b703-4d3b-4c27-9b13-67b832c018ba")]
		public int Tag
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Tag is hidden from the property grid by BrowsableAttribute(false) and starts at
				// 0, the default for int.
				return this.tagPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Same path as Name: the handler skips equal values, so assigning the current
				// number raises no events.
				global::LannoTo.ORDesigner.ClrAttribute.TagPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region Assembly domain property code
		
		/// <summary>
		/// Assembly domain property Id.
		/// </summary>
		public static readonly global::System.Guid AssemblyDomainPropertyId = new System.Guid(0xf8f576ee, 0x8534, 0x4ecf, 0x83, 0xc3, 0xe0, 0xa2, 0x9e, 0x6a, 0xd9, 0x36);
		
		/// <summary>
		/// Storage for Assembly domain property.
		/// </summary>
		private string assemblyPropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the value of Assembly domain property.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Style", "CSE0004:ElementMustHaveDescriptorAttribute", Justification="Not user-authored code")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.ClrAttribute/Assembly.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.ClrAttribute/Assembly.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("f8f576ee-8534-4ecf-83c3-e0a29e6ad936")]
		public string Assembly
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Starts as an empty string; together with Name it is the input that
				// ClrAttribute.SourceType passes to CustomeAttributeTypes.GetTypeFromAssembly.
				return this.assemblyPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Routed through AssemblyPropertyHandler for change notification. SourceType
				// caches its lookup, so a new assembly value does not change an already resolved
				// type until SourceType is assigned.
				global::LannoTo.ORDesigner.ClrAttribute.AssemblyPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region Parameters domain property code
		/// <summary>
		/// Gets LinkedElementCollection&lt;AttributeParameter&gt; that represents the related side of domain relationship AttributeHasParameters.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Style", "CSE0004:ElementMustHaveDescriptorAttribute", Justification="Not user-authored code")]
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.AttributeParameter> Parameters
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Each access wraps the AttributeHasParameters links seen from the ClrAttribute
				// role in a new collection. Adding to or removing from it creates or deletes links
				// in the store, which is how the property descriptors attach and drop
				// AttributeParameter elements.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.AttributeParameter>(this, global::LannoTo.ORDesigner.AttributeHasParameters.ClrAttributeDomainRoleId);
			}
		}
		#endregion
		#region NamedElements domain property code
		/// <summary>
		/// Gets LinkedElementCollection&lt;NamedElement&gt; that represents the related side of domain relationship NamedElementReferencesClrAttributes.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Style", "CSE0004:ElementMustHaveDescriptorAttribute", Justification="Not user-authored code")]
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.NamedElement> NamedElements
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Wraps the NamedElementReferencesClrAttributes links seen from the ClrAttribute
				// role, listing the named elements linked to this attribute; like Parameters, it
				// is rebuilt on every access.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.NamedElement>(this, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId);
			}
		}
		#endregion
		#region NamePropertyHandler
		/// <summary>
		/// NamePropertyHandler
		/// </summary>
		internal sealed class NamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<ClrAttribute, string>
		{
			#region Constructor
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private NamePropertyHandler()
				: base()
			{
			}
			#endregion
			#region Methods
			/// <summary>
			/// DomainPropertyId.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to the Name domain property by returning
					// NameDomainPropertyId.
					return ClrAttribute.NameDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the Name domain property value for the specified ClrAttribute instance.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
			public sealed override string GetValue(ClrAttribute element)
			{
				// A null element is rejected with ArgumentNullException before any field is
				// touched.
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Returns the field directly; unlike the setter, nothing is compared or announced.
				return element.namePropertyStorage;
			}
			
			/// <summary>
			/// Sets the Name domain property value for the specified ClrAttribute instance.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
			public sealed override void SetValue(ClrAttribute element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Reads the current value through GetValue, which repeats the null check already
				// done above.
				string oldValue = this.GetValue(element);
				// String inequality compares contents, so writing "Obsolete" over an existing
				// "Obsolete" changes nothing and raises no events. Null and the empty string count
				// as different values.
				if (newValue != oldValue)
				{
					// ValueChanging runs while the field still holds the old value, then the write
					// happens, then ValueChanged reports both values. Swapping these steps would
					// let listeners observe the wrong state.
					this.ValueChanging(element, oldValue, newValue);
					// The field is written only inside this branch, so the storage never changes
					// without a matching pair of notifications.
					element.namePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
			#region Singleton field
			/// <summary>
			/// Singleton field.
			/// </summary>
			public static readonly global::LannoTo.ORDesigner.ClrAttribute.NamePropertyHandler Instance = new global::LannoTo.ORDesigner.ClrAttribute.NamePropertyHandler();
			#endregion
		}
		#endregion
		#region TagPropertyHandler
		/// <summary>
		/// TagPropertyHandler
		/// </summary>
		internal sealed class TagPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<ClrAttribute, int>
		{
			#region Constructor
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private TagPropertyHandler()
				: base()
			{
			}
			#endregion
			#region Methods
			/// <summary>
			/// DomainPropertyId.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to the Tag property through TagDomainPropertyId.
					return ClrAttribute.TagDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the Tag domain property value for the specified ClrAttribute instance.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
			public sealed override int GetValue(ClrAttribute element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Returns the stored int, which is 0 for an element whose Tag was never set.
				return element.tagPropertyStorage;
			}
			
			/// <summary>
			/// Sets the Tag domain property value for the specified ClrAttribute instance.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
			public sealed override void SetValue(ClrAttribute element, int newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The int comparison makes writing 5 over 5 a no-op. Changing 5 to 6 raises
				// ValueChanging with (5, 6), stores 6 and then raises ValueChanged with (5, 6).
				int oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.tagPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
			#region Singleton field
			/// <summary>
			/// Singleton field.
			/// </summary>
			public static readonly global::LannoTo.ORDesigner.ClrAttribute.TagPropertyHandler Instance = new global::LannoTo.ORDesigner.ClrAttribute.TagPropertyHandler();
			#endregion
		}
		#endregion
		#region AssemblyPropertyHandler
		/// <summary>
		/// AssemblyPropertyHandler
		/// </summary>
		internal sealed class AssemblyPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<ClrAttribute, string>
		{
			#region Constructor
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private AssemblyPropertyHandler()
				: base()
			{
			}
			#endregion
			#region Methods
			/// <summary>
			/// DomainPropertyId.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to the Assembly property through AssemblyDomainPropertyId.
					return ClrAttribute.AssemblyDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the Assembly domain property value for the specified ClrAttribute instance.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
			public sealed override string GetValue(ClrAttribute element)
			{
				// Throws ArgumentNullException for a null element, as the Name and Tag handlers
				// do.
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.assemblyPropertyStorage;
			}
			
			/// <summary>
			/// Sets the Assembly domain property value for the specified ClrAttribute instance.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
			public sealed override void SetValue(ClrAttribute element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Same change-detection sequence as NamePropertyHandler.SetValue: read the old
				// value, return without events if the strings are equal, otherwise notify, write
				// the field and notify again.
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					// Listeners that run in ValueChanging still see assemblyPropertyStorage
					// holding oldValue.
					this.ValueChanging(element, oldValue, newValue);
					element.assemblyPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
			#region Singleton field
			/// <summary>
			/// Singleton field.
			/// </summary>
			public static readonly global::LannoTo.ORDesigner.ClrAttribute.AssemblyPropertyHandler Instance = new global::LannoTo.ORDesigner.ClrAttribute.AssemblyPropertyHandler();
			#endregion
		}
		#endregion
	}
}
#pragma warning restore 1591
