/*
 * A button that, when clicked, builds a database connection from the text of two linked controls,
 * opens and closes it, and reports the result in a message box.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
namespace LannoTo.ORDesigner.UI
{
    internal class TestConnectionButton : Button
    {
        public TestConnectionButton()
        {
            this.InitializeComponent();
        }
        private void InitializeComponent()
        {
            base.SuspendLayout();
            this.Click += this.TestConnectionButton_Click;
            base.ResumeLayout(false);
        }
        private void TestConnectionButton_Click(object sender, EventArgs e)
        {
            // The click does nothing until both linked controls are assigned.
            if (this.ConnectionProviderControl != null && this.ConnectionStringControl != null)
            {
                try
                {
                    // The provider control's text is used as the provider invariant name; an
                    // unknown name throws, and the catch below shows its message.
                    var dbFactory = DbProviderFactories.GetFactory(this.ConnectionProviderControl.Text);
                    var conn = dbFactory.CreateConnection();
                    conn.ConnectionString = this.ConnectionStringControl.Text;
                    conn.Open();
                    conn.Close();
                    MessageBox.Show("Connection Success!");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        public Control ConnectionProviderControl { get; set; }
        public Control ConnectionStringControl { get; set; }
    }
}
