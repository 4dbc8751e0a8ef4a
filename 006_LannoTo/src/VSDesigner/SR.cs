/*
 * Looks up message strings by name in this assembly's SR resources and fills in arguments when
 * some are given.
 */
using System.Globalization;
using System.Resources;

namespace LannoTo.VSDesigner
{
    /// <summary>
    /// The data designer's message strings (SR.resx), formatted with the current UI culture.
    /// </summary>
    internal sealed class SR
    {
        /// <summary>
        /// Each constant's value is its own name, so passing SR.X to GetString looks up the
        /// resource key X.
        /// </summary>
        internal const string DD_E_DatabaseConnectionFailed = "DD_E_DatabaseConnectionFailed";
        internal const string ERR_INTERNAL = "ERR_INTERNAL";
        internal const string ERR_UserCanceled = "ERR_UserCanceled";
        internal const string LocalData_ConvertConnection = "LocalData_ConvertConnection";
        internal const string LocalData_ConvertConnection2 = "LocalData_ConvertConnection2";
        internal const string LocalData_ErrorAddingFile = "LocalData_ErrorAddingFile";
        internal const string LocalData_FileExists = "LocalData_FileExists";
        internal const string LocalData_Title = "LocalData_Title";

        private static readonly ResourceManager resources = new ResourceManager("LannoTo.VSDesigner.SR", typeof(SR).Assembly);

        internal static string GetString(string name, params object[] args)
        {
            // The text is looked up in the UI culture, but numbers and dates in the arguments are
            // formatted with CurrentCulture.
            string text = resources.GetString(name, CultureInfo.CurrentUICulture);
            // A missing key gives null. Text without arguments is returned unformatted, so braces
            // in it stay as written; GetString(name, "a") instead replaces {0} with "a".
            if (text == null || args == null || args.Length == 0)
            {
                return text;
            }
            return string.Format(CultureInfo.CurrentCulture, text, args);
        }
    }
}
