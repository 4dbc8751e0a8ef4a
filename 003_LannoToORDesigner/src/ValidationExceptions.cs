using System;
using System.ComponentModel;
using System.Globalization;

using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Resources;
using LannoTo.ORDesigner.UI;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Class that indicates an internal error.
    /// </summary>
    class InternalException : Exception
    {
        public InternalException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
        }
    }

    /// <summary>
    /// Class that indicates an error in code generation - a duplicate identifier.
    /// </summary>
    class DuplicateIdentifierException : Exception
    {
        /// <summary>
        /// The message is formatted with the invariant culture. The HelpLink string lets help
        /// lookup find the topic for this error kind, and each exception below follows the same
        /// pattern.
        /// </summary>
        public DuplicateIdentifierException(ValidationError error) :
            base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_DuplicateIdentifier, error.ElementName))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.DuplicateIdentifier";
        }
    }

    /// <summary>
    /// Class that indicates an error in code generation - a CLR-invalid identifier.
    /// </summary>
    sealed class PropertyNotCLSCompliantException : Exception
    {
        /// <summary>
        /// error.Tag is expected to be the property name as a string. Any other type formats as an
        /// empty argument because of the "as" cast.
        /// </summary>
        public PropertyNotCLSCompliantException(ValidationError error) :
            base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_PropertyNotCLRCompliant, error.Tag as string))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.PropertyNotCLRCompliant";
        }
    }

    /// <summary>
    /// Class that indicates an error in code generation - a missing property value for an object which must have a value.
    /// </summary>
    sealed class EmptyIdentifierException : Exception
    {
        public EmptyIdentifierException() :
            base(ResourceStrings.Exception_EmptyIdentifier)
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.EmptyIdentifier";
        }
    }

    /// <summary>
    /// Class that indicates an error in code generation - a database element whose name is too long for .NET
    /// </summary>
    sealed class IdentifierTooLongException : Exception
    {
        /// <summary>
        /// The message gets 120 as the maximum identifier length. Keep it in step with the length
        /// check that raises this error.
        /// </summary>
        public IdentifierTooLongException(ValidationError error) :
              base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_IdentifierTooLong, error.ElementName, 120))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.IdentifierTooLong";
        }
    }

    /// <summary>
    /// Class that indicates an error in code generation - an empty property value for an object which must have a value.
    /// </summary>
    sealed class PropertyEmptyException : Exception
    {
        public PropertyEmptyException(ValidationError error)
            : base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_PropertyEmpty, error.Tag as string))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.PropertyEmpty";
        }
    }

    /// <summary>
    /// Class that indicates an error in code generation - a property value for an object is too long.
    /// </summary>
    sealed class PropertyLengthException : Exception
    {
        /// <summary>
        /// error.Tag must be a PropertyLengthErrorTag. Any other type throws InvalidCastException
        /// while the exception itself is being built.
        /// </summary>
        public PropertyLengthException(ValidationError error)
            : base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_PropertyLength, 
                ((PropertyLengthErrorTag)error.Tag).PropertyName,
                ((PropertyLengthErrorTag)error.Tag).MinLength,
                ((PropertyLengthErrorTag)error.Tag).MaxLength))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.PropertyLength";
        }
    }

    /// <summary>
    /// Exception indicating that a primary or foreign key points to an invalid property.
    /// </summary>
    sealed class AssociationReferencesInvalidPropertyException : Exception
    {
        /// <summary>
        /// error.Tag must be a string array with at least two entries, the key name and the invalid
        /// property. Otherwise building the message throws.
        /// </summary>
        public AssociationReferencesInvalidPropertyException(ValidationError error)
            : base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_AssociationReferencesInvalidProperty, error.ElementName, (error.Tag as string[])[0], (error.Tag as string[])[1]))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.AssociationReferencesInvalidProperty";
        }
    }

    /// <summary>
    /// Exception indicating that an association is missing its key information.
    /// </summary>
    sealed class AssociationMissingKeyInfoException : Exception
    {
        public AssociationMissingKeyInfoException(ValidationError error)
            : base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_AssociationMissingKeyInfo, error.ElementName))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.AssociationMissingKeyInfo";
        }
    }

    /// <summary>
    /// Exception indicating that a Discriminator value in database is not the correct .NET Discriminator type.
    /// </summary>
    sealed class InheritanceTypeMismatchException : Exception
    {

        /// <summary>
        /// error.element must be an Inheritance whose BaseClass is set, because its discriminator
        /// column goes into the message.
        /// </summary>
        public InheritanceTypeMismatchException(ValidationError error)
            : base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_InheritanceTypeMismatch, error.Tag, ((Inheritance)error.element).BaseClass.DiscriminatorColumn, error.ElementName))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.InheritanceTypeMismatch";
        }
    }

    /// <summary>
    /// Exception indicating that a Discriminator has a duplicate code value in the same class.
    /// Scenario: Trying to define a code value for a second derived class that is actually the
    /// same as an existing derived class.
    /// </summary>
    sealed class DuplicateInheritanceCodeException : Exception
    {
        public DuplicateInheritanceCodeException(ValidationError error)
            : base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_DuplicateInheritanceCode, error.Tag))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.DuplicateInheritanceCode";
        }
    }

    /// <summary>
    /// Exception indicating that a Discriminator has a the same code value for both the base and derived.
    /// </summary>
    sealed class SameCodeForBaseAndDerivedException : Exception
    {
        public SameCodeForBaseAndDerivedException(ValidationError error)
            : base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_SameCodeForBaseAndDerived, error.ElementName))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.SameCodeForBaseAndDerived";
        }
    }

    /// <summary>
    /// Exception from the validation errors.
    /// </summary>
    class ValidationException : Exception
    {
        /// <summary>
        /// This is the general validation error, naming only the element. Unlike the specific
        /// exceptions above, it sets no HelpLink.
        /// </summary>
        public ValidationException(ValidationError error)
            : base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.Exception_ValidationError, error.ElementName))
        {
        }
    }
}
