/*
 * Resolves type names to System.Type objects, first with Type.GetType and then by scanning the
 * assemblies that UI.CustomizeAttuibuteForm reports as imported. GetTypeFromAssembly limits the
 * scan to one assembly, matched by simple name, and hands off to GetType when no assembly name is
 * given. GetType matches the last name segment and the namespace prefix from SplitTypeName,
 * ignoring case. Unknown names give null rather than an exception.
 */
using System;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Customer's types as attributes.
    /// Example: extented data class property; new store procedure.
    /// </summary>
    internal class CustomeAttributeTypes
    {

        /// <summary>
        /// The list is rebuilt on every lookup, so assemblies imported later are seen too.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Assembly> GetAssemblies()
        {
            System.Collections.Generic.List<Assembly> list = new System.Collections.Generic.List<Assembly>();

            list.AddRange(UI.CustomizeAttuibuteForm.GetImprotAssemblies());
            return list;
        }
        public static System.Collections.Generic.IEnumerable<Type> GetImportedTypes()
        {
            System.Collections.Generic.List<Type> list = new System.Collections.Generic.List<Type>();
            list.AddRange(UI.CustomizeAttuibuteForm.GetImprotClasses());
            return list;
        }

        /// <summary>
        /// Only the first assembly whose simple name matches exactly is searched; if it has no type
        /// with that full name, null is returned and later assemblies are not tried.
        /// </summary>
        internal static System.Type GetTypeFromAssembly(string assemblyName, string fullTypeName)
        {
            if (string.IsNullOrEmpty(assemblyName))
                return GetType(fullTypeName);
            Type t = System.Type.GetType(fullTypeName, false);
            if (t != null)
                return t;

            foreach (var assembly in GetAssemblies())
            {
                if (assembly.GetName().Name != assemblyName)
                    continue;
                var res = assembly.GetTypes()
                    .Where(o => string.Equals(o.FullName, fullTypeName, StringComparison.InvariantCultureIgnoreCase))
                    .FirstOrDefault();
                return res;
            }
            return null;
        }

        internal static System.Type GetType(string fullTypeName)
        {
            Type t = System.Type.GetType(fullTypeName, false);
            if (t != null)
                return t;

            // For "A.B.C" this gives ns "A.B" and typeName "C"; for "C" ns is null, so the first
            // type named C in any assembly wins.
            var typeArray = SplitTypeName(fullTypeName);
            string ns = typeArray[0];
            string typeName = typeArray[1];

            foreach (var assembly in GetAssemblies())
            {
                var n = assembly.GetTypes()
                    .Where(o => string.Equals(o.Name, typeName, StringComparison.InvariantCultureIgnoreCase));
                Type res;
                if (!string.IsNullOrEmpty(ns))
                    res = n.Where(o => string.Equals(o.Namespace, ns, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                else
                    res = n.FirstOrDefault();

                if (res != null)
                    return res;
            }
            return null;
        }

        /// <summary>
        /// Index 0 holds the text before the last dot and index 1 the text after it; with no dot,
        /// or a dot only at position 0, index 0 is null and index 1 is the whole input.
        /// </summary>
        public static string[] SplitTypeName(string typeName)
        {
            int pos = typeName.LastIndexOf('.');
            string ns = typeName;
            string name = null;
            if (pos > 0)
            {
                name = typeName.Substring(0, pos);
                ns = typeName.Substring(pos + 1);
            }
            return new string[] { name, ns };
        }
    }
}
