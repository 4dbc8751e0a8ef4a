/*
 * Names the member bound to a table function's return.
 */
namespace LannoTo.CodeGenerator.Linq
{
	// System.Data.Linq.Mapping.Function
	public interface ITableFunctionReturn : INode
	{
		// Properties
		string Member
		{
			get;
			set;
		}
	}
}
