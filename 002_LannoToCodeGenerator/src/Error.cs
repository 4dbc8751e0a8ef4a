/*
 * Builds an ArgumentOutOfRangeException without throwing it; the caller throws it.
 */
using System;

namespace LannoTo.CodeGenerator
{
    internal static class Error
    {
        internal static Exception ArgumentOutOfRange(string paramName)
        {
            return new ArgumentOutOfRangeException(paramName);
        }
    }
}
