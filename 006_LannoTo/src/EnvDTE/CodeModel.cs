/*
 * Declares an embedded COM interop view of the automation code model, exposing only its read-only
 * Language string through dispatch ID 3.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EnvDTE
{
    [ComImport, Guid("0CFBC2B4-0D4E-11D3-8997-00C04F688DDE"), TypeIdentifier]
    public interface CodeModel
    {
        [DispId(3)]
        string Language { [return: MarshalAs(UnmanagedType.BStr)] [DispId(3)] get; }
    } 
}
