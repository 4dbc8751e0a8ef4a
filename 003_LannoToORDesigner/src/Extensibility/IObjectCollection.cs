/*
 * Adds creation of a new item, or of a subclass by class id.
 */
namespace LannoTo.ORDesigner.Extensibility
{
    public interface IObjectCollection<T>:IReadOnlyObjectCollection<T> where T : IObject
    {
        T CreateClass();
        T CreateSubclass(System.Guid classId);
    }
}
