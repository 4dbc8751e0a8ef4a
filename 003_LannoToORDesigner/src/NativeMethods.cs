using System;
using System.Runtime.InteropServices;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// HRESULT tests and the COM identifiers the designer's calls into the shell use.
    /// </summary>
    internal static class NativeMethods
    {
        public static Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");

        public static bool Succeeded(int hr)
        {
            return hr >= 0;
        }

        public static bool Failed(int hr)
        {
            return hr < 0;
        }

        /// <summary>Throws the exception of a failed HRESULT; returns a success code unchanged.</summary>
        public static int ThrowOnFailure(int hr)
        {
            if (Failed(hr))
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            return hr;
        }
    }
}
