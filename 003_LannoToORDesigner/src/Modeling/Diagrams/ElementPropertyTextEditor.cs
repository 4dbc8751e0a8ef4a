/*
 * Wraps the diagram SDK's in-place text editor, created by type name from the Modeling_Sdk_Diagram
 * assembly, whose underlying object is a WinForms TextBox. Editor-specific members such as Field,
 * Shape, Associate and CommitEdit are forwarded by name through the ReflectObject base. Appearance
 * and text members read and write the TextBox directly. UpdateEditorBounds uses both: it takes the
 * field's in-place bounds, maps them to device pixels through the view, then sizes the box to fit
 * the measured text.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Drawing;
using LannoTo.ORDesigner.UI.Diagrams;

namespace LannoTo.ORDesigner.Modeling.Diagrams {
	class ElementPropertyTextEditor : ReflectObject {
		public ElementPropertyTextEditor(object sourceObject) : base(sourceObject) { }
		public ElementPropertyTextEditor(Assembly assembly, string typeName) : base(assembly, typeName) { }
		public ElementPropertyTextEditor() : base(Assemblies.Modeling_Sdk_Diagram, "Microsoft.VisualStudio.Modeling.Diagrams.ElementPropertyTextEditor") { }

		#region Public Properties

		/// <summary>
		/// Hides the base Source with a typed view; the cast throws InvalidCastException if the
		/// wrapped object is not a TextBox.
		/// </summary>
		public new TextBox Source {
			get { return (TextBox)base.Source; }
		}
		public ShapeField Field {
			// The as-cast yields null when the forwarded property returns null or some other type.
			get { return GetPublicProperty("Field") as ShapeField; }
		}
		public bool InUse {
			// Unboxing throws if the forwarded property returns null.
			get { return (bool)GetPublicProperty("InUse"); }
		}
		public ShapeElement Shape {
			get { return GetPublicProperty("Shape") as ShapeElement; }
		}
		public ShapeSubField SubField {
			get { return GetPublicProperty("SubField") as ShapeSubField; }
		}
		public string Text {
			get { return Source.Text; }
			set { Source.Text = value; }
		}
		public bool Visible {
			get { return Source.Visible; }
		}
		public Control Parent {
			get { return Source.Parent; }
			set { Source.Parent = value; }
		}
		public string AccessibleName {
			get { return Source.AccessibleName; }
			set { Source.AccessibleName = value; }
		}
		public Font Font {
			get { return Source.Font; }
			set { Source.Font = value; }
		}
		public HorizontalAlignment TextAlign {
			get { return Source.TextAlign; }
			set { Source.TextAlign = value; }
		}
		public Color BackColor {
			get { return Source.BackColor; }
			set { Source.BackColor = value; }
		}
		public Color ForeColor {
			get { return Source.ForeColor; }
			set { Source.ForeColor = value; }
		}
		public bool Multiline {
			get { return Source.Multiline; }
			set { Source.Multiline = value; }
		}
		public bool WordWrap {
			get { return Source.WordWrap; }
			set { Source.WordWrap = value; }
		}
		public bool CommitOnEscape {
			get { return (bool)GetPublicProperty("CommitOnEscape"); }
			set { SetPublicProperty("CommitOnEscape", value); }
		}
		public BorderStyle BorderStyle {
			get { return Source.BorderStyle; }
			set { Source.BorderStyle = value; }
		}
		public ScrollBars ScrollBars {
			get { return Source.ScrollBars; }
			set { Source.ScrollBars = value; }
		}
		#endregion

		#region public void Associate()
		public void Associate(ShapeElement shape, ShapeField field) {
			InvokePublicMethod("Associate", shape, field);
		}
		public void Associate(System.Collections.ICollection elementList, DomainPropertyInfo propertyInfo, ShapeElement shape, ShapeField field, ShapeSubField subField) {
			InvokePublicMethod("Associate", elementList, propertyInfo, shape, field, subField);
		}
		#endregion

		/// <summary>
		/// Synchronized locks on this wrapper for the call, so concurrent add and remove calls run
		/// one at a time before reaching the wrapped editor's accessor.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_EditValueEnded(EditValueEndedEventHandler value) {
			InvokePublicMethod("add_EditValueEnded", value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_EditValueEnded(EditValueEndedEventHandler value) {
			InvokePublicMethod("remove_EditValueEnded", value);
		}

		public bool CommitEdit() {
			// The null argument list means the forwarded method takes no parameters; its boolean
			// result is unboxed.
			return (bool)InvokePublicMethod("CommitEdit", null);
		}

		public void Disassociate() {
			InvokePublicMethod("Disassociate", null);
		}

		public void DiscardEdit() {
			InvokePublicMethod("DiscardEdit", null);
		}

		public void UpdateControlText() {
			InvokePublicMethod("UpdateControlText", null);
		}

		public void UpdateEditorBounds() {
			UpdateEditorBounds(BoundsSpecified.All);
		}
		/// <summary>
		/// Bits missing from boundsSpecified are ignored by SetBounds, so the anchoring and
		/// centering steps below run only for the parts being updated.
		/// </summary>
		public void UpdateEditorBounds(BoundsSpecified boundsSpecified) {
			DiagramClientView view = DiagramClientView;
			if (view != null) {
				if (Shape != null) {
					ShapeField f = Field;
				}
				// A subfield's bounds take priority over the field's; both are relative to the
				// shape, not the diagram.
				RectangleD bounds = (SubField != null) ? SubField.GetInPlaceEditorBounds(Shape, Field) : Field.GetInPlaceEditorBounds(Shape);
				if (Field is MyListField) {
					// Shifts list-field editors horizontally: with Indent 0.05 the box moves 0.15
					// world units left, and with Indent 0.3 it moves 0.1 right.
					double indent = 0.2 - ((MyListField)Field).Indent;
					bounds = new RectangleD(bounds.X - indent, bounds.Y, bounds.Width, bounds.Height);
				}
				// Turns shape-relative bounds into absolute diagram coordinates before converting
				// them to device pixels.
				bounds.Offset(Shape.AbsoluteBoundingBox.Location);
				Rectangle destBounds = view.WorldToDevice(bounds);
				Size size = TextRenderer.MeasureText(Text, Font);
				// Width and height come from the measured text, so the box grows with its content;
				// only the position comes from the field.
				destBounds.Width = size.Width + GetFormattingMarginWidth();
				destBounds.Height = size.Height;
				// If width was ommitted then we need to anchor the old value.
				if ((boundsSpecified & BoundsSpecified.Width) == 0) {
					// With measured width 120 and current width 100, a right anchor moves X by 20,
					// centering moves it by 10 and a left anchor leaves it alone.
					destBounds.X += GetHorizontalOffsetFromAnchoring(destBounds.Width, Width);
				}
				Source.SetBounds(destBounds.X, destBounds.Y, destBounds.Width, destBounds.Height, boundsSpecified);

				// If we're text editing single line, we want it to be centered if the standard one-line height is better than the text height.
				// Otherwise, shift upwards by half the difference so the bottom line still shows.
				if ((boundsSpecified & BoundsSpecified.Height) != 0 && !Multiline && Source.Bottom > destBounds.Bottom && (boundsSpecified & BoundsSpecified.Y) != 0) {
					Point destLocation = Source.Location;
					Source.Location = new Point(destLocation.X, destLocation.Y - ((Source.Bottom - destBounds.Bottom) / 2));
				}
			}
		}
		/// <summary>
		/// Returns curWidth minus newWidth in full for a right-only anchor, half of it for both or
		/// neither anchor, and 0 for a left-only anchor.
		/// </summary>
		private int GetHorizontalOffsetFromAnchoring(int curWidth, int newWidth) {
			AnchoringBehavior anchoring = Field.AnchoringBehavior;
			if (anchoring.HasLeftAnchor && !anchoring.HasRightAnchor) {
				return 0;
			}
			else if (anchoring.HasRightAnchor && !anchoring.HasLeftAnchor) {
				return (curWidth - newWidth);
			}
			else {
				return (curWidth - newWidth) / 2;
			}
		}
		private int Width {
			get { return Source.Width; }
		}
		private int GetFormattingMarginWidth() {
			// Calls a non-public method of the wrapped editor; unboxing throws if it returns null.
			return (int)InvokeNonePublicMethod("GetFormattingMarginWidth", null);
		}

		private DiagramClientView DiagramClientView {
			// The as-cast yields null when no view is available, and UpdateEditorBounds then does
			// nothing.
			get { return GetProperty("DiagramClientView") as DiagramClientView; }
		}



		public void SelectAll() {
			Source.SelectAll();
		}

		public void Show() {
			Source.Show();
		}

		public void Focus() {
			Source.Focus();
		}

		public void Select(int start, int length) {
			Source.Select(start, length);
		}

		public void Hide() {
			Source.Hide();
		}
	}
}
