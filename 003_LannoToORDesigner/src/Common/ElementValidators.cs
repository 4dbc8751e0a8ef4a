using System;
using System.ComponentModel;
using System.Linq;
using LannoTo.ORDesigner.UI;
using Microsoft.VisualStudio.Shell;

namespace LannoTo.ORDesigner.Common
{
    /// <summary>
    /// The checks each model element runs from IValidate.Validate. Each check adds its findings to
    /// Validation's error list; children are validated by their own elements.
    /// </summary>
    internal static class ElementValidators
    {
        private static readonly char[] KeySeparator = new char[] { Association.propertySeparator };

        /// <summary>The name must be a CLS-compliant identifier.</summary>
        internal static void ValidateNamedElement(NamedElement element)
        {
            Validation.ValidateElementPropertyCLSCompliant(element, NamedElement.NameDomainPropertyId);
        }

        /// <summary>The context's name and namespaces must be identifiers, and its class names unique.</summary>
        internal static void ValidateDataContext(DataContext dataContext)
        {
            ValidateNamedElement(dataContext);
            Validation.ValidateElementPropertyCLSCompliant(dataContext, DataContext.ContextNamespaceDomainPropertyId, CLSValidationOptions.AllowBlank | CLSValidationOptions.AllowPeriod);
            Validation.ValidateElementPropertyCLSCompliant(dataContext, DataContext.EntityNamespaceDomainPropertyId, CLSValidationOptions.AllowBlank | CLSValidationOptions.AllowPeriod);
            Validation.ValidateElementPropertyUnique(NamedElement.NameDomainPropertyId, dataContext.Id, dataContext.ElementsInClassScope);
        }

        /// <summary>A class's name must be unique in its context, and the names of its members unique in the class.</summary>
        internal static void ValidateDataClass(DataClass dataClass)
        {
            ValidateNamedElement(dataClass);
            if (dataClass.DataContext != null)
                Validation.ValidateElementPropertyUnique(NamedElement.NameDomainPropertyId, dataClass.DataContext.Id, dataClass.DataContext.ElementsInClassScope);
            Validation.ValidateElementPropertyUnique(NamedElement.NameDomainPropertyId, dataClass.Id, dataClass.GeneratedMemberElements);
        }

        /// <summary>A property needs an identifier for its name and a type.</summary>
        internal static void ValidateMemberProperty(MemberProperty property)
        {
            ValidateNamedElement(property);
            Validation.ValidateElementPropertyNotEmpty(property, MemberProperty.TypeDomainPropertyId);
        }

        internal static void ValidateRelatedMethod(RelatedMethod method)
        {
            ValidateNamedElement(method);
        }

        /// <summary>
        /// The name must be an identifier, and no other member of the class may carry it; a clash is
        /// reported against the association.
        /// </summary>
        internal static void ValidateAssociationProperty(AssociationProperty property)
        {
            ValidateNamedElement(property);
            if (property.Association == null || StringUtil.EmptyOrSpace(property.Name))
                return;
            foreach (DataClass dataClass in DataClassHasAssociationProperties.GetDataClasses(property))
            {
                if (dataClass.MemberProperty.Any(member => StringUtil.EqualValue(member.Name, property.Name)))
                {
                    Validation.AddError(new ValidationError(ValidationErrorType.AssociationPropertyDuplication,
                        TaskErrorCategory.Error, property.Association, Association.NameDomainPropertyId, property.Name));
                }
            }
        }

        /// <summary>
        /// A settings connection needs identifiers for the settings object and property names.
        /// </summary>
        internal static void ValidateDesignConnection(DesignConnection connection)
        {
            if (!connection.ApplicationSettings)
                return;
            Validation.ValidateElementPropertyCLSCompliant(connection, DesignConnection.SettingsPropertyNameDomainPropertyId);
            Validation.ValidateElementPropertyCLSCompliant(connection, DesignConnection.SettingsObjectNameDomainPropertyId, CLSValidationOptions.AllowBlank | CLSValidationOptions.AllowPeriod);
        }

        /// <summary>
        /// A LINQ association joins the parent's key properties (FKSource) to the child's (FKTarget):
        /// both lists must be given, name properties of their classes, pair up one to one and agree in type.
        /// </summary>
        internal static void ValidateAssociation(Association association)
        {
            Validation.ValidateElementPropertyCLSCompliant(association, Association.NameDomainPropertyId);
            if (StringUtil.EmptyOrSpace(association.FKSource) || StringUtil.EmptyOrSpace(association.FKTarget))
            {
                Validation.AddError(new ValidationError(ValidationErrorType.AssociationMissingKeyInfo, TaskErrorCategory.Error, association,
                    StringUtil.EmptyOrSpace(association.FKSource) ? Association.FKSourceDomainPropertyId : Association.FKTargetDomainPropertyId));
                return;
            }
            MemberProperty[] parentKeys = FindKeyProperties(association, association.Parent, association.FKSource, Association.FKSourceDomainPropertyId);
            MemberProperty[] childKeys = FindKeyProperties(association, association.Child, association.FKTarget, Association.FKTargetDomainPropertyId);
            if (parentKeys == null || childKeys == null)
                return;
            bool typesMatch = parentKeys.Length == childKeys.Length;
            for (int i = 0; typesMatch && i < parentKeys.Length; i++)
                typesMatch = StringUtil.EqualValue(TrimNullable(parentKeys[i].Type), TrimNullable(childKeys[i].Type));
            if (!typesMatch)
            {
                Validation.AddError(new ValidationError(ValidationErrorType.AssociationTypeMismatch,
                    TaskErrorCategory.Error, association, Association.FKTargetDomainPropertyId));
            }
        }

