using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace LannoTo.ORDesigner.Modeling.Shell
{
    /// <summary>
	/// Base view for the main diagram canvas of the diagram document.
	/// </summary>
	[CLSCompliant(false)]
	public abstract class SingleDiagramDocView : DiagramDocView
	{
		private Diagram diagram;
		private Microsoft.VisualStudio.Modeling.Shell.VSDiagramView diagramView;
        /// <summary>
		/// Constructor
		/// </summary>
		protected SingleDiagramDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
			if (docData == null)
			{
				throw new ArgumentNullException("docData");
			}

			if (serviceProvider == null)
			{
				throw new ArgumentNullException("serviceProvider");
			}

            // SystemEvents holds a static reference to this handler, so it has to be removed in
            // Dispose or the view stays reachable after it closes.
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(UserPreferenceChanged);
			docData.DocumentReloaded += new EventHandler(OnDocumentReloaded);
			docData.DocumentClosing += new EventHandler(docData_DocumentClosing);
		}

		/// <summary>
		/// Create the view and subscribe to its GotFocus event.
		/// </summary>
		private void CreateDesigner()
		{
			this.diagramView = this.CreateDiagramView();
			this.diagramView.GotFocus += new EventHandler(DesignerGotFocus);
		}

        /// <summary>
        /// Focus that reaches the view is passed to its client view, where the diagram canvas takes
        /// input.
        /// </summary>
        private void DesignerGotFocus(object sender, EventArgs e)
        {
            if (this.CurrentDesigner != null)
            {
                this.CurrentDesigner.DiagramClientView.Focus();
            }
        }
 
		/// <summary>
        /// Called when the view frame is closing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (disposing)
			{
                SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(UserPreferenceChanged);
				if (this.DocData != null)
				{
					// DocumentReloaded is unsubscribed only after the diagram and view are
					// disposed, so a reload while the view is closing still sees a consistent
					// state.
					this.DocData.DocumentClosing -= new EventHandler(docData_DocumentClosing);
				}

                // Detach the diagram from the view. If the Dispose method of DiagramView is called before
                // the Dispose method of the diagram, this NullReferenceException will otherwise occur:
                // ---> System.NullReferenceException: Object reference not set to an instance of an object.
                //      at Microsoft.VisualStudio.Modeling.Sdk.Diagrams.DomainDiagramBusinessLogic.PartCreated(ModelElement originalElement, ModelElement replacementElement, PresentationElement originalPel)
                this.Diagram = null;
                
                // Remove all dependencies between view, diagram, shapes and store on close
                if (this.diagramView != null)
                {
                    this.diagramView.Dispose();
                }

				if (this.DocData != null)
				{
					this.DocData.DocumentReloaded -= new EventHandler(OnDocumentReloaded);
				}
			}
			base.Dispose(disposing);
        }

        void docData_DocumentClosing(object sender, EventArgs e)
        {
            // An in-place text edit still open at close is cancelled before the view closes.
            if ( this.diagram != null && LannoTo.ORDesigner.Modeling.Diagrams.InPlaceTextEditor.Instance.InUse ) {
                LannoTo.ORDesigner.Modeling.Diagrams.InPlaceTextEditor.Instance.CancelPendingEdit();
            }

            this.OnClose();
        }
  
        /// <summary>
		/// If the current diagram was removed, then close the containing document.
		/// </summary>
		private void OnDiagramRemoved(object sender, ElementDeletedEventArgs e)
		{
			// When the document is not loaded, a diagram removal is part of unloading or
			// reloading, so the frame is not closed here; OnDocumentReloaded decides afterwards.
			if (this.DocData.IsLoaded)
			{
                IVsWindowFrame frame = this.Frame;
                if (frame != null)
                {
                    ErrorHandler.ThrowOnFailure(frame.CloseFrame(
                        (uint)__FRAMECLOSE.FRAMECLOSE_NoSave));
                }
			}
		}

		private void OnDocumentReloaded(object sender, EventArgs e)
		{
			// After a reload the diagram can be null when it was not restored; the view has
			// nothing to show, so it closes without saving.
			if (this.Diagram == null)
			{
                IVsWindowFrame frame = this.Frame;
                if (frame != null)
                {
                    ErrorHandler.ThrowOnFailure(frame.CloseFrame(
                        (uint)__FRAMECLOSE.FRAMECLOSE_NoSave));
                }
			}
		}

		private void SetFonts()
		{
            IUIService service = this.GetService(typeof(IUIService)) as IUIService;
			if (service != null)
			{
				// "DialogFont" is the IDE dialog font; nothing changes if the service or the font
				// is missing or the view has not been created yet.
				Font designerFont = service.Styles["DialogFont"] as Font;
				if (designerFont != null && this.diagramView != null)
				{
                    this.diagramView.Font = designerFont;
				}
			}
		}

		private void UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
		{
			SetFonts();
		}

		/// <summary>
		/// The current designer is the one and only VSDiagramView (or null if not yet created).
		/// </summary>
		public sealed override VSDiagramView CurrentDesigner
		{
			get { return this.diagramView; }
		}

		/// <summary>
		/// The current diagram is the one being displayed in the view pane.
		/// </summary>
		public sealed override Diagram CurrentDiagram
		{
			get { return this.Diagram; }
		}

		/// <summary>
		/// The diagram displayed in this tdi pane.
		/// </summary>
		public Diagram Diagram
		{
			// Setting a new diagram detaches the old one first, creates the view the first time
			// one is needed, and resubscribes to DiagramRemoved, so only one diagram is ever wired
			// to this view.
			[DebuggerStepThrough]
			get { return this.diagram; }
			set
			{
				// If we are disassociating the current diagram, clean up all 
				// event handlers.
				if (this.diagram != null)
				{
					this.diagram.Disassociate(this.diagramView);
					// If the diagram is being deleted, the element events will throw,
					// so clean them up carefully.
					if (this.diagram.Store != null && !this.diagram.Store.Disposed)
					{
						// The unsubscribe pairs with the subscription below; skipping it would
						// leave this view reacting when the old diagram is removed.
						this.diagram.DiagramRemoved -= new EventHandler<ElementDeletedEventArgs>(OnDiagramRemoved);
					}
				}

				this.diagram = value;

				if (null != this.diagram)
				{
					if (this.diagramView == null)
					{
						this.CreateDesigner();
					}

					// Associate comes before the selection is set, so the selection applies to the
					// diagram that was just attached.
					this.diagram.Associate(this.diagramView);

					// Select the root element, the modeling doc view will handle the mapping from this
					// to the Solution Explorer.
					DiagramItem item = new DiagramItem(this.diagram.NavigationRoot);
					if ( this.diagramView != null ) {
						this.diagramView.Selection.Set( item );
					}

					// handle close if the diagram is removed
					this.diagram.DiagramRemoved += new EventHandler<ElementDeletedEventArgs>(OnDiagramRemoved);
				} //if
			}
		} //Diagram

		/// <summary>
		/// Gets the IWin32Window that displays the view
		/// </summary>
		public override IWin32Window Window
		{
			get
			{
				// The view is created lazily, so the shell can ask for the window before any
				// diagram has been assigned.
				if (diagramView == null)
				{
					CreateDesigner();
				}
				return diagramView;
			}
		}
	}
}
