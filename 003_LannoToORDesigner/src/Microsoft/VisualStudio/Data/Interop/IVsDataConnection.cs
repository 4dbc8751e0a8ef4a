/*
 * Declares a data-connection interface through which a caller takes a locked provider object, uses
 * it, and then releases the lock.
 */
namespace Microsoft.VisualStudio.Data.Interop
{
	using System;
	using System.Runtime.InteropServices;

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("902A17C6-B166-485F-A49F-9029549442DD")]
	[ComImport]
	[TypeIdentifier]
	public interface IVsDataConnection
	{
		/// <summary>
		/// The result comes back as a raw IUnknown reference, so callers must cast it to the
		/// provider interface they need.
		/// </summary>
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object GetLockedProviderObject([In] int iLockTimeout);

		/// <summary>
		/// Releases the lock that GetLockedProviderObject took.
		/// </summary>
		void UnlockProviderObject();
	}
}
