/*
 * Declares the advapi32 calls that open a key under HKEY_LOCAL_MACHINE, read one of its values as
 * ANSI and close the key, plus an HRESULT success test.
 */
using System;
using System.Runtime.InteropServices;

namespace LannoTo.VSDesigner
{
    /// <summary>
    /// The registry calls the local data helpers read SQL Server Express's installation with, and HRESULT tests.
    /// </summary>
    internal static class NativeMethods
    {
        internal static readonly UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegOpenKeyExW")]
        internal static extern int RegOpenKeyEx(UIntPtr hKey, string subKey, int options, int samDesired, out UIntPtr result);

        [DllImport("advapi32.dll", CharSet = CharSet.Ansi, EntryPoint = "RegQueryValueExA")]
        internal static extern int RegQueryValueEx(UIntPtr hKey, string valueName, uint reserved, ref uint type, IntPtr data, ref int dataSize);

        [DllImport("advapi32.dll")]
        internal static extern int RegCloseKey(UIntPtr hKey);

        /// <summary>
        /// Any non-negative HRESULT counts as success, so S_FALSE (1) passes as well as S_OK (0);
        /// failure codes have the high bit set and are negative as int.
        /// </summary>
        internal static bool Succeeded(int hr)
        {
            return hr >= 0;
        }
    }
}
