/*
 * Provides the model explorer tool window for the designer. The base class supplies a
 * resource-based title and the ORDesignerExplorer tree, and it pushes an F1 help keyword whenever
 * a model element becomes the primary selection. The derived window handles double-clicks on tree
 * nodes: it navigates to diagram shapes, connects database nodes, opens views or shows the main
 * diagram. Each time the active document window changes, it rebinds the tree to the new document
 * data and appends a diagram node, with one child per view, and a database node. A display-name
 * attribute resolves its text from a resource key the first time it is read.
 */
namespace LannoTo.ORDesigner
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Text;
	using LannoTo.ORDesigner.Extensibility;
	using LannoTo.ORDesigner.Modeling.Shell;
	using LannoTo.ORDesigner.UI.Explorer;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Shell.Interop;
	using System.Xml.Serialization;
	using System.Windows.Forms;

	/// <summary>
	/// Tool window for model explorer.
	/// </summary>
	internal abstract class ORDesignerExplorerToolWindowBase : ModelExplorerToolWindow
	{
		protected ORDesignerExplorerToolWindowBase(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		public override string WindowTitle
		{
			// The title is the resource string under "ModelExplorerTitle"; the derived window
			// overrides this with a fixed text.
			get { return ORDesignerDomainModel.SingletonResourceManager.GetString("ModelExplorerTitle"); }
		}

		/// <summary>
		/// The Id of the resource bitmap for explorer's icon.
		/// </summary>
		protected override int BitmapResource
		{
			get { return 104; }
		}

		/// <summary>
		/// The index of the icon in the ImageList of the explorer.
		/// </summary>
		protected override int BitmapIndex
		{
			get { return 0; }
		}

		protected override ModelExplorerTreeContainer CreateTreeContainer()
		{
			// The derived window's TreeContainer property casts the container back to
			// ORDesignerExplorer, so the type created here must stay ORDesignerExplorer.
			return new ORDesignerExplorer(this);
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			// Base handling runs first; the help keyword is then added for whatever is now the
			// primary selection.
			base.OnSelectionChanged(e);
			// set the F1 help
			if (ORDesignerHelpKeywordHelper.Instance != null)
			{
				// Only ModelElement selections get a keyword; any other selected object leaves the
				// help context untouched.
				ModelElement item = PrimarySelection as ModelElement;
				if (item != null)
				{
					string helpKeyword = ((ORDesignerHelpKeywordHelperBase)(ORDesignerHelpKeywordHelper.Instance)).GetHelpKeyword(item);
					if (!string.IsNullOrEmpty(helpKeyword) && (SelectionHelpService != null))
					{
						// The keyword goes in as an F1 context attribute with an empty attribute
						// name.
						SelectionHelpService.AddContextAttribute(string.Empty, helpKeyword, HelpKeywordType.F1Keyword);
					}
				}
			}
		}
	}

	[Guid("78948238-9011-4174-A2E6-BD1150262C7F")]
	internal class ORDesignerExplorerToolWindow : ORDesignerExplorerToolWindowBase
	{
		public ORDesignerExplorerToolWindow(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		protected override ModelExplorerTreeContainer CreateTreeContainer()
		{
			ModelExplorerTreeContainer treeContainer = base.CreateTreeContainer();
			// The double-click handler is attached to each browser control the base creates.
			treeContainer.ObjectModelBrowser.DoubleClick += new EventHandler(this.ObjectModelBrowser_DoubleClick);
			return treeContainer;
		}

		private void ObjectModelBrowser_DoubleClick(object sender, EventArgs e)
		{
			// The sender is the TreeView that raised DoubleClick; with no selected node nothing
			// happens.
			TreeNode node = ((TreeView)sender).SelectedNode;
			if (node != null)
			{
				ModelElementTreeNode m = node as ModelElementTreeNode;
				if (
					 m != null &&
					  (
						  m.ModelElement is DataClass
						  || m.ModelElement is Association
					)
				)
				{
					// Navigation works against the current diagram by finding the element's shape
					// there; an element with no shape is ignored.
					var diagram = DiagramUtils.CurrentDiagram;
					ShapeElement shape = diagram.FindShape(m.ModelElement);
					if (shape != null)
					{
						DiagramItem item;
						// Data classes navigate to the shape's first descendant item and
						// associations to its last; a null item means no navigation.
						if (m.ModelElement is DataClass)
							item = shape.FindFirstChild(true);
						else
							item = shape.FindLastChild(true);
						if (item != null) diagram.NavagateToItemOrDiagram(item);
					}

				}
				else if (node is ExplorerDatabaseNode)
				{
					ExplorerDatabaseNode dbnode = (ExplorerDatabaseNode)node;
					// Already connected nodes are skipped. The node expands only if Connect
					// returns true, and finally clears the wait cursor even if Connect throws.
					if (!dbnode.IsConnected)
					{
						try
						{
							this.TreeContainer.UseWaitCursor = true;
							if (dbnode.Connect())
								dbnode.Expand();
						}
						finally
						{
							this.TreeContainer.UseWaitCursor = false;
						}
					}
				}
				else if (node is ExplorerViewNode)
				{
					ExplorerViewNode viewNode = (ExplorerViewNode)node;
					TreeContainer.Cursor = Cursors.WaitCursor;
					// The view to open is identified by the node's displayed text.
					Utility.CurrentDocView.OpenView(viewNode.Text);
					TreeContainer.Cursor = Cursors.Default;
				}
				else if (node is ExplorerDiagramNode)
				{
					Utility.CurrentDocView.ShowMainDiagram();
				}


			}
		}
		ORDesignerExplorer TreeContainer
		{
			get
			{
				return (ORDesignerExplorer)base.TreeContainer;
			}
		}
		protected override void OnDocumentWindowChanged(Microsoft.VisualStudio.Modeling.Shell.ModelingDocView oldView, Microsoft.VisualStudio.Modeling.Shell.ModelingDocView newView)
		{
			// A null new view (no document window) clears the tree's document data and stops.
			Microsoft.VisualStudio.Modeling.Shell.ModelingDocData docData = newView?.DocData;
			if (docData == null)
			{
				this.TreeContainer.ModelingDocData = null;
				return;
			}
			// Stores the tree cannot host leave the tree as it was.
			if (this.TreeContainer != null && this.TreeContainer.CanHostStore(docData))
			{
				this.TreeContainer.ObjectModelBrowser.Show();
				this.TreeContainer.ModelingDocData = docData;
				this.TreeContainer.RefreshBrowserView();
				// The utility's current doc view takes precedence; the new view is used only when
				// that is null.
				ORDesignerDocView currentView = Utility.CurrentDocView ?? newView as ORDesignerDocView;
				if (currentView == null) return;
				ExplorerDiagramNode diagramNode = new ExplorerDiagramNode(currentView.ViewDiagrams);
				diagramNode.UpdateNodeText();
				// Views created later get a node under this diagram node. This handler is attached
				// again on every window change that reaches this point.
				currentView.ViewCreated += (sender, args) =>
				{
					ExplorerViewNode viewNode = new ExplorerViewNode((ViewDiagram)sender);
					viewNode.UpdateNodeText();
					this.TreeContainer.InsertTreeNode(diagramNode.Nodes, viewNode);
				};
				foreach (var item in currentView.ViewDiagrams)
				{
					// Views that already exist are marked KeepNode; nodes added by the ViewCreated
					// handler are not.
					var viewNode = new ExplorerViewNode(item) { KeepNode = true };
					viewNode.UpdateNodeText();
					this.TreeContainer.InsertTreeNode(diagramNode.Nodes, viewNode);
				}
				// The diagram node is added only after its children are filled, and the database
				// node, built from the main diagram, follows it.
				this.TreeContainer.ObjectModelBrowser.Nodes.Add(diagramNode);
				var databaseNode = this.TreeContainer.CreateDatabaseNode(currentView.MainDiagram);
				databaseNode.KeepNode = true;
				databaseNode.UpdateNodeText();
				this.TreeContainer.ObjectModelBrowser.Nodes.Add(databaseNode);
			}
		}
		public override string WindowTitle
		{
			get { return "Visual Entity Explorer";}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class SRDisplayNameAttribute : DisplayNameAttribute
	{
		private bool replaced = false;
		public SRDisplayNameAttribute(string displayName)
			: base(displayName)
		{
		}

		public override string DisplayName
		{
			get
			{
				// On the first read, the text passed to the constructor is used as a resource key
				// and replaced by its resource string. Later reads return the stored result.
				if (!this.replaced)
				{
					this.DisplayNameValue = DslPackage.ResourceStrings.ResourceManager.GetString(this.DisplayNameValue);
					this.replaced = true;
				}
				return base.DisplayName;
			}
		}
	}
}
