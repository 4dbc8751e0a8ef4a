/*
 * Declares an embedded COM view of a property collection whose default member Item looks up one
 * Property by a VARIANT index, and which also enumerates through IEnumerable.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EnvDTE
{
    [ComImport, Guid("4CC8CCF5-A926-4646-B17F-B4940CAED472"), DefaultMember("Item"), TypeIdentifier]
    public interface Properties : IEnumerable
    {
        [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)]
        Property Item([In, MarshalAs(UnmanagedType.Struct)] object index);
    }
}
