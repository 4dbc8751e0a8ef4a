using System;
using System.Windows.Forms;


namespace LannoTo.ORDesigner {
	/// <summary>A simple helper class that changes the cursor to the hourglass while it is in scope.</summary>
	/// <remarks>
	/// It sets the cursor when it is created, and restores it when it is disposed.
	/// </remarks>
	internal sealed class HourglassHelper : IDisposable {
		private const string TypeName = "Microsoft.VisualStudio.ORDesigner.HourglassHelper";
		private readonly Cursor previousCursor;

		/// <summary>
		/// The cursor in effect at construction is captured so that Dispose restores it rather than
		/// forcing the default cursor.
		/// </summary>
		public HourglassHelper() {
			this.previousCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}
		public void Dispose() {
			Cursor.Current = previousCursor;
		}
	}
}
