/*
 * Declares the OLE connection point interface used to attach and detach an event sink. Each method
 * keeps PreserveSig, so failures come back as HRESULT ints instead of exceptions.
 */
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.ComponentModel.Design;

namespace LannoTo.VSDesigner.Interop
{
    [ComImport, GuidAttribute("B196B286-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(false)]
    internal interface IConnectionPoint 
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetConnectionInterface(out System.Guid iid);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetConnectionPointContainer(ref IConnectionPointContainer pContainer);
        /// <summary>
        /// Advise hands back a cookie through the ref argument, and that same cookie must later go
        /// to Unadvise to detach the sink.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Advise([In, MarshalAs(UnmanagedType.Interface)] object pUnkSink, ref int cookie);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Unadvise(int cookie);
    }
}
