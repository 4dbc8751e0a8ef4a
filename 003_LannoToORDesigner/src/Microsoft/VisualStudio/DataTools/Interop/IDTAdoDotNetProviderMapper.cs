/*
 * Declares a mapper that converts between provider GUIDs and ADO.NET invariant names, in both
 * directions.
 */
namespace Microsoft.VisualStudio.DataTools.Interop
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("58132988-8A5C-43c6-9ACF-6A688CDFF57A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	public interface IDTAdoDotNetProviderMapper
	{
		/// <summary>
		/// Because the interface is IUnknown-based, the order in which its methods are declared
		/// sets their vtable slots.
		/// </summary>
		string MapGuidToInvariantName(Guid guidProvider);
		Guid MapInvariantNameToGuid(string bstrInvariantName, string bstrConnectionString, bool fEncryptedString);
	}
}
