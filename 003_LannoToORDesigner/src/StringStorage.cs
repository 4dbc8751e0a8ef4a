/*
 * Reads and writes plain string values under one fixed key in HKEY_CLASSES_ROOT through a single
 * lazily created instance; ApplicationInfo reads the install path this way.
 */
using Microsoft.Win32;

namespace LannoTo.ORDesigner
{
    class StringStorage
    {
        const string PRODUCT_REGISTER_ROOT = @"SOFTWARE\Decode10";
        static StringStorage storage;

        /// <summary>
        /// Created on first use and kept for the life of the process.
        /// </summary>
        static StringStorage Instance
        {
            get
            {
                if (storage == null)
                    storage = new StringStorage();
                return storage;
            }
        }

        internal static string Read(string name)
        {
            return Instance.read(name);
        }

        internal static void Write(string name, string value)
        {
            Instance.write(name, value);
        }

        string read(string name)
        {
            // Even a read opens the key writable and creates it if missing, so reading needs write
            // access to HKEY_CLASSES_ROOT.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(PRODUCT_REGISTER_ROOT, true);
            if (key == null)
                key = Registry.ClassesRoot.CreateSubKey(PRODUCT_REGISTER_ROOT);
            
            object str = key.GetValue(name);
            if (str != null)
                return str.ToString();

            // A missing value gives an empty string, not null.
            return string.Empty;
        }

        void write(string name, string value)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(PRODUCT_REGISTER_ROOT, true);
            if (key == null)
                key = Registry.ClassesRoot.CreateSubKey(PRODUCT_REGISTER_ROOT);
            key.SetValue(name, value);
        }
    }
}
