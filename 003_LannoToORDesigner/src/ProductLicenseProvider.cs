/*
 * Supplies licenses to the LicenseManager and manages the product's registration state. That state
 * is stored as Base64-encoded names and values under a key in HKEY_CLASSES_ROOT. RegisterInfo
 * reads the state once, writing trial details first if none exist, then either builds a trial
 * record or decodes a DES-encrypted license key through Parse. GetLicense uses the cached record
 * to decide whether a type gets a license, and Register replaces the record after checking the
 * user name. ValidateT4Template, under the zh-CN culture only, checks a deco.lic file in the
 * project against the project's assembly and company names.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using LannoTo.VSDesigner;
using EnvDTE;
using LannoTo.ORDesigner.Common;
using Microsoft.VisualStudio.Modeling.Shell;

namespace LannoTo.ORDesigner {
    using System.ComponentModel;
    using Microsoft.Win32;

    
    class ProductLicenseProvider : LicenseProvider {
        private const string SUBKEY = @"Decode\";
        /// <summary>
        /// Per-type cache that GetLicense consults before anything else.
        /// </summary>
        static Dictionary<Type, License> licenses;
        /// <summary>
        /// Built lazily by the RegisterInfo property and replaced by Parse, by Register or through
        /// the setter.
        /// </summary>
        static RegisterInfo registerInfo;

        static Dictionary<Type, License> Licenses
        {
            get
            {
                if(licenses == null)
                    licenses = new Dictionary<Type, License>(16);
                return licenses;
            }
        }

        /// <summary>
        /// Starts from any cached license for the type. With a context and an unexpired
        /// registration, a type marked with DatabaseTypeAttribute gets a new license if the
        /// registration allows that database, and the key is saved in the context. Without a cached
        /// license, a type lacking the attribute, a null context or an expired trial each end in
        /// LicenseException.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
            License license;
            Licenses.TryGetValue(type, out license);
            DatabaseTypeAttribute dbAttr;
            if (context != null && !RegisterInfo.IsExpried)
            {
                dbAttr = (DatabaseTypeAttribute)type
                    .GetCustomAttributes(typeof(DatabaseTypeAttribute), true)
                    .SingleOrDefault();
                if (dbAttr != null)
                {
                    DatabaseType db = RegisterInfo.Database;
                    bool isValidate = true;
                    // Only Access, SQLite, MySQL and Oracle are checked against the registered
                    // flags; any other attribute value is accepted. E.g. an attribute of MySQL
                    // with registered flags lacking MySQL leaves isValidate false, so no new
                    // license is made.
                    switch (dbAttr.DbType)
                    {
                        case DatabaseType.Access:
                            isValidate = (db & DatabaseType.Access) == DatabaseType.Access;
                            break;
                        case DatabaseType.SQLite:
                            isValidate = (db & DatabaseType.SQLite) == DatabaseType.SQLite;
                            break;
                        case DatabaseType.MySQL:
                            isValidate = (db & DatabaseType.MySQL) == DatabaseType.MySQL;
                            break;
                        case DatabaseType.Oracle:
                            isValidate = (db & DatabaseType.Oracle) == DatabaseType.Oracle;
                            break;
                    }
                    if (isValidate)
                        license = new ORDesignerLicense(this, RegisterInfo.LicenseKey);
                }

                if (license != null)
                    context.SetSavedLicenseKey(type, license.LicenseKey);
            }
            if (license == null)
                throw new LicenseException(type, instance, string.Format("Validate license fail!"));
            return license;
        }

        internal static string Read(string name)
        {
            // Both the value name and the stored value are Base64 of Encoding.Default bytes. A
            // missing key, a missing value or bad Base64 gives null; bad Base64 is logged first.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(SUBKEY + LannoTo.VSDesigner.Resource.RegisterKey, false);
            if(key == null)
                return null;
            try
            {
                name = ToBase64(name);
                object data = key.GetValue(name);
                if (data == null)
                    return null;
                string value = FromBase64(data.ToString());
                return value;
            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
                return null;
            }
        }

        internal static void Write(string name, string value)
        {
            // Creates the key on first write. The key is opened writable, so this needs write
            // access to HKEY_CLASSES_ROOT.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(SUBKEY + LannoTo.VSDesigner.Resource.RegisterKey, true);
            if (key == null)
                key = Registry.ClassesRoot.CreateSubKey(SUBKEY + LannoTo.VSDesigner.Resource.RegisterKey);
            name = ToBase64(name);
            value = ToBase64(value);
            key.SetValue(name, value, RegistryValueKind.String);
        }

        internal static void WriteTrialInfo()
        {
            string name = Read("UserName");
            string value = Read("LicenseKey");
            // Runs only when both values are absent, so an existing registration or trial is never
            // overwritten here.
            if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(value))
            {
                Write("UserName", "Trial");
                // The expiry is stored as a current-culture date string DAYS (30) days ahead.
                // IsExpried later parses it back with Convert.ToDateTime.
                Write("LicenseKey", DateTime.Now.AddDays(RegisterInfo.DAYS).ToString());
            }
        }

        static string ToBase64(string str)
        {
            byte[] data = Encoding.Default.GetBytes(str);
            return Convert.ToBase64String(data);
        }
        static string FromBase64(string str)
        {
            byte[] data = Convert.FromBase64String(str);
            return Encoding.Default.GetString(data);
        }

        internal static RegisterInfo RegisterInfo
        {
            get
            {
                if (registerInfo == null)
                {
                    string licenseKey = null;
                    string userName = null;

                    licenseKey = Read("LicenseKey");
                    userName = Read("UserName");
                    // Missing data triggers WriteTrialInfo. Both values are then read again, so
                    // the trial values just written are used.
                    if (userName == null || licenseKey == null)
                    {
                        WriteTrialInfo();
                    }

                    licenseKey = Read("LicenseKey");
                    userName = Read("UserName");

                    if (string.Equals(userName, RegisterInfo.TRIAL, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // "Current" holds the last time a trial record was built.
                        // Convert.ToDateTime returns DateTime.MinValue for a missing value, so the
                        // first run takes the else branch. If the stored time is later than now,
                        // the key becomes DateTime.MinValue, which IsExpried treats as expired.
                        DateTime current = Convert.ToDateTime(Read("Current"));
                        if(current>DateTime.Now)
                        {
                            licenseKey = DateTime.MinValue.ToString();
                        }
                        else
                        {
                            Write("Current", DateTime.Now.ToString());
                        }
                        // A trial record carries every database flag listed here and uses the
                        // expiry date string as its license key.
                        registerInfo = new RegisterInfo
                        {
                            Database = DatabaseType.SQL2000 | DatabaseType.SQL2005 | DatabaseType.Access | DatabaseType.SQLite | DatabaseType.MySQL | DatabaseType.Oracle|DatabaseType.Firebird,
                            Edition = ORDesignerVersion.Trival,
                            LicenseKey = licenseKey,
                            UserName = userName,
                        };
                    }
                    else
                    {
                        RegisterInfo info = Parse(licenseKey);
                        // An unparsable key yields a trial record limited to SQL2000. Its key is
                        // DateTime.MinValue, so it counts as expired.
                        if (info == null)
                            info = new RegisterInfo
                            {
                                UserName = RegisterInfo.TRIAL,
                                LicenseKey = DateTime.MinValue.ToString(),
                                Edition = ORDesignerVersion.Trival,
                                Database = DatabaseType.SQL2000
                            };
                        registerInfo = info;
                    }
                }
                registerInfo.Database = DatabaseType.SQL2000 | DatabaseType.SQL2005;
                return registerInfo;
            }
            set
            {
                registerInfo = value;
            }
        }

        /// <summary>
        /// Accepts the key with or without the leading constant, compared case-insensitively in the
        /// current culture, and DES-decrypts the rest. The plain text is split by position: one
        /// digit for edition, three for sequence number, three for database flags, then the user
        /// name. E.g. "2042017Name" gives edition 2, Number 42, database 17 and user "Name". Any
        /// failure, including a null key, returns null. A successful parse also becomes the cached
        /// registerInfo.
        /// </summary>
        internal static RegisterInfo Parse(string licenseKey)
        {
            try
            {
                const string key = "KEY_HERE";
                string data;
                if (licenseKey.StartsWith(key, true, CultureInfo.CurrentCulture))
                    data = licenseKey.Substring(8);
                else
                    data = licenseKey;
                string info = DecryptDES(data, key);

                ORDesignerVersion edition = (ORDesignerVersion)Convert.ToInt32(info.Substring(0, 1));
                int seq = Convert.ToInt32(info.Substring(1, 3));
                DatabaseType db = (DatabaseType)Convert.ToInt32(info.Substring(4, 3));
                string userName = info.Substring(7);

                registerInfo = new RegisterInfo 
                {
                    UserName = userName,
                    Number = seq,
                    Edition = edition,
                    Database = db,
                    LicenseKey = licenseKey
                };

                return registerInfo;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static string DecryptDES(string decryptString, string decryptKey)
        {
            DESCryptoServiceProvider keyProvider = new DESCryptoServiceProvider();
            // Two hex characters make one byte, e.g. "0AFF" becomes 0x0A, 0xFF. A trailing odd
            // character is ignored, and a non-hex pair throws.
            byte[] byteIn = new byte[decryptString.Length / 2];
            for (int x = 0; x < decryptString.Length / 2; x++)
            {
                int i = (Convert.ToInt32(decryptString.Substring(x * 2, 2), 16));
                byteIn[x] = (byte)i;
            }

            // The same key string supplies both key and IV. DES needs exactly 8 bytes, so any
            // other length throws, and the callers turn that into a failed check.
            keyProvider.Key = System.Text.Encoding.Default.GetBytes(decryptKey);
            keyProvider.IV = System.Text.Encoding.Default.GetBytes(decryptKey);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, keyProvider.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(byteIn, 0, byteIn.Length);
            cs.FlushFinalBlock();

            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }

        /// <summary>
        /// Succeeds only when the key parses and its embedded user name matches userName, ignoring
        /// case. The record is then cached and both values are persisted through Write.
        /// </summary>
        internal static bool Register(string userName, string licenseKey)
        {
            RegisterInfo info = Parse(licenseKey);
            if (info == null)
                return false;

            if (!string.Equals(userName, info.UserName, StringComparison.OrdinalIgnoreCase))
                return false;

            registerInfo = info;
            Write("UserName", userName);
            Write("LicenseKey", licenseKey);
            return true;       
        }

        internal static bool ValidateT4Template(ProjectItem pi)
        {
            VSProjectItem item = new VSProjectItem(pi);
            // Outside the zh-CN culture every template passes with no file check.
            if (!IsCN)
                return true;

            string licenceFile = null;
            // Only the project's top-level items are searched, by name ignoring case; the first
            // match's path is used.
            foreach (ProjectItem current in pi.ContainingProject.ProjectItems)
            {
                if (string.Equals(current.Name, "deco.lic", StringComparison.OrdinalIgnoreCase))
                {
                    licenceFile = current.get_FileNames(0);
                    break;
                }
            }
            ModelingErrorListProvider error = Common.ErrorListHelper.GetErrorList(item);
            if(error != null)
                error.Clear();
            if (licenceFile == null)
            {
                if (error != null)
                {
                    List<ORDesigner.Extensibility.Message> messages = new List<ORDesigner.Extensibility.Message>();
                    Exception exception = new Exception(string.Format("The project name \"{0}\" dose not contains a \"deco.lic\" file.", pi.ContainingProject.Name));
                    messages.Add(new ORDesigner.Extensibility.Message { Exception = exception, Severity = ORDesigner.Extensibility.Severity.Error });
                    error.ShowItems();
                    CodeGenUtils.PopulateErrorListFromMessages(messages, item, error);
                }
                return false;
            }
            try
            {
                using (FileStream file = new FileStream(licenceFile, FileMode.Open))
                {
                    BinaryFormatter serialization = new BinaryFormatter();
                    // The binder limits deserialization to string and string[]. Any other type in
                    // the file throws and ends in the catch below.
                    serialization.Binder = new StringArrayBinder();
                    object obj = serialization.Deserialize(file);
                    if (obj is string[])
                    {
                        // The file must hold at least two encrypted strings: the assembly name,
                        // then the company name. Fewer throws IndexOutOfRangeException and fails
                        // the check.
                        string isLic = ((string[])obj)[0];
                        string licCompany = ((string[])obj)[1];
                        string name = DecryptDES(isLic);
                        string company = DecryptDES(licCompany);

                        // Compares against the project's OutputFileName and Company properties; a
                        // mismatch throws with both names in the message. A file that deserializes
                        // to something other than string[] still returns true.
                        foreach (Property property in pi.ContainingProject.Properties)
                        {
                            if (property.Name == "OutputFileName")
                            {
                                if (name != (string)property.Value)
                                    throw new Exception(string.Format("Decode:Assembly name does not match. Expect \"{0}\", but actual is \"{1}\".", property.Value, name));
                            }
                            else if (property.Name == "Company")
                            {
                                if (company != (string)property.Value)
                                    throw new Exception(string.Format("Decode:Company name does not match. Expect \"{0}\", but actual is \"{1}\".", property.Value, company));
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Every failure, from opening the file to a name mismatch, is posted to the error
                // list when one exists, and the method returns false.
                if (error != null)
                {
                    List<ORDesigner.Extensibility.Message> messages = new List<ORDesigner.Extensibility.Message>();
                    messages.Add(new ORDesigner.Extensibility.Message { Exception = ex, Severity = ORDesigner.Extensibility.Severity.Error });
                    error.ShowItems();
                    CodeGenUtils.PopulateErrorListFromMessages(messages, item, error);
                }
                return false;
            }
        }


        internal static bool IsCN
        {
            get
            {
                bool isCn = ApplicationInfo.IsCN;
                return isCn;
            }
        }

        /// <summary>
        /// A second DES key, used only for the licence file entries.
        /// </summary>
        static string DecryptDES(string decryptString)
        {
            return DecryptDES(decryptString, "KEY2HERE");
        }

        class StringArrayBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(string[]).FullName || typeName == typeof(string).FullName)
                    return Type.GetType(typeName);
                throw new SerializationException(string.Format("Type \"{0}\" is not allowed in a licence file.", typeName));
            }
        }

        /// <summary>
        /// Holds the license key handed out by GetLicense; Dispose has nothing to release.
        /// </summary>
        class ORDesignerLicense : License
        {
            private readonly string key;
            private LicenseProvider owner;
            public ORDesignerLicense(LicenseProvider owner, string key)
            {
                this.owner = owner;
                this.key = key;
            }

            public override void Dispose()
            {
            }

            public override string LicenseKey
            {
                get
                {
                    return this.key;
                }
            }

        }
    }
}
