/*
 * Three ordered severity levels, from Information (0) to Error (2).
 */
using System.Data.Linq;

namespace LannoTo.CodeGenerator
{
    public enum Severity
    {
        Information = 0,
        Warning = 1,
        Error = 2
    }
}
