/*
 * Holds the reserved type names, a list that contains only String.
 */
using System;

namespace LannoTo.CodeGenerator.Common
{
    class Shared
    {
        internal static string[] ReservedTypeNames = new string[] { "String" };
    }
}