        /// <summary>An NHibernate association's key lists are optional, but what they name must exist.</summary>
        internal static void ValidateNHAssociation(Association association)
        {
            Validation.ValidateElementPropertyCLSCompliant(association, Association.NameDomainPropertyId);
            if (!StringUtil.EmptyOrSpace(association.FKSource))
                FindKeyProperties(association, association.Parent, association.FKSource, Association.FKSourceDomainPropertyId);
            if (!StringUtil.EmptyOrSpace(association.FKTarget))
                FindKeyProperties(association, association.Child, association.FKTarget, Association.FKTargetDomainPropertyId);
        }

        /// <summary>
        /// The derived class's discriminator value must be given (unless allowEmptyCode), fit the type of
        /// the base class's discriminator property, differ from the base class's value and, with
        /// checkDuplicates, from the values of the other classes derived from the same base.
        /// </summary>
        internal static void ValidateInheritance(Inheritance inheritance, bool allowEmptyCode, bool checkDuplicates)
        {
            DataClass baseClass = inheritance.BaseClass;
            DataClass derivedClass = inheritance.DerivedClasses;
            if (baseClass == null || derivedClass == null)
                return;
            string code = derivedClass.DiscriminatorValue;
            if (StringUtil.EmptyOrSpace(code))
            {
                if (!allowEmptyCode)
                    Validation.ValidateElementPropertyNotEmpty(derivedClass, DataClassBase.DiscriminatorValueDomainPropertyId);
                return;
            }
            MemberProperty discriminator = baseClass.MemberProperty.FirstOrDefault(member => StringUtil.EqualValue(member.Name, baseClass.DiscriminatorColumn));
            Type discriminatorType = discriminator == null ? null : Type.GetType(TrimNullable(discriminator.Type), false);
            if (discriminatorType != null && !TypeDescriptor.GetConverter(discriminatorType).IsValid(code))
            {
                Validation.AddError(new ValidationError(ValidationErrorType.InheritanceTypeMismatch,
                    TaskErrorCategory.Error, inheritance, DataClassBase.DiscriminatorValueDomainPropertyId, code));
            }
            if (StringUtil.EqualValue(baseClass.DiscriminatorValue, code))
            {
                Validation.AddError(new ValidationError(ValidationErrorType.SameCodeForBaseAndDerived,
                    TaskErrorCategory.Error, derivedClass, DataClassBase.DiscriminatorValueDomainPropertyId));
            }
            if (checkDuplicates && baseClass.InheritancesToAllDerivedClasses.Any(other => other != inheritance
                && other.DerivedClasses != null && StringUtil.EqualValue(other.DerivedClasses.DiscriminatorValue, code)))
            {
                Validation.AddError(new ValidationError(ValidationErrorType.DuplicateInheritanceCode,
                    TaskErrorCategory.Error, derivedClass, DataClassBase.DiscriminatorValueDomainPropertyId, code));
            }
        }

        /// <summary>
        /// The properties a key list names, in order; null, with an error on the key list's property for the
        /// first name the class lacks, when one is missing.
        /// </summary>
        private static MemberProperty[] FindKeyProperties(Association association, DataClass dataClass, string keys, Guid keysProperty)
        {
            if (dataClass == null)
                return null;
            string[] names = keys.Split(KeySeparator);
            MemberProperty[] properties = new MemberProperty[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i].Trim();
                properties[i] = dataClass.MemberProperty.FirstOrDefault(member => StringUtil.EqualValue(member.Name, name));
                if (properties[i] == null)
                {
                    Validation.AddError(new ValidationError(ValidationErrorType.AssociationReferencesInvalidProperty,
                        TaskErrorCategory.Error, association, keysProperty, new string[] { name, dataClass.Name }));
                    return null;
                }
            }
            return properties;
        }

        /// <summary>"System.Int32?" and "System.Nullable&lt;System.Int32&gt;" both give "System.Int32".</summary>
        private static string TrimNullable(string type)
        {
            if (type == null)
                return string.Empty;
            type = type.Trim();
            if (type.StartsWith("System.Nullable<", StringComparison.Ordinal) && type.EndsWith(">", StringComparison.Ordinal))
                return type.Substring(16, type.Length - 17);
            return type.TrimEnd('?');
        }
    }
}
