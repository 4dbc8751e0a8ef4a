/*
 * Declares an embedded COM view of an automation document with one member, Activate, called
 * through dispatch ID 0x79.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EnvDTE
{
    [ComImport, Guid("63EB5C39-CA8F-498E-9A66-6DD4A27AC95B"), DefaultMember("Name"), TypeIdentifier]
    public interface Document
    {
        [DispId(0x79)]
        void Activate();
    } 
}
