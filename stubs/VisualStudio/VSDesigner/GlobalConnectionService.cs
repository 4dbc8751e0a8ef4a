// Stand-in for the data designer's global connection service (Microsoft.VSDesigner.VSDesignerPackage):
// the connections of a project's application configuration file (connectionStrings, named after the project's
// settings class as the settings designer names them) and the connections added to Server Explorer.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EnvDTE;

namespace Microsoft.VSDesigner.VSDesignerPackage
{
    public class GlobalConnectionService : IGlobalConnectionService
    {
        private readonly List<DataConnection> serverExplorer = new List<DataConnection>();

        public DataConnection[] GetConnections(IServiceProvider serviceProvider, Project project)
        {
            var connections = new List<DataConnection>(serverExplorer);
            // Without a project only Server Explorer's connections are offered.
            XElement strings = project == null ? null : ConnectionStrings(project, false);
            if (strings != null)
            {
                string settings = SettingsClass(project);
                foreach (XElement add in strings.Elements("add"))
                {
                    string name = (string)add.Attribute("name");
                    bool fromSettings = name.StartsWith(settings + ".");
                    DataConnection connection = new DataConnection(fromSettings ? name.Substring(settings.Length + 1) : name,
                        fromSettings ? settings : ConfigFile(project), (string)add.Attribute("providerName"), null,
                        (string)add.Attribute("connectionString"), null,
                        fromSettings ? ConnectionLocation.AppConfig | ConnectionLocation.SettingsFile : ConnectionLocation.AppConfig);
                    if (fromSettings)
                        connection.PropertyReference = new CodePropertyReferenceExpression(
                            new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(settings), "Default"), connection.Name);
                    connections.Add(connection);
                }
            }
            return connections.ToArray();
        }

        public void AddConnectionToAppSettings(IServiceProvider serviceProvider, Project project, DataConnection connection)
        {
            XElement strings = ConnectionStrings(project, true);
            strings.Add(new XElement("add",
                new XAttribute("name", SettingsClass(project) + "." + connection.Name),
                new XAttribute("connectionString", connection.RunTimeConnectionString ?? connection.DesignTimeConnectionString ?? ""),
                new XAttribute("providerName", connection.ProviderName ?? "")));
            strings.Document.Save(ConfigPath(project));
        }

        public void UpdateConnectionInAppSettings(IServiceProvider serviceProvider, Project project, DataConnection oldConnection, DataConnection newConnection)
        {
            XElement strings = ConnectionStrings(project, true);
            string oldName = SettingsClass(project) + "." + oldConnection.Name;
            strings.Elements("add").Where(e => (string)e.Attribute("name") == oldName || (string)e.Attribute("name") == oldConnection.Name).Remove();
            strings.Document.Save(ConfigPath(project));
            AddConnectionToAppSettings(serviceProvider, project, newConnection);
        }

        public void AddConnectionToServerExplorer(IServiceProvider serviceProvider, DataConnection connection)
        {
            connection.Location = ConnectionLocation.DesignTime;
            serverExplorer.Add(connection);
        }

        public bool IsValidPropertyName(IServiceProvider serviceProvider, Project project, string propertyName)
        {
            return CodeGenerator.IsValidLanguageIndependentIdentifier(propertyName);
        }

        /// <summary>The settings class the settings designer generates: RootNamespace.Properties.Settings.</summary>
        private static string SettingsClass(Project project)
        {
            return project.Properties.Item("RootNamespace").Value + ".Properties.Settings";
        }

        private static string ConfigFile(Project project)
        {
            return File.Exists(Path.Combine(Path.GetDirectoryName(project.FullName), "web.config")) ? "web.config" : "app.config";
        }

        private static string ConfigPath(Project project)
        {
            return Path.Combine(Path.GetDirectoryName(project.FullName), ConfigFile(project));
        }

        /// <summary>The configuration file's connectionStrings element; created (with the file) when asked to.</summary>
        private static XElement ConnectionStrings(Project project, bool create)
        {
            string path = ConfigPath(project);
            if (!File.Exists(path))
            {
                if (!create)
                    return null;
                new XDocument(new XElement("configuration")).Save(path);
                project.ProjectItems.AddFromFile(path);
            }
            XElement configuration = XDocument.Load(path).Root;
            XElement strings = configuration.Element("connectionStrings");
            if (strings == null && create)
                configuration.AddFirst(strings = new XElement("connectionStrings"));
            return strings;
        }
    }
}
