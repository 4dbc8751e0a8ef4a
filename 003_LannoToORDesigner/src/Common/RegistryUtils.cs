/*
 * Builds registry paths and parses GUID strings, and forwards subkey enumeration to a type loaded
 * by name at run time. RegistryRoot asks the ILocalRegistry2 service for the local root.
 * MakeExtenderRoot appends an ORDesigner segment and a node name to that root, or returns null
 * when there is no root. GetNodeSubKeys forwards its arguments by reflection to a static method of
 * the same name on SourceType.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Guid = System.Guid;
using Type = System.Type;

namespace LannoTo.ORDesigner.Common
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text;

    using EnvDTE;

    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Design;
    using Microsoft.VisualStudio.Shell.Interop;
    internal class RegistryUtils
    
    {
        #region Constants
        /// <summary>
        /// Full type name given to ReflectObject.GetType to produce SourceType.
        /// </summary>
        private const string TypeName = "Microsoft.VisualStudio.ORDesigner.Common.RegistryUtils";
        #endregion

        #region Methods
        public static bool IsEmptyGuid(Guid g)
        {
            return Guid.Empty == g;
        }

        /// <summary>
        /// Returns the text after the last backslash: "A\B" gives "B", while "A\" or a name without
        /// a backslash gives an empty string. KeyName must not be null.
        /// </summary>
        public static string GetKeyName(string KeyName)
        {
            string name = string.Empty;
            int index = KeyName.LastIndexOf('\\');
            if (index >= 0 && index < (KeyName.Length - 1))
            {
                name = KeyName.Substring(index + 1);
            }
            return name;
        }

        /// <summary>
        /// Null, empty, longer than 256 characters or badly formatted input all give Guid.Empty, so
        /// callers can test the result with IsEmptyGuid.
        /// </summary>
        public static Guid GetGuid(string GuidStr)
        {
            if (string.IsNullOrEmpty(GuidStr) || GuidStr.Length > 256)
            {
                return Guid.Empty;
            }
            try
            {
                return new Guid(GuidStr);
            }
            catch (FormatException)
            {
                // Not a GUID, return empty GUID
                return Guid.Empty;
            }
        }

        #endregion Methods

        #region Helpers
        public static IEnumerable<RegistryKey> GetNodeSubKeys(
            RegistryKey parent,
            bool writable)
        {
            const BindingFlags flags =
                System.Reflection.BindingFlags.Static |
                BindingFlags.Public |
                BindingFlags.InvokeMethod;

            // Static late-bound call with a null target and the arguments in the order (parent,
            // writable); the result is cast without a check.
            object subKeysObject = SourceType.InvokeMember(
                "GetNodeSubKeys",
                flags,
                null,
                null,
                new object[] { parent, writable });

            return (IEnumerable<RegistryKey>)subKeysObject;
        }
        #endregion

        public static string MakeExtenderRoot(string ExtendersNodeName)
        {
            StringBuilder returnValue = new StringBuilder();
            returnValue.Append(RegistryRoot);
            // Appending a null root adds nothing, so a zero length means there is no root. With
            // root "R" and node "X" the result is "R\ORDesigner\X".
            if (returnValue.Length == 0)
            {
                return null;
            }
            returnValue.Append("\\");
            returnValue.Append(@"ORDesigner");
            returnValue.Append("\\");
            returnValue.Append(ExtendersNodeName);
            return returnValue.ToString();
        }

        public static string RegistryRoot
        {
            get
            {
                string rootKey;
                ILocalRegistry2 localRegistry = Services.ILocalRegistry2;
                // Gives null when the service is absent, the call returns a failing HRESULT, or
                // StringUtil.EmptyOrSpace flags the root.
                if (localRegistry != null && !Microsoft.VisualStudio.ErrorHandler.Failed(localRegistry.GetLocalRegistryRoot(out rootKey)) && !StringUtil.EmptyOrSpace(rootKey))
                {
                    return rootKey;
                }
                return null;
            }
        }


        /// <summary>
        /// Resolved once, when the class is first used, and shared by every GetNodeSubKeys call.
        /// </summary>
        private static readonly Type SourceType = ReflectObject.GetType(TypeName);
    }
}
