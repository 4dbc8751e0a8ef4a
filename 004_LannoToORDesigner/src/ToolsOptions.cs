using Microsoft.VisualStudio.Shell;

namespace LannoTo.ORDesigner {
    /// <summary>
    /// Options page; DialogPage persists public properties such as DaysAhead.
    /// </summary>
    internal class ToolsOptions : DialogPage {

        private double _daysAhead;
        public double DaysAhead {
            get { return _daysAhead; }
            set { _daysAhead = value; }
        }

    }
}
