namespace LannoTo.ORDesigner.Extensibility
{
    /// <summary>
    /// The link from a base data class (Parent) to a derived one (Child).
    /// </summary>
    public interface IInheritance : IObject, IClassLink
    {
    }
}
