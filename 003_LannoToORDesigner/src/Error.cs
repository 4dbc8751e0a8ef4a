using System;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// The exceptions the designer throws for bad arguments.
    /// </summary>
    internal static class Error
    {
        internal static Exception ArgumentNull(string paramName)
        {
            return new ArgumentNullException(paramName);
        }
    }
}
