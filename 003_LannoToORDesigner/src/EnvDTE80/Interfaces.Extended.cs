/*
 * Declares a code-model class interface that extends CodeClass with a class-kind property,
 * embedded as a COM interop type.
 */
namespace EnvDTE80
{
	using System;
	using System.Reflection;
	using System.Runtime.InteropServices;

	using EnvDTE;


	#region CodeClass2

	[Guid("295ADCD4-B052-49EE-934E-C6B36862A7C6")]
	[DefaultMember("Name")]
	[ComImport]
	[TypeIdentifier]
	public interface CodeClass2 : CodeClass
	{
		#region Properties

		/// <summary>
		/// The getter and setter share dispatch ID 200, so late-bound callers see them as one
		/// property.
		/// </summary>
		vsCMClassKind ClassKind
		{
			[DispId(200)]
			get;
			[DispId(200)]
			set;
		}

		#endregion
	}

	#endregion
}
