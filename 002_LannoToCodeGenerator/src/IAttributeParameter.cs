/*
 * A named attribute parameter paired with its value as text.
 */
namespace LannoTo.CodeGenerator.Linq
{
	using System;

	// system.Attribute properies
	public interface IAttributeParameter
	{
		string Name
		{
			get;
		}
		string Value
		{
			get;
		}
	}
}
