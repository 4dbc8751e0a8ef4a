/*
 * Static checks for text typed into the designer. Dotted names are split into segments, with a
 * "::" in the first segment giving one more segment, and each segment is checked as a C#
 * identifier by a CSharpCodeProvider created once and then reused. XML names are matched by a
 * regular expression. Two access modifiers are compared, and numbers are parsed with the invariant
 * culture.
 */
namespace LannoTo.ORDesigner.UI
{
    using System;
    using System.CodeDom.Compiler;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using LannoTo.CodeGenerator;

    internal static class DslValidationUtility
    {
        #region IsValidDotDelimitedName

        /// <summary>
        /// Example: "x::A.B" splits on dots into "x::A" and "B", and the first segment then becomes
        /// "x" and "A", so "x", "A" and "B" are each checked. Empty segments, as in "A..B" or "A.",
        /// fail the identifier check.
        /// </summary>
        internal static bool IsValidDotDelimitedName(string nameSpace)
        {
            if (String.IsNullOrEmpty(nameSpace))
            {
                return false;
            }

            string[] names = nameSpace.Split('.');
            int length = names.Length;
            // Split always returns at least one element, so this test always passes for a
            // non-empty string.
            if (length > 0)
            {
                // Only the first "::" in the first segment is split off; a "::" anywhere else
                // stays in its segment, and the colon then fails the identifier check.
                int separatorIndex = names[0].IndexOf("::", StringComparison.Ordinal);
                if (separatorIndex >= 0)
                {
                    // expand the first namespace into 2 namespaces and add to the beginning of the array
                    string[] newNames = new string[length + 1];
                    newNames[0] = names[0].Substring(0, separatorIndex);
                    newNames[1] = names[0].Substring(separatorIndex + 2);
                    for (int i = 1; i < length; i++)
                    {
                        newNames[i + 1] = names[i];
                    }
                    names = newNames;
                }
            }

            foreach (string name in names)
            {
                if (!IsValidIdentifier(name))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region IsValidIdentifier

        private static CodeDomProvider provider;

        internal static bool IsValidIdentifier(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return false;
            }
            // CSharpCodeProvider.IsValidIdentifier rejects C# keywords and strings that are not
            // well-formed identifiers.
            return CSharpProvider.IsValidIdentifier(identifier);
        }

        /// <summary>
        /// The provider is created on first access and the same instance is used for later checks.
        /// </summary>
        private static CodeDomProvider CSharpProvider
        {
            get
            {
                if (provider == null)
                {
                    provider = new Microsoft.CSharp.CSharpCodeProvider();
                }
                return provider;
            }
        }
        #endregion

        #region IsValidXmlName

        /// <summary>
        /// Examples: "_a-b.c" matches, but "1a" and "-a" do not, because the first character must
        /// be a letter or an underscore. The later characters may be word characters, hyphens or
        /// dots. A null name makes Regex.IsMatch throw instead of returning false.
        /// </summary>
        internal static bool IsValidXmlName(string name)
        {
            // An XML name can contain alphanumeric characters and the following characters: . _ -
            // An XML name must start with a letter or an underscore _
            return Regex.IsMatch(name, @"^[\p{L}_][-\w0-9_.]*$", RegexOptions.CultureInvariant);
        }

        #endregion

        #region MoreAccessible

        /// <summary>
        /// The order of the tests decides the result. A Public more, or a Private less, gives true.
        /// After that, a Public less or a Private more gives false. Any other pair is true only
        /// when the two values are equal.
        /// </summary>
        internal static bool MoreAccessible(AccessModifier more, AccessModifier less)
        {
            if (more == AccessModifier.Public)
            {
                return true;
            }

            if (less == AccessModifier.Private)
            {
                return true;
            }

            if (less == AccessModifier.Public)
            {
                return false;
            }

            if (more == AccessModifier.Private)
            {
                return false;
            }

            else
            {
                return less == more;
            }
        }
        #endregion


        /// <summary>
        /// Example: "1,234.5e2" parses to 123450 whatever the user's locale, because the comma is
        /// the invariant thousands separator. Whitespace, a sign, a decimal point and an exponent
        /// are allowed. Failure returns false with result 0.
        /// </summary>
        internal static bool TryParseDouble(string textValue, out double result)
        {
            return TryParseDouble(textValue, CultureInfo.InvariantCulture, out result);
        }

        private static bool TryParseDouble(string textValue, CultureInfo culture, out double result)
        {
            return double.TryParse(textValue, (NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                                              | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint
                                              | NumberStyles.AllowThousands | NumberStyles.AllowExponent),
                                   culture, out result);
        }
    }
}
