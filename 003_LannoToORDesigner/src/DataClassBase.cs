namespace LannoTo.ORDesigner
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using LannoTo.CodeGenerator;
    using LannoTo.ORDesigner.UI;
    using LannoTo.CodeGenerator.NHibernate;

    /// <summary>Represents the DataClass class.</summary>
    [DescriptionResource("LannoTo.ORDesigner.DataClass.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DisplayNameResource("LannoTo.ORDesigner.DataClass.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DomainObjectId("9a25eea9-82c1-49a4-9389-177eb2549508")]
    internal abstract class DataClassBase : NamedElement
    {
        /// <summary>The default name given to new elements.</summary>
        private const string DefaultName = "Class";

        #region Constructor, domain properties

        /// <summary>
        /// DataClass PropertyAssignment Constructor.
        /// </summary>
        /// <param name="partition">Partition where instance will be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once instance has been created.</param>
        protected DataClassBase(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) {}
        /// <summary>DomainClass Id for DataClass.</summary>
        public static readonly Guid DomainClassId = new Guid("9a25eea9-82c1-49a4-9389-177eb2549508");

        #region Source domain property code

        /// <summary>The Id of the Source domain property.</summary>
        public static readonly Guid SourceDomainPropertyId = new Guid("4a8b5711-c456-403c-b6b9-6706f4219881");

        /// <summary>The storage for the Source domain property.</summary>
        private string sourcePropertyStorage = string.Empty;

        /// <summary>Gets or Sets the Source domain property value.</summary>
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/Source.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/Source.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataClass/Source.Category", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("4a8b5711-c456-403c-b6b9-6706f4219881")]
        public string Source
        {
            [DebuggerStepThrough]
            get
            {
                // The getter reads the field directly, with no handler and no side effects.
                return this.sourcePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Setters go through the singleton handler rather than writing the field directly,
                // so that every change raises the store's change notifications.
                DataClassBase.SourcePropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        #region SourcePropertyHandler

        /// <summary>
        /// SourcePropertyHandler
        /// </summary>
        internal sealed class SourcePropertyHandler : DomainPropertyValueHandler<DataClassBase, string>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private SourcePropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.SourceDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override string GetValue(DataClassBase element)
            {
                // A null element is rejected by every handler's GetValue and SetValue, so no
                // handler ever works on a missing element.
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // Source starts as an empty string, not null.
                return element.sourcePropertyStorage;
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, string newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                string oldValue = GetValue(element);
                // The write and both notifications happen only when the value really changes; an
                // equal assignment is a no-op. String comparison here is by value, so null and
                // empty count as different values.
                if (newValue != oldValue)
                {
                    // This handler pattern is repeated by each domain property below:
                    // ValueChanging, then the field write, then ValueChanged. Moving the write
                    // outside this sequence would skip the store's change tracking and undo
                    // recording.
                    this.ValueChanging(element, oldValue, newValue);
                    element.sourcePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// SourcePropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.SourcePropertyHandler Instance = new DataClassBase.SourcePropertyHandler();
        }
        #endregion
        #endregion
        #region MemberName domain property code

        /// <summary>The Id of the MemberName domain property.</summary>
        public static readonly Guid MemberNameDomainPropertyId = new Guid("db643cef-e256-47b4-bec3-5fa4d02aa99d");

        /// <summary>The storage for the MemberName domain property.</summary>
        private string memberName;

        /// <summary>Gets or Sets the MemberName domain property value.</summary>
        [Browsable(false)]
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/MemberName.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/MemberName.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataClass/MemberName.Category", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
        [DomainObjectId("db643cef-e256-47b4-bec3-5fa4d02aa99d")]
        public string MemberName
        {
            [DebuggerStepThrough]
            get
            {
                // Reading this property never writes to memberName; when none is stored the getter
                // derives a name from Name on each read.
                return DataClassBase.MemberNamePropertyHandler.Instance.GetValue(this);
            }
            [DebuggerStepThrough]
            set
            {
                DataClassBase.MemberNamePropertyHandler.Instance.SetValue(this, value);
            }
        }

        #region MemberNamePropertyHandler

        /// <summary>
        /// MemberNamePropertyHandler
        /// </summary>
        internal sealed class MemberNamePropertyHandler : DomainPropertyValueHandler<DataClassBase, string>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private MemberNamePropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.MemberNameDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override string GetValue(DataClassBase element)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                    // MemberName uses custom storage, so the value is not kept in a plain field
                    // here but comes from GetMemberNameValue, which may derive a name on
                    // this call.
                    return element.GetMemberNameValue();
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, string newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // Reading the old value through GetValue yields a derived name when none is stored.
                // The comparison is therefore against the derived name, so setting
                // MemberName to the name it would have derived raises no change events.
                string oldValue = GetValue(element);
                // Equal values are skipped so that no ValueChanging or ValueChanged notification
                // is raised for a change that has no effect.
                if (newValue != oldValue)
                {
                    // ValueChanging must run before the storage is written so that listeners still
                    // see the old value.
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetMemberNameValue(newValue);
                                        // The new value is read back through GetValue rather than
                                        // passed on as given, because setting null makes the
                                        // getter derive a name from Name. The ValueChanged
                                        // notification then carries the value a reader will
                                        // actually see, not the null that was stored.
                                        this.ValueChanged(element, oldValue, GetValue(element));
                }
            }

            /// <summary>
            /// MemberNamePropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.MemberNamePropertyHandler Instance = new DataClassBase.MemberNamePropertyHandler();
        }
        #endregion
        #endregion
        #region IsEntityClass domain property code

        /// <summary>The Id of the IsEntityClass domain property.</summary>
        public static readonly Guid IsEntityClassDomainPropertyId = new Guid("bbe9b6b4-76da-462f-b4b8-031631ef374c");

        /// <summary>The storage for the IsEntityClass domain property.</summary>
        private bool isEntityClassPropertyStorage = true;

        /// <summary>Gets or Sets the IsEntityClass domain property value.</summary>
        [Browsable(false)]
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/IsEntityClass.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/IsEntityClass.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DefaultValue(true)]
        [DomainObjectId("bbe9b6b4-76da-462f-b4b8-031631ef374c")]
        public bool IsEntityClass
        {
            [DebuggerStepThrough]
            get
            {
                return this.isEntityClassPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                DataClassBase.IsEntityClassPropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        #region IsEntityClassPropertyHandler

        /// <summary>
        /// IsEntityClassPropertyHandler
        /// </summary>
        internal sealed class IsEntityClassPropertyHandler : DomainPropertyValueHandler<DataClassBase, bool>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private IsEntityClassPropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.IsEntityClassDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override bool GetValue(DataClassBase element)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // This field starts as true, matching the DefaultValue(true) attribute. Changing
                // one without the other would break default-value detection.
                return element.isEntityClassPropertyStorage;
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, bool newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                bool oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.isEntityClassPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// IsEntityClassPropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.IsEntityClassPropertyHandler Instance = new DataClassBase.IsEntityClassPropertyHandler();
        }
        #endregion
        #endregion
        #region InheritanceModifier domain property code

        /// <summary>The Id of the InheritanceModifier domain property.</summary>
        public static readonly Guid InheritanceModifierDomainPropertyId = new Guid("ba30c4d6-2ac2-42bc-a83c-2389a7fc525f");

        /// <summary>The storage for the InheritanceModifier domain property.</summary>
        private ClassModifier inheritanceModifierPropertyStorage = SerializationUtilities.GetValue<ClassModifier>("None");

        /// <summary>Gets or Sets the InheritanceModifier domain property value.</summary>
        [TypeConverter(typeof(ClassModifierConverter))]
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/InheritanceModifier.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/InheritanceModifier.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataClass/InheritanceModifier.Category", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DefaultValue(typeof(ClassModifier), "None")]
        [DomainObjectId("ba30c4d6-2ac2-42bc-a83c-2389a7fc525f")]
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
                DataClassBase.InheritanceModifierPropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        #region InheritanceModifierPropertyHandler

        /// <summary>
        /// InheritanceModifierPropertyHandler
        /// </summary>
        internal sealed class InheritanceModifierPropertyHandler : DomainPropertyValueHandler<DataClassBase, ClassModifier>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private InheritanceModifierPropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.InheritanceModifierDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override ClassModifier GetValue(DataClassBase element)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // The field starts as ClassModifier "None", matching the DefaultValue attribute on
                // the property.
                return element.inheritanceModifierPropertyStorage;
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, ClassModifier newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                ClassModifier oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.inheritanceModifierPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// InheritanceModifierPropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.InheritanceModifierPropertyHandler Instance = new DataClassBase.InheritanceModifierPropertyHandler();
        }
        #endregion
        #endregion
        #region AccessModifier domain property code

        /// <summary>The Id of the AccessModifier domain property.</summary>
        public static readonly Guid AccessModifierDomainPropertyId = new Guid("3cb0b63f-f30a-4486-9fe3-2ccb932d1357");

        /// <summary>The storage for the AccessModifier domain property.</summary>
        private AccessModifier accessModifierPropertyStorage = SerializationUtilities.GetValue<AccessModifier>("Public");

        /// <summary>Gets or Sets the AccessModifier domain property value.</summary>
        [TypeConverter(typeof(AccessModifierConverter))]
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/AccessModifier.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/AccessModifier.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataClass/AccessModifier.Category", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DefaultValue(typeof(AccessModifier), "Public")]
        [DomainObjectId("3cb0b63f-f30a-4486-9fe3-2ccb932d1357")]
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
                DataClassBase.AccessModifierPropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        #region AccessModifierPropertyHandler

        /// <summary>
        /// AccessModifierPropertyHandler
        /// </summary>
        internal sealed class AccessModifierPropertyHandler : DomainPropertyValueHandler<DataClassBase, AccessModifier>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private AccessModifierPropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.AccessModifierDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override AccessModifier GetValue(DataClassBase element)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // The field starts as AccessModifier "Public", matching the DefaultValue attribute
                // on the property.
                return element.accessModifierPropertyStorage;
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, AccessModifier newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                AccessModifier oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.accessModifierPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// AccessModifierPropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.AccessModifierPropertyHandler Instance = new DataClassBase.AccessModifierPropertyHandler();
        }
        #endregion
        #endregion
        #region DiscriminatorColumn domain property code

        /// <summary>The Id of the DiscriminatorColumn domain property.</summary>
        public static readonly Guid DiscriminatorColumnDomainPropertyId = new Guid("0501e3ad-7b30-48fc-a844-459d74f9b8aa");

        /// <summary>The storage for the DiscriminatorColumn domain property.</summary>
        private string discriminatorColumnPropertyStorage = string.Empty;

        /// <summary>Gets or Sets the DiscriminatorColumn domain property value.</summary>
        [Browsable(false)]
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/DiscriminatorColumn.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/DiscriminatorColumn.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataClass/DiscriminatorColumn.Category", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("0501e3ad-7b30-48fc-a844-459d74f9b8aa")]
        public string DiscriminatorColumn
        {
            [DebuggerStepThrough]
            get
            {
                return this.discriminatorColumnPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                DataClassBase.DiscriminatorColumnPropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        #region DiscriminatorColumnPropertyHandler

        /// <summary>
        /// DiscriminatorColumnPropertyHandler
        /// </summary>
        internal sealed class DiscriminatorColumnPropertyHandler : DomainPropertyValueHandler<DataClassBase, string>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private DiscriminatorColumnPropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.DiscriminatorColumnDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override string GetValue(DataClassBase element)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // This value starts as an empty string, not null.
                return element.discriminatorColumnPropertyStorage;
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, string newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                string oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.discriminatorColumnPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// DiscriminatorColumnPropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.DiscriminatorColumnPropertyHandler Instance = new DataClassBase.DiscriminatorColumnPropertyHandler();
        }
        #endregion
        #endregion
        #region DiscriminatorValue domain property code

        /// <summary>The Id of the DiscriminatorValue domain property.</summary>
        public static readonly Guid DiscriminatorValueDomainPropertyId = new Guid("a1654299-a4e8-424c-853b-689209f32ddb");

        /// <summary>The storage for the DiscriminatorValue domain property.</summary>
        private string discriminatorValuePropertyStorage = string.Empty;

        /// <summary>Gets or Sets the DiscriminatorValue domain property value.</summary>
        [Browsable(false)]
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/DiscriminatorValue.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/DiscriminatorValue.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataClass/DiscriminatorValue.Category", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("a1654299-a4e8-424c-853b-689209f32ddb")]
        public string DiscriminatorValue
        {
            [DebuggerStepThrough]
            get
            {
                return this.discriminatorValuePropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                DataClassBase.DiscriminatorValuePropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        #region DiscriminatorValuePropertyHandler

        /// <summary>
        /// DiscriminatorValuePropertyHandler
        /// </summary>
        internal sealed class DiscriminatorValuePropertyHandler : DomainPropertyValueHandler<DataClassBase, string>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private DiscriminatorValuePropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.DiscriminatorValueDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override string GetValue(DataClassBase element)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // This value starts as an empty string, not null.
                return element.discriminatorValuePropertyStorage;
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, string newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                string oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.discriminatorValuePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// DiscriminatorValuePropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.DiscriminatorValuePropertyHandler Instance = new DataClassBase.DiscriminatorValuePropertyHandler();
        }
        #endregion
        #endregion
        #region IsInheritanceDefault domain property code

        /// <summary>The Id of the IsInheritanceDefault domain property.</summary>
        public static readonly Guid IsInheritanceDefaultDomainPropertyId = new Guid("f3589d08-35e7-49ac-9d4b-27900f0cad3c");

        /// <summary>The storage for the IsInheritanceDefault domain property.</summary>
        private bool isInheritanceDefaultPropertyStorage;

        /// <summary>Gets or Sets the IsInheritanceDefault domain property value.</summary>
        [Browsable(false)]
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/IsInheritanceDefault.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/IsInheritanceDefault.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataClass/IsInheritanceDefault.Category", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("f3589d08-35e7-49ac-9d4b-27900f0cad3c")]
        public bool IsInheritanceDefault
        {
            [DebuggerStepThrough]
            get
            {
                return this.isInheritanceDefaultPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                DataClassBase.IsInheritanceDefaultPropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        #region IsInheritanceDefaultPropertyHandler

        /// <summary>
        /// IsInheritanceDefaultPropertyHandler
        /// </summary>
        internal sealed class IsInheritanceDefaultPropertyHandler : DomainPropertyValueHandler<DataClassBase, bool>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private IsInheritanceDefaultPropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.IsInheritanceDefaultDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override bool GetValue(DataClassBase element)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // This flag starts as false and has no DefaultValue attribute.
                return element.isInheritanceDefaultPropertyStorage;
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, bool newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                bool oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.isInheritanceDefaultPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// IsInheritanceDefaultPropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.IsInheritanceDefaultPropertyHandler Instance = new DataClassBase.IsInheritanceDefaultPropertyHandler();
        }
        #endregion
        #endregion
        #region ShowPropertiesCompartment domain property code

        /// <summary>The Id of the ShowPropertiesCompartment domain property.</summary>
        public static readonly Guid ShowPropertiesCompartmentDomainPropertyId = new Guid("58e1189a-eb2b-44b3-a9b9-a98ab51ccca7");

        /// <summary>The storage for the ShowPropertiesCompartment domain property.</summary>
        private bool showPropertiesCompartmentPropertyStorage;

        /// <summary>Gets or Sets the ShowPropertiesCompartment domain property value.</summary>
        [Browsable(false)]
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/ShowPropertiesCompartment.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/ShowPropertiesCompartment.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("58e1189a-eb2b-44b3-a9b9-a98ab51ccca7")]
        public bool ShowPropertiesCompartment
        {
            [DebuggerStepThrough]
            get
            {
                return this.showPropertiesCompartmentPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                DataClassBase.ShowPropertiesCompartmentPropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        #region ShowPropertiesCompartmentPropertyHandler

        /// <summary>
        /// ShowPropertiesCompartmentPropertyHandler
        /// </summary>
        internal sealed class ShowPropertiesCompartmentPropertyHandler : DomainPropertyValueHandler<DataClassBase, bool>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private ShowPropertiesCompartmentPropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.ShowPropertiesCompartmentDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override bool GetValue(DataClassBase element)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // This flag starts as false. It is hidden from the property grid because Browsable
                // is false.
                return element.showPropertiesCompartmentPropertyStorage;
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, bool newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                bool oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.showPropertiesCompartmentPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// ShowPropertiesCompartmentPropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.ShowPropertiesCompartmentPropertyHandler Instance = new DataClassBase.ShowPropertiesCompartmentPropertyHandler();
        }
        #endregion
        #endregion
        #region Lazy domain property code

        /// <summary>The Id of the Lazy domain property.</summary>
        public static readonly Guid LazyDomainPropertyId = new Guid("87b3430f-5f83-4c96-b1d9-788dddf3aa37");

        /// <summary>The storage for the Lazy domain property.</summary>
        private LannoTo.CodeGenerator.NHibernate.Lazy lazyPropertyStorage = SerializationUtilities.GetValue<LannoTo.CodeGenerator.NHibernate.Lazy>("None");

        /// <summary>Gets or Sets the Lazy domain property value.</summary>
        [TypeConverter(typeof(LazyConverter))]
        [DisplayNameResource("LannoTo.ORDesigner.DataClass/Lazy.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DescriptionResource("LannoTo.ORDesigner.DataClass/Lazy.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.DataClass/Lazy.Category", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DefaultValue(typeof(LannoTo.CodeGenerator.NHibernate.Lazy), "None")]
        [DomainObjectId("87b3430f-5f83-4c96-b1d9-788dddf3aa37")]
        public LannoTo.CodeGenerator.NHibernate.Lazy Lazy
        {
            [DebuggerStepThrough]
            get
            {
                return this.lazyPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                DataClassBase.LazyPropertyHandler.Instance.SetValue(this, value);
            }
        }
        
        #region LazyPropertyHandler

        /// <summary>
        /// LazyPropertyHandler
        /// </summary>
        internal sealed class LazyPropertyHandler : DomainPropertyValueHandler<DataClassBase, LannoTo.CodeGenerator.NHibernate.Lazy>
        {
            /// <summary>
            /// Private ctor
            /// </summary>
            private LazyPropertyHandler()
            {
            }

            /// <summary>
            /// Gets the Id of the associated domain property
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return DataClassBase.LazyDomainPropertyId;
                }
            }

            /// <summary>
            /// Returns the value of the property
            /// </summary>
            /// <param name="element">The element on which the value is requested.</param>
            /// <returns>The requested value</returns>
            public sealed override LannoTo.CodeGenerator.NHibernate.Lazy GetValue(DataClassBase element)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                // The field starts as Lazy "None", matching the DefaultValue attribute on the
                // property.
                return element.lazyPropertyStorage;
            }

            /// <summary>
            /// Sets the new value for the property
            /// </summary>
            /// <param name="element">The element to modify.</param>
            /// <param name="newValue">The new value.</param>
            public sealed override void SetValue(DataClassBase element, LannoTo.CodeGenerator.NHibernate.Lazy newValue)
            {
                if ((object)element == null)
                    throw new ArgumentNullException("element");
                LannoTo.CodeGenerator.NHibernate.Lazy oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.lazyPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// LazyPropertyHandler singleton instance
            /// </summary>
            public static readonly DataClassBase.LazyPropertyHandler Instance = new DataClassBase.LazyPropertyHandler();
        }
        #endregion
        #endregion
        #endregion
        #region Role playing

        #region DataContextHasElements domain role code

        /// <summary>Gets or sets the linked DataContext via the DataContextHasElements relationship.</summary>
        internal virtual DataContext DataContext
        {
            [DebuggerStepThrough]
            get
            {
                // Returns null when the class is not contained in any DataContext, because the
                // cast uses "as".
                return DomainRoleInfo.GetLinkedElement(this, DataContextHasElements.ElementDomainRoleId) as DataContext;
            }
            [DebuggerStepThrough]
            set
            {
                // Assigning a DataContext replaces the single link through the Element role;
                // assigning null removes it.
                DomainRoleInfo.SetLinkedElement(this, DataContextHasElements.ElementDomainRoleId, value);
            }
        }
        #endregion

        #region Association domain role code

        /// <summary>Gets DataClass collection via Association relationship.</summary>
        public virtual LinkedElementCollection<DataClass> Child
        {
            [DebuggerStepThrough]
            get
            {
                // The Child collection is built from the Parent role id, because it lists the
                // elements on the opposite end of this class's Parent role. A new collection
                // object is created on every read, but it reflects the live links.
                return new LinkedElementCollection<DataClass>(this, Association.ParentDomainRoleId);
            }
        }
        #endregion

        #region Association domain role code

        /// <summary>Gets DataClass collection via Association relationship.</summary>
        public virtual LinkedElementCollection<DataClass> Parent
        {
            [DebuggerStepThrough]
            get
            {
                // The Parent collection is likewise built from the Child role id, the reverse of
                // its own name.
                return new LinkedElementCollection<DataClass>(this, Association.ChildDomainRoleId);
            }
        }
        #endregion

        #region Inheritance domain role code

        /// <summary>Gets or sets the linked DataClass via the Inheritance relationship.</summary>
        internal virtual DataClass BaseClass
        {
            [DebuggerStepThrough]
            get
            {
                // BaseClass is read through the DerivedClasses role id, because it is the single
                // element at the other end of that role. It returns null when the class has no
                // base class.
                return DomainRoleInfo.GetLinkedElement(this, Inheritance.DerivedClassesDomainRoleId) as DataClass;
            }
            [DebuggerStepThrough]
            set
            {
                // Setting a base class replaces any existing Inheritance link from this class, so
                // a class has at most one base class.
                DomainRoleInfo.SetLinkedElement(this, Inheritance.DerivedClassesDomainRoleId, value);
            }
        }
        #endregion

        #region Inheritance domain role code

        /// <summary>Gets DataClass collection via Inheritance relationship.</summary>
        public virtual LinkedElementCollection<DataClass> DerivedClasses
        {
            [DebuggerStepThrough]
            get
            {
                // DerivedClasses is built from the BaseClass role id, following the same
                // opposite-role pattern.
                return new LinkedElementCollection<DataClass>(this, Inheritance.BaseClassDomainRoleId);
            }
        }
        #endregion

        #region DataClassHasProperties domain role code

        /// <summary>Gets MemberProperty collection via DataClassHasProperties relationship.</summary>
        public virtual LinkedElementCollection<MemberProperty> MemberProperty
        {
            [DebuggerStepThrough]
            get
            {
                // This collection holds the properties attached by MergeRelate and removed by
                // MergeDisconnect.
                return new LinkedElementCollection<MemberProperty>(this, DataClassHasProperties.DataClassDomainRoleId);
            }
        }
        #endregion

        #region ClassHasRelatedMethods domain role code

        /// <summary>Gets RelatedMethod collection via ClassHasRelatedMethods relationship.</summary>
        public virtual LinkedElementCollection<RelatedMethod> RelatedMethod
        {
            [DebuggerStepThrough]
            get
            {
                return new LinkedElementCollection<RelatedMethod>(this, ClassHasRelatedMethods.DataClassDomainRoleId);
            }
        }
        #endregion

        #region DataClassReferencesDataContextProperties domain role code

        /// <summary>Gets DataContextProperty collection via DataClassReferencesDataContextProperties relationship.</summary>
        public virtual LinkedElementCollection<DataContextProperty> DataContextProperties
        {
            [DebuggerStepThrough]
            get
            {
                return new LinkedElementCollection<DataContextProperty>(this, DataClassReferencesDataContextProperties.DataClassDomainRoleId);
            }
        }
        #endregion
        #endregion
        #region CanMerge, Merge, and Relate

        /// <summary>Determines whether this element can merge a given element.</summary>
        /// <param name="rootElement">Source element.</param>
        /// <param name="elementGroupPrototype">ElementGroupPrototype of rootElement and its nested children.</param>
        /// <returns>true if this element can merge elementToMerge, false otherwise</returns>
        protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
        {
            // The prototype is required even when rootElement is null, so a missing prototype
            // fails here before the base class is consulted.
            if (elementGroupPrototype == null)
            {
                throw new ArgumentNullException("elementGroupPrototype");
            }
            // A null rootElement is not rejected here; it goes straight to the base rule.
            if (rootElement != null)
            {
                // The domain class is looked up through the partition's data directory so that
                // subclasses of MemberProperty are also accepted, not only the exact type.
                DomainClassInfo rootElementClass = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
                // Any MemberProperty or a type derived from it may be dropped or pasted onto a
                // class; every other kind of element is left for the base rule to decide.
                if (rootElementClass.IsDerivedFrom(LannoTo.ORDesigner.MemberProperty.DomainClassId))
                {
                    return true;
                }
            }
            return base.CanMerge(rootElement, elementGroupPrototype);
        }
        /// <summary>
        /// Merge source element with this element, by relating the source element to this element.
        /// </summary>
        /// <param name="sourceElement">Element to merge with this element.</param>
        /// <param name="elementGroup">ElementGroup containing newly created elements.</param>
        protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
        {
            if (sourceElement == null)
            {
                throw new ArgumentNullException("sourceElement");
            }

            // A MemberProperty is attached by adding it to the DataClassHasProperties collection.
            // This must match what MergeDisconnect removes when a merge is rolled back.
            MemberProperty childMemberProperty = sourceElement as MemberProperty;
            if (childMemberProperty != null)
            {
                this.MemberProperty.Add(childMemberProperty);
                // Returning here keeps the base MergeRelate from relating the same element a
                // second time.
                return;
            }
            // Elements of any other type fall through to the base behaviour.
            base.MergeRelate(sourceElement, elementGroup);
        }
        /// <summary>
        /// Disconnect merged from sourceElement.
        /// </summary>
        /// <param name="sourceElement">sourceElement which was merged with this element and which is being rolled back.</param>
        protected override void MergeDisconnect(ModelElement sourceElement)
        {
            if (sourceElement == null)
            {
                throw new ArgumentNullException("sourceElement");
            }

            MemberProperty childMemberProperty = sourceElement as MemberProperty;
            if (childMemberProperty != null)
            {
                // Only links between this class and this particular MemberProperty are deleted;
                // other properties merged alongside it stay attached. The cast through object is
                // needed because this base type is only ever instantiated as a DataClass.
                foreach (ElementLink link in DataClassHasProperties.GetLinks((DataClass)(object)this, childMemberProperty))
                {
                    // Both role ids are passed to Delete so that the deletion does not spread to
                    // the class or the property through either end of the link, and only the link
                    // itself is removed.
                    link.Delete(new Guid[]{DataClassHasProperties.DataClassDomainRoleId, DataClassHasProperties.MemberPropertyDomainRoleId});
                }
                // Returning here keeps the base class from also trying to disconnect a
                // MemberProperty, which this class has already handled.
                return;
            }
            base.MergeDisconnect(sourceElement);
        }
        #endregion
        #region Default name and MemberName storage

        /// <summary>Gets the default name given to new elements.</summary>
        internal override string defaultName
        {
            get
            {
                // New classes take the default name "Class" when they are created.
                return DefaultName;
            }
        }

        /// <summary>Gets the member name, deriving it from the class name when none was set.</summary>
        internal string GetMemberNameValue()
        {
            // A null memberName means none was set or it was last set to null, so the name is
            // derived from Name on every read and is not stored. Later renames of the class are
            // therefore reflected; setting MemberName to null makes reads derive it
            // again.
            if (memberName == null)
            {
                // The derived value depends on DesignerOptions.EnablePluralization at the moment
                // of each read.
                if (DesignerOptions.EnablePluralization)
                {
                    // With pluralization on, the member name is the plural form of the class name
                    // as produced by Naming.MakePluralName.
                    return LannoTo.CodeGenerator.Utility.Naming.MakePluralName(Name);
                }
                else
                {
                    // With pluralization off, the member name equals the class name as it stands
                    // at this read.
                    return Name;
                }
            }
            return memberName;
        }

        /// <summary>Sets the member name.</summary>
        internal void SetMemberNameValue(string newValue)
        {
            // Null is stored as given, which makes the next read derive the name again. No change
            // events are raised here; they come from MemberNamePropertyHandler.SetValue.
            memberName = newValue;
        }
        #endregion
    }
}
