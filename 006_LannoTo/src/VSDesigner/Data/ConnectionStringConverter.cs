/*
 * Rewrites the whole connection string text, keeping its provider name, to swap the
 * |DataDirectory| macro and a real folder in either direction. The overloads that take a service
 * provider pass no project, so the folder comes from the application domain.
 */
using System;
using System.IO;
using EnvDTE;

namespace LannoTo.VSDesigner.Data {
    /// <summary>
    /// Converts connection strings between their run-time form, where a local data file is named
    /// relative to |DataDirectory|, and their design-time form, where it has its full path.
    /// </summary>
    internal static class ConnectionStringConverter {
        private const string DataDirectoryMacro = "|DataDirectory|";

        public static ConnectionString ToDesignTime(IServiceProvider serviceProvider, ConnectionString connectionString) {
            return ToDesignTime((Project)null, connectionString);
        }

        public static ConnectionString ToDesignTime(Project project, ConnectionString connectionString) {
            string text = connectionString.ToFullString();
            // The search ignores case and replaces only the first macro; with no macro the caller
            // gets a clone rather than the same instance.
            int at = text.IndexOf(DataDirectoryMacro, StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                return (ConnectionString)connectionString.Clone();
            // Trailing separators are trimmed so the macro's own backslash is not doubled:
            // "|DataDirectory|\App.mdf" with folder "C:\Proj\" gives "C:\Proj\App.mdf".
            string directory = DataDirectory(project).TrimEnd(Path.DirectorySeparatorChar, '\\');
            return new ConnectionString(connectionString.ProviderName, text.Substring(0, at) + directory + text.Substring(at + DataDirectoryMacro.Length));
        }

        public static ConnectionString ToRunTime(IServiceProvider serviceProvider, ConnectionString connectionString) {
            return ToRunTime((Project)null, connectionString);
        }

        public static ConnectionString ToRunTime(Project project, ConnectionString connectionString) {
            string text = connectionString.ToFullString();
            string directory = DataDirectory(project).TrimEnd(Path.DirectorySeparatorChar, '\\');
            // The folder is matched with a separator after it, so "C:\Proj" does not match
            // "C:\Projects\App.mdf"; the separator stays in the result, giving
            // "|DataDirectory|\App.mdf". An empty folder matches nothing.
            int at = directory.Length == 0 ? -1 : text.IndexOf(directory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                return (ConnectionString)connectionString.Clone();
            return new ConnectionString(connectionString.ProviderName, text.Substring(0, at) + DataDirectoryMacro + text.Substring(at + directory.Length));
        }

        /// <summary>
        /// The folder |DataDirectory| stands for: the project's folder, or the application's data directory without a project.
        /// </summary>
        private static string DataDirectory(Project project) {
            // A project's folder wins; otherwise the domain's "DataDirectory" value is used when
            // it is a string, else the base directory.
            if (project != null && !string.IsNullOrEmpty(project.FullName))
                return Path.GetDirectoryName(project.FullName);
            return AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
