/*
 * Declares an interface that exposes a CodeDom provider through a late-bound IDispatch reference.
 */
namespace Microsoft.VisualStudio.Designer.Interfaces
{
	using System;
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("73E59688-C7C4-4A85-AF64-A538754784C5")]
	[ComImport]
	[TypeIdentifier]
	public interface IVSMDCodeDomProvider
	{
		/// <summary>
		/// The getter is typed as object, so callers cast the result to the provider type they
		/// expect.
		/// </summary>
		object CodeDomProvider
		{
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
	}
}
