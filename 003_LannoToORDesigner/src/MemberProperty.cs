/*
 * Models one mapped column of a data class as an element in a modeling store, and exposes its
 * settings to a code generator through IColumn. Each domain property keeps its value in a private
 * field and is read and written through a singleton value handler, so that every real change is
 * reported to the store. Store rules react to the element's life cycle. An inline deleting rule
 * records whether the property is referenced by an association key or is the discriminator. A rule
 * at top-level commit then either cancels the deletion with a message or hides the class's
 * properties compartment once the class has no properties left, and an add rule shows that
 * compartment again. ElementPropertyChanged carries renames into the discriminator column and the
 * association key lists, and a custom type descriptor reshapes the property grid when the data
 * context targets NHibernate.
 */
using System.ComponentModel;
using System.Data.Linq.Mapping;
using LannoTo.ORDesigner.Extensibility;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using LannoTo.CodeGenerator.Linq;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Resources;
using System.Globalization;
using System.Reflection;
using System;
using LannoTo.ORDesigner.UI;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;


namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Domain class for a mapped member property (column) of a data class.
	/// </summary>
	[DisplayNameResource("LannoTo.ORDesigner.MemberProperty.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DescriptionResource("LannoTo.ORDesigner.MemberProperty.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[TypeDescriptionProvider(typeof(MemberProperty.MemberPropertyDescriptorProvider))]
	[ValidationState(ValidationState.Enabled)]
	[DomainObjectId("3f8a8ca2-2194-4c72-a971-259b1d1bccc2")]
	internal class MemberProperty : Member, IValidate, LannoTo.ORDesigner.Extensibility.IMemberProperty, IObject, IColumn, INode, INotifyElementPropertyChanged
	{
		/// <summary>
		/// Name of the first association whose foreign-key lists mention this property. The
		/// deleting rule fills it in and the delete rule reads it. It is null when no association
		/// matched.
		/// </summary>
		internal string _associationName;
		/// <summary>
		/// Parent data class, captured by the deleting rule while the parent link still exists, so
		/// that the delete rule can still reach the class after the deletion.
		/// </summary>
		internal DataClass _containingClass;
		/// <summary>
		/// Set by the deleting rule when this property's name equals the class's discriminator
		/// column. The delete rule reads it only if _associationName is null.
		/// </summary>
		internal bool _isDiscriminator;

		#region Validation methods
		/// <summary>
		/// Ensures that at least one MethodParameter is linked to this property.
		/// </summary>
		[ValidationMethod(ValidationCategories.Save | ValidationCategories.Open | ValidationCategories.Menu)]
		private void ValidateMemberPropertyMultiplicity(ValidationContext context)
		{
			// An empty MethodParameters link collection is an error. The check runs during save,
			// open and menu validation, as the attribute above lists.
			if (MethodParameters.Count == 0)
			{
				// The resource text is a format string filled with the class name, the element's
				// Name and the role name, in the current culture.
				string message = 
					String.Format(CultureInfo.CurrentCulture, 
					LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"),
						"MemberProperty", Name, "MethodParameters");
				// Passing this as the target element ties the DSL0001 error to the property.
				context.LogViolation(
					ViolationType.Error, 
					message, 
					"DSL0001", 
					this);
			}
		}
		#endregion

		/// <summary>
		/// Builds the element in the store's default partition. A null store gives a null
		/// partition, which is handed on to the partition constructor unchanged.
		/// </summary>
		public MemberProperty(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}
		#region Extensibility members




		/// <summary>
		/// Domain property for the column text. It starts as an empty string. The IColumn members
		/// below fall back between Source and Name when one of them is empty.
		/// </summary>
		[DomainObjectId("dd000afc-94ec-4ff0-ac67-944fe1882895")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/Source.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/Source.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/Source.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		public string Source
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the field directly. The result is the same value
				// SourcePropertyHandler.GetValue returns, without that method's null check.
				return this.sourcePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the handler so that an unchanged value raises no events and a
				// changed one is reported to the store.
				MemberProperty.SourcePropertyHandler.Instance.SetValue(this, value);
			}
		}

		#region Association (from MethodParameterHasMemberProperty.MemberProperty to MethodParameter.MethodParameters)
		/// <summary>
		/// Returns a new collection on every call, built over the links in the MemberProperty role
		/// of MethodParameterHasMemberProperty. Validation counts it.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.MethodParameter> MethodParameters
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.MethodParameter>(this, global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.MemberPropertyDomainRoleId);
			}
		}
		#endregion

		#region Association (from DataClassHasProperties.MemberProperty to DataClass.Property)
		/// <summary>
		/// Parent data class reached through the DataClassHasProperties link. It is null when no
		/// link exists, which is why the rules test it before use. Setting it links the property to
		/// another class.
		/// </summary>
		internal virtual global::LannoTo.ORDesigner.DataClass DataClass
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The as cast gives null both when no element is linked and when the linked
				// element is not a DataClass.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::LannoTo.ORDesigner.DataClassHasProperties.MemberPropertyDomainRoleId) as global::LannoTo.ORDesigner.DataClass;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Links the property to the given class through the DataClassHasProperties role.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::LannoTo.ORDesigner.DataClassHasProperties.MemberPropertyDomainRoleId, value);
			}
		}
		#endregion

		#endregion

		#region Domain class Id
		/// <summary>
		/// ClassId for the MemberProperty domain class.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0x3f8a8ca2, 0x2194, 0x4c72, 0xa9, 0x71, 0x25, 0x9b, 0x1d, 0x1b, 0xcc, 0xc2);
		#endregion

		#region Constructor, domain class and domain object Ids
		/// <summary>
		/// Constructor that every other constructor ends in. The property assignments are applied
		/// by the base Member constructor.
		/// </summary>
		public MemberProperty(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// Returns the fixed text Property to the Member base through this override.
		/// </summary>
		internal override string defaultName
		{
			get
			{
				return "Property";
			}
		}

		/// <summary>
		/// Identifies this element as a member property to code that switches on ModelElementType.
		/// </summary>
		public override ModelElementType ElementType
		{
			get
			{
				return ModelElementType.MemberProperty;
			}
		}

		/// <summary>
		/// Ignores validationMode. Every call runs the same ElementValidators check for this
		/// property.
		/// </summary>
		void IValidate.Validate(LannoTo.ORDesigner.Common.ValidationMode validationMode)
		{
			ElementValidators.ValidateMemberProperty(this);
		}

		#region Domain Property Ids
		/// <summary>
		/// DomainProperty Id for MemberProperty.Source
		/// </summary>
		public static readonly global::System.Guid SourceDomainPropertyId = new global::System.Guid(0xdd000afc, 0x94ec, 0x4ff0, 0xac, 0x67, 0x94, 0x4f, 0xe1, 0x88, 0x28, 0x95);

		/// <summary>
		/// DomainProperty Id for MemberProperty.Nullable
		/// </summary>
		public static readonly global::System.Guid NullableDomainPropertyId = new global::System.Guid(0xf530b016, 0xa49, 0x4ffc, 0xb7, 0x8, 0xa3, 0xf3, 0x89, 0x51, 0x86, 0x38);

		/// <summary>
		/// DomainProperty Id for MemberProperty.Type
		/// </summary>
		public static readonly global::System.Guid TypeDomainPropertyId = new global::System.Guid(0x3d1a4e38, 0x9954, 0x4685, 0x83, 0x2, 0x55, 0xaa, 0x75, 0x4e, 0xab, 0xe5);

		/// <summary>
		/// DomainProperty Id for MemberProperty.PrimaryKey
		/// </summary>
		public static readonly global::System.Guid PrimaryKeyDomainPropertyId = new global::System.Guid(0xb90d48b5, 0x7ca6, 0x4f8b, 0x85, 0x67, 0x8b, 0xb4, 0x66, 0x65, 0xc2, 0x3d);

		/// <summary>
		/// DomainProperty Id for MemberProperty.ServerType
		/// </summary>
		public static readonly global::System.Guid ServerTypeDomainPropertyId = new global::System.Guid(0x6467e345, 0xb907, 0x443d, 0xb1, 0xd7, 0x85, 0xc5, 0xfd, 0x3a, 0xc8, 0x9e);

		/// <summary>
		/// DomainProperty Id for MemberProperty.TimeStamp
		/// </summary>
		public static readonly global::System.Guid TimeStampDomainPropertyId = new global::System.Guid(0x59dc9ede, 0xe660, 0x47e5, 0xad, 0xa7, 0xc9, 0x1c, 0x5d, 0x9a, 0xea, 0xcc);

		/// <summary>
		/// DomainProperty Id for MemberProperty.Autogenerated
		/// </summary>
		public static readonly global::System.Guid AutogeneratedDomainPropertyId = new global::System.Guid(0xd0bdf7d5, 0x43b0, 0x4ace, 0x90, 0xae, 0xfb, 0x1, 0xcb, 0x64, 0x5e, 0x57);

		/// <summary>
		/// DomainProperty Id for MemberProperty.ReadOnly
		/// </summary>
		public static readonly global::System.Guid ReadOnlyDomainPropertyId = new global::System.Guid(0x8f08acd0, 0xf6c, 0x4f36, 0x80, 0x94, 0x4d, 0xaa, 0x54, 0x3a, 0x9, 0xb4);

		/// <summary>
		/// DomainProperty Id for MemberProperty.UpdateCheck
		/// </summary>
		public static readonly global::System.Guid UpdateCheckDomainPropertyId = new global::System.Guid(0x22d1b05e, 0xfecf, 0x453e, 0xaf, 0x10, 0x26, 0x7f, 0x50, 0x87, 0x5e, 0x70);

		/// <summary>
		/// DomainProperty Id for MemberProperty.AutoSync
		/// </summary>
		public static readonly global::System.Guid AutoSyncDomainPropertyId = new global::System.Guid(0xe5d96ebc, 0x652d, 0x40b1, 0xb2, 0x49, 0x90, 0x80, 0x18, 0x55, 0xd3, 0x53);

		/// <summary>
		/// DomainProperty Id for MemberProperty.DelayLoaded
		/// </summary>
		public static readonly global::System.Guid DelayLoadedDomainPropertyId = new global::System.Guid(0x837eb55c, 0x308f, 0x40d1, 0xb2, 0x7b, 0x2b, 0xca, 0xe8, 0x86, 0xcc, 0x36);

		/// <summary>
		/// DomainProperty Id for MemberProperty.AutoGenerateValidation
		/// </summary>
		public static readonly global::System.Guid AutoGenerateValidationDomainPropertyId = new global::System.Guid(0x314c9683, 0xbcf4, 0x4f6d, 0x9e, 0x9a, 0x6f, 0xe0, 0x72, 0x9c, 0xa7, 0xf);

		#endregion
		#region MemberPropertyDeleteRule
		/// <summary>
		/// Runs when the top-level transaction commits, after the inline deleting rule below has
		/// filled in _associationName, _isDiscriminator and _containingClass. It depends on that
		/// rule having run first.
		/// </summary>
		[RuleOn(typeof(MemberProperty), FireTime=TimeToFire.TopLevelCommit)]
		internal class MemberPropertyDeleteRule : DeleteRule
		{
			public override void ElementDeleted(ElementDeletedEventArgs e)
			{
				// Besides the cast, the checks below skip the rule when no parent class was
				// captured or when the parent class itself is being deleted. Removing a whole
				// class therefore shows no messages.
				MemberProperty element = e.ModelElement as MemberProperty;
				if (element != null && element._containingClass != null && !element._containingClass.IsDeleted)
				{
					// An association reference takes precedence. A property that is both a key and
					// the discriminator only produces the association message.
					if (element._associationName != null)
					{
						// The message and the abort only happen while a transaction is open.
						// Outside one, the deletion stands.
						if (DesignUtils.IsInTransaction(element))
						{
							// The text is filled with the property's Name and the association's
							// name, in the invariant culture, and shown as an error with an OK
							// button.
							DesignUtils.ShowMessageBox(string.Format(CultureInfo.InvariantCulture,
							ResourceStrings.Assoc_CannotDeleteMPropText, element.Name, element._associationName),
							ResourceStrings.Assoc_CannotDeleteMPropTitle,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error,
							"Microsoft.VisualStudio.LinqSQLDesigner.AssocationCannotDeleteMProp");
							// Aborting the open transaction undoes the deletion, so the property
							// and its links stay in the model.
							DesignUtils.AbortCurrentTransaction(element);
						}
					}
					else if (element._isDiscriminator)
					{
						// Same guard as the association case. Without an open transaction there is
						// no message and no abort.
						if (DesignUtils.IsInTransaction(element))
						{
							// The message is filled with the property's Name only and passes a
							// null title.
							DesignUtils.ShowMessageBox(string.Format(CultureInfo.InvariantCulture,
							ResourceStrings.Inherit_CannotDeleteMPropText, element.Name),
							null,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error,
							"Microsoft.VisualStudio.LinqSQLDesigner.InheritanceCannotDeleteMPropMessage");
							// Rolls back the deletion so the class keeps its discriminator
							// property.
							DesignUtils.AbortCurrentTransaction(element);
						}
					}
					else if ((element != null) && (element._containingClass != null) &&
						!element._containingClass.IsDeleted)
					{
						// The count is taken after the deletion. When the last property of the
						// class is removed, the compartment is hidden. MemberPropertyAddRule shows
						// it again when a property is added.
						if (element._containingClass.MemberProperty.Count == 0)
						{
							element._containingClass.ShowPropertiesCompartment = false;
						}
					}
				}
			}
		}
		#endregion
		#region MemberPropertyDeletingRule
		/// <summary>
		/// Runs inline, before the parent link is removed, so element.DataClass is still reachable
		/// here and can be copied into _containingClass for the later delete rule.
		/// </summary>
		[RuleOn(typeof(MemberProperty), FireTime=TimeToFire.Inline)]
		internal class MemberPropertyDeletingRule : DeletingRule
		{
			public override void ElementDeleting(ElementDeletingEventArgs e)
			{
				MemberProperty element = e.ModelElement as MemberProperty;
				if (element != null && element.DataClass != null)
				{
					// Clearing both flags first means values left over from an earlier deletion of
					// the same element cannot carry into this one.
					element._associationName = null;
					element._isDiscriminator = false;
					// store reference to parent class so that we can possibly remove it from the containing
					// class in the deleted rule
					element._containingClass = element.DataClass;
					// Scans AllAssociations of the class and stops at the first association that
					// lists the property's Name in either key list, so only one association name
					// is recorded.
					foreach (Association assoc in element.DataClass.AllAssociations)
					{
						// FKTarget and FKSource hold comma-separated member names. For example,
						// "OrderId,LineNo" splits into two entries and matches a property named
						// LineNo.
						if (StringUtil.ListContains(assoc.FKTarget.Split(new char[] { ',' }), element.Name, false) ||
						StringUtil.ListContains(assoc.FKSource.Split(new char[] { ',' }), element.Name, false))
						{
							element._associationName = assoc.Name;
							break;
						}
					}
					// Compared with StringUtil.EqualValue rather than ==, so the rule uses that
					// helper's notion of equality.
					if (StringUtil.EqualValue(element.Name, element.DataClass.DiscriminatorColumn))
					{
						element._isDiscriminator = true;
					}
				}
			}
		}
		#endregion
		#region MemberPropertyAddRule
		/// <summary>
		/// Commit-time counterpart of the delete rule's compartment handling.
		/// </summary>
		[RuleOn(typeof(MemberProperty), FireTime=TimeToFire.TopLevelCommit)]
		internal class MemberPropertyAddRule : AddRule
		{
			public override void ElementAdded(ElementAddedEventArgs e)
			{
				MemberProperty element = e.ModelElement as MemberProperty;
				// A property without a parent class is skipped.
				if (element != null && element.DataClass != null)
				{
					// A class that gains a property shows its properties compartment again, even
					// if the delete rule had hidden it.
					element.DataClass.ShowPropertiesCompartment = true;
				}
			}
		}
		#endregion
		#region MemberPropertyDescriptor class
		/// <summary>
		/// Registered through the TypeDescriptionProvider attribute on MemberProperty. It gives
		/// each element its own MemberPropertyTypeDescriptor over the parent descriptor.
		/// </summary>
		internal class MemberPropertyDescriptorProvider : ElementTypeDescriptionProvider
		{
			protected override ElementTypeDescriptor CreateTypeDescriptor(System.ComponentModel.ICustomTypeDescriptor parent, ModelElement element)
			{
				return new MemberPropertyTypeDescriptor(parent, element);
			}
		}

		/// <summary>
		/// Proxy for custom filtering of properties in the propertygrid.
		/// This serves to remove extra items, etc., potentially based on context.
		/// </summary>
		private class MemberPropertyTypeDescriptor : MemberTypeDescriptor
		{
			public MemberPropertyTypeDescriptor(ModelElement instance)
				: base(instance)
			{
			}

			public MemberPropertyTypeDescriptor(System.ComponentModel.ICustomTypeDescriptor parent, ModelElement instance)
				: base(parent, instance)
			{
			}

			/// <summary>
			/// Starts from the base property list and applies the custom attributes to it. For an
			/// NHibernate data context it then removes ServerType, adds Length and Scale entries
			/// over ServerTypeSize and ServerTypeScale, and renames Source to Column. For other
			/// frameworks, the list is returned after the attribute step only.
			/// </summary>
			public override PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
			{
				PropertyDescriptorCollection baseProps = base.GetProperties(attributes);
				NamedElement.AddCustomAttributesToProperties(baseProps);
				// The framework choice comes from the data context found for the selected element,
				// so two diagrams with different frameworks show different grids.
				var context = DiagramUtils.GetDataContext(ModelElement);
				if (context.Framework == global::LannoTo.CodeGenerator.Framework.NHibernate)
				{
					// SingleOrDefault expects at most one descriptor named ServerType. With none,
					// nothing is removed.
					var serverType = baseProps.Cast<PropertyDescriptor>().SingleOrDefault(o => o.Name == "ServerType");
					if (serverType != null) { baseProps.Remove(serverType); }

					// Looked up by name through reflection. These strings must stay in step with
					// the ServerTypeSize and ServerTypeScale properties declared further down.
					PropertyInfo sizeProperty = typeof (MemberProperty).GetProperty("ServerTypeSize");
					PropertyInfo scaleProperty = typeof(MemberProperty).GetProperty("ServerTypeScale");

					// The NumberTypeConverter attribute lets the grid accept blank or non-numeric
					// text as -1 and show negative values as empty.
					var sizeDescriptor = new System.Attribute[]{
						new DisplayNameAttribute("Length"),
						new CategoryAttribute("Data"),
						new TypeConverterAttribute(typeof(NumberTypeConverter)),
					};
					#region Size

					// Wraps the size property of this element with the Length attributes, so the
					// new entry edits ServerTypeSize.
					MyElementPropertyDescriptor sizeDescriptorProxy = new MyElementPropertyDescriptor(sizeProperty, ModelElement, sizeDescriptor);
					
					baseProps.Add(sizeDescriptorProxy);
					#endregion
					#region Scale
					// Same attributes as Length, with the display name Scale.
					var scaleDescriptor = new System.Attribute[]{
						new DisplayNameAttribute("Scale"),
						new CategoryAttribute("Data"),
						new TypeConverterAttribute(typeof(NumberTypeConverter))
					};

					// Wraps ServerTypeScale for this element. Editing it rewrites the ServerType
					// text through the property's setter.
					MyElementPropertyDescriptor scaleDescriptorProxy = new MyElementPropertyDescriptor(scaleProperty, ModelElement, scaleDescriptor);
					
					baseProps.Add(scaleDescriptorProxy);
					#endregion
					// Source is removed and re-added as a proxy that carries the extra attributes.
					// This keeps a single Source entry, now shown as Column in the Data category.
					var proxy = baseProps.Cast<PropertyDescriptor>().SingleOrDefault(o => o.Name == "Source");
					if (proxy != null)
					{
						baseProps.Remove(proxy);
						proxy = new PropertyDescriptorProxy(proxy, new System.Attribute[] { 
							new CategoryAttribute("Data") ,new DisplayNameAttribute("Column")
							
						});
						
						baseProps.Add(proxy);
					}
				}
				return baseProps;
			}

			/// <summary>
			/// Class name text for this descriptor, overriding the one from MemberTypeDescriptor.
			/// </summary>
			protected override string ClassName
			{
				get { return "Member Property"; }
			}

			/// <summary>
			/// Converts between grid text and the int size and scale values, where -1 stands for no
			/// value.
			/// </summary>
			private class NumberTypeConverter : TypeConverter
			{
				public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
				{
					// Accepts every source type. Only strings are handled here, and other inputs
					// fall through to the base converter in ConvertFrom.
					return true;
				}

				public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
				{
					return true;
				}

				public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
				{
					if (value is string)
					{
						// Blank or whitespace text maps to -1, for example "  " becomes -1.
						if (((string)value).Trim() == string.Empty) { return -1; }
						int count = -1;
						// Parsed text is returned as the number, for example "12" gives 12. Text
						// that does not parse, such as "abc", gives -1.
						if (int.TryParse((string)value, out count)) { return count; }
						return -1;
					}
					else return base.ConvertFrom(context, culture, value);
				}

				public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
					object value, Type destinationType)
				{
					// Any negative int shown as text becomes an empty string, so -1 appears blank.
					// Other values use the base conversion.
					if (destinationType == typeof(string) && value is int && (int)value < 0)
					{
						return string.Empty;
					}
					return base.ConvertTo(context, culture, value, destinationType);
				}

			}

			/// <summary>
			/// Shows the size and scale as a single summary line and expands into Length and Scale
			/// child entries.
			/// </summary>
			private class ServerTypeConverter : TypeConverter
			{
				public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
				{
					// Conversion from text is refused, so the summary line cannot be typed into.
					// Edits go through the child entries instead.
					return false;
				}

				public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
				{
					return true;
				}

				public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
				{
					// Returns the value's ToString text. A null value throws here.
					return value.ToString();
				}

				public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
					object value, Type destinationType)
				{
					// Builds the summary from the instance, ignoring value. For example, size 10
					// and scale 2 give "Length:10;Scale:2", size -1 and scale 2 give "Scale:2",
					// and both -1 give an empty string.
					string result = string.Empty;
					var memberProperty = context.Instance as MemberProperty;
					if (memberProperty != null)
					{
						if (memberProperty.ServerTypeSize > -1)
						{
							result = "Length:" + memberProperty.ServerTypeSize;
						}
						if (memberProperty.ServerTypeScale > -1)
						{
							// The semicolon is added only when a Length part is already present.
							if (result != string.Empty) result += ";";
							result += "Scale:" + memberProperty.ServerTypeScale;
						}
					}
					return result;
				}

				/// <summary>
				/// Gives the expandable children. It returns an empty collection when the context
				/// instance is not a MemberProperty.
				/// </summary>
				public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
				{
					List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
					var memberProperty = context.Instance as MemberProperty;
					if (memberProperty != null)
					{
						PropertyInfo infoSize = typeof(MemberProperty).GetProperty("ServerTypeSize");
						PropertyInfo infoScale = typeof(MemberProperty).GetProperty("ServerTypeScale");
						#region SizeProperty
						var sizeAttributes = new System.Attribute[]{
							new DisplayNameAttribute("Length"),
						};
						// Each child edits the instance's reflected int property inside its own
						// store transaction.
						var serverLengthProperty = new NumberTypeDescriptor(infoSize, (ModelElement)context.Instance, sizeAttributes);

						properties.Add(serverLengthProperty);
						#endregion
						#region ScaleProperty
						var scaleAttributes = new System.Attribute[]{
							new DisplayNameAttribute("Scale")
						};
						var serverScaleProperty = new NumberTypeDescriptor(infoScale, (ModelElement)context.Instance, scaleAttributes);
						properties.Add(serverScaleProperty);
						#endregion
					}
					return new PropertyDescriptorCollection(properties.ToArray());
				}

				/// <summary>
				/// Tells the grid that this converter has child properties, so the entry can be
				/// expanded.
				/// </summary>
				public override bool GetPropertiesSupported(ITypeDescriptorContext context)
				{
					return true;
				}


			}

			
		}

		/// <summary>
		/// Property descriptor over a reflected int property of one fixed element. It reads and
		/// writes that element rather than the component argument, and writes inside its own store
		/// transaction.
		/// </summary>
		private class NumberTypeDescriptor : PropertyDescriptor
		{
			readonly PropertyInfo propertyInfo;
			internal System.Action<object> ValidateValue;
			readonly ModelElement instance;
			/// <summary>
			/// Constructor without extra attributes. The descriptor starts editable.
			/// </summary>
			public NumberTypeDescriptor(PropertyInfo propertyInfo, ModelElement instance)
				: base(propertyInfo.Name, new Attribute[0])
			{
				this.propertyInfo = propertyInfo;
				this.instance = instance;
				ReadOnly = false;
			}
			/// <summary>
			/// Constructor that carries display attributes, such as the display names used by
			/// ServerTypeConverter.
			/// </summary>
			public NumberTypeDescriptor(PropertyInfo propertyInfo, ModelElement instance, Attribute[] attributes)
				: base(propertyInfo.Name, attributes)
			{
				this.propertyInfo = propertyInfo;
				this.instance = instance;
				ReadOnly = false;
			}

			/// <summary>
			/// Reset is not offered, and ResetValue below does nothing.
			/// </summary>
			public override bool CanResetValue(object component)
			{
				return false;
			}

			/// <summary>
			/// Converts the stored value with Convert.ToInt32 and hides any negative number. For
			/// example, a size of -1 reads as null, so the grid shows nothing.
			/// </summary>
			public override object GetValue(object component)
			{
				object result = propertyInfo.GetValue(instance, null);
				var nb = Convert.ToInt32(result);
				if (nb < 0) { return null; }
				return result;
			}

			public override void ResetValue(object component)
			{
			}

			/// <summary>
			/// A failed set rolls the transaction back and rethrows. Setting ServerTypeSize or
			/// ServerTypeScale this way also rewrites ServerType inside the same transaction.
			/// </summary>
			public override void SetValue(object component, object value)
			{
				using (Transaction transaction = instance.Store.TransactionManager.BeginTransaction())
				{
					try
					{
						propertyInfo.SetValue(instance, value, null);
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			/// <summary>
			/// Always reports that there is nothing to serialize, so the grid does not show the
			/// value in bold as changed.
			/// </summary>
			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}

			public override Type ComponentType
			{
				// The type the property was looked up on, MemberProperty for both size and scale.
				get { return propertyInfo.ReflectedType; }
			}

			public override bool IsReadOnly
			{
				get
				{
					return ReadOnly;
				}
			}

			/// <summary>
			/// Backs IsReadOnly. Both constructors set it to false.
			/// </summary>
			public bool ReadOnly { get; set; }

			public override Type PropertyType
			{
				get { return propertyInfo.PropertyType; }
			}
		}

		#endregion
		#region MemberPropertyPropertyHandler
		/// <summary>
		/// Value handler for Source. All handlers below follow the same pattern. GetValue reads the
		/// backing field, and SetValue skips equal values and otherwise brackets the write with
		/// ValueChanging and ValueChanged so that the store sees the change.
		/// </summary>
		internal sealed class SourcePropertyHandler : DomainPropertyValueHandler<MemberProperty, string>
		{
			private SourcePropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.SourceDomainPropertyId;
				}
			}

			public sealed override string GetValue(MemberProperty element)
			{
				// A null element is rejected before the field is read.
				if (element == null) throw new ArgumentNullException("element");
				return element.sourcePropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				string oldValue = GetValue(element);
				// An equal value returns without any events. For strings, this is an ordinal value
				// comparison, so "Id" and "id" count as a change.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.sourcePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Single shared instance. The private constructor prevents any other instance.
			/// </summary>
			public static readonly SourcePropertyHandler Instance = new SourcePropertyHandler();
		}
		/// <summary>
		/// Handler for Nullable. It follows the same pattern over nullablePropertyStorage.
		/// </summary>
		internal sealed class NullablePropertyHandler : DomainPropertyValueHandler<MemberProperty, bool>
		{
			private NullablePropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.NullableDomainPropertyId;
				}
			}

			public sealed override bool GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.nullablePropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, bool newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.nullablePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly NullablePropertyHandler Instance = new NullablePropertyHandler();
		}
		/// <summary>
		/// Handler for Type. It follows the same pattern over typePropertyStorage.
		/// </summary>
		internal sealed class TypePropertyHandler : DomainPropertyValueHandler<MemberProperty, string>
		{
			private TypePropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.TypeDomainPropertyId;
				}
			}

			public sealed override string GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.typePropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.typePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();
		}
		/// <summary>
		/// Handler for PrimaryKey. A change reported here reaches ElementPropertyChanged, which
		/// refreshes the parent class.
		/// </summary>
		internal sealed class PrimaryKeyPropertyHandler : DomainPropertyValueHandler<MemberProperty, bool>
		{
			private PrimaryKeyPropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.PrimaryKeyDomainPropertyId;
				}
			}

			public sealed override bool GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.primaryKeyPropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, bool newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.primaryKeyPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly PrimaryKeyPropertyHandler Instance = new PrimaryKeyPropertyHandler();
		}
		/// <summary>
		/// Handler for ServerType. Besides the shared pattern, its OnValueChanged override keeps
		/// the size and scale fields in step with the text.
		/// </summary>
		internal sealed class ServerTypePropertyHandler : DomainPropertyValueHandler<MemberProperty, string>
		{
			private ServerTypePropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.ServerTypeDomainPropertyId;
				}
			}

			public sealed override string GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.serverTypePropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.serverTypePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Every ServerType change stores the size and scale parsed from its text, leaving the
			/// text as it was set.
			/// </summary>
			protected override void OnValueChanged(MemberProperty element, string oldValue, string newValue)
			{
				// The parsed size and scale are written to the fields directly. The ServerTypeSize
				// and ServerTypeScale setters would set ServerType again and re-enter this
				// handler.
				var info = PropertiesUtility.ParseDbType(newValue);
				element.serverTypeSize = info.Size;
				element.serverTypeScale = info.Scale;
			}
			public static readonly ServerTypePropertyHandler Instance = new ServerTypePropertyHandler();
		}
		internal sealed class TimeStampPropertyHandler : DomainPropertyValueHandler<MemberProperty, bool>
		{
			private TimeStampPropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.TimeStampDomainPropertyId;
				}
			}

			public sealed override bool GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.timeStampPropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, bool newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.timeStampPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly TimeStampPropertyHandler Instance = new TimeStampPropertyHandler();
		}
		internal sealed class AutogeneratedPropertyHandler : DomainPropertyValueHandler<MemberProperty, bool>
		{
			private AutogeneratedPropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.AutogeneratedDomainPropertyId;
				}
			}

			public sealed override bool GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.autogeneratedPropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, bool newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.autogeneratedPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly AutogeneratedPropertyHandler Instance = new AutogeneratedPropertyHandler();
		}
		/// <summary>
		/// Handler for ReadOnly. It follows the same pattern over readOnlyPropertyStorage.
		/// </summary>
		internal sealed class ReadOnlyPropertyHandler : DomainPropertyValueHandler<MemberProperty, bool>
		{
			private ReadOnlyPropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.ReadOnlyDomainPropertyId;
				}
			}

			public sealed override bool GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.readOnlyPropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, bool newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.readOnlyPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly ReadOnlyPropertyHandler Instance = new ReadOnlyPropertyHandler();
		}
		/// <summary>
		/// Handler for UpdateCheck, which uses custom storage. It reads and writes through
		/// GetUpdateCheckValue and SetUpdateCheckValue instead of touching a field.
		/// </summary>
		internal sealed class UpdateCheckPropertyHandler : DomainPropertyValueHandler<MemberProperty, global::LannoTo.CodeGenerator.UpdateCheck>
		{
			private UpdateCheckPropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.UpdateCheckDomainPropertyId;
				}
			}

			public sealed override global::LannoTo.CodeGenerator.UpdateCheck GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.GetUpdateCheckValue();
			}
			public sealed override void SetValue(MemberProperty element, global::LannoTo.CodeGenerator.UpdateCheck newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				global::LannoTo.CodeGenerator.UpdateCheck oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.SetUpdateCheckValue(newValue);
					// ValueChanged receives the value read back after the write rather than
					// newValue, so listeners see what the custom storage actually holds.
					this.ValueChanged(element, oldValue, GetValue(element));
				}
			}
			public static readonly UpdateCheckPropertyHandler Instance = new UpdateCheckPropertyHandler();
		}
		/// <summary>
		/// Handler for AutoSync. It follows the same pattern over autoSyncPropertyStorage.
		/// </summary>
		internal sealed class AutoSyncPropertyHandler : DomainPropertyValueHandler<MemberProperty, global::LannoTo.CodeGenerator.AutoSync>
		{
			private AutoSyncPropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.AutoSyncDomainPropertyId;
				}
			}

			public sealed override global::LannoTo.CodeGenerator.AutoSync GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.autoSyncPropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, global::LannoTo.CodeGenerator.AutoSync newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				global::LannoTo.CodeGenerator.AutoSync oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.autoSyncPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly AutoSyncPropertyHandler Instance = new AutoSyncPropertyHandler();
		}
		/// <summary>
		/// Handler for DelayLoaded. It follows the same pattern over delayLoadedPropertyStorage.
		/// </summary>
		internal sealed class DelayLoadedPropertyHandler : DomainPropertyValueHandler<MemberProperty, bool>
		{
			private DelayLoadedPropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.DelayLoadedDomainPropertyId;
				}
			}

			public sealed override bool GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.delayLoadedPropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, bool newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.delayLoadedPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly DelayLoadedPropertyHandler Instance = new DelayLoadedPropertyHandler();
		}
		/// <summary>
		/// Handler for AutoGenerateValidation. It follows the same pattern over
		/// autoGenerateValidationPropertyStorage.
		/// </summary>
		internal sealed class AutoGenerateValidationPropertyHandler : DomainPropertyValueHandler<MemberProperty, bool>
		{
			private AutoGenerateValidationPropertyHandler()
			{
			}

			public sealed override global::System.Guid DomainPropertyId
			{
				get
				{
					return MemberProperty.AutoGenerateValidationDomainPropertyId;
				}
			}

			public sealed override bool GetValue(MemberProperty element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.autoGenerateValidationPropertyStorage;
			}
			public sealed override void SetValue(MemberProperty element, bool newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.autoGenerateValidationPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly AutoGenerateValidationPropertyHandler Instance = new AutoGenerateValidationPropertyHandler();
		}
		#endregion
		#region Domain Properties
		/// <summary>
		/// Starts empty. IColumn.Name then falls back to Name, and IColumn.Member uses Name.
		/// </summary>
		private string sourcePropertyStorage = string.Empty;

		/// <summary>
		/// Backing field for Nullable, false by default. IColumn.CanBeNull reports it.
		/// </summary>
		private bool nullablePropertyStorage;
		[DomainObjectId("f530b016-0a49-4ffc-b708-a3f389518638")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/Nullable.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/Nullable.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/Nullable.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty Nullable (CLR backing property for MemberProperty.Nullable)
		public bool Nullable
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.NullablePropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.NullablePropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion

		/// <summary>
		/// The initial value matches the DefaultValue attribute that follows, so a fresh property
		/// is typed System.String.
		/// </summary>
		private string typePropertyStorage = "System.String";
		[System.ComponentModel.DefaultValueAttribute("System.String")]
		[DomainObjectId("3d1a4e38-9954-4685-8302-55aa754eabe5")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/Type.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/Type.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/Type.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[System.ComponentModel.TypeConverter(typeof(global::LannoTo.ORDesigner.UI.PropertyTypeConverter))]
		#region DomainProperty Type (CLR backing property for MemberProperty.Type)
		public string Type
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.TypePropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.TypePropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion

		/// <summary>
		/// Backing field for PrimaryKey, false by default.
		/// </summary>
		private bool primaryKeyPropertyStorage;
		[DomainObjectId("b90d48b5-7ca6-4f8b-8567-8bb46665c23d")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/PrimaryKey.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/PrimaryKey.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/PrimaryKey.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty PrimaryKey (CLR backing property for MemberProperty.PrimaryKey)
		public bool PrimaryKey
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.PrimaryKeyPropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.PrimaryKeyPropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion

		/// <summary>
		/// Starts empty. Only the handler writes it, and each change there re-parses the size and
		/// scale.
		/// </summary>
		private string serverTypePropertyStorage = string.Empty;
		[DomainObjectId("6467e345-b907-443d-b1d7-85c5fd3ac89e")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/ServerType.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/ServerType.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/ServerType.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty ServerType (CLR backing property for MemberProperty.ServerType)
		public string ServerType
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.ServerTypePropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.ServerTypePropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion

		/// <summary>
		/// -1 means no scale. The grid converters and descriptors treat negative values as unset.
		/// </summary>
		private int serverTypeScale = -1;
		private int serverTypeSize = -1;

		/// <summary>
		/// Scale kept both here and inside the ServerType text. Reading it returns the last parsed
		/// or set value.
		/// </summary>
		public int ServerTypeScale
		{
			get
			{
				return serverTypeScale;
			}
			set
			{
				serverTypeScale = value;
				// Rebuilds the whole ServerType text from the current size and scale. For example,
				// size 10 and scale 2 give "DbType(10,2)", and an unset size gives "DbType(-1,2)".
				// The ServerType handler then parses the text back into both fields.
				ServerType = string.Format("DbType({0},{1})", ServerTypeSize, ServerTypeScale);
			}
		}

		/// <summary>
		/// Size counterpart of ServerTypeScale. It uses the same field-then-text update and the
		/// same -1 meaning.
		/// </summary>
		public int ServerTypeSize
		{
			get
			{
				return serverTypeSize;
			}
			set
			{
				serverTypeSize = value;
				// Same rebuild as the scale setter. For example, size 50 with no scale gives
				// "DbType(50,-1)".
				ServerType = string.Format("DbType({0},{1})", ServerTypeSize, ServerTypeScale);
			}
		}

		/// <summary>
		/// Backing field for TimeStamp. IColumn.IsVersion reports it.
		/// </summary>
		private bool timeStampPropertyStorage;
		[DomainObjectId("59dc9ede-e660-47e5-ada7-c91c5d9aeacc")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/TimeStamp.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/TimeStamp.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/TimeStamp.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty TimeStamp (CLR backing property for MemberProperty.TimeStamp)
		public bool TimeStamp
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.TimeStampPropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.TimeStampPropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion

		private bool autogeneratedPropertyStorage;
		[DomainObjectId("d0bdf7d5-43b0-4ace-90ae-fb01cb645e57")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/Autogenerated.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/Autogenerated.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/Autogenerated.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty Autogenerated (CLR backing property for MemberProperty.Autogenerated)
		public bool Autogenerated
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.AutogeneratedPropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.AutogeneratedPropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion

		/// <summary>
		/// Backing field for ReadOnly. IColumn.IsReadOnly reports it.
		/// </summary>
		private bool readOnlyPropertyStorage;
		[DomainObjectId("8f08acd0-0f6c-4f36-8094-4daa543a09b4")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/ReadOnly.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/ReadOnly.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/ReadOnly.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty ReadOnly (CLR backing property for MemberProperty.ReadOnly)
		public bool ReadOnly
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.ReadOnlyPropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.ReadOnlyPropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion

		/// <summary>
		/// Initialized from DesignerOptions.DefaultUpdateCheck when the element object is created,
		/// so new properties follow the designer option in force at that time.
		/// </summary>
		private global::LannoTo.CodeGenerator.UpdateCheck updateCheckValue = DesignerOptions.DefaultUpdateCheck;
		/// <summary>
		/// Marked as custom storage, which is why the handler calls GetUpdateCheckValue and
		/// SetUpdateCheckValue instead of reading a field.
		/// </summary>
		[DomainObjectId("22d1b05e-fecf-453e-af10-267f50875e70")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/UpdateCheck.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/UpdateCheck.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/UpdateCheck.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty UpdateCheck (CLR backing property for MemberProperty.UpdateCheck)
		public global::LannoTo.CodeGenerator.UpdateCheck UpdateCheck
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.UpdateCheckPropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.UpdateCheckPropertyHandler.Instance.SetValue(this, value);
		}
		}

		/// <summary>
		/// Raw read of the custom storage, used by UpdateCheckPropertyHandler.
		/// </summary>
		internal global::LannoTo.CodeGenerator.UpdateCheck GetUpdateCheckValue()
		{
			return this.updateCheckValue;
		}

		/// <summary>
		/// Raw write that raises no events of its own. The handler brackets it with ValueChanging
		/// and ValueChanged.
		/// </summary>
		internal void SetUpdateCheckValue(global::LannoTo.CodeGenerator.UpdateCheck newValue)
		{
			this.updateCheckValue = newValue;
		}
		#endregion

		/// <summary>
		/// The default comes from parsing the text "Never", which matches the DefaultValue
		/// attribute below.
		/// </summary>
		private global::LannoTo.CodeGenerator.AutoSync autoSyncPropertyStorage = SerializationUtilities.GetValue<global::LannoTo.CodeGenerator.AutoSync>("Never");
		[DomainObjectId("e5d96ebc-652d-40b1-b249-90801855d353")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/AutoSync.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DefaultValueAttribute(typeof(global::LannoTo.CodeGenerator.AutoSync), "Never")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/AutoSync.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/AutoSync.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty AutoSync (CLR backing property for MemberProperty.AutoSync)
		public global::LannoTo.CodeGenerator.AutoSync AutoSync
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.AutoSyncPropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.AutoSyncPropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion

		/// <summary>
		/// Backing field for DelayLoaded, false by default.
		/// </summary>
		private bool delayLoadedPropertyStorage;
		[DomainObjectId("837eb55c-308f-40d1-b27b-2bcae886cc36")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/DelayLoaded.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/DelayLoaded.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/DelayLoaded.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty DelayLoaded (CLR backing property for MemberProperty.DelayLoaded)
		public bool DelayLoaded
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.DelayLoadedPropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.DelayLoadedPropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion

		/// <summary>
		/// Defaults to true, matching DefaultValue(true). Browsable(false) keeps it out of the
		/// property grid.
		/// </summary>
		private bool autoGenerateValidationPropertyStorage = true;
		[DefaultValueAttribute(true)]
		[CategoryResource("LannoTo.ORDesigner.MemberProperty/AutoGenerateValidation.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[DomainObjectId("314c9683-bcf4-4f6d-9e9a-6fe0729ca70f")]
		[DisplayNameResource("LannoTo.ORDesigner.MemberProperty/AutoGenerateValidation.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.MemberProperty/AutoGenerateValidation.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		#region DomainProperty AutoGenerateValidation (CLR backing property for MemberProperty.AutoGenerateValidation)
		public bool AutoGenerateValidation
		{
		[global::System.Diagnostics.DebuggerStepThrough]
		get
		{
			return MemberProperty.AutoGenerateValidationPropertyHandler.Instance.GetValue(this);
		}
		[global::System.Diagnostics.DebuggerStepThrough]
		set
		{
			MemberProperty.AutoGenerateValidationPropertyHandler.Instance.SetValue(this, value);
		}
		}
		#endregion



		#endregion

		#endregion

		#region INotifyElementPropertyChanged Members

		void INotifyElementPropertyChanged.ElementPropertyChanged(ModelElement element, ValueChangedEventArgs args)
		{
			if (element == this)
			{
				if (args.PropertyId == MemberProperty.TimeStampDomainPropertyId)
				{
					if ((bool)args.Value.NewValue)
					{
						Autogenerated = true;
					}
				}
				else if (args.PropertyId == MemberProperty.PrimaryKeyDomainPropertyId)
				{
					// Refreshes the parent class element, since its display depends on which
					// member is the key.
					Member.RefreshModelElement(DataClass);
				}
				else if (args.PropertyId == NamedElement.NameDomainPropertyId)
				{
					if (this.DataClass != null)
					{
                        var dataContext = this.DataClass.DataContext;
                        // Renames made while pasting are skipped, so pasted properties do not
                        // rewrite the class's discriminator or keys.
                        if (!(dataContext != null && dataContext.PasteHelper.InPaste))
                        {
                            string oldName = args.Value.OldValue as string;
						string newName = args.Value.NewValue as string;

						// If the old name was the discriminator column, the discriminator follows
						// the rename. For example, renaming Kind to Type changes a
						// DiscriminatorColumn of Kind to Type.
						if (StringUtil.EqualValue(oldName, DataClass.DiscriminatorColumn))
						{
							DataClass.DiscriminatorColumn = newName;
						}
						// update KeySource/KeyTarget that references oldName property
						foreach (Association assoc in this.DataClass.AssociationsToAllChildren)
						{
							assoc.FKSource = Association.UpdateKeyName(assoc.FKSource, oldName, newName);
						}
						foreach (Association assoc in this.DataClass.AssociationsToAllParents)
						{
							assoc.FKTarget = Association.UpdateKeyName(assoc.FKTarget, oldName, newName);
						}
						}
					}
				}
			}
		}

		#endregion

		#region IMemberProperty Members
		/// <summary>
		/// The IColumn members translate the domain properties into the form read by the code
		/// generator.
		/// </summary>
		bool IColumn.CanBeNull
		{
			get { return Nullable; }
		}

		string IColumn.DbType
		{
			get { return ServerType; }
		}
		string IColumn.Expression { get { return this.expression; } }
		bool IColumn.IsDbGenerated
		{
			get { return Autogenerated; }
		}

		bool IColumn.IsDelayLoaded
		{
			get { return DelayLoaded; }
		}

		/// <summary>
		/// Uses an exact ordinal == comparison with the parent's DiscriminatorColumn, and reads the
		/// parent class, so it is meant for properties that have one.
		/// </summary>
		bool IColumn.IsDiscriminator
		{
			get { return DataClass.DiscriminatorColumn == this.Name; }
		}

		bool IColumn.IsPrimaryKey
		{
			get { return PrimaryKey; }
		}

		bool IColumn.IsReadOnly
		{
			get { return ReadOnly; }
		}

		bool IColumn.IsVersion
		{
			get { return this.TimeStamp; }
		}
		string expression;
		/// <summary>
		/// Uses Name, except when Name is empty and Source is set. For example, an empty Name with
		/// Source "cust_id" gives "cust_id".
		/// </summary>
		string IColumn.Member
		{
			get 
			{
				if (string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Source))
				{
					return Source;
				}
				else
				{
					return Name;
				}
			}
		}

		global::LannoTo.CodeGenerator.MemberModifier IColumn.InheritanceModifier
		{
			get { return InheritanceModifier; }
		}


		/// <summary>
		/// Mirror of Member. It uses Source unless Source is empty and Name is set. For example,
		/// Name "CustomerId" with an empty Source gives "CustomerId", and both empty give the empty
		/// Source.
		/// </summary>
		string IColumn.Name
		{
			get 
			{
				if (string.IsNullOrEmpty(Source) && !string.IsNullOrEmpty(Name))
				{
					return Name;
				}
				else
				{
					return Source;
				}
			}
		}
		/// <summary>
		/// Reads the code provider from the parent class's data context, so the parent class and
		/// its context must be set.
		/// </summary>
		string IColumn.Type
		{
			get
			{
				// for vb, an array type of bytes should be written
				// as System.Byte(). In the designer file, the property
				// is kept as System.Byte[]
				if (ORDesigner.Common.CodeGenUtils.IsVBCodeProvider(DataClass.DataContext.codeDomProvider) &&
					this.Type == "System.Byte[]")
				{
					return "System.Byte()";
				}
				else { return Type; }
			}
		}

		global::LannoTo.CodeGenerator.AccessModifier IColumn.AccessModifier
		{
			get { return this.AccessModifier; }
		}

		global::LannoTo.CodeGenerator.AccessModifier IColumn.SetterAccessModifier
		{
			get { return this.SetterAccessModifier; }
		}

		global::LannoTo.CodeGenerator.AutoSync IColumn.AutoSync
		{
			get { return this.AutoSync; }
		}

		/// <summary>
		/// Without an explicit storage name, the generated field is the Name with an underscore in
		/// front, for example "_Id" for Name "Id".
		/// </summary>
		string IColumn.Storage
		{
			get
			{
				if (storage == null)
				{
					return "_" + Name;
				}
				return storage;
			}
		}
		string storage;

		/// <summary>
		/// Passes the custom-storage UpdateCheck value through its public property.
		/// </summary>
		LannoTo.CodeGenerator.UpdateCheck IColumn.UpdateCheck
		{
			get { return this.UpdateCheck; }
		}
		#endregion
	}
}
