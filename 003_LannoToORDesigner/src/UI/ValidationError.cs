/*
 * A record of one validation problem: its kind, task-list category, offending model element, the
 * affected property's Guid and an optional tag. ElementName gives a display name for the element.
 * Exception turns the kind into a matching exception object built around this record, unless one
 * has been assigned explicitly.
 */
namespace LannoTo.ORDesigner.UI
{
    using LannoTo.ORDesigner.Common;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Shell;
    using System;

    internal class ValidationError
    {
        /// <summary>
        /// Public fields that the constructors fill in without checking them.
        /// </summary>
        public TaskErrorCategory category;
        private Exception _exception;
        public ModelElement element;
        public Guid propertyGuid;
        private object _tag;
        public ValidationErrorType type;

        public ValidationError(ValidationErrorType type, TaskErrorCategory category, ModelElement element, Guid propertyGuid)
        {
            this.type = type;
            this.category = category;
            this.element = element;
            this.propertyGuid = propertyGuid;
        }

        /// <summary>
        /// Extra data for the error, stored through the Tag property.
        /// </summary>
        public ValidationError(ValidationErrorType type, TaskErrorCategory category, ModelElement element, Guid propertyGuid, object Tag) : this(type, category, element, propertyGuid)
        {
            this.Tag = Tag;
        }

        public string ElementName
        {
            get
            {
                // Types are tested in the order NamedElement, Association, Inheritance, and the
                // first match supplies the name. Anything else, null included, yields "(Unknown)".
                if (this.element is NamedElement)
                {
                    return (this.element as NamedElement).Name;
                }
                if (this.element is Association)
                {
                    return (this.element as Association).Name;
                }
                if (this.element is Inheritance)
                {
                    return (this.element as Inheritance).Name;
                }
                return "(Unknown)";
            }
        }

        public Exception Exception
        {
            get
            {
                // An assigned exception takes precedence. Otherwise a new one is built on every
                // read, so two reads return different objects.
                if (this._exception != null)
                {
                    return this._exception;
                }
                // Each kind maps to its own exception type, which receives this record; only
                // EmptyIdentifier is built without it. Kinds not listed get a generic
                // ValidationException.
                switch (this.type)
                {
                    case ValidationErrorType.DuplicateIdentifier:
                        return new DuplicateIdentifierException(this);

                    case ValidationErrorType.InvalidIdentifier:
                        return new InvalidIdentifierException(this);

                    case ValidationErrorType.PropertyNotCLSCompliant:
                        return new PropertyNotCLSCompliantException(this);

                    case ValidationErrorType.EmptyIdentifier:
                        return new EmptyIdentifierException();

                    case ValidationErrorType.IdentifierTooLong:
                        return new IdentifierTooLongException(this);

                    case ValidationErrorType.PropertyEmpty:
                        return new PropertyEmptyException(this);

                    case ValidationErrorType.PropertyLengthInvalid:
                        return new PropertyLengthException(this);

                    case ValidationErrorType.AssociationPropertyDuplication:
                        return new AssociationPropertyDuplicationException(this);

                    case ValidationErrorType.AssociationTypeMismatch:
                        return new AssociationTypeMismatchException(this);

                    case ValidationErrorType.AssociationReferencesInvalidProperty:
                        return new AssociationReferencesInvalidPropertyException(this);

                    case ValidationErrorType.AssociationMissingKeyInfo:
                        return new AssociationMissingKeyInfoException(this);

                    case ValidationErrorType.InheritanceTypeMismatch:
                        return new InheritanceTypeMismatchException(this);

                    case ValidationErrorType.DuplicateInheritanceCode:
                        return new DuplicateInheritanceCodeException(this);

                    case ValidationErrorType.SameCodeForBaseAndDerived:
                        return new SameCodeForBaseAndDerivedException(this);
                }
                return new ValidationException(this);
            }
            set
            {
                // Assigning null brings back the behaviour of building the exception from the
                // kind.
                this._exception = value;
            }
        }

        public object Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }
    }
}
