// Stand-in for Visual Studio itself: the names its menus give commands. A command shows its text;
// without one, the name its id has among the standard commands, the DSL Tools' common modeling commands or in
// the package's constants (LannoTo.ORDesigner.Constants, which the command table would name); a command group is named by
// the class that first names one of its commands.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace VsHost
{
    public static class CommandNames
    {
        private static Dictionary<CommandID, string> names;
        private static Dictionary<Guid, string> groups;

        /// <summary>The command's text, else its id's name, else its id.</summary>
        public static string Name(MenuCommand command)
        {
            PropertyInfo textProperty = command.GetType().GetProperty("Text");
            string text = textProperty == null ? null : textProperty.GetValue(command, null) as string;
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
            string name;
            return Names().TryGetValue(command.CommandID, out name) ? name : command.CommandID.ToString();
        }

        /// <summary>The name of the commands' group.</summary>
        public static string Group(Guid group)
        {
            Names();
            string name;
            return groups.TryGetValue(group, out name) ? name : group.ToString("B");
        }

        private static Dictionary<CommandID, string> Names()
        {
            if (names == null)
            {
                names = new Dictionary<CommandID, string>();
                groups = new Dictionary<Guid, string>();
                Add(typeof(StandardCommands), "Standard");
                Add(typeof(System.Windows.Forms.Design.MenuCommands), "Standard");
                Add(typeof(Microsoft.VisualStudio.Modeling.Shell.CommonModelingCommands), "Modeling");
                Add(typeof(LannoTo.ORDesigner.Constants), LannoTo.ORDesigner.Constants.ProductName);
            }
            return names;
        }

        /// <summary>
        /// Names the type's static CommandIDs by their member names ("CommandAddClass" is "Add Class"); an array's
        /// items by the matching item of the array of the same name without "Command" ("CommandZoomLevels"[5]
        /// is "Zoom Levels 100").
        /// </summary>
        private static void Add(Type type, string groupName)
        {
            foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Static))
            {
                FieldInfo field = member as FieldInfo;
                PropertyInfo property = member as PropertyInfo;
                object value = field != null ? field.GetValue(null) : property != null && property.GetIndexParameters().Length == 0 ? property.GetValue(null, null) : null;
                string name = Regex.Replace(Regex.Replace(member.Name, "^Command", string.Empty), "(?<=[a-z0-9])(?=[A-Z])", " ");
                CommandID[] ids = value as CommandID[] ?? (value is CommandID ? new[] { (CommandID)value } : new CommandID[0]);
                FieldInfo labels = ids.Length > 1 ? type.GetField(Regex.Replace(member.Name, "^Command", string.Empty)) : null;
                Array labelValues = labels == null ? null : labels.GetValue(null) as Array;
                for (int i = 0; i < ids.Length; i++)
                {
                    if (ids[i] != null && !names.ContainsKey(ids[i]))
                    {
                        names[ids[i]] = ids.Length == 1 ? name : name + " " + (labelValues != null && i < labelValues.Length ? labelValues.GetValue(i) : i);
                        if (!groups.ContainsKey(ids[i].Guid))
                        {
                            groups[ids[i].Guid] = groupName;
                        }
                    }
                }
            }
        }
    }
}
