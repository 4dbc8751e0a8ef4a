namespace LannoTo.VSDesigner.DataSource
{
    /// <summary>
    /// A design-time connection; marked broken when an operation on it times out.
    /// </summary>
    internal interface IDesignConnection
    {
        bool Broken { get; set; }
    }
}
