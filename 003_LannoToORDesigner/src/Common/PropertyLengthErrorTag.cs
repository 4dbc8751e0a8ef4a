/*
 * Plain data holder pairing a property name with its allowed minimum and maximum length, all set
 * together by the constructor, for a length error.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Windows.Forms;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.CodeGenerator;
using System.Data.Linq;
using LannoTo.ORDesigner.UI;
using System.Diagnostics.CodeAnalysis;

namespace LannoTo.ORDesigner.Common
{
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.VisualStyles;
    using LannoTo.ORDesigner.Modeling;
    using ADO = System.Data.SqlClient;
    using Association = Extensibility.IAssociation;

    internal class PropertyLengthErrorTag
    {
        internal int MaxLength;
        internal int MinLength;
        /// <summary>
        /// Starts as an empty string, but the constructor overwrites it with whatever is passed,
        /// null included.
        /// </summary>
        internal string PropertyName = string.Empty;

        internal PropertyLengthErrorTag(int minLength, int maxLength, string property)
        {
            this.MaxLength = maxLength;
            this.MinLength = minLength;
            this.PropertyName = property;
        }
    }
}
