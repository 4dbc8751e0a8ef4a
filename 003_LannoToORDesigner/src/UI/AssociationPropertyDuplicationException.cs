/*
 * Exception for a duplicated association property, with its message formatted from the validation
 * error's element name and tag.
 */
using System;
using System.Globalization;

namespace LannoTo.ORDesigner.UI
{
    [Serializable, CLSCompliant(false)]
    internal sealed class AssociationPropertyDuplicationException : Exception
    {
        public AssociationPropertyDuplicationException(ValidationError error)
            : base(String.Format(CultureInfo.InvariantCulture, Resources.ResourceStrings.Exception_AssociationPropertyDuplication, error.ElementName, error.Tag as string))
        {
            // Fixed help keyword attached to this error.
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.AssociationPropertyDuplication";
        }
    }
}
