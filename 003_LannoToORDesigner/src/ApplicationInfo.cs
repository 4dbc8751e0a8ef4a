/*
 * Resolves the product's file-system locations and identity strings as static properties. The
 * install directory is read from StringStorage on every access. TemplatesPath is built from it
 * once and cached, and the VB and CS template folders sit beneath it. TempPath is also cached, and
 * its first read creates or empties the folder. Version strings come from this assembly's version,
 * and IsCN checks the current culture.
 */
using System;
using System.IO;
using System.Reflection;
using System.Globalization;
namespace LannoTo.ORDesigner
{
    internal class ApplicationInfo
    {

        private static string templatePath;
        /// <summary>
        /// Set on the first TempPath read, so the folder is created or cleared only once per
        /// process.
        /// </summary>
        private static string tempPath;

        public static string InstallPath
        {
            get
            {
                string path = StringStorage.Read("InstallPath");

                return path;
            }
        }

        public static string TemplatesPath
        {
            get
            {
                if (templatePath == null)
                {
                    string path = InstallPath;
                    // A null install path throws and leaves templatePath unset, so the next read
                    // tries again.
                    if (path == null)
                        throw Error.ArgumentNull("Install Path");
                    string s = Path.Combine(path , "Templates");
                    templatePath = s;
                }
                return templatePath;
            }
        }

        public static string VBTemplatePath
        {
            get
            {
                return Path.Combine(TemplatesPath, "VB");
            }
        }
        public static string CSTemplatePath
        {
            get
            {
                return Path.Combine(TemplatesPath, "CS");
            }
        }

        public static string ProductVersion
        {
            get
            {
                Version version = typeof(ApplicationInfo).Assembly.GetName().Version;
                return string.Format("{0}.{1}", version.Major, version.Minor);
            }
        }

        public static string ProductBuild
        {
            get
            {
                string version = typeof(ApplicationInfo).Assembly.GetName().Version.ToString();
                int sep = version.LastIndexOf('.');
                version = version.Substring(0, sep);
                return version;
            }
        }

        public static string ProductName
        {
            get
            {
                return "Visual Entity";
            }
        }

        public static string ProductCheckUpdateUrl
        {
            get 
            {
                return Const.ProductCheckUpdateUrl;
            }
        }

        public static bool IsCN
        {
            get
            {
                // This is an exact match on the culture name, so other Chinese cultures such as
                // zh-TW give false.
                return CultureInfo.CurrentCulture.Name == "zh-CN";
            }
        }

        public static string TempPath
        {
            get
            {
                if (tempPath == null)
                {
                    tempPath = Path.Combine(InstallPath, "Temp");
                    DirectoryInfo dir = new DirectoryInfo(tempPath);
                    // A new folder is created. In an existing folder the top-level files are
                    // deleted, and any file that cannot be deleted is skipped silently. Subfolders
                    // are left alone.
                    if (!dir.Exists)
                        dir.Create();
                    else
                        foreach (FileInfo fi in dir.GetFiles())
                            try
                            {
                                fi.Delete();
                            }
                            catch { }
                }
                return tempPath;
            }
        }
    }
}
