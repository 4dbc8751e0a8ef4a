/*
 * Message levels; Error is the only one HasHaltingErrors treats as halting.
 */
namespace LannoTo.ORDesigner.Extensibility
{
    public enum Severity
    {
        Information = 0,
        Warning = 1,
        Error = 2,
        Debug = 3,
    }
}
