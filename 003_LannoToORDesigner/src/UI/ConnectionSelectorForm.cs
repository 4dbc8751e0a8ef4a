using System;
using System.Windows.Forms;
using Microsoft.VSDesigner.VSDesignerPackage;
using LannoTo.ORDesigner.Resources;
using LannoTo.ORDesigner.VSDesignerWrap;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// Asks for the design connection of a model that has none: a known connection of a wanted
    /// provider, or a new one made with the connection dialog. OK sets it on the data context.
    /// </summary>
    internal partial class ConnectionSelectorForm : Form
    {
        private readonly DataContext dataContext;

        public ConnectionSelectorForm(DataContext dataContext)
        {
            InitializeComponent();
            this.dataContext = dataContext;
            DataConnection[] dataConnections = Services.IGlobalConnectionService.GetConnections(Services.ServiceProvider, VSProjectUtil.CurrentProject);
            foreach (DataConnection connection in dataConnections)
            {
                if (ConnectionStringUtil.IsWantedProvider(connection.ProviderName))
                    cboConnections.Items.Add(connection);
            }
            if (cboConnections.Items.Count > 0)
                cboConnections.SelectedIndex = 0;
            btnOK.Enabled = cboConnections.SelectedItem != null;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // A cancelled connection dialog returns null and leaves the list as it is.
            DataConnection connection = DesignConnection.ConnectionStringEditor.GetDataConnectionWithWizard(ResourceStrings.ConEd_New);
            if (connection != null)
            {
                cboConnections.SelectedIndex = cboConnections.Items.Add(connection);
                btnOK.Enabled = true;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DataConnection connection = (DataConnection)cboConnections.SelectedItem;
            DesignConnection.DesignConnectionEditor.SelectConnection(dataContext, connection, false);
            dataContext.MyDataSource.UpdateConnection();
            DialogResult = DialogResult.OK;
        }
    }
}
