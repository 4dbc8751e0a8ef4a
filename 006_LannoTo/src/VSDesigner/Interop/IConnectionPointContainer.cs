/*
 * Declares the OLE container that hands out connection points by interface GUID. Neither method
 * keeps PreserveSig, so a failing HRESULT, such as asking for a GUID the container lacks, is
 * thrown as an exception.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.ComponentModel.Design;

namespace LannoTo.VSDesigner.Interop
{
    [ComImport, GuidAttribute("B196B284-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(false)]
    internal interface IConnectionPointContainer {
        [return: MarshalAs(UnmanagedType.Interface)]
        object EnumConnectionPoints();

        [return: MarshalAs(UnmanagedType.Interface)]
        IConnectionPoint FindConnectionPoint([In] ref Guid guid);
    }
}
