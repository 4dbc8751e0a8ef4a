/*
 * Null-aware string helpers. They cover emptiness checks, ordinal equality with optional case
 * folding, list membership and display text. The extension forms NotEmpty and NotEmptyAfterTrim
 * simply negate the static checks.
 */
using System;
using System.Collections.Generic;
using LannoTo.ORDesigner.Resources;
namespace LannoTo.ORDesigner.Common {
    /// <summary>
    ///Common Usefull StringUtility Methods
    ///</summary>
    internal static class StringUtil {

        public static bool Empty(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool EmptyOrSpace(string str)
        {
            // Whitespace-only input counts as empty: "  " trims to length 0 and returns true,
            // while null returns before Trim is reached.
            return str == null || str.Trim().Length <= 0;
        }

        public static bool EqualValue(string str1, string str2)
        {
            return EqualValue(str1, str2, false);
        }

        public static bool EqualValue(string str1, string str2, bool caseInsensitive)
        {
            // Two nulls are equal and a null never equals a non-null, so null never reaches
            // string.Compare.
            if (str1 == null || str2 == null)
                return str1 == str2;

            if (caseInsensitive)
                return string.Compare(str1, str2, StringComparison.OrdinalIgnoreCase) == 0;

            return string.Compare(str1, str2, StringComparison.Ordinal) == 0;
        }

        public static bool ListContains(IEnumerable<string> array, string value, bool caseInsensitive)
        {
            // Linear scan that stops at the first match; an empty sequence returns false.
            foreach (string i in array)
            {
                if (EqualValue(i, value, caseInsensitive))
                    return true;
            }
            return false;
        }

        public static bool NotEmpty(this string str)
        {
            return !Empty(str);
        }

        public static bool NotEmptyAfterTrim(this string str)
        {
            return !EmptyOrSpace(str);
        }

        public static string ToString(object obj)
        {
            // Null gets a visible placeholder instead of an empty string, so it can be told apart
            // in messages.
            if(obj == null)
                return "(null)";
            return obj.ToString();
        }
    }
}
