using System;
using System.Globalization;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// The key properties an association joins do not pair up in type.
    /// </summary>
    [Serializable, CLSCompliant(false)]
    internal sealed class AssociationTypeMismatchException : Exception
    {
        public AssociationTypeMismatchException(ValidationError error)
            : base(String.Format(CultureInfo.InvariantCulture, Resources.ResourceStrings.Exception_AssociationTypeMismatch, error.ElementName))
        {
            this.HelpLink = "Microsoft.VisualStudio.LinqSQLDesigner.Errors.AssociationTypeMismatch";
        }
    }
}
