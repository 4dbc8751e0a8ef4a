namespace LannoTo.ORDesigner {
	using System;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Shell;
	using global::LannoTo.ORDesigner.Properties;
	using EnvDTE;
	using Microsoft.VisualStudio.Shell.Interop;
	using Microsoft.VisualStudio.TextTemplating.VSHost;

	/// <summary>
	/// Represents a command that saves .tt file from VS command line into 
	/// user's template folder.
	/// </summary>
	internal partial class SaveTemplateMenuCommand : OleMenuCommand {

		/// <summary>
		/// Initializes a new instance of the <see cref="SaveTemplateMenuCommand"/> class.
		/// </summary>
		public SaveTemplateMenuCommand()
			: base(OnCommandClick, Constants.CommandSaveTemplate, MenuStrings.CopyToLannoToTemplatesFolder) {
		}

		/// <summary>
		/// Gets the window from Windows handle.
		/// </summary>
		/// <param name="hwnd">The Windows handle.</param>
		/// <returns>The <see cref="NativeWindow"/> object.</returns>
		private static NativeWindow GetWindowFromHost(int hwnd) {
			// Null stays the result if assigning the handle throws; the finally block still runs
			// and the exception then propagates to the caller.
			NativeWindow window = null;
			IntPtr hostHandle = new IntPtr(hwnd);
            try {
                NativeWindow coreWindow = new NativeWindow();
                coreWindow.AssignHandle(hostHandle);
                window = coreWindow;
            }
            finally {
                hostHandle = IntPtr.Zero;
            }
            return window;
		}

		#region Protected
		/// <summary>
		/// Gets the OLE status of the command.
		/// </summary>
		public override int OleStatus {
			get {
				// Visibility is recomputed on every status query, so the command shows only while
				// the active document is a text template.
				DTE dte = Services.GetService<DTE>();
                // The comparison ignores case, so a document named "Model.TT" also shows the
                // command; without an active document it is always hidden.
                if (dte != null && dte.ActiveDocument != null &&
                    dte.ActiveDocument.Name.EndsWith(".tt", StringComparison.CurrentCultureIgnoreCase)) {

                    this.Visible = true;

				} else {
					this.Visible = false;
				}

				// Only visibility is changed here; the enabled and checked state come from the
				// base class.
				return base.OleStatus;
			}
		}
		#endregion
	}
}
