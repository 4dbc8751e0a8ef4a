using System;

namespace LannoTo.VSDesigner.Common
{
    /// <summary>
    /// This class is thrown when we don't know what the current project is.
    /// </summary>
    internal class NoCurrentProjectException : Exception
    {
        /// <summary>
        /// Both constructors use the same resource message; only the inner exception differs.
        /// </summary>
        internal NoCurrentProjectException()
            : base(SR.GetString("DSUtil_NoCurrentProject"))
        {
        }
        internal NoCurrentProjectException(Exception innerException)
            : base(SR.GetString("DSUtil_NoCurrentProject"), innerException)
        {
        }
    }
}
