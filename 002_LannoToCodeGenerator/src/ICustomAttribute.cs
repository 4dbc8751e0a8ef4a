/*
 * Names a custom attribute together with its list of parameters.
 */
namespace LannoTo.CodeGenerator.Linq
{
	using System.Collections.Generic;

	public interface ICustomAttribute
	{
		string Name
		{
			get;
		}
		IEnumerable<IAttributeParameter> Parameters
		{
			get;
		}
	}
}
