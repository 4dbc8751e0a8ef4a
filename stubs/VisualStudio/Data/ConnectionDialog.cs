// Stand-in for DDEX's data connection dialog (Microsoft.VisualStudio.Data.Services.IVsDataConnectionDialogFactory):
// the user picks one of the offered providers and edits its connection string; OK opens the connection.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Core;

namespace Microsoft.VisualStudio.Data.Services
{
    public class DataConnectionDialogFactory : IVsDataConnectionDialogFactory
    {
        public IVsDataConnectionDialog CreateConnectionDialog()
        {
            return new DataConnectionDialog();
        }
    }

    /// <summary>Each provider is its own data source here; the unspecified source stands for "any provider".</summary>
    internal class DataConnectionDialog : IVsDataConnectionDialog
    {
        private static Guid lastProvider;
        private readonly Dictionary<Guid, IVsDataProvider> providers = new DataProviderManager().Providers.ToDictionary(p => p.Key, p => p.Value);
        private readonly List<Guid> sources = new List<Guid> { Guid.Empty };
        private string connectionString = "";

        public DataConnectionDialog()
        {
            Title = "Add Connection";
        }

        public string Title { get; set; }
        public bool CreateNewConnection { get; set; }
        /// <summary>
        /// Never set here, so it stays false because this form shows no checkbox for it; Visual
        /// Studio's dialog sets it from its option to always use the chosen data source.
        /// </summary>
        public bool SaveSelection { get; private set; }
        public Guid SelectedProvider { get; private set; }

        public ICollection<Guid> AvailableSources
        {
            get { return sources; }
        }

        public Guid UnspecifiedSource
        {
            get { return Guid.Empty; }
        }

        public string EncryptedConnectionString
        {
            get { return DataProtection.EncryptString(connectionString); }
        }

        public void AddSources(DataConnectionDialogFilterCallback filter)
        {
            // The filter gets each provider guid as both the source and the provider argument,
            // whereas DDEX passes a data source guid and a provider guid.
            sources.AddRange(providers.Keys.Where(p => !sources.Contains(p) && (filter == null || filter(p, p))));
        }

        public void LoadSourceSelection()
        {
            if (sources.Contains(lastProvider))
                SelectedProvider = lastProvider;
        }

        public void LoadProviderSelections()
        {
            LoadSourceSelection();
        }

        public void LoadExistingConfiguration(Guid provider, string connectionString, bool encrypted)
        {
            SelectedProvider = provider;
            this.connectionString = encrypted ? DataProtection.DecryptString(connectionString) : connectionString;
        }

        public void SaveProviderSelections()
        {
            lastProvider = SelectedProvider;
        }

        public void SaveSourceSelection()
        {
            lastProvider = SelectedProvider;
        }

        /// <summary>Shows the dialog until the user cancels, or confirms a connection that opens (when connect is set).</summary>
        public IVsDataConnection ShowDialog(bool connect)
        {
            Guid[] offered = sources.Where(providers.ContainsKey).ToArray();
            using (var form = new Form { Text = Title, ClientSize = new Size(440, 130), FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterParent })
            {
                var provider = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(130, 12, 298, 21) };
                provider.Items.AddRange(offered.Select(p => providers[p].Name).ToArray());
                provider.SelectedIndex = Array.IndexOf(offered, SelectedProvider) >= 0 ? Array.IndexOf(offered, SelectedProvider) : (offered.Length > 0 ? 0 : -1);
                var text = new TextBox { Text = connectionString, Bounds = new Rectangle(130, 44, 298, 20) };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(272, 92, 75, 25) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(353, 92, 75, 25) };
                form.Controls.AddRange(new Control[]
                {
                    new Label { Text = "Data provider:", Bounds = new Rectangle(12, 15, 112, 20) }, provider,
                    new Label { Text = "Connection string:", Bounds = new Rectangle(12, 47, 112, 20) }, text, ok, cancel
                });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                while (form.ShowDialog() == DialogResult.OK && provider.SelectedIndex >= 0)
                {
                    SelectedProvider = offered[provider.SelectedIndex];
                    connectionString = text.Text;
                    try
                    {
                        IVsDataConnection connection = new VsDataConnection((DataProvider)providers[SelectedProvider], connectionString);
                        if (connect)
                            connection.Open();
                        return connection;
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(form, e.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                return null;
            }
        }

        public void Dispose()
        {
        }
    }
}
