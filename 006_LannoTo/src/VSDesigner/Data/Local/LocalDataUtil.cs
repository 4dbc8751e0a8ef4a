/*
 * Helpers for connection strings that point at local database files, and for those files
 * themselves. The local kinds are SQL Server files attached through AttachDbFileName, OLE DB Jet
 * or ACE Access files, and SQL Server Compact files. The Is… checks classify a ConnectionString by
 * provider name and keywords. GetFilePathKey turns that classification into the keyword that holds
 * the file path; GetLocalDbFilePath reads that keyword and RenameLocalDataFileInConnectionString
 * rewrites it. Both first convert to the design-time form through ConnectionStringConverter, and
 * the rename converts its result back to run-time form.
 */
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;

using EnvDTE;

using Microsoft.VisualStudio.Shell.Interop;

using LannoTo.VSDesigner.Common;
using Microsoft.VSDesigner.VSDesignerPackage;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Data.Local
{
    internal class LocalDataUtil
    {
        /// <summary>
        /// Asks the project document tracker to release its hold on one file; the second argument
        /// is the count of paths in the array. If the service cannot be obtained, nothing happens.
        /// </summary>
        internal static void EnsureFileUnlocked(IServiceProvider serviceProvider, string filePath)
        {
            IVsTrackProjectDocuments3 vsT = serviceProvider.GetService(typeof(SVsTrackProjectDocuments)) as IVsTrackProjectDocuments3;
            if (vsT != null)
                vsT.HandsOffFiles(1, 1, new string[] { filePath });
        }

        /// <summary>
        /// Web projects get the items of their data folder from VenusUtil. When that folder item is
        /// null, and for every other project, the project's root item collection is returned.
        /// </summary>
        internal static ProjectItems GetDefaultCollectionForLocalDataFile(Project project)
        {
            if (VenusUtil.IsWebProject(project))
            {
                ProjectItem folderProjectItem = VenusUtil.GetDataFolderProjectItem(project);
                if (folderProjectItem != null)
                    return folderProjectItem.ProjectItems;
            }

            return project.ProjectItems;
        }

        /// <summary>
        /// Returns the keyword whose value is the file path, or null when the string is none of the
        /// three local-file kinds. The Access test runs first, so an OLE DB string with a Jet or
        /// ACE provider yields "Data Source" without the other checks running.
        /// </summary>
        internal static string GetFilePathKey(ConnectionString connectionString)
        {
            // The connectionString should be designtime connection string, otherwise the connection string path can not be correct.
            

            // Default local data files: Sql Express, Sql Mobile DB, MDB
            if (IsAccessConnectionString(connectionString))
                return "Data Source";
            if (IsSqlLocalConnectionString(connectionString))
                return "AttachDbFileName";
            if (IsSqlMobileConnectionString(connectionString))
                return "Data Source";

            return null;
        }

        /// <summary>
        /// Throws ConnectionStringConverterException both when the design-time string is not a
        /// local-file kind and when its path keyword is empty, so a returned value is never empty.
        /// </summary>
        internal static string GetLocalDbFilePath(IServiceProvider serviceProvider, ConnectionString connString)
        {
            ConnectionString designTimeConnectionString = ConnectionStringConverter.ToDesignTime(serviceProvider, connString);
            string filePathKey = GetFilePathKey(designTimeConnectionString);
            if (StringUtil.Empty(filePathKey))
                throw new ConnectionStringConverterException();
            string filePathValue = (string)designTimeConnectionString[filePathKey];
            if (StringUtil.Empty(filePathValue))
                throw new ConnectionStringConverterException();
            return filePathValue;
        }

        /// <summary>
        /// True only for the OleDb managed provider when the "provider" keyword, upper-cased with
        /// the invariant culture, starts with the JET or ACE constant. A missing or empty keyword
        /// gives false.
        /// </summary>
        internal static bool IsAccessConnectionString(ConnectionString connectionString)
        {
            if (!StringUtil.EqualValue(connectionString.ProviderName, ManagedProviderNames.OleDb))
                return false;

            string provider = connectionString["provider"] as string;
            if (StringUtil.Empty(provider))
                return false;

            if (provider.ToUpper(CultureInfo.InvariantCulture).StartsWith(KnownOleDbProviderNames.JET) ||
                provider.ToUpper(CultureInfo.InvariantCulture).StartsWith(KnownOleDbProviderNames.ACE))
                return true;

            return false;
        }

        /// <summary>
        /// Tests whether the folder holding path lies under root, comparing case-insensitive string
        /// prefixes after both are made full paths. Example: root C:\Proj and path
        /// C:\Proj\App_Data\db.mdf give C:\Proj\App_Data\, which starts with C:\Proj, so the result
        /// is true. If either path is not rooted, an ArgumentException is thrown.
        /// </summary>
        internal static bool IsContained(string root, string path)
        {
            if (!Path.IsPathRooted(root) || !Path.IsPathRooted(path))
                throw new ArgumentException("Path must be rooted.");

            // The file name is dropped so that the folder is compared. GetDirectoryName returns
            // null for a root such as C:\, and in that case the path is kept as given.
            string dir = Path.GetDirectoryName(path);
            if (dir != null)
                path = dir;

            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                path = path + Path.DirectorySeparatorChar;
            }

            root = Path.GetFullPath(root);
            path = Path.GetFullPath(path);

            return path.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Decides by extension alone, so the file need not exist. A null or empty path gives
        /// false, and the extension must be accepted by the SQL Server, Access or SQL Server
        /// Compact helper.
        /// </summary>
        internal static bool IsLocalDataFile(string filePath)
        {
            if (filePath == null || filePath.Length == 0)
                return false;

            // Is the file extension supported?
            string extension = Path.GetExtension(filePath);
            if (extension == null)
                return false;

            if (!SqlExpressHelper.IsSqlExpressDataFile(extension) &&
                !AccessHelper.IsAccessFile(extension) &&
                !SqlMobileHelper.IsSqlMobileDataFile(extension)
                )
                return false;

            return true;
        }

        /// <summary>
        /// True when any one of the three local-file checks matches.
        /// </summary>
        internal static bool IsLocalDbFileConnectionString(ConnectionString connectionString)
        {
            if (!IsSqlLocalConnectionString(connectionString) && // not a Sqle connection string
                !IsAccessConnectionString(connectionString) && // not an Access connection string
                !IsSqlMobileConnectionString(connectionString) // not a SqleMobile connection string
                )
                return false;

            return true;
        }

        // Note that this method is different from IsLocalDbFileConnectionString which return true if connection string is Access/SqlMobile/Sql(Express)
        internal static bool IsSqlLocalConnectionString(ConnectionString connectionString)
        {
            // Unlike the Access and Compact checks, this one returns false for a null connection
            // string. Only SqlClient strings with a non-empty AttachDbFileName count.
            if (connectionString != null && StringUtil.EqualValue(connectionString.ProviderName, ManagedProviderNames.SqlClient))
            {
                if (!StringUtil.Empty(connectionString["AttachDbFileName"] as string))
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool IsSqlMobileConnectionString(ConnectionString connectionString)
        {
            // Compares only the provider name with the fixed SQL Server Compact client name; no
            // keyword is inspected.
            return StringUtil.EqualValue(connectionString.ProviderName, "Microsoft.SqlServerCe.Client.3.5");
        }

        /// <summary>
        /// Returns a run-time connection string whose file path keyword is set to newFilePath, or
        /// null when the design-time string has no path keyword.
        /// </summary>
        internal static ConnectionString RenameLocalDataFileInConnectionString(Project project, ConnectionString connectionString, string newFilePath)
        {
            ConnectionString newConnectionString;

            ConnectionString dt_connectionString = ConnectionStringConverter.ToDesignTime(project, connectionString);

            // The SQL Server Compact helper receives the original string, not its design-time
            // form.
            if (IsSqlMobileConnectionString(connectionString)) // The connectionString should not be a dt_connectionString
                newConnectionString = SqlMobileHelper.GenerateNewConnectionString(connectionString, newFilePath);
            else
            {
                string pathKey = GetFilePathKey(dt_connectionString);
                if (StringUtil.Empty(pathKey))
                    return null;

                // A builder from the provider's own factory parses the string and writes it back
                // out, so every other keyword is kept while only the path entry changes.
                DbConnectionStringBuilder connStringBuilder = (DbConnectionStringBuilder) ProviderManager.CreateObject(
                    ProviderManager.GetFactory(dt_connectionString.ProviderName),
                    ProviderManager.ProviderSupportedClasses.DbConnectionStringBuilder,
                    dt_connectionString.ProviderName);
                if (connStringBuilder == null)
                    throw new InternalException("The provider factory failed to create a connection string builder.",
                        20037);

                connStringBuilder.ConnectionString = dt_connectionString.ToFullString();
                connStringBuilder[pathKey] = newFilePath;

                newConnectionString = new ConnectionString(dt_connectionString.ProviderName, connStringBuilder.ConnectionString);
            }
            // Both branches end here, so the caller always gets the run-time form.
            return ConnectionStringConverter.ToRunTime(project, newConnectionString);
        }
    }
}
