/*
 * Links a parent and a child data class and exposes a property object on each side.
 */
namespace LannoTo.ORDesigner.Extensibility
{
    public interface IAssociation : IObject, IClassLink
    {
        IObject ChildCollectionProperty { get; }
        IObject ParentReferenceProperty { get; }
    }

    public interface IClassLink
    {
        IDataClass Child { get; }
        IDataClass Parent { get; }
    }
}
