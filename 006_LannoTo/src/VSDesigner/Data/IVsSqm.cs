/*
 * Declares a memberless type whose only constructor takes no arguments.
 */
namespace LannoTo.VSDesigner.Data {
    internal class IVsSqm {
        public IVsSqm() {
        }
    }
}
