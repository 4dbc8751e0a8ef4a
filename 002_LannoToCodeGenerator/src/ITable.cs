/*
 * A table bound to a context member, with its row type, insert, update and delete functions, and
 * modifiers. GenerateMapping reads Name, Member and Type.
 */
namespace LannoTo.CodeGenerator.Linq
{
	using System;

	// System.Data.Linq.Mapping.TableAttribute
	public interface ITable : INode
	{
        AccessModifier AccessModifier { get; }
		string Member
		{
			get;
		}

		MemberModifier Modifier
		{
			get;
		}

		string Name
		{
			get;
		}

		IType Type
		{
			get;
		}

	    ITableFunction DeleteFunction {
			get;
		}

		ITableFunction InsertFunction
		{
			get;
		}

		ITableFunction UpdateFunction {
			get;
		}
	}
}
