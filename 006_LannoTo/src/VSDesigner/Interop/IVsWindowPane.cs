/*
 * Declares the pane interface a host uses to site, create, size, close, and save or restore a
 * window pane. Every method keeps PreserveSig, so callers must test the returned HRESULT. IStream
 * resolves to the declaration in this namespace, because the enclosing namespace is searched
 * before using directives.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.Win32;

namespace LannoTo.VSDesigner.Interop
{
    [
        ComImport,
        Guid("B0834D0F-ACFF-4ea5-809B-97CBB5D3D26B"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        ComVisible(false)
    ]
    internal interface IVsWindowPane
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetSite([In, MarshalAs(UnmanagedType.Interface)] Microsoft.VisualStudio.OLE.Interop.IServiceProvider sp);
        /// <summary>
        /// hwndParent is the parent window, and x, y, cx and cy give position and size. The created
        /// window's handle comes back in hwnd.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int CreatePaneWindow(
            [In] IntPtr hwndParent, [In] int x, [In] int y, [In] int cx, [In] int cy, out IntPtr hwnd);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetDefaultSize([MarshalAs(UnmanagedType.Struct)] out Size size);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ClosePane();
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int LoadViewState([In, MarshalAs(UnmanagedType.Interface)] IStream stream);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SaveViewState([In, MarshalAs(UnmanagedType.Interface)] IStream stream);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int TranslateAccelerator([In] IntPtr msg);
    } 
}
