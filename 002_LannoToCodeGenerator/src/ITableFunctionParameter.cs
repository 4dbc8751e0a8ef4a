/*
 * Binds a function parameter name to a member, with a nullable Version value.
 */
namespace LannoTo.CodeGenerator.Linq
{
    using System;

    // System.Data.Linq.Mapping.TableFunctionArgument
    public interface ITableFunctionParameter : INode
    {
        // Properties
        string Member { get; set; }

        string ParameterName { get; set; }

        Version? Version { get; set; }
    }
}
