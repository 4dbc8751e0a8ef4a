/*
 * Supplies the list of .NET types offered for a property's type in the designer. The list depends
 * on the framework of the data context found through the descriptor context: the LINQ and LINQ2SQL
 * lists add System.Data.Linq.Binary to the common set. Each type is shown as its name in the
 * current code provider's language, followed by its full CLR name. GetValues returns the full
 * names in the same sorted order. The display data is cached and rebuilt when there is no
 * provider, when the provider differs from the one used for the cache, or when nothing is cached.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Common;

namespace LannoTo.ORDesigner.UI {
    using System.ComponentModel;
    using System.Resources;
    using System.CodeDom.Compiler;
    using System;

    /// <summary>
    /// Provides standard set of values for Types to be used with TypeConverters
    /// </summary>
    internal class PropertyTypeConverter : LanguageDependentConverter {

        /// <summary>
        /// The common list, used for any framework other than LINQ and LINQ2SQL, including when no
        /// data context is found.
        /// </summary>
        private static readonly Type[] _supportedTypes = { 
           typeof(Boolean), 
           typeof(Byte), 
           typeof(Byte[]), 
           typeof(Char), 
           typeof(System.DateTime), 
           typeof(System.DateTimeOffset), 
           typeof(Decimal), 
           typeof(Double), 
           typeof(Guid), 
           typeof(Int16), 
           typeof(Int32), 
           typeof(Int64),
            typeof(object),
           typeof(SByte), 
           typeof(Single), 
           typeof(String), 
           typeof(System.TimeSpan), 
           typeof(UInt16), 
           typeof(UInt32), 
           typeof(UInt64),
            typeof(System.Xml.Linq.XElement),
            typeof(System.Xml.Linq.XDocument),
        };

        /// <summary>
        /// Used for LINQ2SQL; it is the common list plus Binary.
        /// </summary>
        private static readonly Type[] l2s_supportedTypes = { 
           typeof(Boolean), 
           typeof(Byte), 
           typeof(Byte[]), 
           typeof(Char), 
           typeof(System.DateTime), 
           typeof(System.DateTimeOffset), 
           typeof(Decimal), 
           typeof(Double), 
           typeof(Guid), 
           typeof(Int16), 
           typeof(Int32), 
           typeof(Int64),
            typeof(object),
           typeof(SByte), 
           typeof(Single), 
           typeof(String), 
           typeof(System.TimeSpan), 
           typeof(UInt16), 
           typeof(UInt32), 
           typeof(UInt64),
            //  System.Data.Linq.Binary
            typeof(System.Data.Linq.Binary),
            typeof(System.Xml.Linq.XElement),
            typeof(System.Xml.Linq.XDocument),
        };

        /// <summary>
        /// Used for LINQ; it currently holds the same types as the LINQ2SQL list.
        /// </summary>
        private static readonly Type[] lannoto_supportedTypes = { 
           typeof(Boolean), 
           typeof(Byte), 
           typeof(Byte[]), 
           typeof(Char), 
           typeof(System.DateTime), 
           typeof(System.DateTimeOffset), 
           typeof(Decimal), 
           typeof(Double), 
           typeof(Guid), 
           typeof(Int16), 
           typeof(Int32), 
           typeof(Int64),
            typeof(object),
           typeof(SByte), 
           typeof(Single), 
           typeof(String), 
           typeof(System.TimeSpan), 
           typeof(UInt16), 
           typeof(UInt32), 
           typeof(UInt64),
            typeof(System.Data.Linq.Binary),
            typeof(System.Xml.Linq.XElement),
            typeof(System.Xml.Linq.XDocument),
        };

        /// <summary>
        /// The provider the cached display data was built with; LoadTypeData compares it with
        /// Provider to decide whether to rebuild.
        /// </summary>
        private CodeDomProvider _displayMapCDP;
        private List<string> _displayNames;
        /// <summary>
        /// Maps each display string back to its type; display strings include the full type name,
        /// so each type gets its own key.
        /// </summary>
        private Dictionary<string, Type> _displayNameToType;

        /// <summary>
        /// A null framework, as when no data context was found, falls through to the common list.
        /// </summary>
        private static  Type[] GetSupportedTypes(Framework? framework) {
            var f = framework;
            if ( f == Framework.LINQ && f.HasValue ) {
                return lannoto_supportedTypes;
            } else if ( f == Framework.LINQ2SQL && f.HasValue ) {
                return l2s_supportedTypes;
            } else {
                return _supportedTypes;
            }
        }
        protected override string[] GetNames(ITypeDescriptorContext context) {
            LoadTypeData(context);
            return _displayNames.ToArray();
        }

        /// <summary>
        /// Returning false lets the user type a type name that is not in the list.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
            return false;
        }

        protected override object[] GetValues(ITypeDescriptorContext context) {
            LoadTypeData(context);
            List<string> values = new List<string>();
            // Walks the sorted display names so the full names come out in display order. For
            // example, with a C# provider Int32 is shown as "int (System.Int32)" and yields
            // "System.Int32".
            foreach(string displayName in _displayNames) {
                if(_displayNameToType.ContainsKey(displayName)) {
                    Type type = (Type)_displayNameToType[displayName];
                    values.Add(type.FullName);
                }
            }
            return values.ToArray();
        }

        private void LoadTypeData(ITypeDescriptorContext context) {
            Framework? framework = null;
            // The do/while(false) body runs exactly once.
            do {
                DataContext dc = DataContext.FindInstance(context);
                if(dc != null) {
                    framework = dc.Framework;
                }
            } while(false);
            // Rebuilds when the provider changed since the last build or the cache is missing. A
            // null provider always forces a rebuild.
            if(Provider == null || _displayMapCDP == null ||
                Provider != _displayMapCDP ||
                _displayNames == null || _displayNameToType == null) {
                _displayNames = new List<string>();
                _displayNameToType = new Dictionary<string, Type>();
                foreach(Type type in GetSupportedTypes( framework )) {
                    string displayString = string.Empty;

                    if(Provider != null) {
                        string typeOut = Provider.GetTypeOutput(
                            new System.CodeDom.CodeTypeReference(type));
                        // We cannot disregard type checking on this - in the debugger,
                        // we invariantly load the 2.0.0.0 verion of the framework, so it's
                        // a pain.
                        if(StringUtil.EqualValue(type.ToString(), typeOut)) {
                            // When the provider prints the same text as the CLR name, the short
                            // Name is shown in front instead, e.g. "Guid (System.Guid)".
                            displayString = string.Format(
                                CultureInfo.InvariantCulture, "{0} ({1})",
                                type.Name,
                                type.ToString());
                        } else {
                            displayString = string.Format(CultureInfo.InvariantCulture,
                                "{0} ({1})", typeOut,
                                type.ToString());
                        }
                    } else {
                        // With no provider, only the full name is shown. _displayMapCDP then stays
                        // null, so the data is rebuilt on the next call as well.
                        displayString = type.FullName;
                    }
                    _displayNames.Add(displayString);
                    _displayNameToType.Add(displayString, type);
                }
                // The display strings are sorted here, and GetValues takes its order from this
                // list.
                _displayNames.Sort();
                _displayMapCDP = Provider;
            }
        }
    }
}
