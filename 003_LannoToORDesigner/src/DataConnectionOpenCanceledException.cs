using System;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Thrown when the user cancels choosing a connection for a model that has none.
    /// </summary>
    [Serializable]
    internal class DataConnectionOpenCanceledException : OperationCanceledException
    {
        public DataConnectionOpenCanceledException()
            : base("Choosing a database connection was cancelled.")
        {
        }
    }
}
