/*
 * Declares the OLE service provider, which looks up a service by its GUID and an interface on it
 * by IID.
 */
using System;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Runtime.CompilerServices;


namespace LannoTo.VSDesigner.Interop
{
    [
        ComImport,
        Guid("6D5140C1-7436-11CE-8034-00AA006009FA"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        ComVisible(false)
    ]
    internal interface IOleServiceProvider
    {
        /// <summary>
        /// The HRESULT comes back as an int and the interface as a raw IntPtr, so the caller must
        /// check the result and release a non-zero pointer after wrapping it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I4)]
        int QueryService([In] ref Guid guidService, [In] ref Guid riid, out IntPtr ppvObject);
    
    }
}
