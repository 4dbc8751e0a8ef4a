/*
 * A named data-context property with its access, setter-access and inheritance modifiers.
 */
namespace LannoTo.CodeGenerator.Linq
{
    public interface IDataContextProperty : INode
    {
        AccessModifier AccessModifier { get; }
        MemberModifier InheritanceModifier { get; }
        AccessModifier SetterAccessModifier { get; }

        string Name { get; }

    }
}
