using System;
using System.IO;
using System.Text;
using EnvDTE;
using LannoTo.VSDesigner;
using LannoTo.VSDesigner.Data;
using Microsoft.Win32;
using LannoTo.VSDesigner.Common;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Data.Local {
    /// <summary>
    /// This class contains utility methods that deal with Access specific concepts.
    /// </summary>
    internal class AccessHelper {

        #region Native methods

        /// <summary>
        /// Unicode marshalling so the StringBuilder receives wide characters.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int FindExecutable(string fileName, string initialDirectory, System.Text.StringBuilder executableFile);

        #endregion

        /// <summary>
        /// Returns true for ".accdb"
        /// </summary>
        internal static bool IsAccess12File(string fileExtension) {
            // Only ".accdb" qualifies; ".mdb" does not.
            return StringUtil.EqualValue(fileExtension, ".accdb", true);
        }

        internal static bool IsAccessFile(string fileExtension) {
            // Both Access formats, compared case-insensitively.
            return StringUtil.EqualValue(fileExtension, ".mdb", true) || StringUtil.EqualValue(fileExtension, ".accdb", true);
        }

        /// <summary>
        /// Determines whether an editor is associated with opening the specified Access file name.
        /// </summary>
        /// <param name="fileName">File name of interest</param>
        /// <returns>True if editor is available for the file type, false otherwise.</returns>
        internal static bool IsEditorAvailable(string fileName) {

            // Capacity matches MAX_PATH, the buffer size the shell call writes into.
            StringBuilder appPath = new StringBuilder(260); // MAX_PATH
            int longValueReturned = FindExecutable(fileName, null, appPath);

            // FindExecutable reports errors as values 32 or below; only larger values mean
            // success.
            if (longValueReturned > 32) {
                // Success.
                fileName = appPath.ToString();

                if (!string.IsNullOrEmpty(fileName)) {
                    try
                    {
                        // Only an executable counts as an editor; Path.GetExtension can throw on
                        // bad characters, which is caught and treated as no editor.
                        if (Path.GetExtension(fileName).Equals(".exe", StringComparison.OrdinalIgnoreCase)) {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
            } 
            
            return false;
        }

        internal static bool VerifyMDACRequirements() {
            // for Vista, MDAC is an inbox OS component so we don't need to check for it.
            if (Environment.OSVersion.Version.Major > 5) {
                return true;
            }

            RegistryKey mdacKey = null;
            try {
                // Any failure opening the key means the requirement is reported as unmet.
                mdacKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\DataAccess");
            } catch { // catch everything - not much we can do about this exception
                return false;
            }
            if (mdacKey != null) {
                string fullInstallVer = null;
                try {
                    fullInstallVer = mdacKey.GetValue("FullInstallVer") as string;
                } catch { // catch everything - not much we can do about this exception
                    return false;
                }
                // The null test is redundant with StringUtil.Empty only if Empty handles null;
                // both are kept so parsing never sees null.
                if (fullInstallVer != null && !StringUtil.Empty(fullInstallVer)) {
                    // A malformed version string throws here, outside the try blocks, so the
                    // exception reaches the caller.
                    Version mdacInstallVer = new Version(fullInstallVer);
                    // Both parts are tested separately, so 3.0 fails the Minor >= 7 test while 2.8
                    // passes.
                    if (mdacInstallVer.Major >= 2 && mdacInstallVer.Minor >= 7)
                        return true;
                }
            }

            return false;
        }
    }
}
