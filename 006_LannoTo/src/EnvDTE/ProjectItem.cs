/*
 * Declares an embedded COM view of one project item that reaches its file names, its collection,
 * its containing project, its open document and its nested items. Open and get_IsOpen act on
 * editor views chosen by a ViewKind GUID string, and Delete removes the item.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EnvDTE
{
    [ComImport, TypeIdentifier, Guid("0B48100A-473E-433C-AB8F-66B9739AB620")]
    public interface ProjectItem
    {
        /// <summary>
        /// IndexerName exposes the indexer as FileNames, and its 16-bit index matches the type of
        /// FileCount.
        /// </summary>
        [IndexerName("FileNames")]
        string this[[In] short index] { [return: MarshalAs(UnmanagedType.BStr)] [DispId(11)] get; }
        short FileCount { [DispId(13)] get; }
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; [DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        ProjectItems Collection { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x36)] get; }
        Properties Properties { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x38)] get; }
        string Kind { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0xc9)] get; }
        ProjectItems ProjectItems { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0xcb)] get; }

        /// <summary>
        /// SpecialName marks this as a property getter that takes an argument, so C# callers invoke
        /// get_IsOpen directly as a method; omitting ViewKind passes the GUID string shown.
        /// </summary>
        [SpecialName, DispId(0xcc)]
        bool get_IsOpen([In, MarshalAs(UnmanagedType.BStr)] string ViewKind = "{FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF}");

        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xcd)]
        Window Open([In, MarshalAs(UnmanagedType.BStr)] string ViewKind = "{00000000-0000-0000-0000-000000000000}");

        Document Document { [DispId(0x77)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        Project ContainingProject { [DispId(0x79)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x7a)]
        void Delete();
    }
}
