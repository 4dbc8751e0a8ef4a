using System;

namespace LannoTo.VSDesigner.Common
{
    /// <summary>
    /// Thrown when the data designer reaches a state it should never be in; the optional code
    /// identifies the place.
    /// </summary>
    internal class InternalException : Exception
    {
        internal InternalException(string message)
            : base(message)
        {
        }

        internal InternalException(string message, int errorCode)
            : base(message)
        {
            HResult = errorCode;
        }
    }
}
