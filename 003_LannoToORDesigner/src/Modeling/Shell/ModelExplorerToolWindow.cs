/*
 * Shows a model tree inside a Visual Studio tool window and keeps it in step with the active
 * modeling document. The tree container is built on the first read of TreeContainer, and its
 * command handlers are registered at that moment only. A document view change hands the new
 * DocData to the tree when it can host that store, or clears the tree when there is none. The tree
 * font follows ToolWindowFont at creation and after each system preference change.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell;

namespace LannoTo.ORDesigner.Modeling.Shell
{
	[System.CLSCompliant(false)]
	public abstract class ModelExplorerToolWindow : ToolWindow
	{
		private ModelExplorerTreeContainer treeContainer;

		protected ModelExplorerToolWindow(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		public ModelExplorerTreeContainer TreeContainer
		{
			[DebuggerStepThrough]
			get
			{
				// If no IMenuCommandService is available on this first access, the handlers are
				// never added, because later calls find the container already built.
				if (this.treeContainer == null)
				{
					this.treeContainer = this.CreateTreeContainer();
					System.ComponentModel.Design.IMenuCommandService menuCommandService =
						this.GetService(typeof(System.ComponentModel.Design.IMenuCommandService)) as System.ComponentModel.Design.IMenuCommandService;
					if (menuCommandService != null)
					{
						this.treeContainer.AddCommandHandlers(menuCommandService);
					}
				}
				return this.treeContainer;
			}
		}

		protected virtual ModelExplorerTreeContainer CreateTreeContainer()
		{
			return new ModelExplorerTreeContainer(this);
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// SystemEvents is static and holds a reference to this handler; without
					// removing it, the disposed window would stay reachable and keep reacting to
					// preference changes.
					Microsoft.Win32.SystemEvents.UserPreferenceChanged -= this.OnUserPreferenceChanged;
					if (this.treeContainer != null)
					{
						this.treeContainer.Dispose();
					}
				}
			}
			finally
			{
				// Placed in finally so base cleanup still runs if disposing the tree throws.
				base.Dispose(disposing);
			}
		}

		protected override void OnDocumentWindowChanged(ModelingDocView oldView, ModelingDocView newView)
		{
			base.OnDocumentWindowChanged(oldView, newView);
			ModelingDocData docData = (newView != null) ? newView.DocData : null;
			if (docData == null)
			{
				this.TreeContainer.ModelingDocData = null;
				return;
			}
			// When CanHostStore refuses, the tree keeps whatever document data it held before.
			if (this.TreeContainer != null && this.TreeContainer.CanHostStore(docData))
			{
				TreeContainer.ObjectModelBrowser.Show();
				this.TreeContainer.ModelingDocData = docData;
				this.TreeContainer.RefreshBrowserView();
			}
		}

		protected override void OnToolWindowCreate()
		{
			Microsoft.Win32.SystemEvents.UserPreferenceChanged += this.OnUserPreferenceChanged;
			this.TreeContainer.Font = this.ToolWindowFont;
		}

		private void OnUserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
		{
			this.TreeContainer.Font = this.ToolWindowFont;
		}

		protected override bool EnableUndo
		{
			get { return true; }
		}

		/// <summary>
		/// Provides access to ModelExplorerControl
		/// </summary>
		public override System.Windows.Forms.IWin32Window Window
		{
			get { return this.TreeContainer; }
		}

		public override string WindowTitle
		{
			get
			{
				return LannoTo.ORDesigner.Modeling.Shell.ModelExplorer.ModelExplorer.ModelBrowser;
			}
		}
	}
}
