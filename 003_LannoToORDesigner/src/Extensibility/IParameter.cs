/*
 * Method parameter that can be mapped to a member property.
 */
namespace LannoTo.ORDesigner.Extensibility
{
    public interface IParameter : IObject
    {
        IMemberProperty MappedProperty { get; set; }
    }
}
