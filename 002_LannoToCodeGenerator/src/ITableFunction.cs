/*
 * Binds a table's insert, update or delete operation to a mapped IFunction, with arguments, a
 * return binding and a modifier.
 */
namespace LannoTo.CodeGenerator.Linq
{
	using System.Collections.Generic;

	// System.Data.Linq.Mapping.Function
	public interface ITableFunction : INode
	{
        AccessModifier AccessModifier { get; }
        
		// Properties
		IEnumerable<ITableFunctionParameter> Arguments
		{
			get;
		}

		IFunction MappedFunction {
			get;
		}

	    ITableFunctionReturn Return
		{
			get;
		}

		MemberModifier Modifier
		{
			get;
		}
	}
}
