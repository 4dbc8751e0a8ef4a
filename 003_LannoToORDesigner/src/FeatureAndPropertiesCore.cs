using Microsoft.VisualStudio.Modeling.Validation;

namespace LannoTo.ORDesigner
{
	#region MethodParameter

	/// <summary>
	/// DomainClass MethodParameter.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("bab65906-faf9-4652-85b3-8f99518f46e2")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.MethodParameter.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.MethodParameter.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Validation.ValidationState(Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	internal partial class MethodParameter : NamedElement, global::LannoTo.ORDesigner.Extensibility.IParameter, global::LannoTo.ORDesigner.Extensibility.IObject, global::LannoTo.CodeGenerator.Linq.IParameter, global::LannoTo.CodeGenerator.Linq.INode
	{
		/// <summary>
		/// This must match the DomainObjectId attribute above; the store finds the class by this
		/// value, so changing either one breaks models that are already saved.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xbab65906, 0xfaf9, 0x4652, 0x85, 0xb3, 0x8f, 0x99, 0x51, 0x8f, 0x46, 0xe2);

		#region Constructor, domain class loaded

		/// <summary>
		/// To initialize newly declared properties, changes to DSL authored code are needed as follows:
		/// 1. Make this constructor partial
		/// 2. Remove the constructor call from the default constructor 
		/// 3. Implement a partial method called OnInitialized, which contains all the initialization that this constructor used to do
		/// </summary>		
		[global::System.Diagnostics.DebuggerStepThrough]
		public MethodParameter(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((global::Microsoft.VisualStudio.Modeling.Partition)(store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// DomainClass loaded constructor.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public MethodParameter(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Element members

		/// <summary>
		/// Default name of a new parameter.
		/// </summary>
		internal override string defaultName
		{
			get
			{
				// New parameters get this base name when they are created.
				return "Parameter";
			}
		}

		/// <summary>
		/// Gets or sets the property the parameter is mapped to.
		/// </summary>
		global::LannoTo.ORDesigner.Extensibility.IMemberProperty global::LannoTo.ORDesigner.Extensibility.IParameter.MappedProperty
		{
			get
			{
				return this.MemberProperty;
			}
			set
			{
				// Only the designer's own MemberProperty type can be stored; any other
				// IMemberProperty, including null, is silently ignored, so the mapping cannot be
				// cleared through this interface.
				if (value is global::LannoTo.ORDesigner.MemberProperty)
				{
					this.MemberProperty = value as global::LannoTo.ORDesigner.MemberProperty;
				}
			}
		}

		/// <summary>
		/// Gets the kind of this element.
		/// </summary>
		public override ModelElementType ElementType
		{
			get
			{
				return ModelElementType.MethodParameter;
			}
		}

		/// <summary>
		/// Code generation reads the database type from DBType as it is, with no conversion.
		/// </summary>
		string global::LannoTo.CodeGenerator.Linq.IParameter.DbType
		{
			get
			{
				return this.DBType;
			}
		}

		/// <summary>
		/// For code generation the parameter's name is the database name, while ParameterName below
		/// is the element's Name; the two are kept separate so the generated method parameter and
		/// the database parameter can differ.
		/// </summary>
		string global::LannoTo.CodeGenerator.Linq.IParameter.Name
		{
			get
			{
				return this.DBName;
			}
		}

		string global::LannoTo.CodeGenerator.Linq.IParameter.ParameterName
		{
			get
			{
				return this.Name;
			}
		}

		/// <summary>
		/// The runtime type is passed through as a string, so any check on it happens in the code
		/// generator, not here.
		/// </summary>
		string global::LannoTo.CodeGenerator.Linq.IParameter.Type
		{
			get
			{
				return this.CLRType;
			}
		}

		#endregion
	}

	#endregion

	#region MethodParameter properties

	internal partial class MethodParameter
	{
		/// <summary>
		/// DomainProperty DBName.
		/// </summary>
		public static readonly global::System.Guid DBNameDomainPropertyId = new global::System.Guid(0xd56f2ffc, 0xdf78, 0x4e8e, 0x98, 0x02, 0x6b, 0xdf, 0x36, 0x7e, 0x61, 0xdc);
	}

	#region MethodParameter DBName domain property code
	internal partial class MethodParameter
	{
		/// <summary>
		/// Starts empty, not null, so code reading DBName gets a string before anything is set.
		/// </summary>
		private string dBNamePropertyStorage = string.Empty;

		/// <summary>
		/// Storage handler for DBName.
		/// </summary>
		internal sealed partial class DBNamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.MethodParameter, global::System.String>
		{
			/// <summary>
			/// A singleton instance of the storage handler used to get/set the value.
			/// </summary>
			public static readonly DBNamePropertyHandler Instance = new DBNamePropertyHandler();
		
			private DBNamePropertyHandler()
			{
			}

			/// <summary>
			/// Returns the property,DBName.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return MethodParameter.DBNameDomainPropertyId; }
			}

			/// <summary>
			/// Returns the property value for DBName.
			/// </summary>
			public sealed override global::System.String GetValue(MethodParameter element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.dBNamePropertyStorage;
			}

			/// <summary>
			/// Sets the property value for DBName.
			/// </summary>
			public sealed override void SetValue(MethodParameter element, global::System.String newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The old value is read through GetValue so that the comparison uses exactly what
				// the getter would return.
				global::System.String oldValue = this.GetValue(element);
				// The notifications run only when the value really changes, so setting the same
				// string twice records no change and raises no events; null and empty are treated
				// as different values.
				if (newValue != oldValue)
				{
					// ValueChanging must come before the field is written and ValueChanged after
					// it, so that listeners and the undo record see the old and the new value in
					// that order.
					ValueChanging(element, oldValue, newValue);
					element.dBNamePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}
	
	internal partial class MethodParameter
	{
		/// <summary>
		/// Gets or sets value for related property DBName.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("d56f2ffc-df78-4e8e-9802-6bdf367e61dc")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.MethodParameter/DBName.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.MethodParameter/DBName.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		public string DBName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads go straight to the field, since reading raises no events.
				return this.dBNamePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// All writes go through the handler so that change notification and undo apply;
				// writing the field directly would bypass them.
				MethodParameter.DBNamePropertyHandler.Instance.SetValue(this, value);
			}
		}
	}

	#endregion
	internal partial class MethodParameter
	{
		/// <summary>
		/// DomainProperty DBType.
		/// </summary>
		public static readonly global::System.Guid DBTypeDomainPropertyId = new global::System.Guid(0x6d289066, 0x2491, 0x4d8b, 0xa7, 0x7a, 0xbb, 0x2d, 0x9f, 0x1e, 0x35, 0x3e);
	}

	#region MethodParameter DBType domain property code
	internal partial class MethodParameter
	{
		private string dBTypePropertyStorage = string.Empty;

		/// <summary>
		/// Storage handler for DBType.
		/// </summary>
		internal sealed partial class DBTypePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.MethodParameter, global::System.String>
		{
			/// <summary>
			/// A singleton instance of the storage handler used to get/set the value.
			/// </summary>
			public static readonly DBTypePropertyHandler Instance = new DBTypePropertyHandler();
		
			private DBTypePropertyHandler()
			{
			}

			/// <summary>
			/// Returns the property,DBType.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return MethodParameter.DBTypeDomainPropertyId; }
			}

			/// <summary>
			/// Returns the property value for DBType.
			/// </summary>
			public sealed override global::System.String GetValue(MethodParameter element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.dBTypePropertyStorage;
			}

			/// <summary>
			/// Sets the property value for DBType.
			/// </summary>
			public sealed override void SetValue(MethodParameter element, global::System.String newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.dBTypePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}
	
	internal partial class MethodParameter
	{
		/// <summary>
		/// Gets or sets value for related property DBType.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("6d289066-2491-4d8b-a77a-bb2d9f1e353e")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.MethodParameter/DBType.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.MethodParameter/DBType.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		public string DBType
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.dBTypePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				MethodParameter.DBTypePropertyHandler.Instance.SetValue(this, value);
			}
		}
	}

	#endregion
	internal partial class MethodParameter
	{
		/// <summary>
		/// DomainProperty CLRType.
		/// </summary>
		public static readonly global::System.Guid CLRTypeDomainPropertyId = new global::System.Guid(0x6f681571, 0x4637, 0x41a5, 0xa7, 0xb1, 0x66, 0x8f, 0xb4, 0xa0, 0xc7, 0xa7);
	}

	#region MethodParameter CLRType domain property code
	internal partial class MethodParameter
	{
		private string cLRTypePropertyStorage = string.Empty;

		/// <summary>
		/// Storage handler for CLRType.
		/// </summary>
		internal sealed partial class CLRTypePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.MethodParameter, global::System.String>
		{
			/// <summary>
			/// A singleton instance of the storage handler used to get/set the value.
			/// </summary>
			public static readonly CLRTypePropertyHandler Instance = new CLRTypePropertyHandler();
		
			private CLRTypePropertyHandler()
			{
			}

			/// <summary>
			/// Returns the property,CLRType.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return MethodParameter.CLRTypeDomainPropertyId; }
			}

			/// <summary>
			/// Returns the property value for CLRType.
			/// </summary>
			public sealed override global::System.String GetValue(MethodParameter element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.cLRTypePropertyStorage;
			}

			/// <summary>
			/// Sets the property value for CLRType.
			/// </summary>
			public sealed override void SetValue(MethodParameter element, global::System.String newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.cLRTypePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}
	
	internal partial class MethodParameter
	{
		/// <summary>
		/// Gets or sets value for related property CLRType.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("6f681571-4637-41a5-a7b1-668fb4a0c7a7")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.MethodParameter/CLRType.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.MethodParameter/CLRType.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		public string CLRType
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.cLRTypePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				MethodParameter.CLRTypePropertyHandler.Instance.SetValue(this, value);
			}
		}
	}

	#endregion
	internal partial class MethodParameter
	{
		/// <summary>
		/// DomainProperty Direction.
		/// </summary>
		public static readonly global::System.Guid DirectionDomainPropertyId = new global::System.Guid(0x35f41b61, 0x4237, 0x4e01, 0xba, 0xb9, 0xe7, 0xac, 0xaa, 0x22, 0xc7, 0x8c);
	}

	#region MethodParameter Direction domain property code
	internal partial class MethodParameter
	{
		/// <summary>
		/// The default direction is read from the text "In" through the serializer's conversion so
		/// that it matches the DefaultValue attribute on Direction; values equal to the default are
		/// not written out when the model is saved.
		/// </summary>
		private global::LannoTo.CodeGenerator.ParameterDirection directionPropertyStorage = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetValue<global::LannoTo.CodeGenerator.ParameterDirection>("In");

		/// <summary>
		/// Storage handler for Direction.
		/// </summary>
		internal sealed partial class DirectionPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.MethodParameter, global::LannoTo.CodeGenerator.ParameterDirection>
		{
			/// <summary>
			/// A singleton instance of the storage handler used to get/set the value.
			/// </summary>
			public static readonly DirectionPropertyHandler Instance = new DirectionPropertyHandler();
		
			private DirectionPropertyHandler()
			{
			}

			/// <summary>
			/// Returns the property,Direction.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return MethodParameter.DirectionDomainPropertyId; }
			}

			/// <summary>
			/// Returns the property value for Direction.
			/// </summary>
			public sealed override global::LannoTo.CodeGenerator.ParameterDirection GetValue(MethodParameter element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.directionPropertyStorage;
			}

			/// <summary>
			/// Sets the property value for Direction.
			/// </summary>
			public sealed override void SetValue(MethodParameter element, global::LannoTo.CodeGenerator.ParameterDirection newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				global::LannoTo.CodeGenerator.ParameterDirection oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.directionPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}
	
	internal partial class MethodParameter
	{
		/// <summary>
		/// Gets or sets value for related property Direction.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("35f41b61-4237-4e01-bab9-e7acaa22c78c")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.MethodParameter/Direction.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.MethodParameter/Direction.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(typeof(global::LannoTo.CodeGenerator.ParameterDirection), "In")]
		public LannoTo.CodeGenerator.ParameterDirection Direction
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.directionPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				MethodParameter.DirectionPropertyHandler.Instance.SetValue(this, value);
			}
		}
	}

