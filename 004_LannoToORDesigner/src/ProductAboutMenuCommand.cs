namespace LannoTo.ORDesigner {
	using System;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Shell;
	using global::LannoTo.ORDesigner.UI;

	/// <summary>
	/// Represents a command that displays the license information of the product.
	/// </summary>
	internal class ProductAboutMenuCommand : OleMenuCommand {

		/// <summary>
		/// Initializes a new instance of the <see cref="ProductAboutMenuCommand"/> class.
		/// </summary>
		public ProductAboutMenuCommand()
			: base(OnCommandClick, Constants.CommandAbout, "Visual Entity") {
		}

		private static void OnCommandClick(object sender, EventArgs args) {
            // The license window is modal, so the command returns only after the user closes it.
            new LicenseForm().ShowDialog();
		}
	}
}
