namespace LannoTo.ORDesigner {
	using System;
	using System.Linq;
	using MsSchema = LannoTo.VSDesigner.Data.Schema;
	using global::LannoTo.ORDesigner.Properties;
	using Microsoft.VisualStudio.Data.Services;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Shell;


    /// <summary>
    /// Represents a command that updates model from database.
    /// </summary>
    internal class UpdateModelMenuCommand : DataMenuCommand {
        /// <summary>
        /// Represents the command set.
        /// </summary>
        private readonly ORDesignerCommandSet commandSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateModelMenuCommand"/> class.
        /// </summary>
        /// <param name="commandSet">The command set that owns this command.</param>
        public UpdateModelMenuCommand(ORDesignerCommandSet commandSet)
            : base(commandSet, OnCommandClick, null, null, null, DiagramArea.DataContext, Constants.CommandUpdateModel, MenuStrings.UpdateModelFromDatabase) {
            this.commandSet = commandSet;
        }

        private static void OnCommandClick(object sender, EventArgs args) {
            var cmd = (UpdateModelMenuCommand)sender;
            var commandSet = cmd.commandSet;

            var dataContext = DiagramUtils.GetDataContext(commandSet.CurrentDiagram);
            // Return without showing the form when the data source cannot connect, since the
            // schema server is read next.
            if (!dataContext.MyDataSource.EnsureConnected()) return;
            var database = dataContext.MyDataSource.SchemaServer;
            // Same form as the database update, but the direction reverses the flow so the model
            // is changed from the schema.
            var form = new UI.UpdateModelForm(dataContext, database, UI.UpdateModelForm.Direction.DatabaseToModel);
            // Remove the access-key ampersand so the title reads like the plain menu caption.
            form.Text = cmd.Text.Replace("&", string.Empty);
            // The dialog result is ignored, because no data explorer refresh is needed after
            // changing only the model.
            form.ShowDialog();
        }
    }
}
