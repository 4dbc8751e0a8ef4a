/*
 * Declares an embedded COM view of an automation window with one member, SetFocus, called through
 * dispatch ID 0x6f.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EnvDTE
{
    [ComImport, Guid("0BEAB46B-4C07-4F94-A8D7-1626020E4E53"), TypeIdentifier, DefaultMember("Caption")]
    public interface Window
    {
        [DispId(0x6f)]
        void SetFocus();
    }
}
