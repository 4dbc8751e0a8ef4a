/*
 * Declares the OLE interface through which a host gives an object its site and later reads it
 * back. GetSite returns the site in the caller-supplied array instead of as a return value.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;

namespace LannoTo.VSDesigner.Interop
{
    [ComImport, Guid("FC4801A3-2BA9-11CF-A229-00AA003D7352"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(false)]
    internal interface IObjectWithSite 
    {
        void SetSite([In, MarshalAs(UnmanagedType.Interface)] object pUnkSite);
        void GetSite([In]ref Guid riid, [Out, MarshalAs(UnmanagedType.LPArray)]object[] ppvSite);
    }
}
