/*
 * Checks whether a named SQL Server instance is an Express Edition with a major version of 9 or
 * more, by reading setup values under the local machine registry. It first reads through the
 * managed registry API. If that fails and the process runs under WOW64, it reads again, using
 * native calls for a 32-bit process or the Wow6432Node path for a 64-bit one. Any missing key or
 * value, and any exception along the way, gives false rather than an error.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
namespace LannoTo.VSDesigner.Data.Local
{
	internal class SqlExpressInstallCheck
	{
		private const int INSTANCE_NAME_LENGTH = 256;

		private const string EDITION_EXPRESS = "Express Edition";

		internal static bool IsSSEInstalled(string instanceName)
		{
			Version outVersion = null;
			return IsSSEInstalled(instanceName, out outVersion);
		}

		internal static bool IsSSEInstalled(string instanceName, out Version outVersion)
		{
			outVersion = null;
			if (string.IsNullOrEmpty(instanceName))
			{
				// A null or empty instance name means the default instance.
				instanceName = "MSSQLSERVER";
			}
			if (IsSSEInstalledManaged(instanceName, "Software\\Microsoft\\Microsoft SQL Server"))
			{
				return true;
			}
			bool isWow64 = DesignUtil.IsWow64();
			// A WOW64 process with 4-byte pointers is a 32-bit process on 64-bit Windows, so it
			// repeats the lookup through the native registry functions instead of the managed API.
			if (isWow64 && IntPtr.Size == 4)
			{
				return IsSSEInstalledNative(instanceName, "Software\\Microsoft\\Microsoft SQL Server");
			}
			// A 64-bit process reads the Wow6432Node branch, where 32-bit installations are
			// listed. A process that is not under WOW64 stops with false.
			return isWow64 && IntPtr.Size == 8 && IsSSEInstalledManaged(instanceName, "Software\\Wow6432Node\\Microsoft\\Microsoft SQL Server");
		}

		/// <summary>
		/// Follows the lookup chain: the instance name is looked up under "Instance Names\SQL" to
		/// get an instance id, and then "&lt;id&gt;\Setup" supplies the Version and Edition values.
		/// </summary>
		private static bool IsSSEInstalledManaged(string instanceName, string sqlRoot)
		{
			RegistryKey sqlKey = null;
			try
			{
				sqlKey = Registry.LocalMachine.OpenSubKey(sqlRoot, false);
			}
			catch
			{
			}
			if (sqlKey != null)
			{
				RegistryKey nameKey = null;
				try
				{
					nameKey = sqlKey.OpenSubKey("Instance Names\\SQL", false);
				}
				catch
				{
				}
				if (nameKey == null)
				{
					return false;
				}
				string instanceId = null;
				try
				{
					instanceId = nameKey.GetValue(instanceName) as string;
				}
				catch
				{
				}
				if (string.IsNullOrEmpty(instanceId))
				{
					return false;
				}
				RegistryKey setupKey = null;
				try
				{
					setupKey = sqlKey.OpenSubKey(instanceId + "\\Setup", false);
				}
				catch
				{
				}
				if (setupKey == null)
				{
					return false;
				}
				string versionText = null;
				string edition = null;
				try
				{
					versionText = setupKey.GetValue("Version") as string;
					edition = setupKey.GetValue("Edition") as string;
				}
				catch
				{
				}
				if (string.IsNullOrEmpty(versionText))
				{
					return false;
				}
				try
				{
					Version version = new Version(versionText);
					// For example, "9.00.1399.06" parses to major 9 and passes, while "8.00.194"
					// is rejected. Text that cannot be parsed also gives false.
					if (version.Major < 9)
					{
						return false;
					}
				}
				catch
				{
					return false;
				}
				// The comparison ignores case but must match the whole string, so "Express Edition
				// with Advanced Services" does not count.
				if (string.Equals(edition, "Express Edition", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsSSEInstalledNative(string instanceName, string sqlRoot)
		{
			UIntPtr sqlKey = UIntPtr.Zero;
			UIntPtr nameKey = UIntPtr.Zero;
			UIntPtr setupKey = UIntPtr.Zero;
			IntPtr stringMem = IntPtr.Zero;
			bool result = false;
			try
			{
				// The handles and the buffer are passed by ref, so the finally block can release
				// whatever was opened, even after an early return.
				result = IsSSEInstalledNativeInternal(instanceName, sqlRoot, ref sqlKey, ref nameKey, ref setupKey, ref stringMem);
				return result;
			}
			finally
			{
				if (sqlKey != UIntPtr.Zero)
				{
					NativeMethods.RegCloseKey(sqlKey);
				}
				if (nameKey != UIntPtr.Zero)
				{
					NativeMethods.RegCloseKey(nameKey);
				}
				if (setupKey != UIntPtr.Zero)
				{
					NativeMethods.RegCloseKey(setupKey);
				}
				if (stringMem != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(stringMem);
				}
			}
		}

		private static bool IsSSEInstalledNativeInternal(string instanceName, string sqlRoot, ref UIntPtr sqlKey, ref UIntPtr nameKey, ref UIntPtr setupKey, ref IntPtr stringMem)
		{
			int error = 0;
			try
			{
				error = NativeMethods.RegOpenKeyEx(NativeMethods.HKEY_LOCAL_MACHINE, sqlRoot, 0, 257, out sqlKey);
			}
			catch
			{
			}
			if (error == 0 && sqlKey != UIntPtr.Zero)
			{
				try
				{
					error = NativeMethods.RegOpenKeyEx(sqlKey, "Instance Names\\SQL", 0, 257, out nameKey);
				}
				catch
				{
				}
				if (error != 0 || nameKey == UIntPtr.Zero)
				{
					return false;
				}
				string instanceId = null;
				uint lpType = 1u;
				int lpcbData = 256;
				// A single 256-byte buffer is reused for all three reads, and the caller frees it.
				stringMem = Marshal.AllocCoTaskMem(256);
				// On input lpcbData is the buffer size, and on output it is the number of bytes
				// written, including the terminator. For example, 11 bytes gives a 10-character
				// string.
				error = NativeMethods.RegQueryValueEx(nameKey, instanceName, 0u, ref lpType, stringMem, ref lpcbData);
				if (error == 0 && lpcbData > 0 && lpcbData <= 256)
				{
					// lpcbData - 1 drops the trailing terminator byte from the string.
					instanceId = Marshal.PtrToStringAnsi(stringMem, lpcbData - 1);
				}
				if (string.IsNullOrEmpty(instanceId))
				{
					return false;
				}
				try
				{
					error = NativeMethods.RegOpenKeyEx(sqlKey, instanceId + "\\Setup", 0, 257, out setupKey);
				}
				catch
				{
				}
				if (error != 0 || setupKey == UIntPtr.Zero)
				{
					return false;
				}
				string versionText = null;
				string edition = null;
				try
				{
					// The size is reset before each read, because the previous call overwrote it
					// with that value's length.
					lpcbData = 256;
					if (NativeMethods.RegQueryValueEx(setupKey, "Version", 0u, ref lpType, stringMem, ref lpcbData) == 0 && lpcbData > 0 && lpcbData <= 256)
					{
						versionText = Marshal.PtrToStringAnsi(stringMem, lpcbData - 1);
					}
					lpcbData = 256;
					if (NativeMethods.RegQueryValueEx(setupKey, "Edition", 0u, ref lpType, stringMem, ref lpcbData) == 0 && lpcbData > 0 && lpcbData <= 256)
					{
						edition = Marshal.PtrToStringAnsi(stringMem, lpcbData - 1);
					}
				}
				catch
				{
				}
				if (!string.IsNullOrEmpty(versionText))
				{
					try
					{
						Version version = new Version(versionText);
						if (version.Major < 9)
						{
							return false;
						}
					}
					catch
					{
						return false;
					}
					if (string.Equals(edition, "Express Edition", StringComparison.OrdinalIgnoreCase))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
