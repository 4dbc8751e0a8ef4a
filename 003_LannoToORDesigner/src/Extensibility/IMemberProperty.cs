namespace LannoTo.ORDesigner.Extensibility
{
    /// <summary>
    /// A property of a data class; its values are reached through IObject.
    /// </summary>
    public interface IMemberProperty : IObject
    {
    }
}
