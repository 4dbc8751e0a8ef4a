// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell): the shell's
// constants and the HRESULT helpers of the Microsoft.VisualStudio namespace.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio
{
    /// <summary>
    /// Holds only a few of the library class's constants; the library's VSConstants defines many
    /// more.
    /// </summary>
    public static class VSConstants
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int E_NOTIMPL = unchecked((int)0x80004001);
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
        public const int E_INVALIDARG = unchecked((int)0x80070057);

        public const uint VSITEMID_NIL = 0xFFFFFFFF;
        public const uint VSITEMID_ROOT = 0xFFFFFFFE;

        public static readonly Guid LOGVIEWID_Primary = Guid.Empty;
        public static readonly Guid LOGVIEWID_Code = new Guid("7651A701-06E5-11D1-8EBD-00A0C90F26EA");
        public static readonly Guid GUID_OutWindowGeneralPane = new Guid("3C24D581-5591-4884-A571-9FE89915CD64");
        public static readonly Guid GUID_BuildOutputWindowPane = new Guid("1BD8A850-02D1-11D1-BEE7-00A0C913D1F8");
        public static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
    }

    public static class ErrorHandler
    {
        public static bool Succeeded(int hr)
        {
            return hr >= 0;
        }

        public static bool Failed(int hr)
        {
            return hr < 0;
        }

        /// <summary>Throws the exception that matches a failed HRESULT; returns hr otherwise.</summary>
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
