/*
 * Enumerations for validation: the outcome of checking an identifier, flags that loosen CLS name
 * checks, and the kinds of validation error reported on model elements.
 */
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.Common
{
    enum IdentifierValidationResult
    {
        Valid = 0,
        MaxLengthExceeded,
        Empty,
        InvalidCharacter,
        Reserved,
    }
    enum CLSValidationOptions
    {
        /// <summary>
        /// AllowBlank and AllowPeriod are separate bits, so both together are 0x3.
        /// </summary>
        None = 0x00000000,
        AllowBlank = 0x00000001,
        AllowPeriod = 0x00000002,
    }

    enum ValidationErrorType
    {
        Unknown,
        DuplicateIdentifier,
        InvalidIdentifier,
        PropertyNotCLSCompliant,
        EmptyIdentifier,
        IdentifierTooLong,
        PropertyEmpty,
        PropertyLengthInvalid,
        AssociationPropertyDuplication,
        AssociationTypeMismatch,
        AssociationReferencesInvalidProperty,
        AssociationMissingKeyInfo,
        InheritanceTypeMismatch,
        DuplicateInheritanceCode,
        SameCodeForBaseAndDerived,
    }
}
