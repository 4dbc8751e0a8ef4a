// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// An options page. Its automation object's read-write properties are stored as invariant
    /// strings under the package's user registry root, in DialogPage\{page type full name};
    /// its window is a property grid over the automation object.
    /// </summary>
    public class DialogPage : Component
    {
        private PropertyGrid window;

        [Browsable(false)]
        public virtual object AutomationObject
        {
            get { return this; }
        }

        protected virtual string SettingsRegistryPath
        {
            get { return "DialogPage\\" + GetType().FullName; }
        }

        protected internal virtual IWin32Window Window
        {
            get
            {
                if (window == null)
                {
                    window = new PropertyGrid();
                    window.SelectedObject = AutomationObject;
                }
                return window;
            }
        }

        private static bool IsStored(PropertyDescriptor property)
        {
            return !property.IsReadOnly && property.SerializationVisibility != DesignerSerializationVisibility.Hidden;
        }

        private RegistryKey OpenUserRoot()
        {
            Package package = GetService(typeof(Package)) as Package;
            return package == null ? null : package.UserRegistryRoot;
        }

        /// <summary>Reads each stored property back; a value that no longer converts is skipped.</summary>
        public virtual void LoadSettingsFromStorage()
        {
            using (RegistryKey root = OpenUserRoot())
            using (RegistryKey key = root == null ? null : root.OpenSubKey(SettingsRegistryPath))
            {
                if (key == null)
                {
                    return;
                }
                object automation = AutomationObject;
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(automation))
                {
                    string value = key.GetValue(property.Name) as string;
                    if (value != null && IsStored(property))
                    {
                        try
                        {
                            property.SetValue(automation, property.Converter.ConvertFromInvariantString(value));
                        }
                        catch (Exception e) when (e is FormatException || e is NotSupportedException || e is ArgumentException)
                        {
                        }
                    }
                }
            }
        }

        public virtual void SaveSettingsToStorage()
        {
            using (RegistryKey root = OpenUserRoot())
            using (RegistryKey key = root == null ? null : root.CreateSubKey(SettingsRegistryPath))
            {
                if (key == null)
                {
                    return;
                }
                object automation = AutomationObject;
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(automation))
                {
                    object value = property.GetValue(automation);
                    if (IsStored(property) && value != null && property.Converter.CanConvertTo(typeof(string)))
                    {
                        key.SetValue(property.Name, property.Converter.ConvertToInvariantString(value));
                    }
                    else if (IsStored(property) && value == null)
                    {
                        key.DeleteValue(property.Name, false);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && window != null)
            {
                window.Dispose();
                window = null;
            }
            base.Dispose(disposing);
        }
    }
}
