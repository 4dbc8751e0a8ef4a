/*
 * Declares an embedded COM view of an automation project whose properties lead to its owning DTE,
 * its item collection, its property bag and its code model. TypeIdentifier makes this local
 * declaration type-equivalent to the interop interface with the same GUID, so no interop assembly
 * is needed at run time.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EnvDTE
{
    [ComImport, TypeIdentifier, Guid("866311E6-C887-4143-9833-645F5B93F6F1"), DefaultMember("Name")]
    public interface Project
    {
        /// <summary>
        /// Name has dispatch ID 0 and is the default member, so late-bound access to the project
        /// object itself reads or writes the name.
        /// </summary>
        string Name { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(0)] set; }
        DTE DTE { [DispId(200)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        string Kind { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0xc9)] get; }
        ProjectItems ProjectItems { [DispId(0xca)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        Properties Properties { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0xcb)] get; }
        string UniqueName { [DispId(0xcc)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Object comes back as a bare IDispatch with no typed interface, so callers must cast it
        /// to the project-specific interface they expect.
        /// </summary>
        object Object { [DispId(0xcd)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        string FullName { [DispId(0xd1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        CodeModel CodeModel { [DispId(0xd9)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
