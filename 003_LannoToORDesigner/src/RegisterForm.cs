using System.Windows.Forms;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Shown in the document window in place of the designer when the trial has expired: asks for
    /// the user name and licence key (LicenseInputControl registers them).
    /// </summary>
    internal partial class RegisterForm : Form
    {
        public RegisterForm()
        {
            InitializeComponent();
            // Hosted inside the document frame, not as a window of its own.
            TopLevel = false;
        }
    }
}
