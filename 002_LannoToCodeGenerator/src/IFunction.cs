/*
 * A database function mapped to a method: its name, method name, modifiers, parameters, return and
 * result types. Unlike most nodes here, several of its properties are settable.
 */
namespace LannoTo.CodeGenerator.Linq
{
    using System.Collections.Generic;

    // System.Data.Linq.Mapping.FunctionAttribute
    public interface IFunction: INode
    {
        AccessModifier AccessModifier { get; set; }

        bool HasMultipleResults { get; set; }

        bool IsComposable { get; }

        string Method { get; set; }

        MemberModifier Modifier { get; set; }

        string Name { get; set; }

        IEnumerable<IParameter> Parameters { get; }

        IReturn Return { get; }

        IEnumerable<IType> Types { get; }
    }

}
