using System.Drawing;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner.Modeling.Diagrams {
	/// <summary>
	/// The one in-place text editor of the diagrams: its settings for the next edit and the edit in progress.
	/// </summary>
	class InPlaceTextEditor {
		public static readonly InPlaceTextEditor Instance = new InPlaceTextEditor();

		private InPlaceTextEditor() { }

		public bool MultipleLineEditingEnabled { get; set; }
		public bool CommitOnEscape { get; set; }
		public bool WordWrap { get; set; }
		public StringAlignment HorizontalAlignment { get; set; }
		public Font Font { get; private set; }
		public System.Windows.Forms.TextBox EditorControl { get; } = new System.Windows.Forms.TextBox();

		/// <summary>
		/// The shape, field and sub-field being edited; null when no edit is open.
		/// </summary>
		public ShapeElement Shape { get; private set; }
		public ShapeField Field { get; private set; }
		public ShapeSubField SubField { get; private set; }

		public bool InUse {
			get { return Shape != null; }
		}

		public void SetFont(string name, float size, FontStyle style, GraphicsUnit unit, DiagramClientView view) {
			Font = new Font(name, size, style, unit);
		}

		public void EditValue(ShapeElement shape, ShapeField field, ShapeSubField subField, DiagramClientView view) {
			Shape = shape;
			Field = field;
			SubField = subField;
		}

		public void EditValue(ShapeElement shape, ShapeField field, ShapeSubField subField, DiagramClientView view, PointD mousePosition) {
			EditValue(shape, field, subField, view);
		}

		/// <summary>
		/// Closes the open edit without writing its text back.
		/// </summary>
		public void CancelPendingEdit() {
			Shape = null;
			Field = null;
			SubField = null;
		}
	}
}