	#endregion
	internal partial class MethodParameter
	{
		/// <summary>
		/// DomainProperty Version.
		/// </summary>
		public static readonly global::System.Guid VersionDomainPropertyId = new global::System.Guid(0x37f8e4db, 0x50f2, 0x48bd, 0xa5, 0x97, 0xfc, 0xc5, 0x7a, 0x2a, 0xe8, 0x08);
	}

	#region MethodParameter Version domain property code
	internal partial class MethodParameter
	{
		/// <summary>
		/// Current must stay in step with the DefaultValue attribute on Version, or saved files
		/// will gain or lose this value.
		/// </summary>
		private global::LannoTo.ORDesigner.PropertyVersion versionPropertyStorage = global::LannoTo.ORDesigner.PropertyVersion.Current;

		/// <summary>
		/// Storage handler for Version.
		/// </summary>
		internal sealed partial class VersionPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.MethodParameter, global::LannoTo.ORDesigner.PropertyVersion>
		{
			/// <summary>
			/// A singleton instance of the storage handler used to get/set the value.
			/// </summary>
			public static readonly VersionPropertyHandler Instance = new VersionPropertyHandler();
		
			private VersionPropertyHandler()
			{
			}

			/// <summary>
			/// Returns the property,Version.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return MethodParameter.VersionDomainPropertyId; }
			}

