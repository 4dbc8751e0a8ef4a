/*
 * Holds no state or behavior; it has only a parameterless constructor.
 */
namespace LannoTo.ORDesigner.UI
{
    internal class EmptyUiType
    {
        public EmptyUiType()
        {
        }
    }
}
