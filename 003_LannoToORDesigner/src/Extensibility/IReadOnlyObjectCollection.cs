/*
 * Exposes model objects, each implementing IObject, as a Collection.
 */
using System.Collections.ObjectModel;

namespace LannoTo.ORDesigner.Extensibility
{
    public interface IReadOnlyObjectCollection<T> where T : IObject
    {
        Collection<T> Items { get; }
    }
}
