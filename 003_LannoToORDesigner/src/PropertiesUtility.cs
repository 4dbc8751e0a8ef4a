/*
 * Extension helpers that read and write named EnvDTE project and item properties, such as build
 * action and copy-to-output, and that parse size and scale out of a database type string.
 */
using System;
using EnvDTE;
using LannoTo.ORDesigner.CodeGenerator;

namespace LannoTo.ORDesigner
{
    static class PropertiesUtility
    {       
        public static CopyToOutputDirectory CopyToOutputDirectory(this EnvDTE.Properties properties)
        {
            Property prop = properties.Item("CopyToOutputDirectory");
            // Direct cast: a value of another boxed type throws InvalidCastException.
            return (CodeGenerator.CopyToOutputDirectory)prop.Value;
        }

        public static string CustomToolNamespace(this EnvDTE.Properties properties)
        {
            String customToolNamespace = null;
            Property customToolNamespaceProp = properties.Item("CustomToolNamespace");
            if (customToolNamespaceProp != null)
            {
                // The as cast yields null for a non-string value, so callers get null both then
                // and when Item returns null.
                customToolNamespace = customToolNamespaceProp.Value as String;
            }
            return customToolNamespace;
        }

        public static string RootNamespace(this EnvDTE.Properties properties)
        {
            String rootNamespace = null;
            Property rootNamespaceProp = properties.Item("RootNamespace");
            if (rootNamespaceProp != null)
            {
                rootNamespace = rootNamespaceProp.Value as String;
            }
            return rootNamespace;
        }

        /// <summary>
        /// The overloads share one name: with only the properties argument they read the raw value,
        /// with an extra value they write it.
        /// </summary>
        public static void BuildAction(this EnvDTE.Properties properties, BuildAction buildAction)
        {
            Property prop = properties.Item("BuildAction");
            prop.Value = buildAction;
        }

        public static object BuildAction(this EnvDTE.Properties properties)
        {
            Property prop = properties.Item("BuildAction");
            return prop.Value;
        }

        public static void CopyToOutputDirectory(this EnvDTE.Properties properties, CopyToOutputDirectory value)
        {
            Property prop = properties.Item("CopyToOutputDirectory");
            prop.Value = value;
        }

        public static string GetAssemblyName(this Project project)
        {
            Property prop = project.Properties.Item("AssemblyName");
            return (string)prop.Value;
        }

        /// <summary>
        /// Size and scale of a server type such as "Decimal(18,2)" or "NVarChar(50) NOT NULL"; -1 where absent.
        /// </summary>
        public static DbTypeInfo ParseDbType(string serverType)
        {
            DbTypeInfo info = new DbTypeInfo { Size = -1, Scale = -1 };
            // Only the first '(' and the first ')' after it are used; with either missing, both
            // fields stay -1.
            int open = serverType == null ? -1 : serverType.IndexOf('(');
            int close = open < 0 ? -1 : serverType.IndexOf(')', open);
            if (close > open)
            {
                // E.g. "Decimal(18,2)" gives open 7 and close 12, the text "18,2", Size 18 and
                // Scale 2; "NVarChar(50) NOT NULL" gives Size 50 and Scale -1.
                string[] parts = serverType.Substring(open + 1, close - open - 1).Split(',');
                int value;
                // A non-numeric part, as in "VarChar(max)", leaves the default -1.
                if (int.TryParse(parts[0].Trim(), out value))
                {
                    info.Size = value;
                }
                if (parts.Length > 1 && int.TryParse(parts[1].Trim(), out value))
                {
                    info.Scale = value;
                }
            }
            return info;
        }

        public struct DbTypeInfo
        {
            public int Size;
            public int Scale;
        }
    }
}
