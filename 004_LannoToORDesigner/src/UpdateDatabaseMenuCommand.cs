namespace LannoTo.ORDesigner {
	using System;
	using System.Linq;
	using global::LannoTo.ORDesigner.Properties;
	using Microsoft.VisualStudio.Data.Services;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Shell;
    using System.Windows.Forms;
    using System.Threading;

	/// <summary>
	/// Updates designer model from database schema.
	/// </summary>
	internal class UpdateDatabaseMenuCommand : DataMenuCommand {
		/// <summary>
		/// Represents the command set.
		/// </summary>
		private readonly ORDesignerCommandSet commandSet;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateDatabaseMenuCommand"/> class.
		/// </summary>
		/// <param name="commandSet">The command set that owns this command.</param>
		public UpdateDatabaseMenuCommand(ORDesignerCommandSet commandSet)
			: base(commandSet, OnCommandClick, null, null, null, DiagramArea.DataContext, Constants.CommandUpdateDatabase, MenuStrings.UpdateDatabaseFromModel) {
			this.commandSet = commandSet;
		}

		private static void OnCommandClick(object sender, EventArgs args) {
			var cmd = (UpdateDatabaseMenuCommand)sender;
			var commandSet = cmd.commandSet;

			var dataContext = DiagramUtils.GetDataContext(commandSet.CurrentDiagram);
			// Stop silently when no connection can be made, because the form needs a live schema
			// server.
			if (!dataContext.MyDataSource.EnsureConnected()) return;
			var database = dataContext.MyDataSource.SchemaServer;
			var form = new UI.UpdateModelForm(dataContext, database, UI.UpdateModelForm.Direction.ModelToDatabase);
			// Strip the ampersand access-key marker so the dialog title matches the menu text
			// without the underscore letter.
			form.Text = cmd.Text.Replace("&", string.Empty);
            // The explorer refresh only runs after the user confirms with OK; cancelling leaves
            // the data explorer untouched.
            if (form.ShowDialog() == DialogResult.OK) {
                // The refresh is queued to the UI thread, so the dialog closes without
                // waiting for it, and any failure inside is not seen by this handler.
                ThreadHelper.Generic.BeginInvoke(
                 delegate {
                     try {
                         var dataExplorer = Services.IVsDataExplorerConnectionManager;
                         // The connection is looked up by its provider and encrypted connection
                         // string; when nothing matches, no refresh happens.
                         var conn = dataExplorer.FindConnection(database.Connection.Provider, database.Connection.EncryptedConnectionString, true);
                         if (conn != null)
                             conn.ConnectionNode.Refresh();
                     } catch (Exception) {
                     }
                 });
            }
		}
	}
}
