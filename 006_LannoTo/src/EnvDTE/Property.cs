/*
 * Declares an embedded COM view of a single property whose default member Value is read and
 * written as a VARIANT, boxed as object on the managed side.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EnvDTE
{
    [ComImport, Guid("7B988E06-2581-485E-9322-04881E0600D0"), TypeIdentifier, DefaultMember("Value")]
    public interface Property
    {
        object Value { [return: MarshalAs(UnmanagedType.Struct)] [DispId(0)] get; [DispId(0)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }
}
