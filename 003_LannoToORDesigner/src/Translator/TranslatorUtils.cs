using System;
using System.CodeDom;
using System.Linq;
using System.Reflection;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Extensibility;

namespace LannoTo.ORDesigner.Translator
{
    /// <summary>
    /// Conversions between the designer model's values and the DBML object model's, and lookups
    /// used by the translators.
    /// </summary>
    internal static class TranslatorUtils
    {
        /// <summary>
        /// An empty string becomes null, so that it is left out of the DBML.
        /// </summary>
        internal static string NullifyString(this string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }

        internal static MemberAttributes ConvertAccessModifier(AccessModifier value)
        {
            switch (value)
            {
                case AccessModifier.Public:
                    return MemberAttributes.Public;
                case AccessModifier.Internal:
                    return MemberAttributes.Assembly;
                case AccessModifier.Private:
                    return MemberAttributes.Private;
                case AccessModifier.Protected:
                    return MemberAttributes.Family;
                case AccessModifier.ProtectedInternal:
                    return MemberAttributes.FamilyOrAssembly;
            }
            return (MemberAttributes)0;
        }

        /// <summary>
        /// Only the access bits count; without them the result is None.
        /// </summary>
        internal static AccessModifier ConvertAccessModifier(MemberAttributes value)
        {
            switch (value & MemberAttributes.AccessMask)
            {
                case MemberAttributes.Public:
                    return AccessModifier.Public;
                case MemberAttributes.Assembly:
                    return AccessModifier.Internal;
                case MemberAttributes.Private:
                    return AccessModifier.Private;
                case MemberAttributes.Family:
                    return AccessModifier.Protected;
                case MemberAttributes.FamilyOrAssembly:
                    return AccessModifier.ProtectedInternal;
            }
            return AccessModifier.None;
        }

        internal static InheritanceModifier ConvertClassModifier(ClassModifier value)
        {
            switch (value)
            {
                case ClassModifier.MustInherit:
                    return InheritanceModifier.Abstract;
                case ClassModifier.NotInheritable:
                    return InheritanceModifier.Sealed;
            }
            return InheritanceModifier.None;
        }

        internal static InheritanceModifier ConvertMemberModifier(MemberModifier value)
        {
            switch (value)
            {
                case MemberModifier.New:
                    return InheritanceModifier.New;
                case MemberModifier.NewVirtual:
                    return InheritanceModifier.NewVirtual;
                case MemberModifier.Override:
                    return InheritanceModifier.Override;
                case MemberModifier.Virtual:
                    return InheritanceModifier.Virtual;
            }
            return InheritanceModifier.None;
        }

        /// <summary>
        /// The DBML delete rule is the SQL text: Cascade gives "CASCADE", SetNull "SET NULL",
        /// SetDefault "SET DEFAULT"; no rule gives null.
        /// </summary>
        internal static string ConvertDeleteRule(System.Data.Rule value)
        {
            switch (value)
            {
                case System.Data.Rule.Cascade:
                    return "CASCADE";
                case System.Data.Rule.SetNull:
                    return "SET NULL";
                case System.Data.Rule.SetDefault:
                    return "SET DEFAULT";
            }
            return null;
        }

        /// <summary>
        /// Reads the SQL text back, ignoring case and spaces; anything else is no rule.
        /// </summary>
        internal static System.Data.Rule ConvertDeleteRule(string value)
        {
            System.Data.Rule rule;
            if (value != null && Enum.TryParse(value.Replace(" ", string.Empty), true, out rule))
            {
                return rule;
            }
            return System.Data.Rule.None;
        }

        internal static T ConvertNullable<T>(T? value) where T : struct
        {
            return value.GetValueOrDefault();
        }

        internal static LannoTo.CodeGenerator.Linq.Version? ConvertParameterVersion(PropertyVersion value)
        {
            return value == PropertyVersion.Original ? LannoTo.CodeGenerator.Linq.Version.Original : LannoTo.CodeGenerator.Linq.Version.Current;
        }

        /// <summary>
        /// An argument without a version takes the current value.
        /// </summary>
        internal static PropertyVersion ConvertParameterVersion(LannoTo.CodeGenerator.Linq.Version? value)
        {
            return value == LannoTo.CodeGenerator.Linq.Version.Original ? PropertyVersion.Original : PropertyVersion.Current;
        }

        /// <summary>
        /// The relation from the cardinalities of its two ends: the reference (foreign key) end
        /// and the collection end. One and One is one-to-one, Many and Many many-to-many, anything
        /// else one-to-many.
        /// </summary>
        internal static CardinalityEnum ConvertRelationType(Cardinality referenceEnd, Cardinality collectionEnd)
        {
            if (referenceEnd == Cardinality.One && collectionEnd == Cardinality.One)
            {
                return CardinalityEnum.OneToOne;
            }
            if (referenceEnd == Cardinality.Many && collectionEnd == Cardinality.Many)
            {
                return CardinalityEnum.ManyToMany;
            }
            return CardinalityEnum.OneToMany;
        }

        internal static SerializationMode ConvertSerializationMode(LannoTo.CodeGenerator.SerializationMode value)
        {
            return (SerializationMode)value;
        }

        internal static string DenullifyString(string value)
        {
            return value ?? string.Empty;
        }

        /// <summary>
        /// The association of the other type with the same name that is not the foreign key end.
        /// </summary>
        internal static LannoTo.CodeGenerator.ObjectModel.Association FindDBMLReverseAssociation(LannoTo.CodeGenerator.ObjectModel.Type otherType, string name)
        {
            return otherType.Associations.FirstOrDefault(o => o.Name == name && !o.IsForeignKey);
        }

        internal static IDataClass FindDataClass(IDataContext dataContext, string name)
        {
            return dataContext.DataClasses.Items.FirstOrDefault(o => o.Name == name);
        }

        internal static IMemberProperty FindMemberProperty(IDataClass dataClass, string name)
        {
            return dataClass.Properties.Items.FirstOrDefault(o => o.Name == name);
        }

        internal static string GetDefaultMethodName(IMethod method)
        {
            return RelatedMethod.GenerateDefaultMethodName(method as RelatedMethod);
        }

        /// <summary>
        /// The element's public property of that name when its type fits T, else the value kept
        /// under that name in the element's property bag; default(T) when neither holds one.
        /// </summary>
        internal static T GetPropertyValue<T>(IObject element, string propertyName)
        {
            PropertyInfo property = FindProperty(element, propertyName);
            object value = property != null && typeof(T).IsAssignableFrom(property.PropertyType) ? property.GetValue(element, null) : element.GetPropertyBag(propertyName);
            return value is T ? (T)value : default(T);
        }

        /// <summary>
        /// Sets the element's public property of that name when the value fits it, else keeps the
        /// value under that name in the element's property bag.
        /// </summary>
        internal static void SetPropertyValue(IObject element, string propertyName, object value)
        {
            PropertyInfo property = FindProperty(element, propertyName);
            if (property != null && property.CanWrite && (value == null ? !property.PropertyType.IsValueType : property.PropertyType.IsInstanceOfType(value)))
            {
                property.SetValue(element, value, null);
            }
            else
            {
                element.SetPropertyBag(propertyName, value);
            }
        }

        static PropertyInfo FindProperty(IObject element, string propertyName)
        {
            return element.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(o => o.Name == propertyName && o.GetIndexParameters().Length == 0);
        }
    }
}