			/// <summary>
			/// Returns the property value for Version.
			/// </summary>
			public sealed override global::LannoTo.ORDesigner.PropertyVersion GetValue(MethodParameter element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.versionPropertyStorage;
			}

			/// <summary>
			/// Sets the property value for Version.
			/// </summary>
			public sealed override void SetValue(MethodParameter element, global::LannoTo.ORDesigner.PropertyVersion newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				global::LannoTo.ORDesigner.PropertyVersion oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.versionPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}
	
	internal partial class MethodParameter
	{
		/// <summary>
		/// Gets or sets value for related property Version.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("37f8e4db-50f2-48bd-a597-fcc57a2ae808")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.MethodParameter/Version.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.MethodParameter/Version.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(global::LannoTo.ORDesigner.PropertyVersion.Current)]
		public PropertyVersion Version
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.versionPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				MethodParameter.VersionPropertyHandler.Instance.SetValue(this, value);
			}
		}
	}

	#endregion

	#endregion

	#region MethodParameter role accessor

	/// <summary>
	/// Defines the meta-model role accessor for accessing RelatedMethod object(s) from the MethodParameter through its implicitly
	/// implemented one-to-one roles.
	/// </summary>
	internal partial class MethodParameter
	{

		#region RelatedMethod accessor manipulator

		/// <summary>
		/// Gets or sets the RelatedMethod accessor for MethodParameter's implicitly implemented pair of one-to-one roles with RelatedMethod.		
		/// </summary>
		internal virtual global::LannoTo.ORDesigner.RelatedMethod RelatedMethod
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns null when no RelatedMethodHasParameters link exists; the validation
				// below reports that case.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::LannoTo.ORDesigner.RelatedMethodHasParameters.MethodParameterDomainRoleId) as global::LannoTo.ORDesigner.RelatedMethod;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting a new method replaces the existing link, as the role is one-to-one;
				// setting null removes it.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::LannoTo.ORDesigner.RelatedMethodHasParameters.MethodParameterDomainRoleId, value);
			}
		}

		#endregion
	}

	#endregion

	#region MethodParameter role accessor

	/// <summary>
	/// Defines the meta-model role accessor for accessing MemberProperty object(s) from the MethodParameter through its implicitly
	/// implemented one-to-one roles.
	/// </summary>
	internal partial class MethodParameter
	{

		#region MemberProperty accessor manipulator

		/// <summary>
		/// Gets or sets the MemberProperty accessor for MethodParameter's implicitly implemented pair of one-to-one roles with MemberProperty.		
		/// </summary>
		internal virtual global::LannoTo.ORDesigner.MemberProperty MemberProperty
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns null when the parameter is not mapped to a property, which the
				// validation below reports as an error.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.MethodParameterDomainRoleId) as global::LannoTo.ORDesigner.MemberProperty;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.MethodParameterDomainRoleId, value);
			}
		}

		#endregion
	}

	#endregion
	#region Validation

	#region MethodParameter Validation

	internal partial class MethodParameter
	{
			/// <summary>
			/// Validates MinimumMultiplicity as described by rule MethodParameterRequiredLinkedElementsRequired.
			/// Note :- Don't call this validation explicitly from your code. This is automatically called by validation framework.
			/// </summary>
			[ValidationMethod(ValidationCategories.Menu | ValidationCategories.Save | ValidationCategories.Open)]
			private void ValidateMethodParameterMultiplicity(ValidationContext context)
			{
				// Runs when validating from the menu, on save and on open, so a parameter left
				// without its method is reported each time, not only when it is first made.
				if (this.RelatedMethod == null)
				{
					// The message arguments are the class name, this element's name and the
					// missing role, in the order the resource format string expects; "DSL0001" is
					// the code shared by all missing-link errors.
					context.LogViolation(ViolationType.Error, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "MethodParameter", this.Name, "RelatedMethod"), "DSL0001", this);
				}

				// Both links are checked on their own, so a parameter missing both gets two
				// errors.
				if (this.MemberProperty == null)
				{
					context.LogViolation(ViolationType.Error, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "MethodParameter", this.Name, "MemberProperty"), "DSL0001", this);
				}
			}
	}

    #endregion
		
	#endregion	
}
namespace LannoTo.ORDesigner
{
	#region Document

