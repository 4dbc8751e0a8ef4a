namespace LannoTo.CodeGenerator.Linq
{
    /// <summary>
    /// Which value of an entity member a table function argument takes.
    /// </summary>
    public enum Version
    {
        Current,
        Original
    }
}
