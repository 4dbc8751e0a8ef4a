using System;
using System.IO;
using EnvDTE;
using LannoTo.VSDesigner;
using LannoTo.VSDesigner.Data;
using LannoTo.VSDesigner.Common;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.Win32;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Data.Local {
    /// <summary>
    /// This class contains utility methods that deal with SQL Everywhere/Mobile specific concepts.
    /// </summary>
    internal class SqlMobileHelper {

        private const string DATA_FILE_EXTENSION = ".sdf";

        /// <summary>
        /// Given a connection string that does not have a Mobile device source, create a new connection
        /// string that has the local copy file path
        /// </summary>
        internal static ConnectionString GenerateNewConnectionString(ConnectionString csToConvert, string filePath) {
            // check to see if the connection string contains a Mobile device source or not
            // if so, do nothing

            string existingDataSrc = (string)csToConvert["Data Source"];
            // Ordinal-culture prefix test is case-sensitive; throws NullReferenceException if the
            // string has no "Data Source".
            if (existingDataSrc.StartsWith("Mobile Device")) {
                // The same instance is returned, not a copy, in the device case.
                return csToConvert;
            }
            else {

                // let's generate the connection string
                Guid dataSourceGuid = ProviderManager.GetVsDataSource(csToConvert.ProviderName, csToConvert.ToFullString(), false);
                // The provider is resolved from the incoming string, but the result is always
                // tagged with the fixed provider name below.
                IVsDataProvider provider = ProviderManager.GetVsProvider(csToConvert.ProviderName, csToConvert.ToFullString(), false);

                IVsDataConnectionProperties connPropService = provider.TryCreateObject<IVsDataConnectionProperties>(dataSourceGuid);
                if (connPropService == null)
                    throw new InternalException("Could not get connection properties service");

                // Parsing first keeps every other property of the original string; only the data
                // source is replaced.
                connPropService.Parse(csToConvert.ToFullString());

                connPropService["Data Source"] = filePath; // corrected datasource
                // Built from the provider's formatted string, so key order and quoting follow the
                // provider's conventions.
                return new ConnectionString("Microsoft.SqlServerCe.Client.3.5", connPropService.ToString());
            }
        }

        /// <summary>
        /// Check whether the Mobile device is installed on the system.
        /// </summary>
        internal static bool IsSqlMobileAvailable() {
            bool isInstalled = false;
            // Only the key's existence is checked; no version inside it is read.
            if (Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server Compact Edition") != null) {  // HKEY_LOCAL_MACHINE
                isInstalled = true;
            }

            return isInstalled;
        }

        /// <summary>
        /// Check whether the project item is a data file that is handled by SQL Mobile.
        /// </summary>
        internal static bool IsSqlMobileDataFile(ProjectItem projectItem) {
            // Only the extension of the item's file path decides the result.
            return IsSqlMobileDataFile(Path.GetExtension(LannoTo.ORDesigner.Common.ProjectItemUtil.GetFileFullPath(projectItem)));
        }
                
        /// <summary>
        /// Check whether the project item is a data file that is handled by a new SQL Mobile release.
        /// </summary>
        internal static bool IsSqlMobileDataFile(string fileExtension) {
            return StringUtil.EqualValue(fileExtension, DATA_FILE_EXTENSION, true);
        }

        /// <summary>
        /// Touch the .sdf file so that Solution Explorer would refresh the file properties. 
        /// </summary>
        /// <param name="project">The Active Project</param>
        /// <param name="filePath">The file path of the file in question</param>
        internal static void SetNewProjectItemProperties(Project project, string filePath) {
            if (project != null) {
                // need to loop through the current project items to find the item for the file
                foreach (ProjectItem projectItem in project.ProjectItems) {
                    // Matches by file name only against top-level project items; items in
                    // subfolders are not visited.
                    if (projectItem.Name == Path.GetFileName(filePath)) {
                        try {
                            //"Build Action"/"Content"
                            Property property1 = projectItem.Properties.Item("BuildAction");
                            // Value 2 is written for BuildAction here.
                            if (property1 != null)
                                property1.Value = 2;
                            //"Copy to Output Directory"/"Copy Always"
                            Property property2 = projectItem.Properties.Item("CopyToOutputDirectory");
                            // Value 2 is written for CopyToOutputDirectory here.
                            if (property2 != null)
                                property2.Value = 2;
                        }
                        catch {}
                        // Stops at the first item with a matching name; failures to set properties
                        // are ignored but still end the search.
                        break;
                    }
                }
            }
        }
    }
}
