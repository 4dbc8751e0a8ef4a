/*
 * Declares embedded COM interop types for the Visual Studio automation model: documents, projects,
 * project items and their properties, windows, a save-status enum and a build-action enum.
 * ComImport with TypeIdentifier and a Guid lets these local declarations be treated by type
 * equivalence as the same types as the interop assembly's. Each member carries a DispId so that
 * calls dispatch to the matching automation member. BStr and Struct marshalling carry strings and
 * objects across as COM BSTR and VARIANT values.
 */
namespace EnvDTE
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [ComImport, TypeIdentifier, Guid("63EB5C39-CA8F-498E-9A66-6DD4A27AC95B")]
    [DefaultMember("Name")]
    public interface Document
    {
        string FullName { [DispId(103)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        string Name { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        ProjectItem ProjectItem { [DispId(110)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(129)]
        vsSaveStatus Save([In, MarshalAs(UnmanagedType.BStr)] string FileName = "");
    }

    [ComImport, TypeIdentifier]
    [DefaultMember("Name")]
    [Guid("866311E6-C887-4143-9833-645F5B93F6F1")]
    public interface Project
    {
        [DispId(0xca)]
        ProjectItems ProjectItems { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, TypeIdentifier, Guid("0B48100A-473E-433C-AB8F-66B9739AB620")]
    public interface ProjectItem
    {
        /// <summary>
        /// IndexerName gives the indexer the member name FileNames; it takes a short index, so
        /// callers must pass an Int16 value.
        /// </summary>
        [IndexerName("FileNames")]
        string this[[In] short index] { [DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        string Name { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(0)] set; }
        Properties Properties { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x38)] get; }
        ProjectItems ProjectItems { [DispId(0xcb)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xcd)]
        Window Open([In, MarshalAs(UnmanagedType.BStr)] string ViewKind = "{00000000-0000-0000-0000-000000000000}");
        [DispId(0xce)]
        void Remove();
        Project ContainingProject { [DispId(0x79)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// DefaultMember and DispId 0 make Item the default member, and IEnumerable lets foreach walk
    /// the items; Item's index is marshalled as a VARIANT, so any boxed value can be passed.
    /// </summary>
    [ComImport, Guid("8E2F1269-185E-43C7-8899-950AD2769CCF"), TypeIdentifier, DefaultMember("Item")]
    public interface ProjectItems : IEnumerable
    {
        [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)]
        ProjectItem Item([In, MarshalAs(UnmanagedType.Struct)] object index);
        [DispId(10)]
        int Count { get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xca)]
        ProjectItem AddFromFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xcf)]
        ProjectItem AddFromFileCopy([MarshalAs(UnmanagedType.BStr)] string FilePath);
    }

    [ComImport, Guid("4CC8CCF5-A926-4646-B17F-B4940CAED472"), TypeIdentifier, DefaultMember("Item")]
    public interface Properties : IEnumerable
    {
        [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)]
        Property Item([MarshalAs(UnmanagedType.Struct), In] object index);
    }

    [TypeIdentifier, ComImport, Guid("7B988E06-2581-485E-9322-04881E0600D0"), DefaultMember("Value")]
    public interface Property
    {
        /// <summary>
        /// Value is read and written as a VARIANT, so callers get back a boxed object and must cast
        /// it themselves.
        /// </summary>
        object Value { [return: MarshalAs(UnmanagedType.Struct)]  [DispId(0)] get; [param: In, MarshalAs(UnmanagedType.Struct)]   [DispId(0)] set; }
    }

    [DefaultMember("Caption")]
    [ComImport, TypeIdentifier, Guid("0BEAB46B-4C07-4F94-A8D7-1626020E4E53")]
    public interface Window
    {
        [DispId(120)]
        int HWnd { get; }

        [DispId(0x83)]
        void Activate();
    }

    /// <summary>
    /// TypeIdentifier with scope and name matches this enum to EnvDTE.vsSaveStatus; Save's result
    /// crosses COM as an integer and maps to these members by number.
    /// </summary>
    [TypeIdentifier("80cc9f66-e7d8-4ddd-85b6-d9e6cd0e93e2", "EnvDTE.vsSaveStatus"), Guid("8901FF7A-E6E8-4154-A505-135EE434817E")]
    public enum vsSaveStatus
    {
        vsSaveCancelled = 2,
        vsSaveSucceeded = 1
    }
}
namespace VSLangProj
{
    using System;
    using System.ComponentModel.Design;
    using System.Runtime.InteropServices;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;

    /// <summary>
    /// The values cross COM as integers, so only the numbers, not the member names, have to agree
    /// with the library's enum.
    /// </summary>
    [Guid("D399129C-23CC-4301-81B0-5A60DC52E67D"), TypeIdentifier("49a1950e-3e35-4595-8cb9-920c64c44d67", "VSLangProj.prjBuildAction")]
    public enum prjBuildAction
    {
        prjBuildActionCompile = 1,
        prjBuildActionContent = 2,
        prjBuildActionEmbeddedResource = 3,
        prjBuildActionNone = 0
    }
}
