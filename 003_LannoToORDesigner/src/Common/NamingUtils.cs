using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using System.Collections;
using System.Collections.Generic;

namespace LannoTo.ORDesigner.Common
{
    internal static class NamingUtils
    {
        #region Fields


        const string emptyIdentifierBase = "Name";
        /// <summary>
        /// Caps the numeric suffix; past 9999 the current name is returned even if it still
        /// collides.
        /// </summary>
        const int maxGenerationAttempts = 9999;
        /// <summary>
        /// Generated names are never longer than this; the suffix logic and truncation both depend
        /// on it.
        /// </summary>
        public const int MaxIdentifierLength = 120;

        #endregion

        #region Delegates

        public delegate string GetObjectName<T>(T source);
        private delegate bool IsValidDeligate(StringBuilder name);

        #endregion

        #region Helpers

        /// <summary>
        /// Checks whether a name is unique, i.e. is not found in the provided list.
        /// Throws if the list itself is null.
        /// </summary>
        public static bool IsUniqueName<T>(T existingObject, IEnumerable<T> list)
            where T : NamedElement
        {
            foreach (T obj in list)
            {
                if (obj != existingObject)
                {
                    if (StringUtil.EqualValue(obj.Name, existingObject.Name, true))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Makes unique name among identifiers in the provided list.
        /// Throws if the list itself is null.
        /// </summary>
        public static StringBuilder MakeUniqueName(this StringBuilder RootName, IEnumerable<string> list)
        {
            return MakeUniqueName(RootName, list, delegate(string o) { return o; });
        }

        /// <summary>
        /// Makes unique name using the provided predicate to get names for provided objects.
        /// Throws if the list itself is null.
        /// </summary>
        public static StringBuilder MakeUniqueName<T>(StringBuilder RootName, IEnumerable list, GetObjectName<T> getNameDeligate)
        {
            bool found;
            // Suffixes start at 1, so a clash on "Order" gives "Order1", then "Order2".
            int i = 1;
            // Length of the suffix appended last time, so it can be stripped before the next
            // number is added.
            int baseLength = 0;
            do
            {
                found = true;
                //check if RootName already appended with Number, and temp it
                string pureName = RootName.ToString();
                // Any single case-insensitive match ends this pass; the list is rescanned from the
                // start with the new candidate.
                foreach (T obj in list)
                {
                    string curObjectName = getNameDeligate(obj);
                    if (StringUtil.EqualValue(curObjectName, pureName, true))
                    {
                        // Removes the previous suffix so "Order1" becomes "Order2", not "Order12".
                        if (baseLength > 0)
                            RootName.Remove(RootName.Length - baseLength, baseLength);

                        string sNum = i.ToString(CultureInfo.InvariantCulture);
                        baseLength = sNum.Length;
                        // remove extra chars
                        int cutlength = RootName.Length + baseLength - NamingUtils.MaxIdentifierLength;
                        if (cutlength > 0)
                            RootName.Remove(RootName.Length - cutlength, cutlength);
                        // Add Index to diplaying Item
                        RootName.Append(sNum);
                        i++;
                        found = false;
                        // The builder is modified in place and also returned, so callers see the
                        // same instance either way.
                        if (i > maxGenerationAttempts)
                            return RootName;
                        break;
                    }
                }
            } while (found == false);
            return RootName;
        }

        /// <summary>
        /// Makes unique name among NamedElements.
        /// Throws if the list itself is null.
        /// </summary>
        public static StringBuilder MakeUniqueNameFromNamedElement(this StringBuilder RootName, IEnumerable list)
        {
            // Items in the list must be NamedElement, or the cast inside the enumeration fails.
            return MakeUniqueName(RootName, list, delegate(NamedElement o) { return o.Name; });
        }

        /// <summary>
        /// Converts any string to a valid id by replacing invalid characters by underscores (e.g. 1abc--><_>1abc) 
        /// and truncating too long identifiers.
        /// The resulting id will have the following format - \p{L}[\p{L}\p{Nd}]+
        /// </summary>
        /// <param name="name">initial string</param>
        /// <returns>resultant valid id</returns>
        private static StringBuilder MakeValidIdentifier(StringBuilder name, IsValidDeligate IsValidId)
        {
            // Names that already pass the check are returned unchanged.
            if (!IsValidId(name))
            {
                //lets try to replace unwanted characters with underscore
                //Unicode escape sequence for underscore is u005F
                name.Replace(' ', '_');
                name.Replace('.', '_');
                if (!IsValidId(name))
                {
                    // An empty builder gets a base name so name[0] can be read.
                    if (name.Length == 0)
                        name.Append(emptyIdentifierBase);
                    if (!Validation.IsValidIdentifierStart(name[0]))
                    {
                        //s cannot start with a number or a key word, so add a "_" at the beginning.
                        if (Validation.IsValidIdentifierRest(name[0]))
                        {
                            // A character allowed only after the first position, such as a digit,
                            // keeps its place behind a leading underscore.
                            name.Insert(0, "_");
                        }
                        else
                        {
                            //s starts with some other wierd character, so just replace it with a "_"
                            name.Replace(name[0], '_', 0, 1);
                        }
                    }
                    // Starts at 1 because the first character was handled above.
                    for (int i = 1; i < name.Length; i++)
                    {
                        if (!Validation.IsValidIdentifierRest(name[i]))
                        {
                            // This overload replaces every occurrence of the character in the
                            // whole builder, not just position i.
                            name.Replace(name[i], '_');
                        }
                    }
                }
                //if id's length is greater than the maximum, truncate it
                if (name.Length > NamingUtils.MaxIdentifierLength)
                    name.Remove(NamingUtils.MaxIdentifierLength, name.Length - NamingUtils.MaxIdentifierLength);
                // A name can still fail, for example when it matches a reserved word; a trailing
                // underscore is tried as a last resort.
                if (!IsValidId(name))
                {
                    string tempStr = null;
                    // At full length the last character is overwritten instead of appended,
                    // keeping within the limit; tempStr keeps it for restoring.
                    if (name.Length == NamingUtils.MaxIdentifierLength)
                    {
                        tempStr = name.ToString(NamingUtils.MaxIdentifierLength - 1, 1);
                        name.Replace(tempStr, "_", NamingUtils.MaxIdentifierLength - 1, 1);
                    }
                    else
                        name.Append("_");
                    if (IsValidId(name))
                        return name;
                    else
                    {
                        if (name.Length == NamingUtils.MaxIdentifierLength)
                        {
                            // Puts the original last character back when the underscore did not
                            // help.
                            name.Replace("_", tempStr, NamingUtils.MaxIdentifierLength - 1, 1);
                            return name;
                        }
                        else
                        {
                            // Drops the appended underscore, so the result can still be invalid.
                            name.Remove(name.Length - 1, 1);
                        }
                    }
                }
            }
            return name;
        }

        /// <summary>
        /// Converts string into an identifier based on language independent identifier ruls –
        /// updates initial identifier based on synatx constraints
        /// </summary>
        /// <param name="name">Expected identifier</param>
        /// <returns>Actual identifier</returns>
        public static StringBuilder MakeValidIdentifierLangIndependent(this StringBuilder name)
        {
            DesignUtils.ValidateArgument(name, "name");
            return MakeValidIdentifier(name, delegate(StringBuilder s) { return Validation.IsValidIdentifierLangIndependent(s); });
        }

        #endregion
    }
}
