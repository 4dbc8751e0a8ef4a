/*
 * Exposes a fixed registration key string through a static property; no state is held.
 */
namespace LannoTo.VSDesigner
{
    internal class Resource
    {
        public Resource()
        {
        }

        internal static string RegisterKey
        {
            get
            {
                return "{C4762FA9-86D4-45e0-A5FA-FD6D562F632A}";
            }
        }
    }
}
