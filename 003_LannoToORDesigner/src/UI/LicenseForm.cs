using System.Windows.Forms;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// The About box: edition and licence state (LicenseControl) and the licence key input
    /// (LicenseInputControl).
    /// </summary>
    internal partial class LicenseForm : Form
    {
        public LicenseForm()
        {
            InitializeComponent();
        }
    }
}
