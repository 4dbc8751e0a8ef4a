/*
 * Adds the behaviour behind ClrAttribute's ICustomAttribute view and its property-grid
 * presentation. SourceType resolves the CLR type named by Name and Assembly once and caches the
 * result, null included; UpdateParametersOrder and the descriptors use it to line up stored
 * AttributeParameter elements with a constructor. Parameters with Order above zero are constructor
 * arguments, the highest Order being the first argument, while Order 0 marks a named property.
 * ClrAttributeDescriptionProvider hands the grid a ClrAttributeDescriptor, which builds a
 * Constructor row plus one row per settable property of the type, or rows from the stored
 * parameters alone when the type cannot be resolved. Every row edit is written back as a string
 * Value on an AttributeParameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using LannoTo.ORDesigner.UI;
using LannoTo.CodeGenerator.Linq;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// There is no documentation for this type.
    /// </summary>
    internal partial class ClrAttribute : ICustomAttribute
	{
        public const int DEFINED_TYPE = 1;
        public const int CUSTOM_TYPE = 0;

        private Type sourceType;
        /// <summary>
        /// Kept separate from sourceType so that a null lookup result also counts as resolved; the
        /// lookup is not repeated after a failure.
        /// </summary>
        private bool initSourceType;
        public Type SourceType
        {
            get
            {
                if (!initSourceType)
                {
                    // Resolved from the current Assembly and Name on the first read only; later
                    // edits to either property do not change the cached result.
                    sourceType = CustomeAttributeTypes.GetTypeFromAssembly(this.Assembly, this.Name);
                    initSourceType = true;
                }
                return sourceType;
            }
            set
            {
                // Assigning any value, even null, replaces the cache and stops any later lookup.
                sourceType = value;
                initSourceType = true;
            }
        }

        /// <summary>
        /// Looks for the first public constructor, in reflection order, whose every parameter
        /// matches a stored parameter by name. It then rewrites Order on those stored parameters,
        /// and Type as well for string and bool parameters. When the type is unresolved or no
        /// constructor matches, nothing changes.
        /// </summary>
        public void UpdateParametersOrder()
        {
            Type type = SourceType;
            if (type != null)
            {
                ConstructorInfo[] constructors = type.GetConstructors();
                foreach (ConstructorInfo constructor in constructors)
                {
                    ParameterInfo[] parameters = constructor.GetParameters();
                    // A stored parameter with exactly the same name is preferred; only when none
                    // exists is a name that differs in case accepted.
                    AttributeParameter[] attrParameters = parameters.Select(o => Parameters.FirstOrDefault(a => a.Name == o.Name) ?? Parameters.FirstOrDefault(a => string.Equals(a.Name, o.Name, StringComparison.CurrentCultureIgnoreCase))).Where(o => o != null).ToArray();
                    // Where dropped the unmatched constructor parameters, so equal lengths mean
                    // every parameter of this constructor found a stored counterpart.
                    if (parameters.Length == attrParameters.Length)
                    {
                        for (int i = 0; i < attrParameters.Length; i++)
                        {
                            // Order counts down from the parameter count. For a constructor
                            // (string name, bool enabled), name gets Order 2 and enabled gets
                            // Order 1, so sorting by descending Order restores argument order.
                            attrParameters[i].Order = attrParameters.Length - i;

                            // Only string and bool types are rewritten here, to the same full
                            // names that ParameterType.ToString gives; any other stored Type is
                            // kept as it is.
                            if (parameters[i].ParameterType == typeof(string))
                            {
                                attrParameters[i].Type = "System.String";
                            }
                            else if (parameters[i].ParameterType == typeof(bool))
                            {
                                attrParameters[i].Type = "System.Boolean";
                            }
                        }
                        // Stops after the first matching constructor, so a later overload with the
                        // same parameter names never wins.
                        break;
                    }
                }
            }
        }

        IEnumerable<IAttributeParameter> ICustomAttribute.Parameters
        {
            get
            {
                // Sorted by descending Order, so constructor arguments come first in declaration
                // order and Order 0 named properties come last; ToList fixes the sequence at the
                // time of the call.
                return Parameters.OrderByDescending(o => o.Order).Cast<IAttributeParameter>().ToList();
            }
        }

        /// <summary>
        /// Offers three choices for bool rows. The display names and stored values are listed in
        /// the same order, with (None) paired to an empty string, and the values are strings rather
        /// than bool.
        /// </summary>
        private class BoolValueConverter : LanguageDependentConverter
        {      
            protected override string[] GetNames(ITypeDescriptorContext context)
            {

                return new[] { "(None)", "True", "False" };
                
            }
            

            protected override object[] GetValues(ITypeDescriptorContext context) 
            {  
                return new string[]{String.Empty,"True", "False" };                
            }
        }

        /// <summary>
        /// Lists the members of an enum row, headed by (None). Both lists are filled on the first
        /// call from the property type of that call's context and are reused afterwards by this
        /// converter instance.
        /// </summary>
        private class EnumValueConverter : LanguageDependentConverter
        {
            private List<string> names;

            protected override string[] GetNames(ITypeDescriptorContext context)
            {
                return Names(context.PropertyDescriptor.PropertyType).ToArray();
            }

            private List<string> Names(Type enumType)
            {
                if (names == null)
                {
                    names = new List<string>() { "(None)" };
                    names.AddRange(Enum.GetNames(enumType));
                }
                return names;
            }

            private List<string> values;

            protected override object[] GetValues(ITypeDescriptorContext context)
            {
                return Values(context.PropertyDescriptor.PropertyType).ToArray();
            }

            private List<string> Values(Type enumType)
            {
                if (values == null)
                {

                    values = new List<string> { string.Empty };
                    // Each value is the type's full name plus the member name, for example
                    // System.AttributeTargets.Class, while the leading empty string stands for
                    // (None).
                    values.AddRange(Enum.GetValues(enumType).Cast<Object>().Select(o => String.Format("{0}.{1}", enumType.FullName, o)).ToArray());
                }
                return values;
            }
        }

        /// <summary>
        /// Presents one named property or constructor argument as a grid row whose value lives as
        /// text in Parameter.Value; Parameter may be null until the row is first edited.
        /// </summary>
        private class ClrAttributePropertyDescriptor : PropertyDescriptor
    	{            
            private static string GetName(AttributeParameter parameter)
            {
                if (String.IsNullOrEmpty(parameter.Name))
                {
                    return " ";
                }
                return parameter.Name;
            }

            private static Attribute[] GetAttributes(AttributeParameter parameter)
            {

                return new Attribute[0];
            }

            /// <summary>
            /// The chained constructor body runs first and may set fullTypeName from the resolved
            /// type. This assignment then restores the name passed in, so the stored Type keeps the
            /// caller's spelling even when the lookup succeeds.
            /// </summary>
            public ClrAttributePropertyDescriptor(string name, ClrAttribute clrAttribute, string fullTypeName) : this (name, clrAttribute, CustomeAttributeTypes.GetTypeFromAssembly(clrAttribute.Assembly, fullTypeName))
            {
                this.fullTypeName = fullTypeName;
            }

            /// <summary>
            /// GetTypeConverterAttribute gives the row a converter only for bool and enum types;
            /// every other type gets an empty attribute list and is edited as plain text.
            /// </summary>
            public ClrAttributePropertyDescriptor(string name, ClrAttribute clrAttribute, Type type) : this(name, clrAttribute, GetTypeConverterAttribute(type) == null ? new Attribute[0] : new Attribute[] { GetTypeConverterAttribute(type) })
            {
                this.clrAttribute = clrAttribute;

                // With a null type, propertyType stays typeof(string) and fullTypeName stays null
                // unless the string-based constructor fills it afterwards.
                if (type != null)
                {
                    this.propertyType = type;
                    this.fullTypeName = type.FullName;
                }
            }

            private static TypeConverterAttribute GetTypeConverterAttribute(Type type)
            {
                if (type == typeof(bool))
                {
                    return new TypeConverterAttribute(typeof(BoolValueConverter));
                }
                else if (type != null && type.IsSubclassOf(typeof(Enum)))
                {
                    return new System.ComponentModel.TypeConverterAttribute(typeof(EnumValueConverter));
                }
                return null;
            }

            private ClrAttributePropertyDescriptor(string name, ClrAttribute clrAttribute, Attribute[] attributes)
				: base(name, attributes)
			{
				this.clrAttribute = clrAttribute;
			}


            private ClrAttribute clrAttribute;

            private System.Type componentType;


            public override bool CanResetValue(object component)
			{
				return false;
			}

            /// <summary>
            /// Defaults to string so that a row whose type could not be resolved is edited as text.
            /// </summary>
            private System.Type propertyType = typeof(string);

            private string fullTypeName;

            /// <summary>
            /// An unlinked row shows an empty string; a linked row shows the stored text as it is,
            /// for example "True" for a bool row.
            /// </summary>
            public override object GetValue(object component)
			{
                if (Parameter == null) 
                {
                    return string.Empty;
                }
                return Parameter.Value; 

			}

            public AttributeParameter Parameter{get;set;}


            public override void ResetValue(object component)
			{				
			}

			/// <summary>
			/// Converts the new value to text and writes it to the linked parameter, finding or
			/// creating that parameter first; Type is refreshed from fullTypeName on every real
			/// change.
			/// </summary>
			public override void SetValue(object component, object value)
			{

                string str = null;
                if (value != null)
                {
                    str = value.ToString();
                }


                // Equal text on an existing parameter returns early, so reselecting the current
                // value makes no store change. A row with no parameter always continues, even for
                // a null value.
                if (Parameter != null && str == Parameter.Value )
                {
                    return;
                }

                if (Parameter == null)
                {
                    // Looks the parameter up by exact name; SingleOrDefault throws
                    // InvalidOperationException if two stored parameters share this name.
                    Parameter = clrAttribute.Parameters.SingleOrDefault(o => o.Name == this.Name);
                    
                    if (Parameter == null)
                    {               
                        // A new parameter is created in the attribute's own store and linked
                        // through Parameters before it receives its name.
                        Parameter = new AttributeParameter(clrAttribute.Store);
                        clrAttribute.Parameters.Add(Parameter);
                        Parameter.Name = this.Name;
                    }
                   
                }

                // An empty or null fullTypeName leaves the parameter's existing Type in place.
                if (!String.IsNullOrEmpty(fullTypeName))
                {
                    Parameter.Type = fullTypeName;
                }

                // A null value is stored as null, which differs from the empty string that the
                // converters use for (None).
                Parameter.Value = str;
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}

            public override System.Type ComponentType
			{
				get
				{
                    return propertyType;
				}
			}

			public override bool IsReadOnly
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Value types such as bool, int or an enum are reported as themselves so their
			/// converters apply; every reference type is shown as string.
			/// </summary>
			public override System.Type PropertyType
			{
				get
				{
                    if (propertyType.IsValueType) 
                    {
                        return propertyType;
                    }
					return typeof(string);
				}
			}

		}

        /// <summary>
        /// Provides the Constructor row. On creation it picks the first public constructor whose
        /// every parameter matches a stored parameter by case-insensitive name and by type text
        /// equal to ParameterType.ToString(). If none matches, it falls back to the first
        /// constructor and rebuilds the stored constructor arguments.
        /// </summary>
        private class ClrAttributeConstructorPropertyDescriptor : PropertyDescriptor
        {
            ClrAttribute clrAttribute;

            public ClrAttributeConstructorPropertyDescriptor(ClrAttribute clrAttribute) : base(ClrAttribute.CONSTRUCTOR_NAME, new Attribute[] { new TypeConverterAttribute(typeof(ConstructorConverter)) })
            {               
                this.clrAttribute = clrAttribute;

                if (clrAttribute.SourceType != null)
                {
                    ConstructorInfo[] constructors = this.clrAttribute.SourceType.GetConstructors();
                    foreach (ConstructorInfo constructorInfo in constructors)
                    {
                        AttributeParameter[] clrParameters = clrAttribute.Parameters.Cast<AttributeParameter>().ToArray();
                        AttributeParameter[] attrParameters = constructorInfo.GetParameters().Select(o => clrParameters.FirstOrDefault(c => String.Equals(c.Name, o.Name,StringComparison.CurrentCultureIgnoreCase) && c.Type == o.ParameterType.ToString())).Where(o => o != null).ToArray();
                        if (attrParameters.Length == constructorInfo.GetParameters().Length)
                        {
                            constructor = constructorInfo;
                            break;
                        }
                    }
                    // constructors[0] needs at least one public constructor;
                    // ClrAttributeDescriptor creates this row for a resolved type only when
                    // GetConstructors returns one or more. Falling back here discards any stored
                    // argument values.
                    if (constructor == null)
                    {
                        constructor = constructors[0];
                        UpdateConstructorParameters();
                    }
                }
            }

            /// <summary>
            /// Replaces every stored constructor argument (Order above 0) with fresh parameters for
            /// the current constructor, leaving Order 0 named properties untouched; previously
            /// entered argument values are lost. For (string name, int count), it adds name with
            /// Type System.String and Order 2, then count with System.Int32 and Order 1.
            /// </summary>
            private void UpdateConstructorParameters()
            {
                //remove existing constructor parameters
                AttributeParameter[] rawParams = clrAttribute.Parameters.Where(o => o.Order > 0).ToArray();
                // The matching parameters are copied to an array first, so removal does not change
                // the collection being enumerated.
                foreach (AttributeParameter attrParameter in rawParams)
                {
                    clrAttribute.Parameters.Remove(attrParameter);
                }

                ParameterInfo[] paramInfos = constructor.GetParameters();
                for (int i = 0; i < paramInfos.Length; ++i)
                {
                    ParameterInfo paramInfo = paramInfos[i];
                    AttributeParameter param = new AttributeParameter(clrAttribute.Store);
                    param.Name = paramInfo.Name;
                    param.Type = paramInfo.ParameterType.ToString();
                    // Same countdown as UpdateParametersOrder, so descending Order gives argument
                    // order.
                    param.Order = paramInfos.Length - i;
                    clrAttribute.Parameters.Add(param);
                }

            }

            public override bool CanResetValue(object component)
            {
                return false;
            }
            
            /// <summary>
            /// Returns the chosen ConstructorInfo, which ConstructorConverter turns into text.
            /// Without one, as when the type is unresolved, it builds the same name:Type text from
            /// the stored arguments in collection order, for example name:String,count:Int32.
            /// </summary>
            public override object GetValue(object component)
            {
                if (constructor != null)
                {
                    return constructor;
                }

                StringBuilder str = new StringBuilder();

                AttributeParameter[] raw = clrAttribute.Parameters.Where(o => o.Order > 0).ToArray();

                for (int i = 0; i < raw.Length; ++i)
                {
                    AttributeParameter param = raw[i];
                    str.Append(param.Name);
                    str.Append(":");
                    string type = param.Type;
                    // Keeps the text after the last dot; for a type name without a dot,
                    // LastIndexOf gives -1 and so the whole string is kept.
                    type = type.Substring(type.LastIndexOf('.') + 1);
                    str.Append(type);
                    if (i != raw.Length - 1)
                    {
                        str.Append(",");
                    }
                }
                return str.ToString();
            }

            private ConstructorInfo constructor;

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                // Only a different ConstructorInfo triggers a rebuild; strings and other values
                // are ignored here, so text input must already have been converted by
                // ConstructorConverter.
                if ((value is ConstructorInfo) && ((ConstructorInfo)value) != constructor)
                {
                    constructor = (ConstructorInfo)value;
                    UpdateConstructorParameters();
                }
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }

            public override System.Type ComponentType
            {
                get
                {
                    return typeof(ConstructorInfo);
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    // The row is editable only when the type resolved, since only then are there
                    // constructors to choose from.
                    return clrAttribute.SourceType == null;
                }
            }

            public override System.Type PropertyType
            {
                get
                {                    
                    return typeof(ConstructorInfo);
                }
            }


            /// <summary>
            /// Converts between a ConstructorInfo and its name:Type text, lists the type's public
            /// constructors for the dropdown, and expands the Constructor row into one child row
            /// per stored constructor argument.
            /// </summary>
            class ConstructorConverter : TypeConverter
            {
                public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
                {
                    return true;
                }

                public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
                {
                    // A string is matched by comparing it with the text of each public
                    // constructor; an unmatched string or any other input goes to the base
                    // TypeConverter.
                    if (context != null && context.Instance is ClrAttribute && value is string)
                    {
                        ClrAttribute attr = (ClrAttribute)context.Instance;
                        foreach (ConstructorInfo constructor in attr.SourceType.GetConstructors())
                        {
                            string str = ConstructorToString(constructor);
                            if (str == (string)value)
                            {
                                return constructor;
                            }
                        }
                    }
                    return base.ConvertFrom(context, culture, value);
                }

                public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
                {
                    if (value is ConstructorInfo)
                    {
                        return ConstructorToString((ConstructorInfo)value);
                    }
                   

                    return base.ConvertTo(context, culture, value, destinationType);
                }

                /// <summary>
                /// Joins name:ShortType pairs with commas: (string name, bool enabled) gives
                /// name:String,enabled:Boolean, and a parameterless constructor gives an empty
                /// string.
                /// </summary>
                private string ConstructorToString(ConstructorInfo constructor)
                {

                    StringBuilder str = new StringBuilder();
                    ParameterInfo[] paramInfos = constructor.GetParameters();
                    for (int i = 0; i < paramInfos.Length; ++i)
                    {
                        ParameterInfo paramInfo = paramInfos[i];
                        str.Append(paramInfo.Name);
                        str.Append(":");
                        string type = paramInfo.ParameterType.ToString();
                        type = type.Substring(type.LastIndexOf('.') + 1);
                        str.Append(type);
                        if (i != paramInfos.Length - 1)
                        {
                            str.Append(",");
                        }
                    }
                    return str.ToString();
                }

                public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
                {
                    // The dropdown is offered only when the edited instance is a ClrAttribute with
                    // a resolved type.
                    return context != null && context.Instance is ClrAttribute && ((ClrAttribute)context.Instance).SourceType != null;
                }

                public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
                {
                    if (context != null && context.Instance is ClrAttribute)
                    {
                        ClrAttribute attr = (ClrAttribute)context.Instance;
                        ConstructorInfo[] constructors = attr.SourceType.GetConstructors();
                        return new StandardValuesCollection(constructors);
                    }
                    return null;
                }

                /// <summary>
                /// Child rows are built for every parameter with a non-zero Order. If
                /// CustomeAttributeTypes.GetType resolves the parameter's type, the row is typed
                /// and gets the matching converter; otherwise it is built from the stored type
                /// name.
                /// </summary>
                public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
                {
                    List<PropertyDescriptor> properties = new List<PropertyDescriptor>();                    

                    if (context.Instance is ClrAttribute)
                    {
                        ClrAttribute clrAttr = (ClrAttribute)context.Instance;
                        foreach (AttributeParameter param in clrAttr.Parameters)
                        {
                            if (param.Order != 0)
                            {
                                Type type = CustomeAttributeTypes.GetType(param.Type);
                                ClrAttributePropertyDescriptor prop;
                                if (type != null)
                                {
                                    prop = new ClrAttributePropertyDescriptor(param.Name,clrAttr, type) { Parameter = param };
                                }
                                else
                                {
                                    prop = new ClrAttributePropertyDescriptor(param.Name, clrAttr, param.Type) { Parameter = param };
                                }
                                properties.Add(prop);
                            }
                        }
                    }

                    return new PropertyDescriptorCollection(properties.ToArray());
                }

                public override bool GetPropertiesSupported(ITypeDescriptorContext context)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Builds the attribute's rows. With a resolved type, it adds a Constructor row unless the
        /// only constructor is parameterless, then one row per public property with a setter.
        /// Without a resolved type, it shows the Constructor row only if constructor arguments are
        /// stored, followed by a row for each Order 0 parameter.
        /// </summary>
        private class ClrAttributeDescriptor : CustomTypeDescriptor
        {
            private readonly ClrAttribute instance;
            


            public ClrAttributeDescriptor(ClrAttribute instance)
            {
                this.instance = instance;
            }

            private Type sourceType;

            public override PropertyDescriptorCollection GetProperties()
            {   
                
                List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
                Type type = instance.SourceType;
                if (type != null)
                {

                    //constructor
                    ConstructorInfo[] constructors = type.GetConstructors();
                    if (constructors.Length > 0)
                    {
                        if (constructors.Length == 1)
                        {
                            if (constructors[0].GetParameters().Length > 0)
                            {
                                properties.Add(new ClrAttributeConstructorPropertyDescriptor(this.instance));
                            }
                        }
                        else
                        {
                            properties.Add(new ClrAttributeConstructorPropertyDescriptor(this.instance));
                        }
                    }

                    //properties
                    PropertyInfo[] propertyInfos = type.GetProperties().Where(o => o.GetSetMethod() != null).ToArray();
                    foreach (PropertyInfo property in propertyInfos)
                    {
                        ClrAttributePropertyDescriptor propertyDescriptor = new ClrAttributePropertyDescriptor(property.Name, instance, property.PropertyType);
                        // Links the row to the stored parameter with exactly this name, or leaves
                        // Parameter null so the first edit creates it; duplicate names make
                        // SingleOrDefault throw.
                        propertyDescriptor.Parameter = instance.Parameters.SingleOrDefault(o => o.Name == property.Name);
                        properties.Add(propertyDescriptor);
                    }
                }
                else 
                {
                    
                    // An unresolved type still shows its stored constructor arguments through the
                    // Constructor row, whose value then falls back to the name:Type text.
                    if (instance.Parameters.Where(o => o.Order > 0).Count() > 0)
                    {
                        properties.Add(new ClrAttributeConstructorPropertyDescriptor(this.instance));
                    }
                    //custom properties
                    foreach (AttributeParameter attributeParameter in instance.Parameters)
                    {
                        if (attributeParameter.Order == 0)
                        {
                            ClrAttributePropertyDescriptor propertyDescriptor = new ClrAttributePropertyDescriptor(attributeParameter.Name, instance, attributeParameter.Type) { Parameter = attributeParameter };
                            properties.Add(propertyDescriptor);
                        }
                    }
                }

                return new PropertyDescriptorCollection(properties.ToArray());
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                // The attribute filter is ignored; the same rows are returned either way.
                return GetProperties();
            }

            public override String GetClassName()
            {
                // Reports the runtime class name of the element, so the grid shows ClrAttribute or
                // the name of a derived class.
                return instance.GetType().Name;
            }
        }

        /// <summary>
        /// Installed by the TypeDescriptionProviderAttribute on ClrAttribute. A call with an
        /// instance gets a fresh ClrAttributeDescriptor, with the cast assuming the instance is a
        /// ClrAttribute; a call with no instance uses the base provider.
        /// </summary>
        private class ClrAttributeDescriptionProvider : TypeDescriptionProvider
        {
            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                if (instance != null)
                {
                    return new ClrAttributeDescriptor((ClrAttribute) instance);
                }
                return base.GetTypeDescriptor(objectType, instance);
            }
        }

        internal const string DefaultName = "CustomAttribute";
        /// <summary>
        /// Name of the Constructor row, which ClrAttributeConstructorPropertyDescriptor passes to
        /// its base.
        /// </summary>
        internal const string CONSTRUCTOR_NAME = "Constructor";
    }
}
