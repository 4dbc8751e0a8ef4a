#pragma warning disable 1591

namespace LannoTo.ORDesigner
{
	#region ORDesignerDomainModel domain model
	/// <summary>
	/// DomainModel ORDesignerDomainModel
	/// Domain Specific Language for DataSource
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"LannoTo.ORDesigner.ORDesignerDomainModel.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), @"LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"LannoTo.ORDesigner.ORDesignerDomainModel.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), @"LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("7daf296a-2482-4941-b5f4-201f98a32dd3")]
	public partial class ORDesignerDomainModel : Microsoft.VisualStudio.Modeling.DomainModel
	{
		#region Constructor, domain model Id

		/// <summary>
		/// ORDesignerDomainModel domain model constructor. 
		/// </summary>
		/// <param name="store">Store where domain model is loaded.</param>
		/// <param name="domainModelId">Domain model Id.</param> 
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId="System.Diagnostics.Debug.Assert(System.Boolean,System.String)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="System.Type.GetTypeFromHandle(System.RuntimeTypeHandle)")]
		public ORDesignerDomainModel(Microsoft.VisualStudio.Modeling.Store store, global::System.Guid domainModelId)
			: 
				base(store, domainModelId)
		{
		}

		/// <summary>
		/// Returns array containing domain model types supported by the domain model.
		/// </summary>
		/// <returns>domain model domain classes.</returns>
		protected override global::System.Type[] GetCustomDomainModelTypes()
		{
			// Starts from the list the DomainModel base returns and copies it, so base entries
			// come first and the hand-written customTypes follow in their array order. Nothing
			// removes duplicates, so a type returned by the base and also listed in customTypes
			// appears twice in the result. A rule class that is in neither customTypes nor the
			// generated list is not reported by this domain model at all.
			global::System.Collections.Generic.List<global::System.Type> types = new global::System.Collections.Generic.List<global::System.Type>(base.GetCustomDomainModelTypes());		
			// customTypes is a static field, so every ORDesignerDomainModel instance, in any
			// store, contributes the same extra types. AddRange only reads the array and leaves it
			// unchanged.
			types.AddRange(customTypes);		
			// ToArray builds a new array on each call, so a caller that changes the returned array
			// affects neither the list nor later calls.
			return types.ToArray();
		}

		/// <summary>
		/// Domain model ORDesignerDomainModel Id.
		/// </summary>
		public static readonly global::System.Guid DomainModelId = new global::System.Guid(0x7daf296a, 0x2482, 0x4941, 0xb5, 0xf4, 0x20, 0x1f, 0x98, 0xa3, 0x2d, 0xd3);
		#endregion

		#region Constructor

		/// <summary>
		/// ORDesignerDomainModel domain model constructor. 
		/// </summary>
		/// <param name="store">Store where domain model is loaded.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId="System.Diagnostics.Debug.Assert(System.Boolean,System.String)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="System.Type.GetTypeFromHandle(System.RuntimeTypeHandle)")]
		public ORDesignerDomainModel(Microsoft.VisualStudio.Modeling.Store store)
			: 
				base(store, DomainModelId)
		{
		}
		#endregion

		#region Domain model reflection

		#region Domain Classes methods


		/// <summary>
		/// Returns generated domain model non abstract types implementations.
		/// </summary>
		/// <returns>Generated non abstract domain classes.</returns>
		protected sealed override global::System.Type[] GetGeneratedDomainModelTypes()
		{
			// The entries fall into four runs. The first fourteen, DataContext through
			// DataContextProperty, are element classes. The next seventeen, DataContextHasElements
			// through DataClassReferencesDataContextProperties, are exactly the relationship types
			// that CreateElementLink maps, in the same order. Then come the four diagram types and
			// the eight rules that EnableDiagramRules toggles. NamedElement and Member are listed
			// here but have no entry in createElementMap, so CreateElement rejects them with an
			// ArgumentException. A new concrete class added here also needs a map entry and a
			// switch case in the factory below. Because the method is sealed, extra types go
			// through customTypes instead.
			return new global::System.Type[] {
				typeof(global::LannoTo.ORDesigner.DataContext),
				typeof(global::LannoTo.ORDesigner.DataClass),
				typeof(global::LannoTo.ORDesigner.NamedElement),
				typeof(global::LannoTo.ORDesigner.Member),
				typeof(global::LannoTo.ORDesigner.MemberProperty),
				typeof(global::LannoTo.ORDesigner.AssociationProperty),
				typeof(global::LannoTo.ORDesigner.RelatedMethod),
				typeof(global::LannoTo.ORDesigner.StoredProcedure),
				typeof(global::LannoTo.ORDesigner.MethodParameter),
				typeof(global::LannoTo.ORDesigner.DesignConnection),
				typeof(global::LannoTo.ORDesigner.Document),
				typeof(global::LannoTo.ORDesigner.AttributeParameter),
				typeof(global::LannoTo.ORDesigner.ClrAttribute),
				typeof(global::LannoTo.ORDesigner.DataContextProperty),
				typeof(global::LannoTo.ORDesigner.DataContextHasElements),
				typeof(global::LannoTo.ORDesigner.Association),
				typeof(global::LannoTo.ORDesigner.Inheritance),
				typeof(global::LannoTo.ORDesigner.DataClassHasProperties),
				typeof(global::LannoTo.ORDesigner.DataContextHasRelatedMethods),
				typeof(global::LannoTo.ORDesigner.DataContextHasDesignConnection),
				typeof(global::LannoTo.ORDesigner.AssociationHasForwardProperty),
				typeof(global::LannoTo.ORDesigner.AssociationHasReverseProperty),
				typeof(global::LannoTo.ORDesigner.ClassHasRelatedMethods),
				typeof(global::LannoTo.ORDesigner.RelatedMethodHasParameters),
				typeof(global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod),
				typeof(global::LannoTo.ORDesigner.MethodParameterHasMemberProperty),
				typeof(global::LannoTo.ORDesigner.AttributeHasParameters),
				typeof(global::LannoTo.ORDesigner.NamedElementReferencesDocument),
				typeof(global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes),
				typeof(global::LannoTo.ORDesigner.DataClassHasAssociationProperties),
				typeof(global::LannoTo.ORDesigner.DataClassReferencesDataContextProperties),
				typeof(global::LannoTo.ORDesigner.ORDesignerDiagram),
				typeof(global::LannoTo.ORDesigner.AssociationConnector),
				typeof(global::LannoTo.ORDesigner.InheritanceConnector),
				typeof(global::LannoTo.ORDesigner.ClassShape),
				typeof(global::LannoTo.ORDesigner.FixUpDiagram),
				typeof(global::LannoTo.ORDesigner.DecoratorPropertyChanged),
				typeof(global::LannoTo.ORDesigner.ConnectorRolePlayerChanged),
				typeof(global::LannoTo.ORDesigner.CompartmentItemAddRule),
				typeof(global::LannoTo.ORDesigner.CompartmentItemDeleteRule),
				typeof(global::LannoTo.ORDesigner.CompartmentItemRolePlayerChangeRule),
				typeof(global::LannoTo.ORDesigner.CompartmentItemRolePlayerPositionChangeRule),
				typeof(global::LannoTo.ORDesigner.CompartmentItemChangeRule),
		};
		}


		#endregion

		#region Domain Properties methods


		/// <summary>
		/// Returns generated domain properties.
		/// </summary>
		/// <returns>Generated domain properties.</returns>
		protected sealed override Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			// Each DomainMemberInfo ties a domain class to a property name, that property's Guid
			// Id and the nested handler type that gets and sets its value. The name string and the
			// Id must refer to the same property of that class. For DataClass, the Id and handler
			// come from DataClassBase while the entry names DataClass as the class. The same name
			// appears under several classes: AccessModifier on DataContext, DataClass and Member,
			// and Name on NamedElement, AttributeParameter, ClrAttribute, Association and
			// Inheritance. These entries are still distinct because each carries its own class and
			// Id. A new property needs an entry here with a matching name, Id and handler.
			return new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[] {
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"DatabaseName", global::LannoTo.ORDesigner.DataContext.DatabaseNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.DatabaseNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"EntityNamespace", global::LannoTo.ORDesigner.DataContext.EntityNamespaceDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.EntityNamespacePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"ContextNamespace", global::LannoTo.ORDesigner.DataContext.ContextNamespaceDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.ContextNamespacePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"InheritanceModifier", global::LannoTo.ORDesigner.DataContext.InheritanceModifierDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.InheritanceModifierPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"AccessModifier", global::LannoTo.ORDesigner.DataContext.AccessModifierDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.AccessModifierPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"BaseType", global::LannoTo.ORDesigner.DataContext.BaseTypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.BaseTypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"Serialization", global::LannoTo.ORDesigner.DataContext.SerializationDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.SerializationPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"Provider", global::LannoTo.ORDesigner.DataContext.ProviderDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.ProviderPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"ExternalMapping", global::LannoTo.ORDesigner.DataContext.ExternalMappingDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.ExternalMappingPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"EntityBase", global::LannoTo.ORDesigner.DataContext.EntityBaseDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.EntityBasePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"ImportNamespaces", global::LannoTo.ORDesigner.DataContext.ImportNamespacesDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.ImportNamespacesPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"ChineseCharacterToPinyin", global::LannoTo.ORDesigner.DataContext.ChineseCharacterToPinyinDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.ChineseCharacterToPinyinPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"TargetProjects", global::LannoTo.ORDesigner.DataContext.TargetProjectsDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.TargetProjectsPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"ShowSql", global::LannoTo.ORDesigner.DataContext.ShowSqlDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.ShowSqlPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"CommandTimeout", global::LannoTo.ORDesigner.DataContext.CommandTimeoutDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.CommandTimeoutPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"ProxyFactoryClass", global::LannoTo.ORDesigner.DataContext.ProxyFactoryClassDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.ProxyFactoryClassPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"DriverClass", global::LannoTo.ORDesigner.DataContext.DriverClassDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.DriverClassPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"PerClassPerFile", global::LannoTo.ORDesigner.DataContext.PerClassPerFileDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.PerClassPerFilePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"MappingType", global::LannoTo.ORDesigner.DataContext.MappingTypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.MappingTypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataContext), @"AutoProperties", global::LannoTo.ORDesigner.DataContext.AutoPropertiesDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataContext.AutoPropertiesPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"Source", global::LannoTo.ORDesigner.DataClassBase.SourceDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.SourcePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"MemberName", global::LannoTo.ORDesigner.DataClassBase.MemberNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.MemberNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"IsEntityClass", global::LannoTo.ORDesigner.DataClassBase.IsEntityClassDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.IsEntityClassPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"InheritanceModifier", global::LannoTo.ORDesigner.DataClassBase.InheritanceModifierDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.InheritanceModifierPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"AccessModifier", global::LannoTo.ORDesigner.DataClassBase.AccessModifierDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.AccessModifierPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"DiscriminatorColumn", global::LannoTo.ORDesigner.DataClassBase.DiscriminatorColumnDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.DiscriminatorColumnPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"DiscriminatorValue", global::LannoTo.ORDesigner.DataClassBase.DiscriminatorValueDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.DiscriminatorValuePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"IsInheritanceDefault", global::LannoTo.ORDesigner.DataClassBase.IsInheritanceDefaultDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.IsInheritanceDefaultPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"ShowPropertiesCompartment", global::LannoTo.ORDesigner.DataClassBase.ShowPropertiesCompartmentDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.ShowPropertiesCompartmentPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DataClass), @"Lazy", global::LannoTo.ORDesigner.DataClassBase.LazyDomainPropertyId, typeof(global::LannoTo.ORDesigner.DataClassBase.LazyPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.NamedElement), @"Name", global::LannoTo.ORDesigner.NamedElement.NameDomainPropertyId, typeof(global::LannoTo.ORDesigner.NamedElement.NamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.NamedElement), @"PropertyBag", global::LannoTo.ORDesigner.NamedElement.PropertyBagDomainPropertyId, typeof(global::LannoTo.ORDesigner.NamedElement.PropertyBagPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Member), @"AccessModifier", global::LannoTo.ORDesigner.Member.AccessModifierDomainPropertyId, typeof(global::LannoTo.ORDesigner.Member.AccessModifierPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Member), @"InheritanceModifier", global::LannoTo.ORDesigner.Member.InheritanceModifierDomainPropertyId, typeof(global::LannoTo.ORDesigner.Member.InheritanceModifierPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Member), @"SetterAccessModifier", global::LannoTo.ORDesigner.Member.SetterAccessModifierDomainPropertyId, typeof(global::LannoTo.ORDesigner.Member.SetterAccessModifierPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"Source", global::LannoTo.ORDesigner.MemberProperty.SourceDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.SourcePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"Nullable", global::LannoTo.ORDesigner.MemberProperty.NullableDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.NullablePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"Type", global::LannoTo.ORDesigner.MemberProperty.TypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.TypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"PrimaryKey", global::LannoTo.ORDesigner.MemberProperty.PrimaryKeyDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.PrimaryKeyPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"ServerType", global::LannoTo.ORDesigner.MemberProperty.ServerTypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.ServerTypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"TimeStamp", global::LannoTo.ORDesigner.MemberProperty.TimeStampDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.TimeStampPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"Autogenerated", global::LannoTo.ORDesigner.MemberProperty.AutogeneratedDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.AutogeneratedPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"ReadOnly", global::LannoTo.ORDesigner.MemberProperty.ReadOnlyDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.ReadOnlyPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"UpdateCheck", global::LannoTo.ORDesigner.MemberProperty.UpdateCheckDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.UpdateCheckPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"AutoSync", global::LannoTo.ORDesigner.MemberProperty.AutoSyncDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.AutoSyncPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"DelayLoaded", global::LannoTo.ORDesigner.MemberProperty.DelayLoadedDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.DelayLoadedPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MemberProperty), @"AutoGenerateValidation", global::LannoTo.ORDesigner.MemberProperty.AutoGenerateValidationDomainPropertyId, typeof(global::LannoTo.ORDesigner.MemberProperty.AutoGenerateValidationPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AssociationProperty), @"AssociationName", global::LannoTo.ORDesigner.AssociationProperty.AssociationNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.AssociationProperty.AssociationNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AssociationProperty), @"Lazy", global::LannoTo.ORDesigner.AssociationProperty.LazyDomainPropertyId, typeof(global::LannoTo.ORDesigner.AssociationProperty.LazyPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AssociationProperty), @"Cascade", global::LannoTo.ORDesigner.AssociationProperty.CascadeDomainPropertyId, typeof(global::LannoTo.ORDesigner.AssociationProperty.CascadePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AssociationProperty), @"CollectionType", global::LannoTo.ORDesigner.AssociationProperty.CollectionTypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.AssociationProperty.CollectionTypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AssociationProperty), @"CollectionIndexColumn", global::LannoTo.ORDesigner.AssociationProperty.CollectionIndexColumnDomainPropertyId, typeof(global::LannoTo.ORDesigner.AssociationProperty.CollectionIndexColumnPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AssociationProperty), @"CollectionIndexType", global::LannoTo.ORDesigner.AssociationProperty.CollectionIndexTypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.AssociationProperty.CollectionIndexTypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.RelatedMethod), @"IsDefault", global::LannoTo.ORDesigner.RelatedMethod.IsDefaultDomainPropertyId, typeof(global::LannoTo.ORDesigner.RelatedMethod.IsDefaultPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.RelatedMethod), @"MethodType", global::LannoTo.ORDesigner.RelatedMethod.MethodTypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.RelatedMethod.MethodTypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.RelatedMethod), @"IsScalar", global::LannoTo.ORDesigner.RelatedMethod.IsScalarDomainPropertyId, typeof(global::LannoTo.ORDesigner.RelatedMethod.IsScalarPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.RelatedMethod), @"MethodSignature", global::LannoTo.ORDesigner.RelatedMethod.MethodSignatureDomainPropertyId, typeof(global::LannoTo.ORDesigner.RelatedMethod.MethodSignaturePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.RelatedMethod), @"MonikerName", global::LannoTo.ORDesigner.RelatedMethod.MonikerNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.RelatedMethod.MonikerNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.RelatedMethod), @"HasMultipleResults", global::LannoTo.ORDesigner.RelatedMethod.HasMultipleResultsDomainPropertyId, typeof(global::LannoTo.ORDesigner.RelatedMethod.HasMultipleResultsPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.StoredProcedure), @"DBSProcName", global::LannoTo.ORDesigner.StoredProcedure.DBSProcNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.StoredProcedure.DBSProcNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.StoredProcedure), @"IsFunction", global::LannoTo.ORDesigner.StoredProcedure.IsFunctionDomainPropertyId, typeof(global::LannoTo.ORDesigner.StoredProcedure.IsFunctionPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MethodParameter), @"DBName", global::LannoTo.ORDesigner.MethodParameter.DBNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.MethodParameter.DBNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MethodParameter), @"DBType", global::LannoTo.ORDesigner.MethodParameter.DBTypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.MethodParameter.DBTypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MethodParameter), @"CLRType", global::LannoTo.ORDesigner.MethodParameter.CLRTypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.MethodParameter.CLRTypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MethodParameter), @"Direction", global::LannoTo.ORDesigner.MethodParameter.DirectionDomainPropertyId, typeof(global::LannoTo.ORDesigner.MethodParameter.DirectionPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.MethodParameter), @"Version", global::LannoTo.ORDesigner.MethodParameter.VersionDomainPropertyId, typeof(global::LannoTo.ORDesigner.MethodParameter.VersionPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DesignConnection), @"ConnectionString", global::LannoTo.ORDesigner.DesignConnection.ConnectionStringDomainPropertyId, typeof(global::LannoTo.ORDesigner.DesignConnection.ConnectionStringPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DesignConnection), @"DesigntimeCSSensitive", global::LannoTo.ORDesigner.DesignConnection.DesigntimeCSSensitiveDomainPropertyId, typeof(global::LannoTo.ORDesigner.DesignConnection.DesigntimeCSSensitivePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DesignConnection), @"Provider", global::LannoTo.ORDesigner.DesignConnection.ProviderDomainPropertyId, typeof(global::LannoTo.ORDesigner.DesignConnection.ProviderPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DesignConnection), @"SettingsObjectName", global::LannoTo.ORDesigner.DesignConnection.SettingsObjectNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.DesignConnection.SettingsObjectNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DesignConnection), @"SettingsPropertyName", global::LannoTo.ORDesigner.DesignConnection.SettingsPropertyNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.DesignConnection.SettingsPropertyNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DesignConnection), @"ApplicationSettings", global::LannoTo.ORDesigner.DesignConnection.ApplicationSettingsDomainPropertyId, typeof(global::LannoTo.ORDesigner.DesignConnection.ApplicationSettingsPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DesignConnection), @"PropertyReference", global::LannoTo.ORDesigner.DesignConnection.PropertyReferenceDomainPropertyId, typeof(global::LannoTo.ORDesigner.DesignConnection.PropertyReferencePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.DesignConnection), @"DriverClass", global::LannoTo.ORDesigner.DesignConnection.DriverClassDomainPropertyId, typeof(global::LannoTo.ORDesigner.DesignConnection.DriverClassPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Document), @"Summary", global::LannoTo.ORDesigner.Document.SummaryDomainPropertyId, typeof(global::LannoTo.ORDesigner.Document.SummaryPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Document), @"LongDescription", global::LannoTo.ORDesigner.Document.LongDescriptionDomainPropertyId, typeof(global::LannoTo.ORDesigner.Document.LongDescriptionPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AttributeParameter), @"Name", global::LannoTo.ORDesigner.AttributeParameter.NameDomainPropertyId, typeof(global::LannoTo.ORDesigner.AttributeParameter.NamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AttributeParameter), @"Value", global::LannoTo.ORDesigner.AttributeParameter.ValueDomainPropertyId, typeof(global::LannoTo.ORDesigner.AttributeParameter.ValuePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AttributeParameter), @"Order", global::LannoTo.ORDesigner.AttributeParameter.OrderDomainPropertyId, typeof(global::LannoTo.ORDesigner.AttributeParameter.OrderPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.AttributeParameter), @"Type", global::LannoTo.ORDesigner.AttributeParameter.TypeDomainPropertyId, typeof(global::LannoTo.ORDesigner.AttributeParameter.TypePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.ClrAttribute), @"Name", global::LannoTo.ORDesigner.ClrAttribute.NameDomainPropertyId, typeof(global::LannoTo.ORDesigner.ClrAttribute.NamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.ClrAttribute), @"Tag", global::LannoTo.ORDesigner.ClrAttribute.TagDomainPropertyId, typeof(global::LannoTo.ORDesigner.ClrAttribute.TagPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.ClrAttribute), @"Assembly", global::LannoTo.ORDesigner.ClrAttribute.AssemblyDomainPropertyId, typeof(global::LannoTo.ORDesigner.ClrAttribute.AssemblyPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"FKTarget", global::LannoTo.ORDesigner.Association.FKTargetDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.FKTargetPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"FKSource", global::LannoTo.ORDesigner.Association.FKSourceDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.FKSourcePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"Unique", global::LannoTo.ORDesigner.Association.UniqueDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.UniquePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"Cardinality", global::LannoTo.ORDesigner.Association.CardinalityDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.CardinalityPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"DeleteRule", global::LannoTo.ORDesigner.Association.DeleteRuleDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.DeleteRulePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"DeleteOnNull", global::LannoTo.ORDesigner.Association.DeleteOnNullDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.DeleteOnNullPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"PropertyBag", global::LannoTo.ORDesigner.Association.PropertyBagDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.PropertyBagPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"BiDirectional", global::LannoTo.ORDesigner.Association.BiDirectionalDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.BiDirectionalPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"Name", global::LannoTo.ORDesigner.Association.NameDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.NamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"IsForeignKey", global::LannoTo.ORDesigner.Association.IsForeignKeyDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.IsForeignKeyPropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"TableName", global::LannoTo.ORDesigner.Association.TableNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.TableNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Association), @"DataClassName", global::LannoTo.ORDesigner.Association.DataClassNameDomainPropertyId, typeof(global::LannoTo.ORDesigner.Association.DataClassNamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Inheritance), @"Name", global::LannoTo.ORDesigner.Inheritance.NameDomainPropertyId, typeof(global::LannoTo.ORDesigner.Inheritance.NamePropertyHandler)),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::LannoTo.ORDesigner.Inheritance), @"PropertyBag", global::LannoTo.ORDesigner.Inheritance.PropertyBagDomainPropertyId, typeof(global::LannoTo.ORDesigner.Inheritance.PropertyBagPropertyHandler)),
		};
		}
		#endregion

		#region Domains roles methods
		/// <summary>
		/// Returns generated domain roles.
		/// </summary>
		/// <returns>Generated domain roles.</returns>
		protected sealed override Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			// Each DomainRolePlayerInfo names one end of a relationship: the relationship type,
			// the role name and that role's Guid Id. Each of the 17 relationships that
			// CreateElementLink knows contributes two entries, giving 34 in all. The order of the
			// two ends is not fixed; for example, DataContextHasDesignConnection lists
			// DesignConnection before DataContext. RelatedMethodHasBackingMethod links
			// RelatedMethod to RelatedMethod, so its two ends differ only by the
			// SourceRelatedMethod and TargetRelatedMethod names and Ids. A new relationship needs
			// both of its roles here as well as a createElementLinkMap entry.
			return new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[] {
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataContextHasElements), @"DataContext", global::LannoTo.ORDesigner.DataContextHasElements.DataContextDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataContextHasElements), @"Element", global::LannoTo.ORDesigner.DataContextHasElements.ElementDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.Association), @"Parent", global::LannoTo.ORDesigner.Association.ParentDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.Association), @"Child", global::LannoTo.ORDesigner.Association.ChildDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.Inheritance), @"DerivedClasses", global::LannoTo.ORDesigner.Inheritance.DerivedClassesDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.Inheritance), @"BaseClass", global::LannoTo.ORDesigner.Inheritance.BaseClassDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataClassHasProperties), @"DataClass", global::LannoTo.ORDesigner.DataClassHasProperties.DataClassDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataClassHasProperties), @"MemberProperty", global::LannoTo.ORDesigner.DataClassHasProperties.MemberPropertyDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataContextHasRelatedMethods), @"DataContext", global::LannoTo.ORDesigner.DataContextHasRelatedMethods.DataContextDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataContextHasRelatedMethods), @"RelatedMethod", global::LannoTo.ORDesigner.DataContextHasRelatedMethods.RelatedMethodDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataContextHasDesignConnection), @"DesignConnection", global::LannoTo.ORDesigner.DataContextHasDesignConnection.DesignConnectionDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataContextHasDesignConnection), @"DataContext", global::LannoTo.ORDesigner.DataContextHasDesignConnection.DataContextDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.AssociationHasForwardProperty), @"Association", global::LannoTo.ORDesigner.AssociationHasForwardProperty.AssociationDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.AssociationHasForwardProperty), @"AssociationProperty", global::LannoTo.ORDesigner.AssociationHasForwardProperty.AssociationPropertyDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.AssociationHasReverseProperty), @"Association", global::LannoTo.ORDesigner.AssociationHasReverseProperty.AssociationDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.AssociationHasReverseProperty), @"AssociationProperty", global::LannoTo.ORDesigner.AssociationHasReverseProperty.AssociationPropertyDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.ClassHasRelatedMethods), @"DataClass", global::LannoTo.ORDesigner.ClassHasRelatedMethods.DataClassDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.ClassHasRelatedMethods), @"RelatedMethod", global::LannoTo.ORDesigner.ClassHasRelatedMethods.RelatedMethodDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.RelatedMethodHasParameters), @"RelatedMethod", global::LannoTo.ORDesigner.RelatedMethodHasParameters.RelatedMethodDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.RelatedMethodHasParameters), @"MethodParameter", global::LannoTo.ORDesigner.RelatedMethodHasParameters.MethodParameterDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod), @"SourceRelatedMethod", global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod.SourceRelatedMethodDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod), @"TargetRelatedMethod", global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod.TargetRelatedMethodDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.MethodParameterHasMemberProperty), @"MethodParameter", global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.MethodParameterDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.MethodParameterHasMemberProperty), @"MemberProperty", global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.MemberPropertyDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.AttributeHasParameters), @"ClrAttribute", global::LannoTo.ORDesigner.AttributeHasParameters.ClrAttributeDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.AttributeHasParameters), @"AttributeParameter", global::LannoTo.ORDesigner.AttributeHasParameters.AttributeParameterDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.NamedElementReferencesDocument), @"NamedElement", global::LannoTo.ORDesigner.NamedElementReferencesDocument.NamedElementDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.NamedElementReferencesDocument), @"Document", global::LannoTo.ORDesigner.NamedElementReferencesDocument.DocumentDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes), @"NamedElement", global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.NamedElementDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes), @"ClrAttribute", global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataClassHasAssociationProperties), @"DataClass", global::LannoTo.ORDesigner.DataClassHasAssociationProperties.DataClassDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataClassHasAssociationProperties), @"AssociationProperty", global::LannoTo.ORDesigner.DataClassHasAssociationProperties.AssociationPropertyDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataClassReferencesDataContextProperties), @"DataClass", global::LannoTo.ORDesigner.DataClassReferencesDataContextProperties.DataClassDomainRoleId),
			new Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::LannoTo.ORDesigner.DataClassReferencesDataContextProperties), @"DataContextProperty", global::LannoTo.ORDesigner.DataClassReferencesDataContextProperties.DataContextPropertyDomainRoleId),
		};
		}
		#endregion

		#region Factory methods

		/// <summary>
		/// Creates a ModelElement instance that will later be used with the
		/// MergeRelationshipBuilder or MergeRelationship to merge model elements.
		/// This factory method is used during deserialization, when instances
		/// of classes deriving from ModelElement are required. Your domain model partial
		/// class may choose to assume full responsibility for instantiation of
		/// all ModelElement classes by implementing a complete set of Create***Instance
		/// overrides canceling the operation in all cases.
		/// </summary>
		/// <param name="partition">New partition that element should be created in.</param>
		/// <param name="elementType">Implementation type of the element (one of the DomainClasses for this domain model).</param>
		/// <param name="propertyAssignments">New element property assignments. Never null, but can have 0 elements.</param>
		/// <returns>New ModelElement instance of requested type.</returns>
		public sealed override Microsoft.VisualStudio.Modeling.ModelElement CreateElement(Microsoft.VisualStudio.Modeling.Partition partition, global::System.Type elementType, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
		{
			// This check comes first because Dictionary.TryGetValue throws on a null key, and
			// because the error message further down reads elementType.Name.
			if (elementType == null)
			{
				throw new global::System.ArgumentNullException("elementType");
			}
		
			// The map is static, so the first call from any instance builds it and every later
			// call reuses it. It turns a concrete type into a case number for the switch below.
			// Lookups use exact Type equality, so a subclass of a listed type is not found and
			// ends in the ArgumentException branch.
			if (createElementMap == null)
			{
				// Indexes run from 0 to 15 with no gaps, and each must match the case label that
				// constructs the same class; renumbering an entry without its case would build the
				// wrong class. Relationship types and rule types are absent, because links go
				// through CreateElementLink. The capacity argument only presizes the dictionary
				// and does not limit how many entries it may hold.
				createElementMap = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(18)
				{
					{ typeof(global::LannoTo.ORDesigner.DataContext),  0},
					{ typeof(global::LannoTo.ORDesigner.DataClass),  1},
					{ typeof(global::LannoTo.ORDesigner.MemberProperty),  2},
					{ typeof(global::LannoTo.ORDesigner.AssociationProperty),  3},
					{ typeof(global::LannoTo.ORDesigner.RelatedMethod),  4},
					{ typeof(global::LannoTo.ORDesigner.StoredProcedure),  5},
					{ typeof(global::LannoTo.ORDesigner.MethodParameter),  6},
					{ typeof(global::LannoTo.ORDesigner.DesignConnection),  7},
					{ typeof(global::LannoTo.ORDesigner.Document),  8},
					{ typeof(global::LannoTo.ORDesigner.AttributeParameter),  9},
					{ typeof(global::LannoTo.ORDesigner.ClrAttribute),  10},
					{ typeof(global::LannoTo.ORDesigner.DataContextProperty),  11},
					{ typeof(global::LannoTo.ORDesigner.ORDesignerDiagram),  12},
					{ typeof(global::LannoTo.ORDesigner.AssociationConnector),  13},
					{ typeof(global::LannoTo.ORDesigner.InheritanceConnector),  14},
					{ typeof(global::LannoTo.ORDesigner.ClassShape),  15},
				};
			}
		
			// index receives the case number, and it is read only after TryGetValue has succeeded.
			int index;
			// Worked example: a request for ClassShape finds 15 and reaches the ClassShape
			// constructor, while a request for NamedElement finds nothing and goes to the throw
			// below.
			if (!createElementMap.TryGetValue(elementType, out index))
			{
				// The format string is read from this model's resources under the key
				// UnrecognizedElementType. The type's short Name, without its namespace, is
				// inserted using the current culture, so the message follows the user's locale.
				string unrecognizedTypeMessage = string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("UnrecognizedElementType"), elementType.Name);
				// Passing "elementType" as the parameter name lets the caller see which argument
				// was rejected.
				throw new global::System.ArgumentException(unrecognizedTypeMessage, "elementType");
			}
		
			// Every case hands the caller's partition and property assignments unchanged to the
			// class's constructor. Nothing is validated or changed here beyond the type lookup.
			switch (index)
			{
				case 0:
					return new global::LannoTo.ORDesigner.DataContext(partition, propertyAssignments);
				case 1:
					return new global::LannoTo.ORDesigner.DataClass(partition, propertyAssignments);
				case 2:
					return new global::LannoTo.ORDesigner.MemberProperty(partition, propertyAssignments);
				case 3:
					return new global::LannoTo.ORDesigner.AssociationProperty(partition, propertyAssignments);
				case 4:
					return new global::LannoTo.ORDesigner.RelatedMethod(partition, propertyAssignments);
				case 5:
					return new global::LannoTo.ORDesigner.StoredProcedure(partition, propertyAssignments);
				case 6:
					return new global::LannoTo.ORDesigner.MethodParameter(partition, propertyAssignments);
				case 7:
					return new global::LannoTo.ORDesigner.DesignConnection(partition, propertyAssignments);
				case 8:
					return new global::LannoTo.ORDesigner.Document(partition, propertyAssignments);
				case 9:
					return new global::LannoTo.ORDesigner.AttributeParameter(partition, propertyAssignments);
				case 10:
					return new global::LannoTo.ORDesigner.ClrAttribute(partition, propertyAssignments);
				case 11:
					return new global::LannoTo.ORDesigner.DataContextProperty(partition, propertyAssignments);
				case 12:
					return new global::LannoTo.ORDesigner.ORDesignerDiagram(partition, propertyAssignments);
				case 13:
					return new global::LannoTo.ORDesigner.AssociationConnector(partition, propertyAssignments);
				case 14:
					return new global::LannoTo.ORDesigner.InheritanceConnector(partition, propertyAssignments);
				case 15:
					// Case 15 is the highest index in the map, so a new element class would take
					// index 16 in both the map and this switch.
					return new global::LannoTo.ORDesigner.ClassShape(partition, propertyAssignments);
			}
			// This line runs only if the map held an index with no matching case. With the current
			// 16 entries and 16 cases, every mapped type returns from the switch before getting
			// here.
			return null;
		}
		
		/// <summary>
		/// Creates a ElementLink instance that will later be used with the
		/// MergeRelationshipBuilder or MergeRelationship to merge model elements.
		/// This factory method is used during deserialization, when instances
		/// of classes deriving from ElementLink are required. Your domain model partial
		/// class may choose to assume full responsibility for instantiation of
		/// all ElementLink classes by implementing a complete set of Create***Instance
		/// overrides canceling the operation in all cases.
		/// </summary>
		/// <param name="partition">New partition that element should be created in.</param>
		/// <param name="elementLinkType">Implementation type of the element link (one of the DomainRelationships for this domain model).</param>
		/// <param name="roleAssignments">New element role assignments.</param>
		/// <param name="propertyAssignments">New element property assignments. Never null, but can have 0 elements.</param>
		/// <returns>New ElementLink instance of requested type.</returns>
		public sealed override Microsoft.VisualStudio.Modeling.ElementLink CreateElementLink(Microsoft.VisualStudio.Modeling.Partition partition, global::System.Type elementLinkType, Microsoft.VisualStudio.Modeling.RoleAssignment [] roleAssignments, Microsoft.VisualStudio.Modeling.PropertyAssignment [] propertyAssignments)
		{
			// Both the link type and the role assignments are checked before any lookup.
			// propertyAssignments is not checked here and goes straight to the relationship
			// constructor, and partition is forwarded as given.
			if (elementLinkType == null)
			{
				throw new global::System.ArgumentNullException("elementLinkType");
			}
		
			// The role assignments supply the role players at both ends of the new link, so a
			// missing array is rejected here with its own parameter name rather than being passed
			// on.
			if (roleAssignments == null)
			{
				throw new global::System.ArgumentNullException("roleAssignments");
			}
		
			// Like createElementMap, this static map is built on the first call from any instance,
			// then shared. Its exact Type keys mean only the 17 listed relationship types are
			// accepted; element classes passed here by mistake are rejected.
			if (createElementLinkMap == null)
			{
				// Indexes 0 to 16 follow the same order as the relationship run in
				// GetGeneratedDomainModelTypes, and each must match its case label below. Worked
				// example: Inheritance maps to 2, and case 2 builds an Inheritance from the given
				// roles and properties. Each relationship here also has its two role entries in
				// GetGeneratedDomainRoles.
				createElementLinkMap = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(17)
				{
					{ typeof(global::LannoTo.ORDesigner.DataContextHasElements),  0},
					{ typeof(global::LannoTo.ORDesigner.Association),  1},
					{ typeof(global::LannoTo.ORDesigner.Inheritance),  2},
					{ typeof(global::LannoTo.ORDesigner.DataClassHasProperties),  3},
					{ typeof(global::LannoTo.ORDesigner.DataContextHasRelatedMethods),  4},
					{ typeof(global::LannoTo.ORDesigner.DataContextHasDesignConnection),  5},
					{ typeof(global::LannoTo.ORDesigner.AssociationHasForwardProperty),  6},
					{ typeof(global::LannoTo.ORDesigner.AssociationHasReverseProperty),  7},
					{ typeof(global::LannoTo.ORDesigner.ClassHasRelatedMethods),  8},
					{ typeof(global::LannoTo.ORDesigner.RelatedMethodHasParameters),  9},
					{ typeof(global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod),  10},
					{ typeof(global::LannoTo.ORDesigner.MethodParameterHasMemberProperty),  11},
					{ typeof(global::LannoTo.ORDesigner.AttributeHasParameters),  12},
					{ typeof(global::LannoTo.ORDesigner.NamedElementReferencesDocument),  13},
					{ typeof(global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes),  14},
					{ typeof(global::LannoTo.ORDesigner.DataClassHasAssociationProperties),  15},
					{ typeof(global::LannoTo.ORDesigner.DataClassReferencesDataContextProperties),  16},
				};
			}
		
			// index is assigned by TryGetValue and used only on success.
			int index;
			if (!createElementLinkMap.TryGetValue(elementLinkType, out index))
			{
				// The message is formatted the same way as in CreateElement, but with the
				// UnrecognizedElementLinkType resource key and the link type's short name.
				string unrecognizedTypeMessage = string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager.GetString("UnrecognizedElementLinkType"), elementLinkType.Name);
				// An unknown link type fails before any constructor runs, so no partial link is
				// created.
				throw new global::System.ArgumentException(unrecognizedTypeMessage, "elementLinkType");
			}
		
			// Every case forwards partition, role assignments and property assignments, in that
			// order, to the relationship's constructor.
			switch (index)
			{
				case 0:
					return new global::LannoTo.ORDesigner.DataContextHasElements(partition, roleAssignments, propertyAssignments);
				case 1:
					return new global::LannoTo.ORDesigner.Association(partition, roleAssignments, propertyAssignments);
				case 2:
					return new global::LannoTo.ORDesigner.Inheritance(partition, roleAssignments, propertyAssignments);
				case 3:
					return new global::LannoTo.ORDesigner.DataClassHasProperties(partition, roleAssignments, propertyAssignments);
				case 4:
					return new global::LannoTo.ORDesigner.DataContextHasRelatedMethods(partition, roleAssignments, propertyAssignments);
				case 5:
					return new global::LannoTo.ORDesigner.DataContextHasDesignConnection(partition, roleAssignments, propertyAssignments);
				case 6:
					return new global::LannoTo.ORDesigner.AssociationHasForwardProperty(partition, roleAssignments, propertyAssignments);
				case 7:
					return new global::LannoTo.ORDesigner.AssociationHasReverseProperty(partition, roleAssignments, propertyAssignments);
				case 8:
					return new global::LannoTo.ORDesigner.ClassHasRelatedMethods(partition, roleAssignments, propertyAssignments);
				case 9:
					return new global::LannoTo.ORDesigner.RelatedMethodHasParameters(partition, roleAssignments, propertyAssignments);
				case 10:
					return new global::LannoTo.ORDesigner.RelatedMethodHasBackingMethod(partition, roleAssignments, propertyAssignments);
				case 11:
					return new global::LannoTo.ORDesigner.MethodParameterHasMemberProperty(partition, roleAssignments, propertyAssignments);
				case 12:
					return new global::LannoTo.ORDesigner.AttributeHasParameters(partition, roleAssignments, propertyAssignments);
				case 13:
					return new global::LannoTo.ORDesigner.NamedElementReferencesDocument(partition, roleAssignments, propertyAssignments);
				case 14:
					return new global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes(partition, roleAssignments, propertyAssignments);
				case 15:
					return new global::LannoTo.ORDesigner.DataClassHasAssociationProperties(partition, roleAssignments, propertyAssignments);
				case 16:
					// Case 16 is the last index, so a new relationship would take 17 in both the
					// map and this switch.
					return new global::LannoTo.ORDesigner.DataClassReferencesDataContextProperties(partition, roleAssignments, propertyAssignments);
			}
			// As in CreateElement, this is not reached while every one of the 17 mapped indexes
			// has a case.
			return null;
		}
		#endregion

		#endregion

		#region Resource Manager Helpers

		/// <summary>
		/// Domain Specific Language for DataSource resource base name.
		/// </summary>
		public const string ResourceBaseName = "LannoTo.ORDesigner.GeneratedCode.DomainModelResx";

		/// <summary>
		/// Returns ResourceManager for domain model resources.
		/// This is added to allow passing resources as default parameters to the
		/// attribute constructors.
		/// </summary>
		/// <remarks>
		/// The right way to get resources is through ModelElement.Store.ResourceManager.
		/// </remarks>
		public override global::System.Resources.ResourceManager ResourceManager
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get 
			{
				// The instance property returns the shared static manager, so every
				// ORDesignerDomainModel sees the same resource set whichever store it is loaded
				// into.
				return global::LannoTo.ORDesigner.ORDesignerDomainModel.SingletonResourceManager; 
			}
		}
		/// <summary>
		/// Retrieves the singleton instance of the resource manager; not intended for use by consumers of Domain Specific Language for DataSource
		/// </summary>
		public static global::System.Resources.ResourceManager SingletonResourceManager
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get 
			{
				// The manager is created on first access, and later accesses return the instance
				// cached in the static resourceManager field.
				if (global::LannoTo.ORDesigner.ORDesignerDomainModel.resourceManager == null) 
				{
					// Resources are looked up under ResourceBaseName in the assembly that defines
					// ORDesignerDomainModel. The same base name string appears in the class's
					// DescriptionResource and DisplayNameResource attributes, so these places stay
					// consistent only if they are changed together.
					global::LannoTo.ORDesigner.ORDesignerDomainModel.resourceManager = new global::System.Resources.ResourceManager(global::LannoTo.ORDesigner.ORDesignerDomainModel.ResourceBaseName, typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel).Assembly); 
				}
				// CreateElement and CreateElementLink read their unrecognized-type messages
				// through this property.
				return global::LannoTo.ORDesigner.ORDesignerDomainModel.resourceManager;
			}
		}
		#endregion
		
		#region Rules mechanism

		#region ClosureFilters
		
		/// <summary>
		/// Provides ClosureFilters for each ClosureType.
		/// </summary>
		/// <param name="type">One of the ClosureType enum values.</param>
		/// <param name="rootElements">Collection of root roots for this closure.</param>
		/// <returns>IElementVisitorFilter instance that represents the closure filter.</returns>
		public override Microsoft.VisualStudio.Modeling.IElementVisitorFilter GetClosureFilter(Microsoft.VisualStudio.Modeling.ClosureType type, global::System.Collections.Generic.ICollection<Microsoft.VisualStudio.Modeling.ModelElement> rootElements)
		{
			// Only copy and delete closures are customized. For those two, rootElements is ignored
			// and the same cached filter is returned on every call. Any other ClosureType goes to
			// the base implementation with the original arguments.
			switch (type)
			{
		
				case Microsoft.VisualStudio.Modeling.ClosureType.CopyClosure:
					return global::LannoTo.ORDesigner.ORDesignerDomainModel.CopyClosure;
				case Microsoft.VisualStudio.Modeling.ClosureType.DeleteClosure:
					return global::LannoTo.ORDesigner.ORDesignerDomainModel.DeleteClosure;
				// The base receives both type and rootElements, so other closure kinds may still
				// depend on the roots.
				default:
					return base.GetClosureFilter(type, rootElements);
			}
		}
		
		/// <summary>
		/// Composite - LannoTo.ORDesigner.ORDesignerDomainModel.CopyClosure
		/// </summary>
		private static Microsoft.VisualStudio.Modeling.IElementVisitorFilter CopyClosure
		{
			get
			{
				// The chain is built on first access and cached in the static copyClosure field,
				// so all instances and stores share one filter object.
				if (global::LannoTo.ORDesigner.ORDesignerDomainModel.copyClosure == null)
				{
					// A ChainingElementVisitorFilter holds several filters in the order they are
					// added. Here the designer's own copy filter goes in before the diagram
					// surface filter.
					Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter copyCompositeClosure = new Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();

					copyCompositeClosure.AddFilter(new global::LannoTo.ORDesigner.ORDesignerCopyClosure());
					// CoreDesignSurfaceCopyClosure comes from the Modeling.Diagrams library and
					// adds that library's copy closure for diagram surface elements to the chain.
					copyCompositeClosure.AddFilter(new Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceCopyClosure());
					// The field is assigned only after both filters have been added, and later
					// calls skip construction.
					global::LannoTo.ORDesigner.ORDesignerDomainModel.copyClosure = copyCompositeClosure;
				}
				return global::LannoTo.ORDesigner.ORDesignerDomainModel.copyClosure;
			}
		}
		
		/// <summary>
		/// Composite - LannoTo.ORDesigner.ORDesignerDomainModel.DeleteClosure
		/// </summary>
		private static Microsoft.VisualStudio.Modeling.IElementVisitorFilter DeleteClosure
		{
			get
			{
				// This mirrors CopyClosure but caches its result in removeClosure, which only this
				// getter reads and fills.
				if (global::LannoTo.ORDesigner.ORDesignerDomainModel.removeClosure == null)
				{
					// The delete chain is built in the same order as the copy chain: the
					// designer-specific filter is added first and the library's diagram filter
					// second.
					Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter deleteCompositeClosure = new Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();

					deleteCompositeClosure.AddFilter(new global::LannoTo.ORDesigner.ORDesignerDeleteClosure());
					// CoreDesignSurfaceDeleteClosure is the Modeling.Diagrams counterpart of the
					// copy closure, used for deletions of diagram surface elements.
					deleteCompositeClosure.AddFilter(new Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDeleteClosure());
					global::LannoTo.ORDesigner.ORDesignerDomainModel.removeClosure = deleteCompositeClosure;
				}
				// Every delete closure request after the first returns this same object.
				return global::LannoTo.ORDesigner.ORDesignerDomainModel.removeClosure;
			}
		}

		#endregion
		
		/// <summary>
		/// Activates all diagram rules related to LannoTo.ORDesigner.ORDesignerDomainModel - ORDesignerDomainModel.
		/// Rules can be disabled using
		/// <see cref="ORDesignerDomainModel.DisableDiagramRules"/>
		/// </summary>
		/// <param name="store">Context store.</param>
		public static void EnableDiagramRules(Microsoft.VisualStudio.Modeling.Store store)
		{
			// A null store is rejected before its RuleManager is touched.
			if (store == null)
			{
				throw new global::System.ArgumentNullException("store");
			}
			// This is the rule manager of the given store, so enabling rules here affects that
			// store only.
			Microsoft.VisualStudio.Modeling.RuleManager ruleManager = store.RuleManager;
		
			// These eight rule types are the same eight listed at the end of
			// GetGeneratedDomainModelTypes and in DisableDiagramRules. The custom rules from
			// customTypes are not touched. Keep all three lists identical when a diagram rule is
			// added or removed.
			ruleManager.EnableRule(typeof(global::LannoTo.ORDesigner.FixUpDiagram));
			ruleManager.EnableRule(typeof(global::LannoTo.ORDesigner.DecoratorPropertyChanged));
			ruleManager.EnableRule(typeof(global::LannoTo.ORDesigner.ConnectorRolePlayerChanged));
			ruleManager.EnableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemAddRule));
			ruleManager.EnableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemDeleteRule));
			ruleManager.EnableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemRolePlayerChangeRule));
			ruleManager.EnableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemRolePlayerPositionChangeRule));
			ruleManager.EnableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemChangeRule));
		}
		
		/// <summary>
		/// Disables all diagram rules related to LannoTo.ORDesigner.ORDesignerDomainModel - ORDesignerDomainModel.
		/// This method can be used by tools and utilities when their actions should not be
		/// affected by diagram updates or fixup rules. Rules can be enabled using
		/// <see cref="ORDesignerDomainModel.EnableDiagramRules"/>
		/// </summary>
		/// <param name="store">Context store.</param>
		public static void DisableDiagramRules(Microsoft.VisualStudio.Modeling.Store store)
		{
			// As in EnableDiagramRules, a null store throws before any rule changes.
			if (store == null)
			{
				throw new global::System.ArgumentNullException("store");
			}
			Microsoft.VisualStudio.Modeling.RuleManager ruleManager = store.RuleManager;
		
			// This mirrors EnableDiagramRules in the same order. A call here followed by
			// EnableDiagramRules on the same store turns these eight rules back on, while rules
			// from customTypes keep whatever state they had.
			ruleManager.DisableRule(typeof(global::LannoTo.ORDesigner.FixUpDiagram));
			ruleManager.DisableRule(typeof(global::LannoTo.ORDesigner.DecoratorPropertyChanged));
			ruleManager.DisableRule(typeof(global::LannoTo.ORDesigner.ConnectorRolePlayerChanged));
			ruleManager.DisableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemAddRule));
			ruleManager.DisableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemDeleteRule));
			ruleManager.DisableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemRolePlayerChangeRule));
			ruleManager.DisableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemRolePlayerPositionChangeRule));
			ruleManager.DisableRule(typeof(global::LannoTo.ORDesigner.CompartmentItemChangeRule));
		}
		#endregion
		
		/// <summary>
		/// Maps each element type to its case in CreateElement. It stays null until the first
		/// CreateElement call builds it.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.Type, int> createElementMap;	
		/// <summary>
		/// Maps each relationship type to its case in CreateElementLink. It stays null until the
		/// first CreateElementLink call builds it.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.Type, int> createElementLinkMap;	
		/// <summary>
		/// Backing field for SingletonResourceManager, null until that getter first runs.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceManager;
		/// <summary>
		/// Cached copy chain, built and returned by the CopyClosure getter.
		/// </summary>
		private static Microsoft.VisualStudio.Modeling.IElementVisitorFilter copyClosure;
		/// <summary>
		/// Cached delete chain, built and returned by the DeleteClosure getter.
		/// </summary>
		private static Microsoft.VisualStudio.Modeling.IElementVisitorFilter removeClosure;
	}
	#endregion
}
#pragma warning restore 1591
