using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.DataTools.Interop;
using LannoTo.VSDesigner;
using LannoTo.VSDesigner.Data;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.VSDesignerPackage;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Data.Local {
    /// <summary>
    /// This class contains utility methods that deal with SQL Express specific concepts.
    /// </summary>
    internal class SqlExpressHelper {

        #region string constants

        /// <summary>
        /// Compared case-insensitively through StringUtil.EqualValue, so ".MDF" also counts as a
        /// data file.
        /// </summary>
        private static string DATA_FILE_EXTENSION = ".mdf";

        private static string LOG_FILE_EXTENSION = ".ldf";

        /// <summary>
        /// Appended to the data file's base name to form the log name, so "Db.mdf" pairs with
        /// "Db_log.ldf".
        /// </summary>
        private static string LOG_FILE_SUFFIX = "_log"; // the xxx_log.ldf file that goes along with xxx.mdf

        #endregion

        // DB tools option that holds the default SQL Express instance name
        private const int DEFAULT_SQLEXPRESS_INSTANCE_OPTION = 265;

        #region Connection Related Methods

        /// <summary>
        /// this method tries to make a connection using our connection logic to the master
        /// database in default local instance of SQL Server Express in order to check that
        /// we know how to make a connection to the server even though we might not know all
        /// the parameters (such as the server name, instance name) in advance.
        /// </summary>
        /// <param name="serviceProvider"></param>
        internal static void ConnectToMaster(IServiceProvider serviceProvider, bool userInstance) {
            // Falls back to "." when no SQL Express instance name is known, so this may reach the
            // default local instance instead.
            string dataSource = GetDefaultDataSource(serviceProvider);

            // Windows authentication only, with no database named, so the server's default
            // database for the login is used.
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection("Data Source=" + dataSource + ";" + "Integrated Security = SSPI;");
            if (userInstance) {
                // The base string ends with ";", so appending keeps the string well formed.
                connection.ConnectionString = connection.ConnectionString + "User Instance=true;";
            }

            // this should fire up the various UI alerts/popups we require to create a new SQL Express
            // instance from the UI
            ConfigurationContext context = new ConfigurationContext(connection, serviceProvider);

            // trigger UI
            System.Data.IDbConnection dbConnection = null;
            // Opening through the context, rather than the raw SqlConnection, is what routes any
            // failure through the designer's connection handling; exceptions propagate to the
            // caller.
            dbConnection = context.GetUseableConnection();
            // release connection
            context.ReleaseConnection(dbConnection);
        }
        #endregion // Connection Related Methods

        #region File Path/Name Related Methods
        /// <summary>
        /// Given a file path that is assumed to be a SQL Express log file with ".ldf"
        /// extension, return the path to the corresponding SQL Express data file with 
        /// a ".mdf" extension.  If the given file path is not indeed a SQL Express log
        /// file, this method will return null.
        /// </summary>
        internal static string GetDataFilePath(string logFilePath) {
            // Only the file name is examined, so a "_log" in a directory name never matches.
            string fileNameWithoutExt = Path.GetFileNameWithoutExtension(logFilePath);

            // check that fileNameWithoutExt ends with "_log" such that
            // it's a SQL Express log file
            if (fileNameWithoutExt.EndsWith(LOG_FILE_SUFFIX, StringComparison.OrdinalIgnoreCase)) {
                // Strips exactly the suffix length, e.g. "Db_log" (6 chars) becomes "Db".
                string justDbFileName = fileNameWithoutExt.Remove(fileNameWithoutExt.Length - LOG_FILE_SUFFIX.Length);
                // Example: "C:\Data\Db_log.ldf" gives "C:\Data\Db.mdf". The ".ldf" extension
                // itself is never checked, so any file whose name ends in "_log" maps.
                return Path.Combine(Path.GetDirectoryName(logFilePath), Path.ChangeExtension(justDbFileName, DATA_FILE_EXTENSION));
            }
            else
                return null;
        }


        /// <summary>
        /// This method returns the default data source to be used when reading/modifying
        /// SQL Express database files (.mdf).  The default data source is the default SQL Express
        /// instance name on the local dev machine
        /// </summary>
        internal static string GetDefaultDataSource(IServiceProvider serviceProvider) {
            // Never null in practice when the option service fails, because GetDefaultInstanceName
            // then substitutes "SQLExpress".
            string defaultSEInstance = GetDefaultInstanceName(serviceProvider);

            // Only a null or empty option value from a successful read reaches this branch.
            if (string.IsNullOrEmpty(defaultSEInstance)) {
                // if a SQLExpress instance name is not found, use the local default instance
                return ".";
            }
            else {
                // eg, .\SQLEXPRESS
                return ".\\" + defaultSEInstance;
            }
        }

        /// <summary>
        /// This method returns the name of the default SQL Express instance name 
        /// on this machine.  This may be null, indicating that there were no
        /// instances found on the machine.
        /// </summary>
        internal static string GetDefaultInstanceName(IServiceProvider serviceProvider) {

            // A missing service is tolerated and leads to the hard-coded fallback name.
            IDBToolsOptionProvider iTools = (IDBToolsOptionProvider)serviceProvider.GetService(typeof(IDBToolsOptionProvider));
            string defaultInstanceName = null;
            bool successful = false;
            if (iTools != null) {
                try {
                    IDBToolsOptionReaderWriter readerWriter = iTools.GetDBToolsOptionReaderWriter();
                    if (readerWriter != null) {
                        defaultInstanceName = readerWriter.GetDBToolsOption(DEFAULT_SQLEXPRESS_INSTANCE_OPTION) as string;
                        // Marked successful even if the option value is null or not a string, so
                        // null can be returned from here.
                        successful = true; // no exceptions, meaning a valid, localized string should've been returned
                    }
                }
                catch (Exception) { } // ignore exceptions
            }

            // Covers both a missing service and any exception while reading the option.
            if (!successful) { // possible we can't get the localized version of "SQLEXPRESS"
                defaultInstanceName = "SQLExpress";
            }

            return defaultInstanceName;
        }


        /// <summary>
        /// Given a file path for a SQL Express data (.mdf) file, returns the
        /// corresponding SQL Express log (.ldf) file path.  This method will
        /// NOT make sure the corresponding log file exists.
        /// </summary>
        internal static string GetLogFilePath(string dataFilePath) {
            string fileNameWithoutExt = Path.GetFileNameWithoutExtension(dataFilePath);
            // SQL Express log file names usually end with _log
            string logFile = Path.ChangeExtension(fileNameWithoutExt + LOG_FILE_SUFFIX, LOG_FILE_EXTENSION);
            // Example: "C:\Data\Db.mdf" gives "C:\Data\Db_log.ldf"; the original extension is
            // ignored.
            return Path.Combine(Path.GetDirectoryName(dataFilePath), logFile);
        }
        #endregion // File Path/Name Related Methods


        #region Misc
        /// <summary>
        /// True only when an install check passes for the resolved default instance name, which may
        /// be the fallback "SQLExpress".
        /// </summary>
        internal static bool IsSqlExpressAvailable(IServiceProvider serviceProvider) {
            return SqlExpressInstallCheck.IsSSEInstalled(GetDefaultInstanceName(serviceProvider));
        }
        #endregion // Misc

        #region Methods that check for specific project item types

        internal static bool IsSqlExpressDataFile(ProjectItem projectItem) {
            // The path comes from the project item, so only its extension decides the result.
            return IsSqlExpressDataFile(Path.GetExtension(LannoTo.ORDesigner.Common.ProjectItemUtil.GetFileFullPath(projectItem))); 
        }

        internal static bool IsSqlExpressDataFile(string fileExtension) {
            // Expects the extension with its leading dot, as Path.GetExtension returns it.
            return StringUtil.EqualValue(fileExtension, DATA_FILE_EXTENSION, true);
        }

        internal static bool IsSqlExpressLogFile(string fileExtension) {
            return StringUtil.EqualValue(fileExtension, LOG_FILE_EXTENSION, true);
        }
        #endregion // methods that check for specific project item types
    }
}
