using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using LannoTo.ORDesigner;
using LannoTo.CodeGenerator;
using Microsoft.VisualStudio.VirtualTreeGrid;
using Microsoft.VisualStudio;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Resources;
using LannoTo.ORDesigner.UI;
using Color = System.Drawing.Color;
using LannoTo.ORDesigner.Extensibility;
namespace LannoTo.ORDesigner
{
	#region Domain Class RelatedMethod
	/// <summary>
	/// DomainClass RelatedMethod.
	/// </summary>
	[ValidationState(ValidationState.Enabled)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("fddac603-2beb-454c-bdf1-aeb1ea889dc2")]
	[DisplayNameResource("LannoTo.ORDesigner.RelatedMethod.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DescriptionResource("LannoTo.ORDesigner.RelatedMethod.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::System.ComponentModel.TypeDescriptionProvider(typeof(RelatedMethodDescriptionProvider))]
	internal partial class RelatedMethod : Member, IMethod, IValidate,IObject
	{
		/// <summary>
		/// Id of the stored function this method maps to. It is set only through FunctionId, which
		/// also records the id in the owning DataContext's functionIDList.
		/// </summary>
		private string functionID;

		#region ValidationMethods
	
		/// <summary>
		/// Runs the element checks kept in ElementValidators. This is a separate path from the
		/// multiplicity check below, which the modeling framework calls on open, save and menu
		/// validation.
		/// </summary>
		void IValidate.Validate(ValidationMode validationMode)
		{
			ElementValidators.ValidateRelatedMethod(this);
		}
		[Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Save | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu)]
		void ValidateRelatedMethodMultiplicity(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			#region Default implementation
			// Each missing link is logged on its own, so a method that lacks all three links
			// reports three DSL0001 errors rather than one.
			if (DataContext == null)
			{
				context.LogViolation(global::Microsoft.VisualStudio.Modeling.Validation.ViolationType.Error, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "RelatedMethod" ,this.Name, "DataContext"), "DSL0001", this);
			}
			if (DataClass == null)
			{
				context.LogViolation(global::Microsoft.VisualStudio.Modeling.Validation.ViolationType.Error, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "RelatedMethod" ,this.Name, "DataClass"), "DSL0001", this);
			}
			if (BackingMethod == null)
			{
				context.LogViolation(global::Microsoft.VisualStudio.Modeling.Validation.ViolationType.Error, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "RelatedMethod" ,this.Name, "BackingMethod"), "DSL0001", this);
			}
			#endregion Default implementation
		}
		#endregion ValidationMethods
		#region Constructor, domain class and domain relationship Ids, custom rule definitions
	
		#region Constructor
		/// <summary>
		/// RelatedMethod domain class constructor. 
		/// NOTE: The FxCop rule "MakeMemberReadonly" will report a violation of this pattern: 
		/// DO NOT mark the 'store' and 'propertyAssignments' parameters readonly (i.e. by using the C# 'in' keyword or Visual Basic 'ByVal' keyword) because 
		/// it will invoke a different constructor.
		/// And the compiler itself also gives this warning because it does not understand the above issue with FxCop.
		/// However, since 'store' and 'propertyAssignments' are both arrays, passing readonly in their place will not cause a difference in the method invoked.
		/// Therefore, it is safe to ignore the warning or the FxCop violation.
		/// </summary>
		/// <param name="store">Store where new element is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element has been created. Initial values must be provided for all properties that do not have a default value.</param>
		public RelatedMethod(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}
		
		/// <summary>
		/// RelatedMethod domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element has been created.</param>
		public RelatedMethod(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		
		#endregion Constructor
		
		#region Domain Class Id
		/// <summary>
		/// RelatedMethod domain class id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0xfddac603U, 0x2beb, 0x454c, 0xbd, 0xf1, 0xae, 0xb1, 0xea, 0x88, 0x9d, 0xc2);
		#endregion Domain Class Id
		
		#region Property descriptor attributes
		/// <summary>
		/// Property descriptor attributes for a data class's default Delete method. It uses the
		/// same editor and converter as Insert and Update, and differs only in the resource keys
		/// for name, category and description.
		/// </summary>
		internal static global::System.Attribute[] DefaultDelete = new global::System.Attribute[]
		{
			new global::System.ComponentModel.EditorAttribute(typeof(DefaultRelatedMethodEditor), typeof(global::System.Drawing.Design.UITypeEditor)),
			new global::System.ComponentModel.TypeConverterAttribute(typeof(DefaultRelatedMethodConverter)),
			new DisplayNameResourceAttribute("RM_DeleteName", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new CategoryResourceAttribute("RM_DeleteCategory", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new DescriptionResourceAttribute("RM_DeleteDescription", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new global::System.ComponentModel.Design.HelpKeywordAttribute("Microsoft.VisualStudio.LinqSQLDesigner.Class")
		};
		/// <summary>
		/// Property descriptor attributes for the default Insert method. The editor and converter
		/// must stay the same as in DefaultDelete and DefaultUpdate so that all three behave alike
		/// in the property grid.
		/// </summary>
		internal static global::System.Attribute[] DefaultInsert = new global::System.Attribute[]
		{
			new global::System.ComponentModel.EditorAttribute(typeof(DefaultRelatedMethodEditor), typeof(global::System.Drawing.Design.UITypeEditor)),
			new global::System.ComponentModel.TypeConverterAttribute(typeof(DefaultRelatedMethodConverter)),
			new DisplayNameResourceAttribute("RM_InsertName", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new CategoryResourceAttribute("RM_InsertCategory", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new DescriptionResourceAttribute("RM_InsertDescription", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new global::System.ComponentModel.Design.HelpKeywordAttribute("Microsoft.VisualStudio.LinqSQLDesigner.Class")
		};
		/// <summary>
		/// Property descriptor attributes for the default Update method.
		/// </summary>
		internal static global::System.Attribute[] DefaultUpdate = new global::System.Attribute[]
		{
			new global::System.ComponentModel.EditorAttribute(typeof(DefaultRelatedMethodEditor), typeof(global::System.Drawing.Design.UITypeEditor)),
			new global::System.ComponentModel.TypeConverterAttribute(typeof(DefaultRelatedMethodConverter)),
			new DisplayNameResourceAttribute("RM_UpdateName", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new CategoryResourceAttribute("RM_UpdateCategory", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new DescriptionResourceAttribute("RM_UpdateDescription", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new global::System.ComponentModel.Design.HelpKeywordAttribute("Microsoft.VisualStudio.LinqSQLDesigner.Class")
		};
		/// <summary>
		/// Attributes for the ReturnType property, which is shown under the "Code Generation"
		/// category. It has no editor or converter, so it is edited as plain text.
		/// </summary>
		internal static global::System.Attribute[] ReturnTypeAttributes = new global::System.Attribute[]
		{
			new DisplayNameResourceAttribute("RM_ReturnTypeName", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new DescriptionResourceAttribute("RM_ReturnTypeDescription", typeof(ResourceStrings), "LannoTo.ORDesigner.Properties.DslResources"),
			new global::System.ComponentModel.CategoryAttribute("Code Generation"),
			new global::System.ComponentModel.Design.HelpKeywordAttribute("Microsoft.VisualStudio.LinqSQLDesigner.RelatedMethod")
		};
		#endregion Property descriptor attributes
		
		#region Custom Rule definitions
		/// <summary>
		/// Deleted rule for RelatedMethod.
		/// </summary>
		[RuleOn(typeof(RelatedMethod), FireTime=TimeToFire.LocalCommit)]
		internal sealed class RelatedMethodDeletedRule : DeleteRule
		{
			/// <summary>
			/// Deleted rule method.
			/// </summary>
			/// <param name="e">Event args.</param>
			public sealed override void ElementDeleted(ElementDeletedEventArgs e)
			{
				// The Deleting rule runs inline and sets abortDelete when the user declines. This
				// rule runs at local commit and rolls the whole transaction back, which undoes any
				// deletions that the same transaction already made.
				RelatedMethod element = e.ModelElement as RelatedMethod;
				// The null check covers elements of other types; with a null element the abort
				// call would not be reached.
				if (element != null && element.abortDelete) DesignUtils.AbortCurrentTransaction(element);
			}
		}
		/// <summary>
		/// Deleting rule for RelatedMethod.
		/// </summary>
		[RuleOn(typeof(RelatedMethod), FireTime=TimeToFire.Inline)]
		internal sealed class RelatedMethodDeletingRule : DeletingRule
		{
			/// <summary>
			/// Deleting rule method.
			/// </summary>
			/// <param name="e">Event args.</param>
			public override void ElementDeleting(ElementDeletingEventArgs e)
			{
				// The cast is used without a null check, so this rule assumes the framework only
				// fires it for RelatedMethod, as the RuleOn attribute declares.
				RelatedMethod element = e.ModelElement as RelatedMethod;
				// Cleared at the start of every delete, so a refusal from an earlier delete does
				// not carry over and abort this one.
				element.abortDelete = false;
				#region Confirm delete backing method
				// Methods that use this one as their backing method cannot remain without it. The
				// user is asked once, with all of their signatures listed.
				if (element.BackedMethod.Count > 0)
				{
					// Builds one signature per line, for example "UpdateOrder (Order
					// current)\r\nDeleteOrder (Order current, Order original)\r\n". The trailing
					// newline is kept.
					string MethodSignature = string.Empty;
					foreach (RelatedMethod item in element.BackedMethod)
					{
						MethodSignature += item.ToString() + "\r\n";
					}
					if (DesignUtils.ShowMessageBox(string.Format(CultureInfo.CurrentUICulture, ResourceStrings.RM_ConfirmDeleteBackingMethod, MethodSignature), ResourceStrings.RM_ConfirmDeleteBackingMethodTitle, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, "Microsoft.VisualStudio.LinqSQLDesigner.ConfirmDeleteBackingMethodMessage") == DialogResult.No)
					{
						// The rule does not abort here. The flag is checked later by
						// RelatedMethodDeletedRule, which rolls back the transaction at local
						// commit.
						element.abortDelete = true;
						return;
					}
					else
					{
						// Copies the links first. Deleting a dependent method removes its link
						// from BackedMethod, and changing that collection while looping over it
						// would break the loop.
						IEnumerable<RelatedMethod> backedMethodes = new List<RelatedMethod>(element.BackedMethod);
						foreach (var method in backedMethodes)
						{
							method.Delete();
						}
					}
				}
				#endregion
				// A data class that is not an entity class is removed along with its last related
				// method. The count is still 1 here because the element has not been unlinked yet
				// while the Deleting rule runs.
				if (element.DataClass != null && !element.DataClass.IsEntityClass && element.DataClass.RelatedMethod.Count == 1)
					element.DataClass.Delete();
			}
		}
		#endregion Custom Rule definitions
		#endregion Constructor, domain class and domain relationship Ids, custom rule definitions
		
		#region Properties
		
		
		#region IsDefault Domain Specific Property
		/// <summary>
		/// Attribute block for the IsDefault property.
		/// </summary>
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethod/IsDefault.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("1a4877f2-a55e-49de-a7e8-3f1162a35778")]
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethod/IsDefault.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		public bool IsDefault
		{
			// The generated property pattern follows. Reads come straight from the storage field,
			// while writes go through the handler so the store can record undo and raise change
			// events.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.isDefaultPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				IsDefaultPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// Storage for the IsDefault property.
		/// </summary>
		private bool isDefaultPropertyStorage;
		
		/// <summary>
		/// The DomainProperty id for the IsDefault domain property.
		/// </summary>
		public static readonly global::System.Guid IsDefaultDomainPropertyId = new global::System.Guid(0x1a4877f2U, 0xa55e, 0x49de, 0xa7, 0xe8, 0x3f, 0x11, 0x62, 0xa3, 0x57, 0x78);
		
		/// <summary>
		/// The IsDefault property that does not have a custom PropertyHandler.
		/// </summary>
		internal sealed class IsDefaultPropertyHandler : DomainPropertyValueHandler<RelatedMethod, bool>
		{
			/// <summary>
			/// Default constructor for private IsDefaultPropertyHandler.
			/// </summary>
			private IsDefaultPropertyHandler()
			{
			}
			/// <summary>
			/// DomainPropertyId accessor. 
			/// This gives the derived class a chance to return an id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return RelatedMethod.IsDefaultDomainPropertyId;
				}
			}
			/// <summary>
			/// Get value for IsDefault domain property.
			/// Called from the generated property to get the value.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(RelatedMethod element)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				return element.isDefaultPropertyStorage;
			}
			/// <summary>
			/// Set value for IsDefault domain property.
			/// Called from the generated property to set the value.
			/// If value is different than existing storage, call ValueChanging so the real preserve old value, set the storage, then
			/// call ValueChanged to Invoke callbacks.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(RelatedMethod element, bool newValue)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				// Setting a value equal to the current one does nothing, so no undo entry is made
				// and no change events are raised.
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					// ValueChanging has to run before the storage field is written, because that
					// is where the old value is recorded. ValueChanged comes after, so that
					// listeners see the new value.
					this.ValueChanging(element, oldValue, newValue);
					element.isDefaultPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Handler instance
			/// </summary>
			public static readonly IsDefaultPropertyHandler Instance = new IsDefaultPropertyHandler();
		}
		#endregion
		#region MethodType Domain Specific Property
		/// <summary>
		/// Attribute block for the MethodType property.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethod/MethodType.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethod/MethodType.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValueAttribute(typeof(global::LannoTo.ORDesigner.RelatedMethodType), "None")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("7b2a1c5c-54e7-443c-89c4-70fcb7318b39")]
		public RelatedMethodType MethodType
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.methodTypePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				MethodTypePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Storage for the MethodType property.
		/// </summary>
		private global::LannoTo.ORDesigner.RelatedMethodType methodTypePropertyStorage = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetValue<global::LannoTo.ORDesigner.RelatedMethodType>("None");
		/// <summary>
		/// The DomainProperty id for the MethodType domain property.
		/// </summary>
		public static readonly global::System.Guid MethodTypeDomainPropertyId = new global::System.Guid(0x7b2a1c5c, 0x54e7, 0x443c, 0x89, 0xc4, 0x70, 0xfc, 0xb7, 0x31, 0x8b, 0x39);
		/// <summary>
		/// The MethodType property that does not have a custom PropertyHandler.
		/// </summary>
		internal sealed class MethodTypePropertyHandler : DomainPropertyValueHandler<RelatedMethod, RelatedMethodType>
		{
			/// <summary>
			/// Default constructor for private MethodTypePropertyHandler.
			/// </summary>
			private MethodTypePropertyHandler()
			{
			}
			/// <summary>
			/// DomainPropertyId accessor. 
			/// This gives the derived class a chance to return an id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return RelatedMethod.MethodTypeDomainPropertyId;
				}
			}
			/// <summary>
			/// Get value for MethodType domain property.
			/// Called from the generated property to get the value.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <returns>Property value.</returns>
			public sealed override RelatedMethodType GetValue(RelatedMethod element)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				return element.methodTypePropertyStorage;
			}
			/// <summary>
			/// Set value for MethodType domain property.
			/// Called from the generated property to set the value.
			/// If value is different than existing storage, call ValueChanging so the real preserve old value, set the storage, then
			/// call ValueChanged to Invoke callbacks.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(RelatedMethod element, RelatedMethodType newValue)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				// Same rule as IsDefault: only a real change reaches ValueChanging and
				// ValueChanged.
				global::LannoTo.ORDesigner.RelatedMethodType oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.methodTypePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Handler instance
			/// </summary>
			public static readonly MethodTypePropertyHandler Instance = new MethodTypePropertyHandler();
		}
		#endregion
		#region IsScalar Domain Specific Property
		/// <summary>
		/// Attribute block for the IsScalar property.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethod/IsScalar.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethod/IsScalar.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("b562f660-0a8d-4bf9-824e-5c8e336c3192")]
		public bool IsScalar
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.isScalarPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				IsScalarPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Storage for the IsScalar property.
		/// </summary>
		private bool isScalarPropertyStorage;
		/// <summary>
		/// The DomainProperty id for the IsScalar domain property.
		/// </summary>
		public static readonly global::System.Guid IsScalarDomainPropertyId = new global::System.Guid(0xb562f660U, 0x0a8d, 0x4bf9, 0x82, 0x4e, 0x5c, 0x8e, 0x33, 0x6c, 0x31, 0x92);
		/// <summary>
		/// The IsScalar property that does not have a custom PropertyHandler.
		/// </summary>
		internal sealed class IsScalarPropertyHandler : DomainPropertyValueHandler<RelatedMethod, bool>
		{
			/// <summary>
			/// Default constructor for private IsScalarPropertyHandler.
			/// </summary>
			private IsScalarPropertyHandler()
			{
			}
			/// <summary>
			/// DomainPropertyId accessor. 
			/// This gives the derived class a chance to return an id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return RelatedMethod.IsScalarDomainPropertyId;
				}
			}
			/// <summary>
			/// Get value for IsScalar domain property.
			/// Called from the generated property to get the value.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(RelatedMethod element)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				return element.isScalarPropertyStorage;
			}
			/// <summary>
			/// Set value for IsScalar domain property.
			/// Called from the generated property to set the value.
			/// If value is different than existing storage, call ValueChanging so the real preserve old value, set the storage, then
			/// call ValueChanged to Invoke callbacks.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(RelatedMethod element, bool newValue)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.isScalarPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Handler instance
			/// </summary>
			public static readonly IsScalarPropertyHandler Instance = new IsScalarPropertyHandler();
		}
		#endregion
		#region MethodSignature Calculated Domain Property
		/// <summary>
		/// The DomainProperty id for the MethodSignature domain property.
		/// </summary>
		public static readonly global::System.Guid MethodSignatureDomainPropertyId = new global::System.Guid(0x9c2aa1bbU, 0xc8a3, 0x494e, 0xaa, 0xab, 0x41, 0x2b, 0x72, 0xc9, 0x00, 0x71);
		/// <summary>
		/// Attribute block for the MethodSignature property.
		/// </summary>
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethod/MethodSignature.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethod/MethodSignature.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("9c2aa1bb-c8a3-494e-aaab-412b72c90071")]
		public string MethodSignature
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A calculated property with no storage of its own. Each read rebuilds the
				// signature through GetMethodSignatureValue, except for the cached parameter list
				// used by non-default methods.
				return MethodSignaturePropertyHandler.Instance.GetValue(this);
			}
		}
		/// <summary>
		/// Handler for the MethodSignature calculated property.
		/// </summary>
		internal sealed class MethodSignaturePropertyHandler : CalculatedPropertyValueHandler<RelatedMethod, string>
		{
			#region MethodSignaturePropertyHandler
	
			/// <summary>
			/// Default constructor for the MethodSignaturePropertyHandler
			/// </summary>
			private MethodSignaturePropertyHandler()
			{
			}
			/// <summary>
			/// DomainPropertyId accessor. 
			/// This gives the derived class a chance to return an id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return RelatedMethod.MethodSignatureDomainPropertyId;
				}
			}
			/// <summary>
			/// MethodSignature value handler instance.
			/// </summary>
			public static readonly MethodSignaturePropertyHandler Instance = new MethodSignaturePropertyHandler();
			/// <summary>
			/// MethodSignature access method
			/// Called from the generated property to get the value.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <returns>String value for MethodSignature.</returns>
			public sealed override string GetValue(RelatedMethod element)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				// Needs the element's DataContext to supply the code provider. Reading this on a
				// method with no DataContext link will fail.
				return element.GetMethodSignatureValue();
			}
			#endregion //MethodSignaturePropertyHandler
		}
		#endregion
		#region MonikerName Calculated Domain Property
		/// <summary>
		/// The DomainProperty id for the MonikerName domain property.
		/// </summary>
		public static readonly global::System.Guid MonikerNameDomainPropertyId = new global::System.Guid(0x65cc4668U, 0xac76, 0x4db2, 0x81, 0x12, 0x17, 0x75, 0xe3, 0x2a, 0x6a, 0xef);
		/// <summary>
		/// Attribute block for the MonikerName property.
		/// </summary>
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethod/MonikerName.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethod/MonikerName.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("65cc4668-ac76-4db2-8112-1775e32a6aef")]
		public string MonikerName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return MonikerNamePropertyHandler.Instance.GetValue(this);
			}
		}
		/// <summary>
		/// Handler for the MonikerName calculated property.
		/// </summary>
		internal sealed class MonikerNamePropertyHandler : CalculatedPropertyValueHandler<RelatedMethod, string>
		{
			#region MonikerNamePropertyHandler
	
			/// <summary>
			/// Default constructor for the MonikerNamePropertyHandler
			/// </summary>
			private MonikerNamePropertyHandler()
			{
			}
			/// <summary>
			/// DomainPropertyId accessor. 
			/// This gives the derived class a chance to return an id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return RelatedMethod.MonikerNameDomainPropertyId;
				}
			}
			/// <summary>
			/// MonikerName value handler instance.
			/// </summary>
			public static readonly MonikerNamePropertyHandler Instance = new MonikerNamePropertyHandler();
			/// <summary>
			/// MonikerName access method
			/// Called from the generated property to get the value.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <returns>String value for MonikerName.</returns>
			public sealed override string GetValue(RelatedMethod element)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				// The element Id is used as the moniker, so it stays the same when the method is
				// renamed.
				return element.GetMonikerNameValue();
			}
			#endregion //MonikerNamePropertyHandler
		}
		#endregion
		#region FunctionId Domain Specific Property
		/// <summary>
		/// Not a store domain property, so changes to it are not tracked by the store's undo.
		/// </summary>
		internal string FunctionId
		{
			get
			{
				return this.functionID;
			}
			set
			{
				// A method linked to a data class uses that class's DataContext; otherwise it
				// falls back to its own DataContext link. If both are missing, context is null and
				// the set throws.
				DataContext context = this.DataClass == null ? this.DataContext : this.DataClass.DataContext;
				// A value that is already in the list is not added again. The id is still
				// assigned, so two methods can end up sharing an id.
				if (!context.functionIDList.Contains(value)) context.functionIDList.Add(value);
				functionID = value;
			}
		}
		internal void GenerateFunctionID()
		{
			DataContext context = this.DataClass == null ? this.DataContext : this.DataClass.DataContext;
			// Only names containing "FunctionId" followed by digits are counted. Substring(10)
			// drops the ten characters of "FunctionId", so "FunctionId7" becomes 7.
			IEnumerable<int> ids = context.functionIDList.Where((string o) =>
			{
				return System.Text.RegularExpressions.Regex.IsMatch(o, "FunctionId\\d+");
			}).Select((string o) => { return Convert.ToInt32(o.Substring(10)); });
			// If no ids exist yet, numbering starts at 1, giving "FunctionId1".
			int latestIndex = 0;
			if (ids.Count() > 0)
				latestIndex = ids.Max();
			// The next id is one above the highest in use. For example, with FunctionId2 and
			// FunctionId5 in use, this gives FunctionId6, and the gap at 3 and 4 is not reused.
			FunctionId = "FunctionId" + (latestIndex + 1);
		}
		#endregion
		#region HasMultipleResults Domain Specific Property
		/// <summary>
		/// Attribute block for the HasMultipleResults property.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		[DisplayNameResource("LannoTo.ORDesigner.RelatedMethod/HasMultipleResults.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[CategoryResource("LannoTo.ORDesigner.RelatedMethod/HasMultipleResults.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DescriptionResource("LannoTo.ORDesigner.RelatedMethod/HasMultipleResults.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("e39f4690-e402-44e0-b216-10c3534e1482")]
		public bool HasMultipleResults
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.hasMultipleResultsPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				HasMultipleResultsPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Storage for the HasMultipleResults property.
		/// </summary>
		private bool hasMultipleResultsPropertyStorage;
		/// <summary>
		/// The DomainProperty id for the HasMultipleResults domain property.
		/// </summary>
		public static readonly global::System.Guid HasMultipleResultsDomainPropertyId = new global::System.Guid(0xe39f4690U, 0xe402, 0x44e0, 0xb2, 0x16, 0x10, 0xc3, 0x53, 0x4e, 0x14, 0x82);
		/// <summary>
		/// The HasMultipleResults property that does not have a custom PropertyHandler.
		/// </summary>
		internal sealed class HasMultipleResultsPropertyHandler : DomainPropertyValueHandler<RelatedMethod, bool>
		{
			/// <summary>
			/// Default constructor for private HasMultipleResultsPropertyHandler.
			/// </summary>
			private HasMultipleResultsPropertyHandler()
			{
			}
			/// <summary>
			/// DomainPropertyId accessor. 
			/// This gives the derived class a chance to return an id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return RelatedMethod.HasMultipleResultsDomainPropertyId;
				}
			}
			/// <summary>
			/// Get value for HasMultipleResults domain property.
			/// Called from the generated property to get the value.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(RelatedMethod element)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				return element.hasMultipleResultsPropertyStorage;
			}
			/// <summary>
			/// Set value for HasMultipleResults domain property.
			/// Called from the generated property to set the value.
			/// If value is different than existing storage, call ValueChanging so the real preserve old value, set the storage, then
			/// call ValueChanged to Invoke callbacks.
			/// </summary>
			/// <param name="element">Element instance.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(RelatedMethod element, bool newValue)
			{
				if(element == null) { throw new global::System.ArgumentNullException("element"); }
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.hasMultipleResultsPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Handler instance
			/// </summary>
			public static readonly HasMultipleResultsPropertyHandler Instance = new HasMultipleResultsPropertyHandler();
		}
		#endregion
		#endregion Properties
		#region Methods
		
		/// <summary>
		/// Caches the parameter-list part of the signature for non-default methods. It is filled on
		/// first read and is not cleared anywhere in this class.
		/// </summary>
		private string _methodSignature;
		/// <summary>
		/// Set by RelatedMethodDeletingRule and read by RelatedMethodDeletedRule within the same
		/// delete transaction.
		/// </summary>
		internal bool abortDelete = false;
		/// <summary>
		/// Calculate default Name used for new model element.
		/// </summary>
		/// <returns>
		/// Default name string. Empty means do not specify.
		/// </returns>
		internal static string GenerateDefaultMethodName(RelatedMethod method)
		{
			// A null method or one with no data class gets an empty name, which means no name is
			// specified.
			if (method != null && method.DataClass != null)
			{
				string prefix = string.Empty;
				switch (method.MethodType)
				{
					case RelatedMethodType.InsertMethod:
						prefix = "Insert";
						break;
					case RelatedMethodType.UpdateMethod:
						prefix = "Update";
						break;
					case RelatedMethodType.DeleteMethod:
						prefix = "Delete";
						break;
					default:
						return string.Empty;
				}
				// For example, an InsertMethod on data class "Order" gives "InsertOrder".
				return prefix + method.DataClass.Name;
			}
			return string.Empty;
		}
		/// <summary>
		/// Return the ToString format for the given element.
		/// </summary>
		/// <returns>
		/// ToString format.
		/// </returns>
		public override string ToString()
		{
			// Display text is the method signature, so ToString needs a DataContext link through
			// GetMethodSignatureValue.
			return RelatedMethod.GetDisplayName(this);
		}
		/// <summary>
		/// Return the Display Name Value for the given element.
		/// </summary>
		/// <param name="element">Element whose display name is returned.</param>
		/// <returns>
		/// The Display Name for the given element.
		/// </returns>
		public static string GetDisplayName(ModelElement element)
		{
			RelatedMethod method = element as RelatedMethod;
			if (method != null)
			{
				return method.MethodSignature;
			}
			return string.Empty;
		}
		/// <summary>
		/// Returns the DataContext link only. Unlike FunctionId, it does not fall back to the data
		/// class's DataContext.
		/// </summary>
		internal static DataContext GetContainer(RelatedMethod relatedMethod)
		{
			return relatedMethod.DataContext;
		}
		private string GenerateMethodSignature(global::System.CodeDom.Compiler.CodeDomProvider provider)
		{
			// Default methods show parameters made from the data class: one "current" parameter,
			// plus an "original" one for update and delete. Their real MethodParameters are
			// ignored.
			if (IsDefault)
			{
				StringBuilder builder = new StringBuilder(Name);
				// With no data class, only the name is shown, with no parentheses.
				if (DataClass != null)
				{
					builder.Append(" (");
					builder.Append(FormatParameter(provider, ORDesigner.Resources.ResourceStrings.RM_DefaultMethodCurrentParameterName, DataClass.Name, false));
					if (MethodType == RelatedMethodType.UpdateMethod || MethodType == RelatedMethodType.DeleteMethod)
					{
						builder.Append(", ");
						builder.Append(FormatParameter(provider, ORDesigner.Resources.ResourceStrings.RM_DefaultMethodOriginalParameterName, DataClass.Name, false));
					}
					builder.Append(")");
				}
				return builder.ToString();
			}
			else
			{
				StringBuilder builder = new StringBuilder(Name);
				// While a serializing transaction runs, the signature is built fresh and not
				// cached, so a list built from partly loaded parameters is not kept.
				if (DesignUtils.IsSerializingTransaction(this))
				{
					builder.Append(global::LannoTo.ORDesigner.RelatedMethod.MakeMethodSignature(this, provider));
					return builder.ToString();
				}
				// Outside serialization the first signature built is reused, so later changes to
				// parameters or the provider do not show in it.
				if (_methodSignature == null)
				{
					_methodSignature = global::LannoTo.ORDesigner.RelatedMethod.MakeMethodSignature(this, provider);
				}
				builder.Append(_methodSignature);
				return builder.ToString();
			}
			
		}
		/// <summary>
		/// Formats one parameter for the provider's language. The placeholders are {0} type, {1}
		/// name, {2} by-ref keyword. Example for type "Int32", name "id", ByRef true: C# gives "ref
		/// Int32 id", VB gives "ByRef id As Int32", and any other provider gives "ref Int32 : id".
		/// </summary>
		internal static string FormatParameter(global::System.CodeDom.Compiler.CodeDomProvider provider,string parameterName, string parameterType, bool ByRef)
		{
			string template = "";
			string ref_keyword = "";
			if (CodeGenUtils.IsCSharpCodeProvider(provider))
			{
				template = "{2}{0} {1}";
				if (ByRef)
					ref_keyword = "ref ";
			}
			else if (CodeGenUtils.IsVBCodeProvider(provider))
			{
				template = "{2}{1} As {0}";
				if (ByRef)
					ref_keyword = "ByRef ";
			}
			else
			{
				template = "{2}{0} : {1}";
				if (ByRef)
					ref_keyword = "ref ";
			}
			return string.Format(CultureInfo.InvariantCulture, template,
					parameterType, parameterName, ref_keyword);
		}
		internal static string MakeMethodSignature(RelatedMethod method, System.CodeDom.Compiler.CodeDomProvider codeDomProvider)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(" (");
			// With no parameters, or only a return value, the result is " ()". The trimming step
			// below only runs when at least one parameter was appended.
			if (method.MethodParameters.Count > 0)
			{
				// A single return-value parameter is skipped here, because the loop would append
				// nothing and the Length -= 2 would cut off the " (" opener.
				if((method.MethodParameters.Count != 1)||(method.MethodParameters[0].Direction != ParameterDirection.ReturnValue))
				{
					foreach (var parameter in method.MethodParameters)
					{
						if (parameter.Direction == ParameterDirection.ReturnValue) continue;
						// Any direction that has the Out bit set is shown as by-ref, so both out
						// and in/out parameters get the ref keyword.
						bool ByRef = ((int)parameter.Direction & (int)ParameterDirection.Out) != 0;
						builder.Append(FormatParameter(codeDomProvider,parameter.Name,parameter.CLRType,ByRef));
						builder.Append(", ");
					}
					// Removes the trailing ", ". Outside the single-return-value case, the shown
					// code always leaves at least one non-return parameter, so there is something
					// to trim.
					builder.Length -= 2;
				}
			}
			builder.Append(")");
			return builder.ToString();
		}
		internal string GetMethodSignatureValue()
		{
			return GenerateMethodSignature(GetContainer(this).codeDomProvider);
		}
		internal string GetMonikerNameValue()
		{
			return this.Id.ToString();
		}
		protected override void MergeConfigure(ElementGroup elementGroup)
		{
			// A named method that is already unique in its DataContext keeps its name on merge,
			// because the base configuration is skipped. Otherwise the base configure runs, which
			// deals with the name.
			if (DataContext != null && !String.IsNullOrEmpty(Name) && NamingUtils.IsUniqueName<RelatedMethod>(this, DataContext.RelatedMethod))
			{
			}
			else
			{
				base.MergeConfigure(elementGroup);
			}
		}
		#endregion Methods
	}
	#endregion Partial Domain Class
	#region Domain Class RelatedMethod
	/// <summary>
	/// A RelatedMethod represents the instance of a method used by a Data Client to access data for an entity.
	/// </summary>
	internal partial class RelatedMethod
	{
		#region Role: DataContext
			
		#region Domain Role DataContext
		/// <summary>
		/// Returns the linked DataContext instance for the DataContext domain role.
		/// </summary>
		/// <returns>DataContext with role DataContext.</returns>
		internal virtual DataContext DataContext
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::LannoTo.ORDesigner.DataContextHasRelatedMethods.RelatedMethodDomainRoleId) as DataContext;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::LannoTo.ORDesigner.DataContextHasRelatedMethods.RelatedMethodDomainRoleId, value);
			}
		}
		#endregion //Domain Role DataContext
		
		#region Element linked from role: DataClass
		
		#region Domain Role DataClass
		/// <summary>
		/// Returns the linked DataClass instance for the DataClass domain role.
		/// </summary>
		/// <returns>DataClass with role DataClass.</returns>
		internal virtual DataClass DataClass
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::LannoTo.ORDesigner.ClassHasRelatedMethods.RelatedMethodDomainRoleId) as DataClass;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::LannoTo.ORDesigner.ClassHasRelatedMethods.RelatedMethodDomainRoleId, value);
			}
		}
		#endregion //Domain Role DataClass
		#endregion //Element linked from role: DataClass
		#endregion //Role: DataContext
		#region Role: MethodParameter
		/// <summary>
		/// Returns a LinkedElementCollection of MethodParameter instances for the MethodParameter domain role.
		/// </summary>
		/// <returns>LinkedElementCollection of MethodParameter with role MethodParameter.</returns>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.MethodParameter> MethodParameters
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.MethodParameter>(this, global::LannoTo.ORDesigner.RelatedMethodHasParameters.RelatedMethodDomainRoleId);
			}
		}
		#endregion //Role: MethodParameter
		#region Role: BackedMethod
		/// <summary>
		/// Returns a LinkedElementCollection of RelatedMethod instances for the BackedMethod domain role.
		/// </summary>
		/// <returns>LinkedElementCollection of RelatedMethod with role BackedMethod.</returns>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.RelatedMethod> BackedMethod
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.RelatedMethod>(this, global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod.SourceRelatedMethodDomainRoleId);
			}
		}
		#endregion //Role: BackedMethod
		#region Domain Role BackingMethod
		/// <summary>
		/// Returns the linked RelatedMethod instance for the BackingMethod domain role.
		/// </summary>
		/// <returns>RelatedMethod with role BackingMethod.</returns>
		internal virtual RelatedMethod BackingMethod
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod.TargetRelatedMethodDomainRoleId) as RelatedMethod;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod.TargetRelatedMethodDomainRoleId, value);
			}
		}
		#endregion //Domain Role BackingMethod
	}
	#endregion
	internal partial class RelatedMethod
	{
		#region IMethod Members

		IMethod IMethod.BackingMethod
		{
			get { return this.BackingMethod; }
			set
			{
				// Values of any other IMethod implementation are ignored without an error, and
				// null is also ignored, so this setter cannot clear the link.
				if ((value as RelatedMethod) != null)
					this.BackingMethod = value as RelatedMethod;
			}
		}

		IObjectCollection<IParameter> IMethod.Parameters
		{
			// Wraps the live parameter links, so changes made through the wrapper act on this
			// method's parameters.
			get { return new MyCollection<IParameter, MethodParameter>(this.MethodParameters, Partition); }
		}

		IDataClass IMethod.RelatedClass
		{
			get { return this.DataClass; }
			set
			{
				// Non-DataClass values and null are ignored, as in BackingMethod.
				if ((value as DataClass) != null)
					this.DataClass = value as DataClass;
			}
		}

		#endregion

		#region IObject Members

		public override ModelElementType ElementType
		{
			get { return ModelElementType.RelatedMethod; }
		}

		public IEnumerable<ModelElement> ElementsInScope
		{
			get
			{
				// Scope is the owning DataContext, every method in it including this one, and its
				// data classes. With no DataContext link the scope is empty.
				List<ModelElement> result = new List<ModelElement>();
				if (this.DataContext != null)
				{
					result.Add(this.DataContext);
					foreach (RelatedMethod method in this.DataContext.RelatedMethod)
					{
						result.Add(method);
					}
					foreach (DataClass ele in this.DataContext.Elements)
					{
						result.Add(ele);
					}
				}
				return result;
			}
		}

		#endregion

		internal string ReturnType
		{
            get
            {
                // The return type is held as a parameter with ReturnValue direction. The first
                // such parameter is used.
                foreach (MethodParameter item in this.MethodParameters)
                {
                    if (item.Direction == ParameterDirection.ReturnValue)
                        return item.CLRType;
                }
                // Methods with no return-value parameter report "System.Void".
                return "System.Void";
            }
            set
            {
                MethodParameter temp = null;
                foreach (MethodParameter item in this.MethodParameters)
                {
                    if (item.Direction == ParameterDirection.ReturnValue)
                    {
                        temp = item;
                        break;
                    }
                }
                // If there is no return-value parameter, one is created and named after the
                // method, for example "InsertOrder_RETURN_VALUE". Later renames of the method do
                // not change this name.
                if (temp == null)
                {
                    // The parameter is created in the store's default partition, which may not be
                    // this element's partition.
                    temp = new MethodParameter(this.Store);
                    temp.Direction = ParameterDirection.ReturnValue;
                    temp.Name = this.Name + "_RETURN_VALUE";
                    this.MethodParameters.Add(temp);
                }
                temp.CLRType = value;
            }

		}
	}
}
