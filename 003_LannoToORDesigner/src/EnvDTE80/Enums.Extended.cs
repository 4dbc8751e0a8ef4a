/*
 * Declares a class-kind enumeration in the EnvDTE80 namespace, embedded as a COM interop type
 * matched by its type identifier.
 */
namespace EnvDTE80
{
	using System;
	using System.Runtime.InteropServices;

	#region vsCMClassKind

	[TypeIdentifier("1a31287a-4d7d-413e-8e32-3b374931bd89", "EnvDTE80.vsCMClassKind")]
	[Guid("DBDF9319-8FCC-4950-A50D-1E6FB5490869")]
	public enum vsCMClassKind
	{
		/// <summary>
		/// Each value is a distinct power of two.
		/// </summary>
		vsCMClassKindMainClass = 1,
		vsCMClassKindBlueprint = 2,
		vsCMClassKindPartialClass = 4,
		vsCMClassKindModule = 8
	}

	#endregion
}
