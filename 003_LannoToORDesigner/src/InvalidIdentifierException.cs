/*
 * Builds the exception raised for an invalid identifier; the message puts the offending name into
 * a resource template.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Globalization;
    using System.Resources;
    using LannoTo.ORDesigner.Resources;
    using LannoTo.ORDesigner.UI;

    internal sealed class InvalidIdentifierException : Exception
    {
        public InvalidIdentifierException(ValidationError error)
            : this(error.ElementName)
        { }

        /// <summary>
        /// The name is formatted with the invariant culture, so the message layout does not vary
        /// with the user's locale.
        /// </summary>
        public InvalidIdentifierException(string invalidName)
            : base(string.Format(CultureInfo.InvariantCulture, ResourceStrings.InvalidIdentifierMessage, invalidName))
        {
            HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.InvalidIdentifier";
        }
    }
}
