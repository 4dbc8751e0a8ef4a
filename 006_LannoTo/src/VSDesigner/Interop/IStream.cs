/*
 * Declares the COM IStream contract for reading, writing, seeking, copying and locking a byte
 * stream. Without PreserveSig each failing HRESULT throws, and each managed return value stands
 * for the native method's trailing out argument.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel.Design; 
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace LannoTo.VSDesigner.Interop
{
    [
        ComImport,
        Guid("0000000C-0000-0000-C000-000000000046"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        ComVisible(false),
    ]
    internal interface IStream
    {
        /// <summary>
        /// The returned int is the count of bytes actually read, which can be fewer than len at the
        /// end of the stream.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        int Read([In] IntPtr buf, [In][MarshalAs(UnmanagedType.I4)] int len);
    
        [return: MarshalAs(UnmanagedType.I4)]
        int Write([In]IntPtr buf, [In] int len);

        /// <summary>
        /// dwOrigin takes the standard STREAM_SEEK values (0 from start, 1 from current, 2 from
        /// end), and the result is the new position measured from the start.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I8)]
        long Seek([In][MarshalAs(UnmanagedType.I8)] long dlibMove, [In][MarshalAs(UnmanagedType.I4)] int dwOrigin);

        void SetSize([In][MarshalAs(UnmanagedType.I8)] long libNewSize);
    
        /// <summary>
        /// The return value is the number of bytes written to pstm, while pcbRead receives the
        /// number read from this stream.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I8)]
        long CopyTo(
            [In, MarshalAs(UnmanagedType.Interface)] IStream pstm,
            [In, MarshalAs(UnmanagedType.I8)] long cb, 
            [Out][MarshalAs(UnmanagedType.LPArray)] long[] pcbRead);

        void Commit([In, MarshalAs(UnmanagedType.I4)] int grfCommitFlags);
    
        void Revert();
    
        void LockRegion(
            [In, MarshalAs(UnmanagedType.I8)] long libOffset, 
            [In, MarshalAs(UnmanagedType.I8)] long cb, 
            [In, MarshalAs(UnmanagedType.I4)] int dwLockType);
        void UnlockRegion(
            [In, MarshalAs(UnmanagedType.I8)] long libOffset,
            [In, MarshalAs(UnmanagedType.I8)] long cb,
            [In, MarshalAs(UnmanagedType.I4)] int dwLockType);
    
        void Stat([In,MarshalAs(UnmanagedType.I4)]int pStatstg, [In,MarshalAs(UnmanagedType.I4)]int grfStatFlag);

        [return: MarshalAs(UnmanagedType.Interface)]
        IStream Clone();
    }
}
