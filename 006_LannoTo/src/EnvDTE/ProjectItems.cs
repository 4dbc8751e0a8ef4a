/*
 * Declares an embedded COM view of a collection of project items that can be indexed, counted,
 * enumerated with foreach and grown by adding a file by path.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EnvDTE
{
    [ComImport, Guid("8E2F1269-185E-43C7-8899-950AD2769CCF"), DefaultMember("Item"), TypeIdentifier]
    public interface ProjectItems : IEnumerable
    {
        /// <summary>
        /// The index travels as a VARIANT, so the caller passes a boxed value and the server
        /// decides which kinds it accepts.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0)]
        ProjectItem Item([In, MarshalAs(UnmanagedType.Struct)] object index);
        object Parent { [return: MarshalAs(UnmanagedType.IDispatch)] [DispId(2)] get; }
        int Count { [DispId(10)] get; }
        /// <summary>
        /// Dispatch ID -4 is the standard new-enum member, and the custom marshaler wraps the
        /// returned COM enumerator as a .NET IEnumerator so foreach works.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
        string Kind { [DispId(0xc9)]  [return: MarshalAs(UnmanagedType.BStr)] get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xca)]
        ProjectItem AddFromFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(0xcf)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ProjectItem AddFromFileCopy([MarshalAs(UnmanagedType.BStr)] string FilePath);
    }
}
