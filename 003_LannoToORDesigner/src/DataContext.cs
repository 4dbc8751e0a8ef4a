/*
 * Holds the root element of the O/R designer model, together with the adapters and property-grid
 * helpers built around it. Each domain property is written through its own singleton value
 * handler, which compares old and new values and raises the store's change notifications. Some
 * handlers keep the value in a plain field; others go through Get/Set methods that supply
 * defaults. The element links to its DataClass and RelatedMethod children and to one
 * DesignConnection, and it presents itself to the code generator through IDatabase and
 * IDataContext. Its data source and model builder are created lazily on first read. Connection
 * property changes arrive through OnPropertyChanged and can be muted for a scope with
 * ConnectionChangeTransaction.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.UI;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.VSDesigner.Data.Schema;
using LannoTo.CodeGenerator;
using IConnection = LannoTo.CodeGenerator.Linq.IConnection;
using IDatabase = LannoTo.CodeGenerator.Linq.IDatabase;
using IFunction = LannoTo.CodeGenerator.Linq.IFunction;
using ITable = LannoTo.CodeGenerator.Linq.ITable;
using INode = LannoTo.CodeGenerator.Linq.INode;


namespace LannoTo.ORDesigner
{
    #region DataContext
    /// <summary>
    /// The root domain class of the model. ValidationState enables the ValidationMethod members
    /// below. TypeDescriptionProvider sends property-grid descriptor requests to the nested
    /// DataContextDescriptionProvider. The DomainObjectId text must stay equal to DomainClassId,
    /// because both identify the same domain class.
    /// </summary>
    [ValidationState(ValidationState.Enabled)]
    [DisplayNameResource("LannoTo.ORDesigner.DataContext.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DescriptionResource("LannoTo.ORDesigner.DataContext.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DomainObjectId("d8061aed-f878-43eb-ac14-a8c14088c5ab")]
    [TypeDescriptionProvider(typeof(DataContextDescriptionProvider))]
    internal class DataContext : NamedElement, IDataContext, IDatabase,IValidate
    {
        /// <summary>
        /// A comma held as an internal constant for other code to split or join on. Nothing in this
        /// class reads it.
        /// </summary>
        internal const char NamespaceSpliter = ',';
        /// <summary>
        /// Joins project names in TargetProjectsEditor.EditValue, so selecting projects A and B
        /// stores "A:B" in TargetProjects.
        /// </summary>
        internal const char TargetProjectsSpliter = ':';

        #region prop

        /// <summary>
        /// Must match the DomainObjectId attribute on the class. Each property id below must
        /// likewise match the DomainObjectId on its own property, because the handler's
        /// DomainPropertyId returns these fields.
        /// </summary>
        public static readonly Guid DomainClassId= new System.Guid("{d8061aed-f878-43eb-ac14-a8c14088c5ab}");
        /// <summary>
        /// Returned by DatabaseNamePropertyHandler.DomainPropertyId, which ties value changes made
        /// through that handler to the DatabaseName property.
        /// </summary>
        public static readonly Guid DatabaseNameDomainPropertyId = new Guid("{892e35a5-a925-46ba-a70c-e664eb0fcad4}");
        public static readonly Guid EntityNamespaceDomainPropertyId = new Guid("{749859c0-c6bd-48f6-abda-07b3d28630c0}");
        public static readonly Guid ContextNamespaceDomainPropertyId = new Guid("{978eb3ee-42bc-4e79-8558-4a06a05c4106}");
        public static readonly Guid InheritanceModifierDomainPropertyId = new Guid("{8e0b4b61-07da-458c-98af-c7a7ac5113e3}");
        public static readonly Guid AccessModifierDomainPropertyId = new Guid("{521d12e7-38c7-4696-8429-9280e945611f}");
        public static readonly Guid BaseTypeDomainPropertyId = new Guid("{079ad76b-389b-4458-80e0-94492e484ffb}");
        public static readonly Guid SerializationDomainPropertyId = new Guid("{d65f8519-8d8c-415b-a054-94db864db77f}");
        public static readonly Guid ProviderDomainPropertyId = new Guid("{e79b1ceb-e653-4840-af74-d25ec38a7723}");
        public static readonly Guid ExternalMappingDomainPropertyId = new Guid("{45c3fa45-d351-445d-8a1f-732f823fdee9}");
        public static readonly Guid EntityBaseDomainPropertyId = new Guid("{6faa1a8c-0109-4fbc-ac8a-9178d22f4e0a}");
        public static readonly Guid ImportNamespacesDomainPropertyId = new Guid("{6b4f5480-c6d5-4391-b345-a2739c503e61}");
        public static readonly Guid ChineseCharacterToPinyinDomainPropertyId = new Guid("{3d26914b-c0fc-4442-9c3d-efaa54141561}");
        public static readonly Guid TargetProjectsDomainPropertyId = new Guid("{97964c6e-cc6d-46d2-9adb-1ade9f2c1b17}");
        public static readonly Guid ShowSqlDomainPropertyId = new Guid("{f2f7fef9-3975-4ac7-984a-2b5de13aad67}");
        public static readonly Guid CommandTimeoutDomainPropertyId = new Guid("{7ad20d88-5afc-40e8-98db-7501cde34abb}");
        public static readonly Guid ProxyFactoryClassDomainPropertyId = new Guid("{c3278c23-6e0e-43c9-beaf-5cfee6ecdc20}");
        public static readonly Guid DriverClassDomainPropertyId = new Guid("{993c0502-79ef-44c2-839b-d0ecd4fccc9f}");
        public static readonly Guid PerClassPerFileDomainPropertyId = new Guid("{c7dac420-7143-44d5-8035-53aacb7072ed}");
        public static readonly Guid MappingTypeDomainPropertyId = new Guid("{32a21de0-b834-4eea-bb2c-72b972831026}");
        public static readonly Guid AutoPropertiesDomainPropertyId = new Guid("{f4564fef-dd24-4b5f-8003-ea4a59010cb6}");

        /// <summary>
        /// Hidden from the property grid by Browsable(false), but still a stored domain property.
        /// IDatabase.Name uses it as the first choice for the generated database name.
        /// </summary>
        [DescriptionResource("LannoTo.ORDesigner.DataContext/DatabaseName.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/DatabaseName.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("892e35a5-a925-46ba-a70c-e664eb0fcad4")]
        [Browsable(false)]
        public string DatabaseName
        {
            [DebuggerStepThrough]
            get
            {
                // The getter reads the field directly. Only writes go through the handler, because
                // only writes need change notification.
                return this.databaseNamePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Routing through the handler, rather than assigning the field, is what makes the
                // store see the change and run its rules and events.
                DatabaseNamePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Starts empty, so until a name is set IDatabase.Name falls back to the element's Name.
        /// </summary>
        private string databaseNamePropertyStorage = string.Empty;

        /// <summary>
        /// </summary>
        internal sealed class DatabaseNamePropertyHandler : DomainPropertyValueHandler<DataContext, string>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private DatabaseNamePropertyHandler()
            {
            }

            /// <summary>
            /// The store's property machinery uses this id to find which domain property the
            /// handler serves.
            /// </summary>
            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DatabaseNameDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for DatabaseName
            /// </summary>
            public sealed override string GetValue(DataContext element)
            {
                // The handler is a shared singleton and may be called with any element, so a null
                // target is rejected before any field access.
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.databaseNamePropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for DatabaseName
            /// </summary>
            public sealed override void SetValue(DataContext element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                // The old value is read through GetValue, not from the field, so the comparison
                // sees the same value readers see.
                string oldValue = GetValue(element);

                // Assigning an equal value does nothing: no events fire and the field is left
                // alone. For example, setting "Northwind" twice raises notifications only once.
                if (newValue != oldValue)
                {
                    // ValueChanging fires before the field is written and ValueChanged after it,
                    // each with the old and new values. Listeners of ValueChanging can therefore
                    // still read the previous state from the element.
                    this.ValueChanging(element, oldValue, newValue);
                    element.databaseNamePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly DatabaseNamePropertyHandler Instance = new DatabaseNamePropertyHandler();
        }
        #endregion //DatabaseName Domain Property code

        #region EntityNamespace Domain Property code

        /// <summary>
        /// A custom-storage property: the handler goes through GetEntityNamespaceValue and
        /// SetEntityNamespaceValue instead of a generated field. The getter maps a null backing
        /// value to an empty string.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/EntityNamespace.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/EntityNamespace.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
        [DomainObjectId("749859c0-c6bd-48f6-abda-07b3d28630c0")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/EntityNamespace.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string EntityNamespace
        {
            [DebuggerStepThrough]
            get
            {
                // Unlike the field-backed properties, reads also go through the handler, so a null
                // stored value comes back as an empty string.
                return EntityNamespacePropertyHandler.Instance.GetValue(this);
            }
            [DebuggerStepThrough]
            set
            {
                EntityNamespacePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// </summary>
        internal sealed class EntityNamespacePropertyHandler : DomainPropertyValueHandler<DataContext, string>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private EntityNamespacePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return EntityNamespaceDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for EntityNamespace
            /// </summary>
            public sealed override string GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                // Delegates to the element, which turns a null backing field into an empty string.
                return element.GetEntityNamespaceValue();
            }
            /// <summary>
            /// SetValue implementation for EntityNamespace
            /// </summary>
            public sealed override void SetValue(DataContext element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                // Because the getter maps null to empty, a stored null and a new empty string
                // compare equal. Setting "" on a fresh element therefore changes nothing and
                // raises no events.
                string oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetEntityNamespaceValue(newValue);
                    // ValueChanged receives the value read back, not newValue. Setting null (when
                    // the stored value was not already empty) stores null but reports "" as the
                    // new value.
                    this.ValueChanged(element, oldValue, element.GetEntityNamespaceValue());
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly EntityNamespacePropertyHandler Instance = new EntityNamespacePropertyHandler();
        }
        #endregion //EntityNamespace Domain Property code

        #region ContextNamespace Domain Property code

        /// <summary>
        /// Custom storage like EntityNamespace. IDatabase.ContextNamespace passes this value on to
        /// the code generator.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/ContextNamespace.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/ContextNamespace.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
        [DomainObjectId("978eb3ee-42bc-4e79-8558-4a06a05c4106")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/ContextNamespace.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string ContextNamespace
        {
            [DebuggerStepThrough]
            get
            {
                // Reads go through the handler, so callers never see null here.
                return ContextNamespacePropertyHandler.Instance.GetValue(this);
            }
            [DebuggerStepThrough]
            set
            {
                ContextNamespacePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// </summary>
        internal sealed class ContextNamespacePropertyHandler : DomainPropertyValueHandler<DataContext, string>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private ContextNamespacePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return ContextNamespaceDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for ContextNamespace
            /// </summary>
            public sealed override string GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                // GetContextNamespaceValue maps a null backing field to an empty string.
                return element.GetContextNamespaceValue();
            }
            /// <summary>
            /// SetValue implementation for ContextNamespace
            /// </summary>
            public sealed override void SetValue(DataContext element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                string oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetContextNamespaceValue(newValue);
                    // Reports the value read back after storing, so a null newValue is reported as
                    // an empty string.
                    this.ValueChanged(element, oldValue, element.GetContextNamespaceValue());
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly ContextNamespacePropertyHandler Instance = new ContextNamespacePropertyHandler();
        }
        #endregion //ContextNamespace Domain Property code

        #region InheritanceModifier Domain Property code

        /// <summary>
        /// ClassModifierConverter supplies the grid's choices. DefaultValue "None" matches the
        /// field initializer below, so an untouched value counts as the default in the grid.
        /// IDatabase.InheritanceModifier forwards this value.
        /// </summary>
        [TypeConverter(typeof(ClassModifierConverter))]
        [DefaultValue(typeof(ClassModifier), "None")]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/InheritanceModifier.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/InheritanceModifier.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("8e0b4b61-07da-458c-98af-c7a7ac5113e3")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/InheritanceModifier.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public ClassModifier InheritanceModifier
        {
            [DebuggerStepThrough]
            get
            {
                return this.inheritanceModifierPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                InheritanceModifierPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// The initial value is parsed from the text "None", the same text the DefaultValue
        /// attribute names, so the two stay in step.
        /// </summary>
        private ClassModifier inheritanceModifierPropertyStorage = SerializationUtilities.GetValue<ClassModifier>("None");

        /// <summary>
        /// </summary>
        internal sealed class InheritanceModifierPropertyHandler : DomainPropertyValueHandler<DataContext, ClassModifier>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private InheritanceModifierPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return InheritanceModifierDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for InheritanceModifier
            /// </summary>
            public sealed override ClassModifier GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                // Enum values come straight from the field; no defaulting happens on read.
                return element.inheritanceModifierPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for InheritanceModifier
            /// </summary>
            public sealed override void SetValue(DataContext element, ClassModifier newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                ClassModifier oldValue = GetValue(element);

                // Enum comparison: choosing the same modifier again raises no events.
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.inheritanceModifierPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly InheritanceModifierPropertyHandler Instance = new InheritanceModifierPropertyHandler();
        }
        #endregion //InheritanceModifier Domain Property code

        #region AccessModifier Domain Property code

        /// <summary>
        /// DefaultValue "Public" must stay equal to the parsed initializer of
        /// accessModifierPropertyStorage, or the grid would treat a fresh element as changed.
        /// </summary>
        [DefaultValue(typeof(AccessModifier), "Public")]
        [TypeConverter(typeof(AccessModifierConverter))]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/AccessModifier.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/AccessModifier.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("521d12e7-38c7-4696-8429-9280e945611f")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/AccessModifier.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public AccessModifier AccessModifier
        {
            [DebuggerStepThrough]
            get
            {
                return this.accessModifierPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                AccessModifierPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Parsed from "Public", matching the DefaultValue attribute above.
        /// </summary>
        private AccessModifier accessModifierPropertyStorage = SerializationUtilities.GetValue<AccessModifier>("Public");

        /// <summary>
        /// </summary>
        internal sealed class AccessModifierPropertyHandler : DomainPropertyValueHandler<DataContext, AccessModifier>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private AccessModifierPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return AccessModifierDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for AccessModifier
            /// </summary>
            public sealed override AccessModifier GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.accessModifierPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for AccessModifier
            /// </summary>
            public sealed override void SetValue(DataContext element, AccessModifier newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                AccessModifier oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.accessModifierPropertyStorage = newValue;
                    // After the field is written, listeners receive the old and new access
                    // modifiers.
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly AccessModifierPropertyHandler Instance = new AccessModifierPropertyHandler();
        }
        #endregion //AccessModifier Domain Property code

        #region BaseType Domain Property code

        /// <summary>
        /// Free text that IDatabase.BaseType hands to the code generator as is. No check is made
        /// that it names a real type.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/BaseType.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/BaseType.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("079ad76b-389b-4458-80e0-94492e484ffb")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/BaseType.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string BaseType
        {
            [DebuggerStepThrough]
            get
            {
                return this.baseTypePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                BaseTypePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Starts empty. An empty base type passes through IDatabase.BaseType unchanged.
        /// </summary>
        private string baseTypePropertyStorage = string.Empty;

        /// <summary>
        /// </summary>
        internal sealed class BaseTypePropertyHandler : DomainPropertyValueHandler<DataContext, string>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private BaseTypePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return BaseTypeDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for BaseType
            /// </summary>
            public sealed override string GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.baseTypePropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for BaseType
            /// </summary>
            public sealed override void SetValue(DataContext element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                string oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    // Any string, including null, is stored as given.
                    element.baseTypePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly BaseTypePropertyHandler Instance = new BaseTypePropertyHandler();
        }
        #endregion //BaseType Domain Property code

        #region Serialization Domain Property code

        /// <summary>
        /// DefaultValue "None" matches the parsed field initializer. IDatabase.Serialization passes
        /// the value to the generator as LannoTo.CodeGenerator.SerializationMode through an
        /// explicit cast.
        /// </summary>
        [DefaultValue(typeof(SerializationMode), "None")]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/Serialization.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/Serialization.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("d65f8519-8d8c-415b-a054-94db864db77f")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/Serialization.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public SerializationMode Serialization
        {
            [DebuggerStepThrough]
            get
            {
                return this.serializationPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                SerializationPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Initialized by parsing "None", the same text as the DefaultValue attribute.
        /// </summary>
        private SerializationMode serializationPropertyStorage = SerializationUtilities.GetValue<SerializationMode>("None");

        /// <summary>
        /// </summary>
        internal sealed class SerializationPropertyHandler : DomainPropertyValueHandler<DataContext, SerializationMode>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private SerializationPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return SerializationDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for Serialization
            /// </summary>
            public sealed override SerializationMode GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.serializationPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for Serialization
            /// </summary>
            public sealed override void SetValue(DataContext element, SerializationMode newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                SerializationMode oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    // Stored without any range check on the enum value.
                    element.serializationPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly SerializationPropertyHandler Instance = new SerializationPropertyHandler();
        }
        #endregion //Serialization Domain Property code

        #region Provider Domain Property code

        /// <summary>
        /// Custom storage whose getter can fill in a default from Framework. ProviderTypeConverter
        /// lists the choices offered for the current framework.
        /// </summary>
        [DomainObjectId("e79b1ceb-e653-4840-af74-d25ec38a7723")]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
        [TypeConverter(typeof(ProviderTypeConverter))]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/Provider.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/Provider.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/Provider.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string Provider
        {
            [DebuggerStepThrough]
            get
            {
                // Reads go through the handler to GetProviderValue, which may write a default into
                // the backing field during the read.
                return ProviderPropertyHandler.Instance.GetValue(this);
            }
            [DebuggerStepThrough]
            set
            {
                ProviderPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// </summary>
        internal sealed class ProviderPropertyHandler : DomainPropertyValueHandler<DataContext, string>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private ProviderPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return ProviderDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for Provider
            /// </summary>
            public sealed override string GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                // GetProviderValue may assign the NHibernate default dialect on its first read, so
                // this getter can change state.
                return element.GetProviderValue();
            }
            /// <summary>
            /// SetValue implementation for Provider
            /// </summary>
            public sealed override void SetValue(DataContext element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                // Reading the old value can itself store the default provider when Framework is
                // NHibernate and nothing is set yet.
                string oldValue = GetValue(element);

                // With Framework NHibernate, setting "" compares the stored default dialect with
                // "", finds them different, and goes on to store "".
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetProviderValue(newValue);
                    // The read-back value is reported. In the NHibernate case above, storing "" is
                    // followed by a read that puts the default dialect back, so listeners see the
                    // dialect as the new value.
                    this.ValueChanged(element, oldValue, element.GetProviderValue());
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly ProviderPropertyHandler Instance = new ProviderPropertyHandler();
        }
        #endregion //Provider Domain Property code

        #region ExternalMapping Domain Property code

        /// <summary>
        /// A plain flag with a field-backed getter. It starts false because the bool field is left
        /// at its default.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/ExternalMapping.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/ExternalMapping.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("45c3fa45-d351-445d-8a1f-732f823fdee9")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/ExternalMapping.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public bool ExternalMapping
        {
            [DebuggerStepThrough]
            get
            {
                return this.externalMappingPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                ExternalMappingPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// No initializer, so new elements start with ExternalMapping false.
        /// </summary>
        private bool externalMappingPropertyStorage;

        /// <summary>
        /// </summary>
        internal sealed class ExternalMappingPropertyHandler : DomainPropertyValueHandler<DataContext, bool>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private ExternalMappingPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return ExternalMappingDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for ExternalMapping
            /// </summary>
            public sealed override bool GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.externalMappingPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for ExternalMapping
            /// </summary>
            public sealed override void SetValue(DataContext element, bool newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                bool oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.externalMappingPropertyStorage = newValue;
                    // Bool change: this runs only when the flag actually flips.
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly ExternalMappingPropertyHandler Instance = new ExternalMappingPropertyHandler();
        }
        #endregion //ExternalMapping Domain Property code

        #region EntityBase Domain Property code

        /// <summary>
        /// Free-text setting stored as entered, with an empty string as the default.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/EntityBase.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/EntityBase.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("6faa1a8c-0109-4fbc-ac8a-9178d22f4e0a")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/EntityBase.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string EntityBase
        {
            [DebuggerStepThrough]
            get
            {
                return this.entityBasePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                EntityBasePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private string entityBasePropertyStorage = string.Empty;

        /// <summary>
        /// </summary>
        internal sealed class EntityBasePropertyHandler : DomainPropertyValueHandler<DataContext, string>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private EntityBasePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return EntityBaseDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for EntityBase
            /// </summary>
            public sealed override string GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.entityBasePropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for EntityBase
            /// </summary>
            public sealed override void SetValue(DataContext element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                string oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    // Stored without validation, so null is accepted.
                    element.entityBasePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly EntityBasePropertyHandler Instance = new EntityBasePropertyHandler();
        }
        #endregion //EntityBase Domain Property code

        #region ImportNamespaces Domain Property code

        /// <summary>
        /// Hidden and read-only in the grid, so it can be changed only from code. The
        /// StringCollectionEditor is named by an assembly-qualified string. Whatever list it
        /// represents is kept in one string.
        /// </summary>
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [Browsable(false)]
        [ReadOnly(true)]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/ImportNamespaces.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/ImportNamespaces.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("6b4f5480-c6d5-4391-b345-a2739c503e61")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/ImportNamespaces.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string ImportNamespaces
        {
            [DebuggerStepThrough]
            get
            {
                return this.importNamespacesPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                ImportNamespacesPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Starts empty.
        /// </summary>
        private string importNamespacesPropertyStorage = string.Empty;

        /// <summary>
        /// </summary>
        internal sealed class ImportNamespacesPropertyHandler : DomainPropertyValueHandler<DataContext, string>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private ImportNamespacesPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return ImportNamespacesDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for ImportNamespaces
            /// </summary>
            public sealed override string GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.importNamespacesPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for ImportNamespaces
            /// </summary>
            public sealed override void SetValue(DataContext element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                string oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    // The whole string is replaced at once, so one change notification covers the
                    // complete value.
                    element.importNamespacesPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly ImportNamespacesPropertyHandler Instance = new ImportNamespacesPropertyHandler();
        }
        #endregion //ImportNamespaces Domain Property code

        #region ChineseCharacterToPinyin Domain Property code

        /// <summary>
        /// A plain bool option that defaults to false. Nothing in this class reads it; it is stored
        /// and serialized like the other flags.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/ChineseCharacterToPinyin.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/ChineseCharacterToPinyin.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("3d26914b-c0fc-4442-9c3d-efaa54141561")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/ChineseCharacterToPinyin.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public bool ChineseCharacterToPinyin
        {
            [DebuggerStepThrough]
            get
            {
                return this.chineseCharacterToPinyinPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                ChineseCharacterToPinyinPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Left at false until set.
        /// </summary>
        private bool chineseCharacterToPinyinPropertyStorage;

        /// <summary>
        /// </summary>
        internal sealed class ChineseCharacterToPinyinPropertyHandler : DomainPropertyValueHandler<DataContext, bool>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private ChineseCharacterToPinyinPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return ChineseCharacterToPinyinDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for ChineseCharacterToPinyin
            /// </summary>
            public sealed override bool GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.chineseCharacterToPinyinPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for ChineseCharacterToPinyin
            /// </summary>
            public sealed override void SetValue(DataContext element, bool newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                bool oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.chineseCharacterToPinyinPropertyStorage = newValue;
                    // As with every handler here, notification happens only when the value flips.
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly ChineseCharacterToPinyinPropertyHandler Instance = new ChineseCharacterToPinyinPropertyHandler();
        }
        #endregion //ChineseCharacterToPinyin Domain Property code

        #region TargetProjects Domain Property code

        /// <summary>
        /// Edited in the grid through the modal TargetProjectsEditor. The stored text is project
        /// names joined with ':'.
        /// </summary>
        [Editor(typeof(TargetProjectsEditor), typeof(UITypeEditor))]
        [DomainObjectId("97964c6e-cc6d-46d2-9adb-1ade9f2c1b17")]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/TargetProjects.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/TargetProjects.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/TargetProjects.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string TargetProjects
        {
            [DebuggerStepThrough]
            get
            {
                return this.targetProjectsPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                TargetProjectsPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Empty means no projects are selected. The editor receives this string as its starting
        /// value.
        /// </summary>
        private string targetProjectsPropertyStorage = string.Empty;

        /// <summary>
        /// </summary>
        internal sealed class TargetProjectsPropertyHandler : DomainPropertyValueHandler<DataContext, string>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private TargetProjectsPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return TargetProjectsDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for TargetProjects
            /// </summary>
            public sealed override string GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.targetProjectsPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for TargetProjects
            /// </summary>
            public sealed override void SetValue(DataContext element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                string oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    // The editor's joined string is stored as is; the handler does not split it or
                    // check it.
                    element.targetProjectsPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly TargetProjectsPropertyHandler Instance = new TargetProjectsPropertyHandler();
        }
        #endregion //TargetProjects Domain Property code

        #region ShowSql Domain Property code

        /// <summary>
        /// A bool option, false by default.
        /// </summary>
        [DescriptionResource("LannoTo.ORDesigner.DataContext/ShowSql.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("f2f7fef9-3975-4ac7-984a-2b5de13aad67")]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/ShowSql.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/ShowSql.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public bool ShowSql
        {
            [DebuggerStepThrough]
            get
            {
                return this.showSqlPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                ShowSqlPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// No initializer, so it starts false.
        /// </summary>
        private bool showSqlPropertyStorage;

        /// <summary>
        /// </summary>
        internal sealed class ShowSqlPropertyHandler : DomainPropertyValueHandler<DataContext, bool>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private ShowSqlPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return ShowSqlDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for ShowSql
            /// </summary>
            public sealed override bool GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.showSqlPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for ShowSql
            /// </summary>
            public sealed override void SetValue(DataContext element, bool newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                bool oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.showSqlPropertyStorage = newValue;
                    // Raised only when the flag flips.
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly ShowSqlPropertyHandler Instance = new ShowSqlPropertyHandler();
        }
        #endregion //ShowSql Domain Property code

        #region CommandTimeout Domain Property code

        /// <summary>
        /// DefaultValue 10 must match the field initializer of 10. Any int is accepted, zero and
        /// negatives included, because the handler performs no range check.
        /// </summary>
        [DefaultValue(10)]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/CommandTimeout.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("7ad20d88-5afc-40e8-98db-7501cde34abb")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/CommandTimeout.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/CommandTimeout.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public int CommandTimeout
        {
            [DebuggerStepThrough]
            get
            {
                return this.commandTimeoutPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                CommandTimeoutPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Initialized to 10 to match the DefaultValue attribute.
        /// </summary>
        private int commandTimeoutPropertyStorage = 10;

        /// <summary>
        /// </summary>
        internal sealed class CommandTimeoutPropertyHandler : DomainPropertyValueHandler<DataContext, int>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private CommandTimeoutPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return CommandTimeoutDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for CommandTimeout
            /// </summary>
            public sealed override int GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.commandTimeoutPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for CommandTimeout
            /// </summary>
            public sealed override void SetValue(DataContext element, int newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                int oldValue = GetValue(element);

                // Integer comparison: setting 10 on a fresh element raises nothing, while setting
                // 30 raises ValueChanging(10, 30) and then ValueChanged(10, 30).
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.commandTimeoutPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly CommandTimeoutPropertyHandler Instance = new CommandTimeoutPropertyHandler();
        }
        #endregion //CommandTimeout Domain Property code

        #region ProxyFactoryClass Domain Property code

        /// <summary>
        /// Holds a System.Type chosen from ProxyFactoryClassConverter's list. It starts null,
        /// meaning nothing is chosen.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/ProxyFactoryClass.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/ProxyFactoryClass.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("c3278c23-6e0e-43c9-beaf-5cfee6ecdc20")]
        [TypeConverter(typeof(ProxyFactoryClassConverter))]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/ProxyFactoryClass.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public System.Type ProxyFactoryClass
        {
            [DebuggerStepThrough]
            get
            {
                return this.proxyFactoryClassPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                ProxyFactoryClassPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Null until a type is chosen.
        /// </summary>
        private Type proxyFactoryClassPropertyStorage;

        /// <summary>
        /// </summary>
        internal sealed class ProxyFactoryClassPropertyHandler : DomainPropertyValueHandler<DataContext, System.Type>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private ProxyFactoryClassPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return ProxyFactoryClassDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for ProxyFactoryClass
            /// </summary>
            public sealed override System.Type GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.proxyFactoryClassPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for ProxyFactoryClass
            /// </summary>
            public sealed override void SetValue(DataContext element, System.Type newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                System.Type oldValue = GetValue(element);

                // Type comparison: choosing the same Type object again raises no events.
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.proxyFactoryClassPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly ProxyFactoryClassPropertyHandler Instance = new ProxyFactoryClassPropertyHandler();
        }
        #endregion //ProxyFactoryClass Domain Property code

        #region DriverClass Domain Property code

        /// <summary>
        /// A Type whose choices come from DriverClassConverter, which lists types by their short
        /// name.
        /// </summary>
        [DomainObjectId("993c0502-79ef-44c2-839b-d0ecd4fccc9f")]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/DriverClass.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/DriverClass.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [TypeConverter(typeof(DriverClassConverter))]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/DriverClass.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public Type DriverClass
        {
            [DebuggerStepThrough]
            get
            {
                return this.driverClassPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                DriverClassPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Null until a driver type is chosen.
        /// </summary>
        private Type driverClassPropertyStorage;

        /// <summary>
        /// </summary>
        internal sealed class DriverClassPropertyHandler : DomainPropertyValueHandler<DataContext, System.Type>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private DriverClassPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DriverClassDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for DriverClass
            /// </summary>
            public sealed override System.Type GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.driverClassPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for DriverClass
            /// </summary>
            public sealed override void SetValue(DataContext element, System.Type newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                System.Type oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    // The chosen Type is stored without checks.
                    element.driverClassPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly DriverClassPropertyHandler Instance = new DriverClassPropertyHandler();
        }
        #endregion //DriverClass Domain Property code

        #region PerClassPerFile Domain Property code

        /// <summary>
        /// A bool option, false by default.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/PerClassPerFile.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/PerClassPerFile.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("c7dac420-7143-44d5-8035-53aacb7072ed")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/PerClassPerFile.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public bool PerClassPerFile
        {
            [DebuggerStepThrough]
            get
            {
                return this.perClassPerFilePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                PerClassPerFilePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Left at false until set.
        /// </summary>
        private bool perClassPerFilePropertyStorage;

        /// <summary>
        /// </summary>
        internal sealed class PerClassPerFilePropertyHandler : DomainPropertyValueHandler<DataContext, bool>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private PerClassPerFilePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return PerClassPerFileDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for PerClassPerFile
            /// </summary>
            public sealed override bool GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.perClassPerFilePropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for PerClassPerFile
            /// </summary>
            public sealed override void SetValue(DataContext element, bool newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                bool oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.perClassPerFilePropertyStorage = newValue;
                    // Only a real flip reaches this notification.
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly PerClassPerFilePropertyHandler Instance = new PerClassPerFilePropertyHandler();
        }
        #endregion //PerClassPerFile Domain Property code

        #region MappingType Domain Property code

        /// <summary>
        /// Custom storage. The getter settles the value on first read from Framework: Xml for
        /// NHibernate, Attribute otherwise. MappingTypeConverter supplies the three display names.
        /// </summary>
        [DomainObjectId("32a21de0-b834-4eea-bb2c-72b972831026")]
        [DefaultValue(typeof(MappingType), "Attribute")]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.CustomStorage)]
        [CategoryResource("LannoTo.ORDesigner.DataContext/MappingType.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [TypeConverter(typeof(MappingTypeConverter))]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/MappingType.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/MappingType.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public MappingType MappingType
        {
            [DebuggerStepThrough]
            get
            {
                // Reads go through the handler so that the framework-dependent default is fixed in
                // place on first access.
                return MappingTypePropertyHandler.Instance.GetValue(this);
            }
            [DebuggerStepThrough]
            set
            {
                MappingTypePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// </summary>
        internal sealed class MappingTypePropertyHandler : DomainPropertyValueHandler<DataContext, MappingType>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private MappingTypePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return MappingTypeDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for MappingType
            /// </summary>
            public sealed override MappingType GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                // GetMappingTypeValue stores its chosen default into the nullable field, so later
                // Framework changes do not alter an already settled value.
                return element.GetMappingTypeValue();
            }
            /// <summary>
            /// SetValue implementation for MappingType
            /// </summary>
            public sealed override void SetValue(DataContext element, MappingType newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                // The old value comes from the getter, which may itself settle the default before
                // the comparison.
                MappingType oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetMappingTypeValue(newValue);
                    // The read-back value always equals newValue here, because the setter stores a
                    // non-null value.
                    this.ValueChanged(element, oldValue, element.GetMappingTypeValue());
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly MappingTypePropertyHandler Instance = new MappingTypePropertyHandler();
        }
        #endregion //MappingType Domain Property code

        #region AutoProperties Domain Property code

        /// <summary>
        /// A bool option, false by default.
        /// </summary>
        [DomainObjectId("f4564fef-dd24-4b5f-8003-ea4a59010cb6")]
        [DescriptionResource("LannoTo.ORDesigner.DataContext/AutoProperties.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("LannoTo.ORDesigner.DataContext/AutoProperties.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataContext/AutoProperties.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public bool AutoProperties
        {
            [DebuggerStepThrough]
            get
            {
                return this.autoPropertiesPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                AutoPropertiesPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Left at false until set.
        /// </summary>
        private bool autoPropertiesPropertyStorage;

        /// <summary>
        /// </summary>
        internal sealed class AutoPropertiesPropertyHandler : DomainPropertyValueHandler<DataContext, bool>
        {
            #region Constructor, domain property id
            /// <summary>
            /// Private constructor for the singleton
            /// </summary>
            private AutoPropertiesPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return AutoPropertiesDomainPropertyId;
                }
            }

            #endregion
            #region Value accessors
            /// <summary>
            /// GetValue implementation for AutoProperties
            /// </summary>
            public sealed override bool GetValue(DataContext element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                return element.autoPropertiesPropertyStorage;
            }
            /// <summary>
            /// SetValue implementation for AutoProperties
            /// </summary>
            public sealed override void SetValue(DataContext element, bool newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                bool oldValue = GetValue(element);

                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.autoPropertiesPropertyStorage = newValue;
                    // Raised only when the flag changes.
                    this.ValueChanged(element, oldValue, newValue);
                }
            }
            #endregion // Value accessors

            /// <summary>
            /// Singleton instance
            /// </summary>
            public static readonly AutoPropertiesPropertyHandler Instance = new AutoPropertiesPropertyHandler();
        }
        #endregion //AutoProperties Domain Property code

        #region DataContext domain role

        /// <summary>
        /// The data classes linked to this data context.
        /// </summary>
        public virtual LinkedElementCollection<DataClass> Elements
        {
            [DebuggerStepThrough]
            get
            {
                // Each read builds a fresh collection over the DataContextHasElements links from
                // this element's role. Nothing is cached, and adding to or removing from it
                // changes the links themselves.
                return new LinkedElementCollection<DataClass>(this, DataContextHasElements.DataContextDomainRoleId);
            }
        }

        /// <summary>
        /// The related methods linked to this data context.
        /// </summary>
        public virtual LinkedElementCollection<RelatedMethod> RelatedMethod
        {
            [DebuggerStepThrough]
            get
            {
                // Built anew on each read over the DataContextHasRelatedMethods links, like
                // Elements.
                return new LinkedElementCollection<RelatedMethod>(this, DataContextHasRelatedMethods.DataContextDomainRoleId);
            }
        }
        #endregion //DataContext domain role


        #region DesignConnection domain role

        /// <summary>
        /// Get or set the element related through <see cref="DataContextHasDesignConnection"/>.
        /// </summary>
        internal virtual DesignConnection DesignConnection
        {
            [DebuggerStepThrough]
            get
            {
                // Returns the one DesignConnection linked through DataContextHasDesignConnection,
                // or null when there is none. Callers throughout the class check for null before
                // using it.
                return DomainRoleInfo.GetLinkedElement(this, DataContextHasDesignConnection.DesignConnectionDomainRoleId) as DesignConnection;
            }
            [DebuggerStepThrough]
            set
            {
                // Assigning links the given connection in place of the current one.
                // CreateDesignConnectionIfNull does this inside a store transaction.
                DomainRoleInfo.SetLinkedElement(this, DataContextHasDesignConnection.DesignConnectionDomainRoleId, value);
            }
        }

        #endregion //DesignConnection domain role

        #region Merge support methods
        /// <summary>
        /// Determine if <paramref name="rootElement"/> is mergeable to 
        /// this data context
        /// </summary>
        /// <param name="rootElement">The proto element root domain class. It could be null.</param>
        /// <param name="elementGroupPrototype">The proto element group</param>
        /// <returns>true if the specified root element class is derived
        /// from DataClassBase</returns>
        protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
        {
            // The prototype group is required. The root element may be null, in which case the
            // decision is left to the base class.
            if (elementGroupPrototype == null)
            {
                throw new ArgumentNullException("elementGroupPrototype");
            }

            if (rootElement != null)
            {
                // Looks up the prototype's domain class in this partition's data directory so that
                // inheritance can be tested.
                DomainClassInfo protoRootClass = Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);

                // Any class derived from DataClassBase can be merged, which lets a data-class
                // prototype be dropped onto the context.
                if (protoRootClass.IsDerivedFrom(DataClassBase.DomainClassId))
                {
                    return true;
                }
            }

            // Other prototypes, and a null root, fall back to the base rules.
            return base.CanMerge(rootElement, elementGroupPrototype);
        }

        /// <summary>
        /// Called to connect a merged element to its parent element(s) when a ProtoElement is merged. 
        /// </summary>
        /// <param name="sourceElement">The element to connect.</param>
        /// <param name="elementGroup">The parent group of the element to connect</param>
        protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
        {
            if (sourceElement == null)
            {
                throw new ArgumentNullException("sourceElement");
            }

            // Only a DataClass is linked here. Other merged elements, including other
            // DataClassBase kinds, go to the base implementation.
            DataClass dataClass = sourceElement as DataClass;
            if (dataClass != null)
            {
                // Adding to Elements creates the DataContextHasElements link, which is what
                // parents the new class under this context.
                this.Elements.Add(dataClass);
            }
            else
            {
                base.MergeRelate(sourceElement, elementGroup);
            }
        }

        /// <summary>
        /// Called to disconnect the specified <paramref name="sourceElement"/> from its parent or children.
        /// </summary>
        protected override void MergeDisconnect(ModelElement sourceElement)
        {
            if (sourceElement == null)
            {
                throw new ArgumentNullException("sourceElement");
            }

            // Only the DataClass case is handled here; every other element goes to the base
            // implementation.
            DataClass dataClass = sourceElement as DataClass;
            if (dataClass != null)
            {
                // Every link between this context and the class is removed, so duplicate links are
                // cleared as well.
                foreach (DataContextHasElements link in DataContextHasElements.GetLinks(this, dataClass))
                {
                    // Both role ids are passed to Delete so that deletion does not spread from the
                    // link to either end. Only the link goes; the context and the class stay.
                    link.Delete(DataContextHasElements.DataContextDomainRoleId, DataContextHasElements.ElementDomainRoleId);
                }
            }
            else
            {
                base.MergeDisconnect(sourceElement);
            }
        }
        #endregion // Merge support methods

        #region internal prop
        internal List<string> functionIDList = new List<string>();
        /// <summary>
        /// Set and cleared by ConnectionChangeTransaction. While it is true, PropertyChangedHandler
        /// skips pushing connection changes to MyDataSource.
        /// </summary>
        public bool _IgnoreConnectionChange;

        //cache default name
        private string _defaultName;
        /// <summary>
        /// Reset to false when a ConnectionChangeTransaction starts and set true when
        /// SettingsPropertyName really changes. The transaction's Dispose passes it to
        /// UpdateConnectionToSetting.
        /// </summary>
        public bool _SettingNameChanged;

        internal ORDesignerCodeFileHelper _codeFileHelper;
        /// <summary>
        /// Cache behind the codeDomProvider property. It is filled from the project on first read.
        /// </summary>
        internal CodeDomProvider _codeDomProvider;

        /// <summary>
        /// Backing field for EntityNamespace. Null is allowed here and reads back as an empty
        /// string.
        /// </summary>
        private string entityNamespace;
        /// <summary>
        /// Backing field for ContextNamespace, with the same null-to-empty read rule.
        /// </summary>
        private string contextNamespace;
        /// <summary>
        /// Starts as Framework.LannoTo. Framework decides the defaults that GetProviderValue and
        /// GetMappingTypeValue settle on.
        /// </summary>
        private Framework framework = Framework.LannoTo;

        public IDocument CurrentDocument;
        public bool LoadedWithoutDesigner;
        /// <summary>
        /// Created in the constructor, so every instance has one from the start.
        /// </summary>
        internal ORClipboard.PasteHelper PasteHelper;

        internal ORDesignerCodeFileHelper CodeFileHelper
        {
            get
            {
                DesignUtils.IsSerializingTransaction(this);
                return _codeFileHelper;
            }
            set
            {
                _codeFileHelper = value;
            }
        }

        /// <summary>
        /// Counts entity classes and stops at the second. For example, [entity, plain, entity]
        /// returns true on the third item. An empty model or a model with a single entity returns
        /// false.
        /// </summary>
        internal bool ContainsTwoEntityClasses
        {
            get
            {
                int count = 0;
                foreach (DataClass dataClass in Elements)
                {
                    if (dataClass.IsEntityClass)
                    {
                        count++;
                        if (count >= 2)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns on the first entity class it finds, and false when Elements is empty.
        /// </summary>
        internal bool ContainsEntityClasses
        {
            get
            {
                foreach (DataClass dataClass in Elements)
                {
                    if (dataClass.IsEntityClass)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal Microsoft.VisualStudio.Modeling.Shell.ModelingErrorListProvider ErrorListProvider
        {
            get;
            set;
        }

        /// <summary>
        /// A deferred iterator that yields only the DataClass children, read from Elements at
        /// enumeration time. Related methods are not included.
        /// </summary>
        public IEnumerable<ModelElement> ElementsInClassScope
        {
            get
            {
                foreach (DataClass dataClass in Elements)
                {
                    yield return dataClass;
                }
            }
        }

        #endregion

        #region constructor
        /// <summary>
        /// DataContext Constructor
        /// </summary>
        /// <param name="partition"></param>
        /// <param name="propertyAssignments"></param>
        [DebuggerStepThrough]
        public DataContext(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
            // Every instance gets a PasteHelper. _defaultName starts empty and stays so until
            // SetDefaultNameFromFilename runs.
            this.PasteHelper = new ORClipboard.PasteHelper();
            this._defaultName = string.Empty;
        }

        /// <summary>
        /// DataContext Constructor
        /// </summary>
        /// <param name="store"></param>
        /// <param name="propertyAssignments"></param>
        [DebuggerStepThrough]
        public DataContext(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store == null ? null : store.DefaultPartition, propertyAssignments)
        {
        }

        #endregion

        #region Namespaces

        /// <summary>
        /// Maps a null backing field to an empty string, so EntityNamespace never reads as null.
        /// </summary>
        internal string GetEntityNamespaceValue()
        {
            if (entityNamespace == null)
            {
                return string.Empty;
            }
            return entityNamespace;
        }

        /// <summary>
        /// Stores the value as given, including null. The getter hides a null afterwards.
        /// </summary>
        internal void SetEntityNamespaceValue(string newValue)
        {
            entityNamespace = newValue;
        }

        /// <summary>
        /// Same null-to-empty rule as the entity namespace.
        /// </summary>
        internal string GetContextNamespaceValue()
        {
            if (contextNamespace == null)
            {
                return string.Empty;
            }
            return contextNamespace;
        }

        /// <summary>
        /// Stores the value as given, null included.
        /// </summary>
        internal void SetContextNamespaceValue(string newValue)
        {
            contextNamespace = newValue;
        }

        #endregion

        #region DataSource
        private DatabaseSourceWithMeta _MyDataSource;
        /// <summary>
        /// Reading creates the data source if it is missing, so callers do not need to call
        /// AssureDataSource first. The setter assigns without any such step.
        /// </summary>
        internal DatabaseSourceWithMeta MyDataSource
        {
            get
            {
                // This lazy creation also creates the design connection when needed, so the first
                // read can open a store transaction.
                AssureDataSource();
                return _MyDataSource;
            }
            set
            {
                _MyDataSource = value;
            }
        }

        #endregion //Schema

        /// <summary>
        /// An enumeration of available classes and
        /// methods in this datacontext.  This is used
        /// for name conflict resolution.
        /// </summary>
        public IEnumerable<string> GeneratedElementNames
        {
            // Enumeration is deferred: names are read from Elements and RelatedMethod only when
            // the sequence is walked.
            get
            {
                foreach (DataClass dataClass in Elements)
                {
                    yield return dataClass.Name;

                    foreach (RelatedMethod method in RelatedMethod)
                    {
                        yield return method.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Hitting the connection string causes a full repaint of all
        /// the classes.  We supress this until the transaction completes.
        /// We may still want to ignore these events, but don't think
        /// that we can read settings and donn't want to lose the connection string.
        /// </summary>
        class ConnectionChangeTransaction : IDisposable
        {
            /// <summary>
            /// The context whose flags this scope sets and clears.
            /// </summary>
            readonly DataContext dc;
            /// <summary>
            /// Chooses whether Dispose pushes one connection update once the scope ends.
            /// </summary>
            readonly bool NotifyChanges;


            /// <summary>
            /// Opening a scope mutes connection handling and clears _SettingNameChanged, so only
            /// setting-name changes made inside this scope are reported when it closes.
            /// </summary>
            public ConnectionChangeTransaction(DataContext dc, bool NotifyChanges)
            {
                this.dc = dc;
                this.NotifyChanges = NotifyChanges;
                // While this is true, the AppInformation, ConnectionString and
                // SettingsPropertyName cases skip their immediate UpdateConnectionToSetting calls.
                dc._IgnoreConnectionChange = true;

                dc._SettingNameChanged = false;
            }

            /// <summary>
            /// The flag is a plain bool, not a count, so a nested scope's Dispose clears it for the
            /// outer scope too.
            /// </summary>
            public void Dispose()
            {
                dc._IgnoreConnectionChange = false;

                if (NotifyChanges)
                {
                    // One update replaces the many that would have fired during the scope. It
                    // passes whether the setting name changed inside the scope.
                    dc.MyDataSource.UpdateConnectionToSetting(dc._SettingNameChanged);
                }
            }
        }

        /// <summary>
        /// Call this when you want to ignore connection setting changed events until the
        /// transaction completes.
        /// </summary>
        public IDisposable StartConnectionTransactionWithoutNotify
        {
            get
            {
                // Each read starts a new scope and sets the flag at once. Use it as using
                // (dc.StartConnectionTransactionWithoutNotify) { ... } so that Dispose always
                // runs.
                return new ConnectionChangeTransaction(this, false);
            }
        }

        /// <summary>
        /// Call this when you want to ignore connection setting changed events until the
        /// transaction completes.
        /// </summary>
        public IDisposable StartConnectionTransaction
        {
            get
            {
                // Like the variant above, but Dispose also calls UpdateConnectionToSetting once
                // the changes are finished.
                return new ConnectionChangeTransaction(this, true);
            }
        }

        #region Framework

        /// <summary>
        /// Lazily asks MyProjectUtil for the project's CodeDomProvider and caches it. Setting null
        /// makes the next read fetch it again.
        /// </summary>
        internal CodeDomProvider codeDomProvider
        {
            get
            {
                if (_codeDomProvider == null)
                {
                    _codeDomProvider = MyProjectUtil.GetProjectCodeDomProvider();
                }

                return _codeDomProvider;
            }
            set
            {
                _codeDomProvider = value;
            }
        }

        /// <summary>
        /// Returns the cached name built by SetDefaultNameFromFilename. It is empty until that
        /// method runs.
        /// </summary>
        internal override string defaultName
        {
            get
            {
                return _defaultName;
            }
        }
        /// <summary>
        /// Shown read-only in the grid. The setter writes the field directly, without a handler, so
        /// no store change notification is raised. It also does not reset Provider or MappingType
        /// defaults that were already settled.
        /// </summary>
        [DisplayNameResource("Framework", typeof(Properties.DslResources), "LannoTo.ORDesigner.Properties.DslResources")]
        [ReadOnly(true)]
        [Browsable(true)]
        public Framework Framework
        {
            get
            {
                return framework;
            }
            set
            {
                framework = value;
            }
        }

        /// <summary>
        /// Null or empty means no provider has been chosen yet.
        /// </summary>
        private string provider;
        /// <summary>
        /// For NHibernate, an unset provider becomes "NHibernate.Dialect.MsSql2005Dialect" and is
        /// written into the field on this read. For other frameworks, the stored null or empty
        /// value is returned unchanged.
        /// </summary>
        internal string GetProviderValue()
        {
            if (string.IsNullOrEmpty(provider))
            {
                if (this.Framework == Framework.NHibernate)
                {
                    provider = "NHibernate.Dialect.MsSql2005Dialect";
                }
            }
            return provider;
        }
        /// <summary>
        /// Stores the value as given. An empty value is replaced by the NHibernate default on the
        /// next read only if Framework is NHibernate.
        /// </summary>
        internal void SetProviderValue(string newValue)
        {
            provider = newValue;
        }

        /// <summary>
        /// Null means no mapping type has been settled yet. The getter fills it in once.
        /// </summary>
        private MappingType? mappingType;
        /// <summary>
        /// First read with Framework NHibernate stores Xml; any other framework stores Attribute.
        /// After that, the stored value is returned regardless of later Framework changes.
        /// </summary>
        internal MappingType GetMappingTypeValue()
        {
            if (mappingType == null)
            {
                if (Framework == Framework.NHibernate)
                    mappingType = MappingType.Xml;
                else
                    mappingType = MappingType.Attribute;
            }
            return mappingType.Value;
        }

        /// <summary>
        /// Stores a concrete value, so the framework-based default no longer applies.
        /// </summary>
        internal void SetMappingTypeValue(MappingType value)
        {
            mappingType = value;
        }

        #endregion

        /// <summary>
        /// Model element type which is used in Windows Forms host control as filter for selecting elements in Properties window.
        /// </summary>
        public override ModelElementType ElementType
        {
            // Tells the Windows Forms host's Properties window filter that this element is the
            // data context.
            get { return ModelElementType.DataContext; }
        }


        #region methods

        /// <summary>
        /// Creates the data source only when the field is null. Calling it again is harmless.
        /// </summary>
        public void AssureDataSource()
        {
            if (_MyDataSource == null)
            {
                CreateDataSource();
            }
        }

        /// <summary>
        /// Builds the default name from the file name, for example "C:\models\Northwind.orm" gives
        /// "NorthwindDataContext". NamingUtils then adjusts the builder's text so it forms a valid
        /// identifier.
        /// </summary>
        internal void SetDefaultNameFromFilename(string filename)
        {
            // Clears the cached default name before the new one is computed.
            RemoveDefaultNameCache();

            StringBuilder defaultNameSB = new StringBuilder(Path.GetFileNameWithoutExtension(filename) + "DataContext");

            NamingUtils.MakeValidIdentifierLangIndependent(defaultNameSB);

            _defaultName = defaultNameSB.ToString();
        }

        /// <summary>
        /// Assigns the data source before creating the connection. CreateDesignConnectionIfNull
        /// calls AssureDataSource, which then finds the field already set and does not recurse back
        /// here.
        /// </summary>
        private void CreateDataSource()
        {
            MyDataSource = new DatabaseSourceWithMeta(this);

            CreateDesignConnectionIfNull();

            // After a connection exists, its design-time values are refreshed from the runtime
            // settings.
            if (DesignConnection != null)
            {
                DesignConnection.UpdateDesigntimeFromRuntime();
            }
        }

        /// <summary>
        /// Does nothing when a connection is already linked. Otherwise it creates and links a new
        /// DesignConnection in a store transaction of its own and commits it.
        /// </summary>
        internal void CreateDesignConnectionIfNull()
        {
            if (DesignConnection == null)
            {
                // The transaction is named with a resource string. Disposing it without Commit, as
                // happens when an exception is thrown first, discards the new connection.
                using (Transaction T = this.Store.TransactionManager.BeginTransaction(LannoTo.ORDesigner.Resources.ResourceStrings.Trans_CreateConnection))
                {
                    DesignConnection = new DesignConnection(this.Store, null);
                    T.Commit();
                }

                if (DesignConnection != null)
                {
                    // Makes sure a data source exists once a connection is linked. When called
                    // from CreateDataSource the source is already set, so this is a no-op.
                    AssureDataSource();
                }
            }
        }

        #region 与Key（包括主键、非空索引）相关的变更管理

        #region internal event
        /// <summary>
        /// Raised by OnPropertyChanged for every forwarded change, before the context's own
        /// handling runs.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs> PropertyChanged;
        #endregion

        /// <summary>
        /// 根据类名查找一个类 .
        /// </summary>
        /// <param name="existingClassName"></param>
        /// <returns></returns>
        internal DataClass FindDataClass(string existingClassName)
        {
            if (!string.IsNullOrEmpty(existingClassName))
            {
                foreach (DataClass dc in Elements)
                {
                    if (StringUtil.EqualValue(dc.Name, existingClassName, true))
                    {
                        return dc;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the class's Source when it is non-empty and its Name otherwise. For example, Source
        /// "" with Name "Customer" gives "Customer".
        /// </summary>
        private string GetTableName(DataClass dataClass)
        {
            if (string.IsNullOrEmpty(dataClass.Source))
            {
                return dataClass.Name;
            }
            else
            {
                return dataClass.Source;
            }
        }

        /// <summary>
        /// Uses the property's Source column when it is set and its Name otherwise.
        /// FindMemberProperty compares columns using this value.
        /// </summary>
        private string GetColumnName(MemberProperty memberProperty)
        {
            if (string.IsNullOrEmpty(memberProperty.Source))
            {
                return memberProperty.Name;
            }
            else
            {
                return memberProperty.Source;
            }
        }

        /// <summary>
        ///  根据MetaTable找DataClass .
        /// </summary>
        internal DataClass FindDataClass(IDBSchemaTable table)
        {
            // Of all classes mapped to the table, returns the first with no BaseClass, which is
            // the root of any inheritance chain. Returns null if no class, or only derived
            // classes, map to the table.
            IEnumerable<DataClass> dcs = FindDataClasses(table);

            return dcs.FirstOrDefault(o => o.BaseClass == null);
        }

        /// <summary>
        /// Builds a full list eagerly. Classes whose metatable cannot be resolved are skipped, and
        /// the MyDataSource read may create the data source.
        /// </summary>
        internal IEnumerable<DataClass> FindDataClasses(IDBSchemaTable rootTable)
        {
            List<DataClass> all = new List<DataClass>();

            foreach (DataClass dc in this.Elements)
            {
                var dcTable = MyDataSource.GetMetaTable(dc);

                if (dcTable != null && MyDataSource.IsSameTable(dcTable, rootTable))
                {
                    all.Add(dc);
                }
            }

            return all;
        }

        /// <summary>
        /// 根据column找属性 .
        /// </summary>
        internal MemberProperty FindMemberProperty(IDBSchemaTable table, IDBSchemaColumn column)
        {
            // The property is searched only on the root class found for the table.
            DataClass dc = FindDataClass(table);
            if (dc == null)
            {
                return null;
            }

            // Each property's column name (Source, or Name when Source is empty) is tested against
            // the schema column. The first match wins, and null means none matched.
            MemberProperty mp = dc.MemberProperty.FirstOrDefault(o => MyDataSource.IsSameColumn(column, GetColumnName(o)));
            return mp;
        }

        #endregion //变更管理

        #region event handlers

        /// <summary>
        /// Be called when design connection changed. Shedma rebuilded, meta changed. This method will rebuild DataClasses
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnExternalDataChanged(object sender, EventArgs e)
        {
            // A non-zero SuspendSchemaChangeNotification counts active suspensions, and while any
            // are active, external data changes are ignored.
            if (MyDataSource != null && MyDataSource.SuspendSchemaChangeNotification == 0)
            {
                MyDataSource.UpdateConnection();
            }
        }

        /// <summary>
        /// External subscribers are notified first, then the context applies its own connection
        /// handling.
        /// </summary>
        internal void OnPropertyChanged(object sender, ValueChangedEventArgs arg)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, arg);
            }

            PropertyChangedHandler(sender, arg);
        }

        private void PropertyChangedHandler(object sender, ValueChangedEventArgs arg)
        {
            // Only changes raised by the linked DesignConnection matter here. Changes from any
            // other sender are ignored.
            if (sender == DesignConnection)
            {
                switch (arg.PropertyName)
                {
                    // Outside a muted scope and outside serialization, this pushes the connection
                    // to settings at once. The cast requires a bool new value.
                    case "AppInformation":
                        if (!_IgnoreConnectionChange)
                        {
                            if (!DesignUtils.IsSerializingTransaction(this))
                            {
                                MyDataSource.UpdateConnectionToSetting(false);

                                // A true new value returns here, so the settings property name is
                                // kept; only a false value clears it below.
                                if ((bool)arg.Value.NewValue)
                                {
                                    //不清空 ,方便打补丁
                                    return;
                                }

                                DesignConnection.ClearSettingsPropertyName();


                            }
                        }
                        break;
                    case "ConnectionString":
                        // Same gating as AppInformation: nothing happens while a scope mutes
                        // connection changes or while the store is serializing.
                        if (!_IgnoreConnectionChange)
                        {
                            if (!DesignUtils.IsSerializingTransaction(this))
                            {
                                MyDataSource.UpdateConnectionToSetting(false);
                            }
                        }
                        break;
                    case "SettingsPropertyName":
                        {
                            // Arguments of another type give a null v, which is treated as a
                            // change.
                            ValueChangedEventArgs<string> v = arg as ValueChangedEventArgs<string>;

                            // Only an ordinal difference between old and new names counts.
                            // Renaming "Conn" to "conn" is therefore a change.
                            if (v == null || !v.Value.OldValue.Equals(v.Value.NewValue, StringComparison.Ordinal))
                            {
                                // Recorded even inside a muted scope, so
                                // ConnectionChangeTransaction.Dispose can report that the name
                                // changed.
                                _SettingNameChanged = true;
                                if (!_IgnoreConnectionChange)
                                {
                                    if (!DesignUtils.IsSerializingTransaction(this))
                                    {
                                        // Passes true to signal that the setting name itself
                                        // changed.
                                        MyDataSource.UpdateConnectionToSetting(true);
                                    }
                                }
                            }

                            break;
                        }
                    default:
                        break;
                }
            }
        }

        #endregion //event handlers

        #region private methods
        /// <summary>
        /// Releases the model builder and the data source when disposing. Both fields are set to
        /// null either way, so the lazy getters build new ones on their next read.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (modelBuilder != null)
                {
                    modelBuilder.Dispose();
                }
                if (_MyDataSource != null)
                {
                    _MyDataSource.Dispose();
                }
                GC.SuppressFinalize(this);
            }

            modelBuilder = null;
            _MyDataSource = null;
        }

        /// <summary>
        /// Always runs the disposing path.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion// private methods

        #endregion// methods


        #region IDataContext

        /// <summary>
        /// Delegates to the linked DesignConnection, so a connection must be linked first.
        /// </summary>
        void IDataContext.LoadConnectionFromSettings()
        {
            this.DesignConnection.LoadConnectionFromSettings();
        }

        /// <summary>
        /// Each read wraps the live Elements collection with this partition in a new MyCollection.
        /// </summary>
        public IObjectCollection<IDataClass> DataClasses
        {
            get { return new MyCollection<IDataClass, DataClass>(this.Elements, this.Partition); }
        }

        /// <summary>
        /// Wraps the live RelatedMethod collection the same way as DataClasses.
        /// </summary>
        public IObjectCollection<IMethod> Methods
        {
            get { return new MyCollection<IMethod, RelatedMethod>(this.RelatedMethod, this.Partition); }
        }

        /// <summary>
        /// The same linked DesignConnection, returned as an IObject; null when none is linked.
        /// </summary>
        IObject IDataContext.Connection
        {
            get { return DesignConnection; }
        }
        /// <summary>
        /// Cached builder; Dispose sets it to null.
        /// </summary>
        ModelBuilder modelBuilder;
        /// <summary>
        /// The first read ensures the data source exists before building, because the builder is
        /// created over this context. Later reads return the cached instance.
        /// </summary>
        public ModelBuilder ModelBuilder
        {
            get
            {
                if (modelBuilder == null)
                {
                    AssureDataSource();
                    modelBuilder = new ModelBuilder(this);
                }
                return modelBuilder;
            }
        }
        #endregion IDataContext

        #region IValiate children

        /// <summary>
        /// The mode argument is ignored; ElementValidators.ValidateDataContext runs the same checks
        /// for every mode.
        /// </summary>
        void IValidate.Validate(ValidationMode validationMode)
        {
            ElementValidators.ValidateDataContext(this);
        }

        /// <summary>
        /// Yields the connection first (if linked), then every data class, then every related
        /// method. Validation that walks these children follows that order.
        /// </summary>
        IEnumerable<ModelElement> IValidate.ChildElements
        {
            get
            {
                if (this.DesignConnection != null)
                {
                    yield return DesignConnection;
                }
                foreach (DataClass dc in Elements)
                {
                    yield return dc;
                }

                foreach (RelatedMethod method in this.RelatedMethod)
                {
                    yield return method;
                }
            }
        }

        #endregion //IValiate children

        #region Validate
        /// <summary>
        /// Runs when a model is opened or loaded. It feeds every element in the store through its
        /// domain model's simple moniker resolver, so elements that share a moniker are reported as
        /// errors.
        /// </summary>
        [ValidationMethod(ValidationCategories.Open | ValidationCategories.Load)]
        private void ValidateMonikerAmbiguity(ValidationContext context)
        {
            // The resolvers are keyed by domain model id. This method disposes them and clears the
            // dictionary when it finishes.
            IDictionary<Guid, IMonikerResolver> resolvers = ORDesignerSerializationHelper.Instance.GetMonikerResolvers(this.Store);

            foreach (ModelElement element in this.Store.ElementDirectory.AllElements)
            {
                var classInfo = element.GetDomainClass();
                // The element's domain model id selects which resolver should process it.
                var domainModelInfo = (DomainObjectInfo)classInfo.DomainModel;
                Guid domainModelId = domainModelInfo.Id;

                IMonikerResolver currentResolver = null;

                // Elements whose domain model has no resolver, or a null one, or a resolver that
                // is not a SimpleMonikerResolver, are skipped.
                if (resolvers.TryGetValue(domainModelId, out currentResolver))
                {
                    if (currentResolver != null)
                    {
                        SimpleMonikerResolver simpleResolver = currentResolver as SimpleMonikerResolver;
                        if (simpleResolver != null)
                        {
                            try
                            {
                                // A second element with an existing moniker makes the resolver
                                // throw AmbiguousMonikerException, which is caught below.
                                simpleResolver.ProcessAddedElement(element);
                            }
                            catch (AmbiguousMonikerException ex)
                            {
                                // The message combines the ambiguous moniker with the names of
                                // both clashing elements. Logging does not stop the loop, so every
                                // ambiguity is reported.
                                string message = string.Format(CultureInfo.CurrentCulture, ORDesignerDomainModel.SingletonResourceManager.GetString("AmbiguousMoniker"), ex.Moniker, SerializationUtilities.GetElementName(element), SerializationUtilities.GetElementName(ex.Element));
                                context.LogError(message, "AmbiguousMoniker", this, ex.Element);
                            }
                        }
                    }
                }
            }

            // Only SimpleMonikerResolver instances are disposed; others are just dropped when the
            // dictionary is cleared.
            foreach (IMonikerResolver resolver in resolvers.Values)
            {
                SimpleMonikerResolver simpleResolver = resolver as SimpleMonikerResolver;
                if (simpleResolver != null)
                {
                    simpleResolver.Dispose();
                }
            }
            resolvers.Clear();
        }
        #endregion //Validate


        #region INode

        /// <summary>
        /// Hands the BaseType property text to the code generator unchanged.
        /// </summary>
        string IDatabase.BaseType
        {
            get { return this.BaseType; }
        }

        /// <summary>
        /// Fallback chain: DatabaseName, then the element Name, then the connection string, then
        /// "Context". For example, an empty DatabaseName with Name "ShopDataContext" gives
        /// "ShopDataContext".
        /// </summary>
        string IDatabase.Name
        {
            get
            {
                if (!string.IsNullOrEmpty(DatabaseName))
                    return DatabaseName;
                if (!string.IsNullOrEmpty(Name))
                    return Name;

                if (DesignConnection != null)
                {
                    return DesignConnection.ConnectionString;
                }

                return "Context";
            }
        }

        /// <summary>
        /// The generated class name is the element's Name.
        /// </summary>
        public string Class
        {
            get { return this.Name; }
        }

        /// <summary>
        /// The linked DesignConnection as the generator's IConnection; null when none is linked.
        /// </summary>
        public IConnection Connection
        {
            get { return DesignConnection; }
        }

        #endregion //INode

        #region IDatabase

        /// <summary>
        /// Only methods that are StoredProcedure instances become functions; other method kinds are
        /// filtered out.
        /// </summary>
        IEnumerable<IFunction> IDatabase.Functions
        {
            get
            {
                foreach (StoredProcedure function in this.Methods.Items.OfType<StoredProcedure>())
                    yield return function;
            }
        }

        /// <summary>
        /// Yields entity classes that have no base class, so each inheritance hierarchy contributes
        /// only its root table.
        /// </summary>
        IEnumerable<ITable> IDatabase.Tables
        {
            get
            {
                foreach (DataClass dc in this.DataClasses.Items.OfType<DataClass>())
                {
                    if (dc.IsEntityClass && dc.BaseClass == null)
                        yield return dc;
                }
            }
        }

        Framework IDatabase.Framework
        {
            get
            {
                // The generator sees the same Framework value that decides the Provider and
                // MappingType defaults.
                return this.Framework;
            }
        }

        LannoTo.CodeGenerator.SerializationMode IDatabase.Serialization
        {
            // Casts the designer's value to the code generator's SerializationMode type.
            get { return (LannoTo.CodeGenerator.SerializationMode)this.Serialization; }
        }

        ClassModifier IDatabase.InheritanceModifier
        {
            get { return this.InheritanceModifier; }
        }

        string IDatabase.ContextNamespace
        {
            get { return this.ContextNamespace; }
        }

        string IDatabase.EntityNamespace
        {
            get { return this.EntityNamespace; }
        }

        /// <summary>
        /// Reads the containing project's DefaultNamespace property through DTE. Returns empty when
        /// there is no ProjectItem, no properties or a null value.
        /// </summary>
        private string GetProjectNamespace()
        {
            if (this.ProjectItem != null)
            {
                EnvDTE.Properties projectProperties = this.ProjectItem.ContainingProject.Properties;
                if (projectProperties != null)
                {
                    var defaultNsProperty = projectProperties.Item("DefaultNamespace");
                    var defaultNs = defaultNsProperty.Value;
                    if (defaultNs != null)
                        return defaultNs.ToString();
                }
            }

            return string.Empty;
        }

        public EnvDTE.ProjectItem ProjectItem
        {
            get;
            set;
        }
        public string AssemblyName
        {
            get;
            set;
        }

        #endregion //IDatabase

        /// <summary>
        /// Finds the owning DataContext for whatever object the property grid is editing. A null
        /// Instance returns null at once, without the fallback at the end.
        /// </summary>
        public static DataContext FindInstance(ITypeDescriptorContext context)
        {
            if (context.Instance == null)
                return null;

            DataContext dc = null;
            if (context.Instance is DataContext)
            {
                dc = (DataContext)context.Instance;
            }
            else if (context.Instance is DataClass)
            {
                // A data class reaches its context directly.
                dc = ((DataClass)context.Instance).DataContext;
            }
            else if (context.Instance is ORDesignerDiagram)
            {
                // A diagram's ModelElement is its DataContext.
                dc = ((ORDesignerDiagram)context.Instance).ModelElement;
            }
            else if (context.Instance is MemberProperty)
            {
                // A member property goes through its owning class.
                dc = ((MemberProperty)context.Instance).DataClass.DataContext;
            }
            else if (context.Instance is AssociationProperty)
            {
                Association reverseAssociation = ((AssociationProperty)context.Instance).ReverseAssociation;
                Association forwardAssociation = ((AssociationProperty)context.Instance).ForwardAssociation;

                // The reverse association is preferred and the forward one used only when it is
                // null.
                Association realAssociation = reverseAssociation ?? forwardAssociation;

                if (realAssociation != null)
                {
                    // Parent is preferred over Child when choosing which class leads to the
                    // context.
                    var theClass = realAssociation.Parent ?? realAssociation.Child;

                    if (theClass != null)
                        dc = theClass.DataContext;
                }
            }
            else if (context.Instance is Association)
            {
                Association association = (Association)context.Instance;

                var theClass = association.Parent ?? association.Child;

                if (theClass != null)
                    dc = theClass.DataContext;
            }

            // An unrecognized instance type, or a lookup that yields no context, falls back to
            // DiagramUtils.CurrentDataContext.
            if (dc == null)
            {
                dc = DiagramUtils.CurrentDataContext;
            }

            return dc;
        }

        /// <summary>
        /// Returns null when no context can be found, so converters pass a null framework to their
        /// providers.
        /// </summary>
        internal static Framework? GetFramework(ITypeDescriptorContext context)
        {
            DataContext dc = FindInstance(context);
            if (dc != null)
                return dc.Framework;

            return null;
        }

        #region Converter
        /// <summary>
        /// Lists SQL providers for the framework of the edited element's context. Names and values
        /// come from the same call in the same order, so the two methods must stay in step.
        /// </summary>
        class ProviderTypeConverter : LanguageDependentConverter
        {
            protected override string[] GetNames(ITypeDescriptorContext context)
            {
                Framework? framework = GetFramework(context);

                var providers = SqlProviders.GetSupportedProviders(framework);
                // Keys become the display names shown in the grid.
                return providers.Select(o => o.Key).ToArray();
            }

            protected override object[] GetValues(ITypeDescriptorContext context)
            {
                Framework? framework = GetFramework(context);

                var providers = SqlProviders.GetSupportedProviders(framework);
                // Values are what the grid assigns to Provider, positionally paired with the names
                // above.
                return providers.Select(o => o.Value).ToArray();
            }
        }
        class ProxyFactoryClassConverter : LanguageDependentConverter
        {
            /// <summary>
            /// A static cache shared by every converter instance. It is built once for the process
            /// lifetime.
            /// </summary>
            private static List<KeyValuePair<string, Type>> items;
            private static List<KeyValuePair<string, Type>> Items
            {
                get
                {
                    // Filled on first use with at most one entry, the Castle factory type keyed by
                    // its full name. It stays empty when NHFactories.Castle is null.
                    if (items == null)
                    {
                        items = new List<KeyValuePair<string, Type>>();
                        Type castle = LannoTo.CodeGenerator.NHibernate.NHFactories.Castle;

                        if (castle != null)
                        {
                            string assemblyRef = castle.Assembly.GetName().Name;

                            items.Add(new KeyValuePair<string, Type>(castle.FullName, castle));
                        }
                    }

                    return items;
                }
            }
            /// <summary>
            /// Display names are the cached full type names.
            /// </summary>
            protected override string[] GetNames(ITypeDescriptorContext context)
            {
                return
                    Items.Select(o => o.Key).ToArray();
            }

            /// <summary>
            /// Values are the Type objects in the same order as the names, so position i pairs name
            /// i with type i.
            /// </summary>
            protected override object[] GetValues(ITypeDescriptorContext context)
            {
                Framework? framework = GetFramework(context);

                return
                    Items.Select(o => o.Value).ToArray();
            }
        }

        /// <summary>
        /// Static cache of every NHibernate driver class, keyed by the type's short Name. It is
        /// built on first use and shared across instances.
        /// </summary>
        class DriverClassConverter : LanguageDependentConverter
        {
            private static List<KeyValuePair<string, Type>> items;
            private static List<KeyValuePair<string, Type>> Items
            {
                get
                {
                    if (items == null)
                    {
                        items = new List<KeyValuePair<string, Type>>();

                        // The list is built from NHDriverClasses.All in that sequence's order.
                        // Names and values are then read from it in the same order.
                        items = LannoTo.CodeGenerator.NHibernate.NHDriverClasses.All.Select(o => new KeyValuePair<string, Type>(o.Name, o)).ToList();
                    }

                    return items;
                }
            }
            /// <summary>
            /// The grid shows the short type names.
            /// </summary>
            protected override string[] GetNames(ITypeDescriptorContext context)
            {
                return
                    Items.Select(o => o.Key).ToArray();
            }

            /// <summary>
            /// Values are the Type objects positionally paired with the names.
            /// </summary>
            protected override object[] GetValues(ITypeDescriptorContext context)
            {
                Framework? framework = GetFramework(context);

                return
                    Items.Select(o => o.Value).ToArray();
            }
        }
        /// <summary>
        /// For DataContext
        /// </summary>
        public class DataContextDescriptionProvider : ElementTypeDescriptionProvider
        {

            /// <summary>
            /// Wraps the parent descriptor in a DataContextTypeDescriptor, which the
            /// TypeDescriptionProvider attribute on DataContext routes every property-grid request
            /// to.
            /// </summary>
            protected override ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element)
            {
                return new DataContextTypeDescriptor(parent, element);
            }

        }

        #endregion //Converter

        #region ExternalMappingConverter

        /// <summary>
        /// A boolean converter that also reports one expandable sub-property named "Access".
        /// GetPropertiesSupported returning true is what lets the grid show it.
        /// </summary>
        class ExternalMappingTypeConverter : BooleanConverter
        {
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // A new descriptor is built on every call, so a value set on one descriptor is not
                // seen through the next.
                PropertyDescriptor[] properties = 
                {
                    new MyPropertyDescriptor("Access", new Attribute[0]),
                };

                return new PropertyDescriptorCollection(properties);
            }

            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            /// <summary>
            /// Keeps the value in the descriptor object itself rather than in the component, and
            /// never asks for it to be serialized.
            /// </summary>
            class MyPropertyDescriptor : PropertyDescriptor
            {
                public MyPropertyDescriptor(string name, Attribute[] attrs)
                    : base(name, attrs)
                {

                }

                object value;
                public override bool CanResetValue(object component)
                {
                    return true;
                }

                public override Type ComponentType
                {
                    get
                    {
                        return typeof(ModelElement);
                    }
                }

                public override object GetValue(object component)
                {
                    return value;
                }

                public override bool IsReadOnly
                {
                    get { return false; }
                }

                public override Type PropertyType
                {
                    get { return typeof(bool); }
                }

                public override void ResetValue(object component)
                {

                }

                /// <summary>
                /// The component argument is ignored; the value lives only in this descriptor
                /// instance.
                /// </summary>
                public override void SetValue(object component, object value)
                {
                    this.value = value;
                }

                public override bool ShouldSerializeValue(object component)
                {
                    return false;
                }
            }
        }

        #endregion

        #region EditorForTargetProjects


        /// <summary>
        /// A modal project picker for TargetProjects. It takes the current joined string and
        /// returns a new one built from the chosen projects.
        /// </summary>
        class TargetProjectsEditor : System.Drawing.Design.UITypeEditor
        {
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // With no context or instance, the incoming value is returned untouched.
                if (context != null && context.Instance != null)
                {
                    // The current value is passed as a string, so TargetProjects must hold string
                    // data.
                    TargetProjectsEditorForm form = new TargetProjectsEditorForm((string)value);

                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Project objects contribute their Name, and any other item is cast to
                        // string. Choosing project "Web" and the string "Core" gives the array
                        // ["Web", "Core"].
                        object[] gg = form.SelectProjects.Select(o => (o is EnvDTE.Project) ? ((EnvDTE.Project)o).Name : (string)o).ToArray();
                        // Joined with ':', so the example above is stored as "Web:Core".
                        value = string.Join(TargetProjectsSpliter.ToString(), gg);
                    }
                }

                // On cancel, the original value comes back and the property is left unchanged.
                return value;
            }


            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // Modal makes the grid show an ellipsis button that opens the form.
                return UITypeEditorEditStyle.Modal;
            }
        }

        #endregion

        #region MappingTypeConverter
        /// <summary>
        /// Fixed names and values, paired by position: "Attribute Mapping" gives Attribute, "Xml
        /// Mapping" gives Xml and "Fluent Mapping" gives Fluent. The edited element's framework is
        /// not consulted.
        /// </summary>
        class MappingTypeConverter : LanguageDependentConverter
        {
            protected override string[] GetNames(ITypeDescriptorContext context)
            {
                return new string[] { "Attribute Mapping", "Xml Mapping", "Fluent Mapping" };
            }

            protected override object[] GetValues(ITypeDescriptorContext context)
            {
                return new object[] { MappingType.Attribute, MappingType.Xml, MappingType.Fluent };
            }
        }
        #endregion

        #region IDataContext Members

        /// <summary>
        /// Returns the same cached builder as the public ModelBuilder property, creating it on
        /// first use.
        /// </summary>
        IModelBuilder IDataContext.ModelBuilder
        {
            get { return this.ModelBuilder; }
        }

        #endregion
    }
    #endregion //DataContext
}
