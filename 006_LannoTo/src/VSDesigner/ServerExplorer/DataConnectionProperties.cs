/*
 * Bit flags for a data connection; test HasPromptedForConversion with a bitwise AND.
 */
using System;

namespace LannoTo.VSDesigner.ServerExplorer
{
    [Flags]
    internal enum DataConnectionProperties
    {
        None = 0,
        HasPromptedForConversion = 1
    }
}
