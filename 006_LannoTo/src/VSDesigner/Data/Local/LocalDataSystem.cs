using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace LannoTo.VSDesigner.Data.Local {
    /// <summary>
    /// An object representing the LocalDataSystem wrapper class.  This is
    /// the main local data implementation class that contains most of the
    /// business logic for the local data stack feature.
    /// </summary>
    /// <remarks>
    /// This class derives from ReflectObject which can be used to invoke
    /// class members on this object.
    /// </remarks>
    internal class LocalDataSystem : ReflectObject {

        private const String TypeName = "Microsoft.VSDesigner.Data.Local.LocalDataSystem";
        /// <summary>
        /// Resolved once per type load; if the designer assembly lacks the type, every static
        /// member below fails.
        /// </summary>
        static Type SourceType = Assemblies.VSDesigner.GetType(TypeName);

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public LocalDataSystem() : base(Assemblies.VSDesigner, TypeName) {
        }

        internal static LocalDataSettings LocalDataSettings {
            get {
                // Static, non-public property read by reflection on the designer's own type.
                BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty;
                object obj = SourceType.InvokeMember("LocalDataSettings", bindingFlags, null, null, null);
                // A null result from the designer is passed on as null rather than wrapped.
                if (obj != null)
                    return new LocalDataSettings(obj);
                else
                    return null;
            }
        }

        internal static LocalDataListener LocalDataListener {
            get {
                // Same reflective lookup pattern as LocalDataSettings.
                BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty;
                object obj = SourceType.InvokeMember("LocalDataListener", bindingFlags, null, null, null);
                if (obj != null)
                    return new LocalDataListener(obj);
                else
                    return null;
            }
        }

        internal static LocalDataConnectionManager LocalDataConnectionManager {
            get {
                // Same reflective lookup pattern; null from the designer stays null.
                BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty;
                object obj = SourceType.InvokeMember("LocalDataConnectionManager", bindingFlags, null, null, null);
                if (obj != null)
                    return new LocalDataConnectionManager(obj);
                else
                    return null;
            }
        }
    }
}