	/// <summary>
	/// DomainClass Document.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("fc460c46-ee5a-43b9-b62d-20de70a2b32a")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.Document.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.Document.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Validation.ValidationState(Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	internal partial class Document : NamedElement, global::LannoTo.CodeGenerator.Linq.IDocumentation
	{
		/// <summary>
		/// This must match the DomainObjectId attribute on Document; saved models refer to the
		/// class by this value.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xfc460c46, 0xee5a, 0x43b9, 0xb6, 0x2d, 0x20, 0xde, 0x70, 0xa2, 0xb3, 0x2a);

		#region Constructor, domain class loaded

		/// <summary>
		/// To initialize newly declared properties, changes to DSL authored code are needed as follows:
		/// 1. Make this constructor partial
		/// 2. Remove the constructor call from the default constructor 
		/// 3. Implement a partial method called OnInitialized, which contains all the initialization that this constructor used to do
		/// </summary>		
		[global::System.Diagnostics.DebuggerStepThrough]
		public Document(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((global::Microsoft.VisualStudio.Modeling.Partition)(store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// DomainClass loaded constructor.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public Document(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Element members

		/// <summary>
		/// Default name, derived from the documented element.
		/// </summary>
		internal override string defaultName
		{
			get
			{
				// The name follows the documented element, for example an element named "Customer"
				// gives "Customer/Document"; with no linked element the base default name is used
				// in front of the same suffix.
				if (this.NamedElement != null)
				{
					return this.NamedElement.Name + "/Document";
				}
				return base.defaultName + "/Document";
			}
		}

		/// <summary>
		/// Gets the kind of this element.
		/// </summary>
		public override ModelElementType ElementType
		{
			get
			{
				return ModelElementType.Document;
			}
		}

		#endregion
	}

	#endregion

	#region Document properties

	internal partial class Document
	{
		/// <summary>
		/// DomainProperty Summary.
		/// </summary>
		public static readonly global::System.Guid SummaryDomainPropertyId = new global::System.Guid(0xd2951548, 0x670b, 0x467b, 0xba, 0x2d, 0xe3, 0xa6, 0x5c, 0xaf, 0xfc, 0x33);
	}

	#region Document Summary domain property code
	internal partial class Document
	{
		/// <summary>
		/// Starts empty, so an unset summary is skipped by the type converter's output.
		/// </summary>
		private string summaryPropertyStorage = string.Empty;

		/// <summary>
		/// Storage handler for Summary.
		/// </summary>
		internal sealed partial class SummaryPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.Document, global::System.String>
		{
			/// <summary>
			/// A singleton instance of the storage handler used to get/set the value.
			/// </summary>
			public static readonly SummaryPropertyHandler Instance = new SummaryPropertyHandler();
		
			private SummaryPropertyHandler()
			{
			}

			/// <summary>
			/// Returns the property,Summary.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return Document.SummaryDomainPropertyId; }
			}

			/// <summary>
			/// Returns the property value for Summary.
			/// </summary>
			public sealed override global::System.String GetValue(Document element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.summaryPropertyStorage;
			}

			/// <summary>
			/// Sets the property value for Summary.
			/// </summary>
			public sealed override void SetValue(Document element, global::System.String newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.summaryPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}
	
	internal partial class Document
	{
		/// <summary>
		/// Gets or sets value for related property Summary.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("d2951548-670b-467b-ba2d-e3a65caffc33")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.Document/Summary.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.Document/Summary.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		public string Summary
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.summaryPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				Document.SummaryPropertyHandler.Instance.SetValue(this, value);
			}
		}
	}

	#endregion
	internal partial class Document
	{
		/// <summary>
		/// DomainProperty LongDescription.
		/// </summary>
		public static readonly global::System.Guid LongDescriptionDomainPropertyId = new global::System.Guid(0x799e1125, 0xb74b, 0x4115, 0xbf, 0xb2, 0x91, 0x2a, 0xfb, 0xb3, 0x33, 0xb5);
	}

	#region Document LongDescription domain property code
	internal partial class Document
	{
		/// <summary>
		/// Starts empty, so an unset description is skipped by the type converter's output.
		/// </summary>
		private string longDescriptionPropertyStorage = string.Empty;

		/// <summary>
		/// Storage handler for LongDescription.
		/// </summary>
		internal sealed partial class LongDescriptionPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.Document, global::System.String>
		{
			/// <summary>
			/// A singleton instance of the storage handler used to get/set the value.
			/// </summary>
			public static readonly LongDescriptionPropertyHandler Instance = new LongDescriptionPropertyHandler();
		
			private LongDescriptionPropertyHandler()
			{
			}

			/// <summary>
			/// Returns the property,LongDescription.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return Document.LongDescriptionDomainPropertyId; }
			}

			/// <summary>
			/// Returns the property value for LongDescription.
			/// </summary>
			public sealed override global::System.String GetValue(Document element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.longDescriptionPropertyStorage;
			}

			/// <summary>
			/// Sets the property value for LongDescription.
			/// </summary>
			public sealed override void SetValue(Document element, global::System.String newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.longDescriptionPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}
	
	internal partial class Document
	{
		/// <summary>
		/// Gets or sets value for related property LongDescription.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("799e1125-b74b-4115-bfb2-912afbb333b5")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.Document/LongDescription.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.Document/LongDescription.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		public string LongDescription
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.longDescriptionPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				Document.LongDescriptionPropertyHandler.Instance.SetValue(this, value);
			}
		}
	}

	#endregion

	#endregion

	#region Document role accessor

	/// <summary>
	/// Defines the meta-model role accessor for accessing NamedElement object(s) from the Document through its implicitly
	/// implemented one-to-one roles.
	/// </summary>
	internal partial class Document
	{

		#region NamedElement accessor manipulator

		/// <summary>
		/// Gets or sets the NamedElement accessor for Document's implicitly implemented pair of one-to-one roles with NamedElement.		
		/// </summary>
		internal virtual global::LannoTo.ORDesigner.NamedElement NamedElement
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::LannoTo.ORDesigner.NamedElementReferencesDocument.DocumentDomainRoleId) as global::LannoTo.ORDesigner.NamedElement;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::LannoTo.ORDesigner.NamedElementReferencesDocument.DocumentDomainRoleId, value);
			}
		}

		#endregion
	}

	#endregion

	#region Document DomainClass Attributes

	internal partial class Document
	{
		/// <summary>
		///Gets the list of custom attributes for various representations of the domain class.
		/// </summary>
		internal static new System.Attribute[] PropertyAttributes =
		{
			new System.ComponentModel.TypeConverterAttribute(typeof(DocumentTypeConverter)),
			new Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.Document.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
			new Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument/Document.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
			new Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument/Document.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")
		};

		/// <summary>
		/// Type converter for Document. Shows the documentation as text and hides its Name property.
		/// </summary>
		private class DocumentTypeConverter : System.ComponentModel.TypeConverter
		{
			/// <summary>
			/// Returns whether this converter can convert from the given type.
			/// </summary>
			public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
			{
                // Conversion from Guid is reported as possible, but ConvertFrom is not overridden
                // here, so the actual conversion is left to the base converter.
                bool canConvert = (typeof(System.Guid) == sourceType) || base.CanConvertFrom(context, sourceType);
				return canConvert;
			}
			/// <summary>
			/// Returns whether this converter can convert to the given type.
			/// </summary>
			public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
			{
				return (typeof(string) == destinationType) || base.CanConvertTo(context, destinationType);
			}
			/// <summary>
			/// Converts this object to another Type.
			/// </summary>
			public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
			{
				if (typeof(string) == destinationType)
				{
					// The value is cast to NamedElement.MyDocument rather than Document, so any
					// other object passed here throws InvalidCastException; a null value passes
					// the cast and yields an empty string.
					LannoTo.ORDesigner.NamedElement.MyDocument doc = (LannoTo.ORDesigner.NamedElement.MyDocument)value;
					if (null != doc)
					{
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						// Empty parts are skipped, so a document with neither Summary nor
						// LongDescription converts to an empty string, the same as a null value.
						if (!string.IsNullOrEmpty(doc.Summary))
						{ 
							// Summary is inserted as is without escaping, so markup characters in
							// it appear unchanged inside the tags.
							sb.Append(string.Format("<summary>{0}</summary>", doc.Summary)); 
							sb.Append(System.Environment.NewLine);
						} 
						if (!string.IsNullOrEmpty(doc.LongDescription))
						{ 
							// Each part ends with a new line, so the result always ends with one
							// whenever any part is present; for example, Summary "Gets rows" alone
							// gives "<summary>Gets rows</summary>" followed by a new line.
							sb.Append(string.Format("<longDescription>{0}</longDescription>", doc.LongDescription));
							sb.Append(System.Environment.NewLine);
						} 
						return sb.ToString();
					}
					return string.Empty;
				}
				// Every target type other than string falls back to the base converter.
				return base.ConvertTo(context, culture, value, destinationType);
			}
			/// <summary>
			/// Returns properties for the Document class.
			/// </summary>
			public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] attributes)
			{
				// Without a context no property list is produced, so the property grid shows no
				// expandable children.
				if (null == context)
				{
					return null;
				}
				// A value that is not a MyDocument throws InvalidCastException here before any
				// properties are read.
				LannoTo.ORDesigner.NamedElement.MyDocument doc = (LannoTo.ORDesigner.NamedElement.MyDocument)value;
				System.ComponentModel.PropertyDescriptorCollection parentProperties = null;
				// An element that describes itself supplies its own property list, so its custom
				// descriptors are kept rather than the plain reflected ones.
				if (doc is System.ComponentModel.ICustomTypeDescriptor)
				{
					parentProperties = ((System.ComponentModel.ICustomTypeDescriptor)doc).GetProperties(attributes);
				}
				else
				{
					parentProperties = System.ComponentModel.TypeDescriptor.GetProperties(doc, attributes);
				}
				// Expose every property except Name.
				System.ComponentModel.PropertyDescriptorCollection myCollection = new System.ComponentModel.PropertyDescriptorCollection(null);
				foreach (System.ComponentModel.PropertyDescriptor p in parentProperties)
				{
					// Name is left out because the note's name is derived from the element it
					// documents (see defaultName), so editing it here would have no meaning.
					if (p.Name != "Name")
					{
						myCollection.Add(p);
					}
				}
				return myCollection;
			}
			/// <summary>
			/// Returns whether this converter supports GetProperties.
			/// </summary>
			public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				// Returning true makes the property grid call GetProperties and show the note as
				// an expandable entry.
				return true;
			}
		}
	}

	#endregion	
	#region Validation

	#region Document Validation

	internal partial class Document
	{
			/// <summary>
			/// Validates MinimumMultiplicity as described by rule NamedElementReferencesDocumentRequiredLinkedElementsRequired.
			/// Note :- Don't call this validation explicitly from your code. This is automatically called by validation framework.
			/// </summary>
			[ValidationMethod(ValidationCategories.Menu | ValidationCategories.Save | ValidationCategories.Open)]
			private void ValidateDocumentMultiplicity(ValidationContext context)
			{
				// A note not attached to any element is an error; this also covers a note whose
				// element has been removed.
				if (this.NamedElement == null)
				{
					// The same message and code as the parameter checks, with "NamedElement" as
					// the missing role.
					context.LogViolation(ViolationType.Error, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "Document", this.Name, "NamedElement"), "DSL0001", this);
				}
			}
	}

    #endregion
		
	#endregion	
}
