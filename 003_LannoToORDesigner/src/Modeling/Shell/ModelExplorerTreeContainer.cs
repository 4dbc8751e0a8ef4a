/*
 * A tree view that mirrors a modeling document's store. Setting ModelingDocData hooks the store's
 * TransactionCommitted event, and each committed transaction calls RefreshBrowserView. That method
 * walks from the elements FindRootElements returns, using a visitor created once per document.
 * Nodes come from the Create…TreeNode methods, which take their image and domain-class display
 * from per-class settings looked up along the base-class chain. Selecting a node pushes its
 * element to the selection service, and the delete and properties handlers act on the selected
 * node's element inside store transactions. Subclasses supply the root class, the root elements,
 * the context menu and the command wiring.
 */
namespace LannoTo.ORDesigner.Modeling.Shell
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Shell;

    /// <summary>
    /// The model explorer: a tree of the document's model, rebuilt by walking the embedding
    /// relationships from the root elements after each change to the store. Selecting a node
    /// selects its element; the commands add, delete and show the properties of elements.
    /// </summary>
    public class ModelExplorerTreeContainer : UserControl
    {
        /// <summary>
        /// Source of the selection, menu command and UI services. It is stored as given, and
        /// SelectionService, the context menu and the Properties handler call it directly.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        private readonly TreeView objectModelBrowser;
        /// <summary>
        /// Keyed by domain class Id. Each entry holds an index into the tree's ImageList (-1 for no
        /// image) and whether node text shows the domain class. A later setting for the same Id
        /// replaces the earlier one.
        /// </summary>
        private readonly Dictionary<Guid, KeyValuePair<int, bool>> nodeSettings = new Dictionary<Guid, KeyValuePair<int, bool>>();
        private ModelingDocData modelingDocData;
        /// <summary>
        /// Created lazily by the first refresh and dropped when the document changes, so one
        /// visitor serves every refresh of one document.
        /// </summary>
        private LannoTo.ORDesigner.Modeling.IElementVisitor visitor;

        public ModelExplorerTreeContainer(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            // HideSelection false keeps the selected node highlighted after the tree loses focus.
            // The ImageList starts empty and grows only through AddExplorerNodeCustomSetting.
            objectModelBrowser = new TreeView { Dock = DockStyle.Fill, HideSelection = false, ImageList = new ImageList() };
            objectModelBrowser.AfterSelect += OnAfterSelect;
            objectModelBrowser.NodeMouseClick += OnNodeMouseClick;
            Controls.Add(objectModelBrowser);
        }

        public TreeView ObjectModelBrowser
        {
            get { return objectModelBrowser; }
        }

        /// <summary>
        /// Passed to each element node as its DisplayNameHandler when the node is created; changing
        /// it later leaves nodes already built unchanged.
        /// </summary>
        public GetModelElementDisplayNameEventHandler GetModelElementDisplayNameEventHandler { get; set; }

        /// <summary>The context menu of the tree's nodes; none by default.</summary>
        protected virtual CommandID ContextMenuCommandId
        {
            // With null, a right click still selects the node but OnNodeMouseClick shows no menu.
            get { return null; }
        }

        protected virtual Guid RootElementDomainClassId
        {
            // CanHostStore accepts a document only if its store's directory finds a domain class
            // with this Id.
            get { return Guid.Empty; }
        }

        protected virtual IList FindRootElements(Store store)
        {
            // The elements each refresh walks from; the empty default leaves the tree empty.
            return new ArrayList();
        }

        /// <summary>The document shown; the tree follows the changes committed to its store.</summary>
        public ModelingDocData ModelingDocData
        {
            get { return modelingDocData; }
            set
            {
                // Assigning the same document again returns here, so the tree is not cleared and
                // the handler is not subscribed twice.
                if (modelingDocData == value)
                {
                    return;
                }
                // Unhook from the old store first so its commits no longer refresh this tree.
                if (modelingDocData != null && modelingDocData.Store != null)
                {
                    modelingDocData.Store.TransactionManager.TransactionCommitted -= OnTransactionCommitted;
                }
                modelingDocData = value;
                // The visitor and nodes belong to the old document; the tree stays empty until
                // RefreshBrowserView runs again, for example on the next commit in the new store.
                visitor = null;
                objectModelBrowser.Nodes.Clear();
                if (modelingDocData != null)
                {
                    // From now on every commit in the new store reaches OnTransactionCommitted.
                    modelingDocData.Store.TransactionManager.TransactionCommitted += OnTransactionCommitted;
                }
            }
        }

        /// <summary>The element of the selected node, or null.</summary>
        protected ModelElement SelectedElement
        {
            get
            {
                // An element node gives its element and a role node gives its role player; any
                // other node, or no selection, yields null.
                ModelElementTreeNode elementNode = objectModelBrowser.SelectedNode as ModelElementTreeNode;
                if (elementNode != null)
                {
                    return elementNode.ModelElement;
                }
                RoleTreeNode roleNode = objectModelBrowser.SelectedNode as RoleTreeNode;
                return roleNode == null ? null : roleNode.RolePlayer;
            }
        }

        /// <summary>The merge operations of the document's store, or null without a document.</summary>
        protected ElementOperations ElementOperations
        {
            // A new ElementOperations is built over the current store on each read.
            get { return modelingDocData == null ? null : new ElementOperations(serviceProvider, modelingDocData.Store); }
        }

        protected ISelectionService SelectionService
        {
            // Asked for on each read, so it is null when the host offers no selection service.
            get { return serviceProvider.GetService(typeof(ISelectionService)) as ISelectionService; }
        }

        public bool CanHostStore(ModelingDocData docData)
        {
            // A null document yields false.
            return docData != null && docData.Store.DomainDataDirectory.FindDomainClass(RootElementDomainClassId) != null;
        }

        protected virtual LannoTo.ORDesigner.Modeling.IElementVisitor CreateElementVisitor()
        {
            return new ExplorerElementVisitor(this);
        }

        public virtual void AddCommandHandlers(IMenuCommandService menuCommandService)
        {
        }

        /// <summary>Shows the elements of this domain class (and of classes derived from it) with the image given.</summary>
        public void AddExplorerNodeCustomSetting(Guid domainClassId, Image image, bool showDomainClass)
        {
            // Each image is appended to the shared ImageList, so its index is the count minus one.
            // For example, the third image added gets index 2. Without an image the index stays
            // -1.
            int imageIndex = -1;
            if (image != null)
            {
                objectModelBrowser.ImageList.Images.Add(image);
                imageIndex = objectModelBrowser.ImageList.Images.Count - 1;
            }
            nodeSettings[domainClassId] = new KeyValuePair<int, bool>(imageIndex, showDomainClass);
        }

        public void GetExplorerNodeCustomSettings(DomainClassInfo domainClass, out int imageIndex, out bool showDomainClass)
        {
            // Defaults when no class in the chain has a setting: no image, and the domain class
            // shown.
            imageIndex = -1;
            showDomainClass = true;
            // Walks from the class up through its base classes and stops at the first one with a
            // setting, so a class's own setting beats its base's. For example, with a setting on B
            // only, a class C derived from B takes B's.
            for (DomainClassInfo current = domainClass; current != null; current = current.BaseDomainClass)
            {
                KeyValuePair<int, bool> setting;
                if (nodeSettings.TryGetValue(current.Id, out setting))
                {
                    imageIndex = setting.Key;
                    showDomainClass = setting.Value;
                    return;
                }
            }
        }

        public virtual ModelElementTreeNode CreateModelElementTreeNode(ModelElement modelElement)
        {
            ModelElementTreeNode node = new ModelElementTreeNode(modelElement) { DisplayNameHandler = GetModelElementDisplayNameEventHandler };
            int imageIndex;
            bool showDomainClass;
            GetExplorerNodeCustomSettings(modelElement.GetDomainClass(), out imageIndex, out showDomainClass);
            // One index serves both states, so selecting the node keeps its image.
            node.ImageIndex = node.SelectedImageIndex = imageIndex;
            node.ShowDomainClass = showDomainClass;
            return node;
        }

        public virtual RoleTreeNode CreateRoleTreeNode(DomainRoleInfo roleInfo)
        {
            return new RoleTreeNode(roleInfo);
        }

        public virtual RoleGroupTreeNode CreateRoleGroupTreeNode(DomainRoleInfo roleInfo)
        {
            return new RoleGroupTreeNode(roleInfo);
        }

        /// <summary>Inserts the node among its siblings in the order of their texts.</summary>
        public void InsertTreeNode(TreeNodeCollection siblings, ExplorerTreeNode node)
        {
            // Skips every sibling whose text sorts before or equal to the new text under the
            // current culture, so a node with equal text goes after the existing ones. For
            // example, inserting "B" among "A", "B", "C" stops at index 2. The result stays in
            // order only if the siblings already are.
            int index = 0;
            while (index < siblings.Count && string.Compare(siblings[index].Text, node.Text, StringComparison.CurrentCulture) <= 0)
            {
                index++;
            }
            siblings.Insert(index, node);
        }

        /// <summary>Moves a renamed node to its place in the order.</summary>
        public void TreeNodeTextChanged(ExplorerTreeNode node)
        {
            // Top-level nodes live in the tree's own collection.
            TreeNodeCollection siblings = node.Parent == null ? objectModelBrowser.Nodes : node.Parent.Nodes;
            // Removing the node can take the selection away from it, so whether it was selected is
            // recorded first and restored after reinsertion.
            bool selected = objectModelBrowser.SelectedNode == node;
            node.Remove();
            InsertTreeNode(siblings, node);
            if (selected)
            {
                objectModelBrowser.SelectedNode = node;
            }
        }

        /// <summary>Walks the document's model from its roots and brings the tree up to date.</summary>
        public void RefreshBrowserView()
        {
            // Returns quietly when there is no document, no store, or a disposed store.
            if (modelingDocData == null || modelingDocData.Store == null || modelingDocData.Store.Disposed)
            {
                return;
            }
            if (visitor == null)
            {
                visitor = CreateElementVisitor();
            }
            // Repainting is suspended while the walk changes nodes, and the finally block resumes
            // it even if the walk throws.
            objectModelBrowser.BeginUpdate();
            try
            {
                foreach (ModelElement root in FindRootElements(modelingDocData.Store))
                {
                    // A new walker and filter are made for each root; the filter lets the walk
                    // follow only embedding relationships down to embedded elements.
                    new DslModelExplorerWalker(visitor, new DslModelExplorerFilter(), true).DoTraverse(root);
                }
            }
            finally
            {
                objectModelBrowser.EndUpdate();
            }
        }

        private void OnTransactionCommitted(object sender, TransactionCommitEventArgs e)
        {
            // Each committed transaction in the store starts a refresh, whatever it changed.
            RefreshBrowserView();
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            ModelElement element = SelectedElement;
            ISelectionService selection = SelectionService;
            // Nodes without an element, or a missing selection service, leave the current
            // selection unchanged.
            if (element != null && selection != null)
            {
                selection.SetSelectedComponents(new object[] { element });
            }
        }

        /// <summary>A right click selects the node and shows the explorer's context menu.</summary>
        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only the right button is handled here; other clicks keep the tree's normal
            // behaviour.
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            // Selecting first makes SelectedElement, and so the delete and properties handlers,
            // refer to the clicked node; it also raises AfterSelect.
            objectModelBrowser.SelectedNode = e.Node;
            IMenuCommandService menuService = serviceProvider.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
            if (menuService != null && ContextMenuCommandId != null)
            {
                // e.Location is in tree coordinates, and the menu service takes screen
                // coordinates.
                Point point = objectModelBrowser.PointToScreen(e.Location);
                menuService.ShowContextMenu(ContextMenuCommandId, point.X, point.Y);
            }
        }

        protected void ProcessOnStatusDeleteCommand(MenuCommand command)
        {
            ModelElement element = SelectedElement;
            command.Visible = true;
            // Delete is enabled only for an element that has an embedding parent, so an element
            // without one, such as a root, cannot be deleted here.
            command.Enabled = element != null && DomainClassInfo.FindEmbeddingElement(element) != null;
        }

        protected void ProcessOnMenuDeleteCommand()
        {
            ModelElement element = SelectedElement;
            if (element == null)
            {
                return;
            }
            // The transaction is named "Delete " followed by the class display name. If Delete
            // throws, the using block disposes it uncommitted; on commit the tree refreshes
            // through OnTransactionCommitted.
            using (Transaction transaction = element.Store.TransactionManager.BeginTransaction("Delete " + element.GetDomainClass().DisplayName))
            {
                element.Delete();
                transaction.Commit();
            }
        }

        /// <summary>Delete All is offered on a group node holding elements.</summary>
        protected void ProcessOnStatusDeleteAllCommand(MenuCommand command)
        {
            RoleGroupTreeNode group = objectModelBrowser.SelectedNode as RoleGroupTreeNode;
            command.Visible = group != null;
            // A group with no child nodes shows the command disabled.
            command.Enabled = group != null && group.Nodes.Count > 0;
        }

        protected void ProcessOnMenuDeleteAllCommand()
        {
            RoleGroupTreeNode group = objectModelBrowser.SelectedNode as RoleGroupTreeNode;
            if (group == null)
            {
                return;
            }
            // Only element nodes count, and their elements are gathered into a list before the
            // transaction starts.
            List<ModelElement> elements = group.Nodes.OfType<ModelElementTreeNode>().Select(n => n.ModelElement).ToList();
            if (elements.Count == 0)
            {
                return;
            }
            // One transaction covers the whole group, hosted by the first element's store, and its
            // single commit triggers one refresh.
            using (Transaction transaction = elements[0].Store.TransactionManager.BeginTransaction("Delete All"))
            {
                foreach (ModelElement element in elements)
                {
                    element.Delete();
                }
                transaction.Commit();
            }
        }

        /// <summary>Creates an element of the child class and embeds it in the parent, with a unique name.</summary>
        private ModelElement CreateChildElementAndLink(ModelElement parent, DomainClassInfo childClass)
        {
            // Searches the roles the parent's class plays for an embedding role whose opposite
            // role player the child class derives from; the first match is used.
            foreach (DomainRoleInfo role in parent.GetDomainClass().AllDomainRolesPlayed)
            {
                DomainRoleInfo childRole = role.OppositeDomainRole;
                if (role.IsEmbedding && childClass.IsDerivedFrom(childRole.RolePlayer))
                {
                    ModelElement child = parent.Store.ElementFactory.CreateElement(childClass);
                    // The link is created in the parent's partition, with the parent on the
                    // embedding role and the new child on the opposite role.
                    parent.Store.ElementFactory.CreateElementLink(parent.Partition, role.DomainRelationship, new RoleAssignment(role.Id, parent), new RoleAssignment(childRole.Id, child));
                    if (DomainClassInfo.HasNameProperty(child))
                    {
                        // Only classes with a name property get a unique name.
                        DomainClassInfo.SetUniqueName(child);
                    }
                    return child;
                }
            }
            // Reached when no embedding role of the parent accepts the child class; the message is
            // only the class display name.
            throw new InvalidOperationException(childClass.DisplayName);
        }

        /// <summary>Selects the node of the element among the container's descendants; false when there is none.</summary>
        private bool EnsureVisibleAndSelectElementNode(TreeNode containerNode, ModelElement element)
        {
            // Each call, including every recursive one, refreshes the tree before searching.
            RefreshBrowserView();
            // A null container means the search starts at the top-level nodes.
            TreeNodeCollection nodes = containerNode == null ? objectModelBrowser.Nodes : containerNode.Nodes;
            foreach (TreeNode node in nodes)
            {
                ModelElementTreeNode elementNode = node as ModelElementTreeNode;
                if (elementNode != null && elementNode.ModelElement == element)
                {
                    node.EnsureVisible();
                    objectModelBrowser.SelectedNode = node;
                    return true;
                }
                // Depth-first: a node's whole subtree is searched before its next sibling.
                if (EnsureVisibleAndSelectElementNode(node, element))
                {
                    return true;
                }
            }
            return false;
        }

        private void OnStatusProperties(object sender, EventArgs e)
        {
            MenuCommand command = (MenuCommand)sender;
            // Visible and enabled only when the selected node resolves to an element.
            command.Visible = command.Enabled = SelectedElement != null;
        }

        /// <summary>Shows the properties window for the selected element.</summary>
        private void OnMenuProperties(object sender, EventArgs e)
        {
            IMenuCommandService menuService = serviceProvider.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
            if (menuService != null)
            {
                // Invokes the standard Properties Window command through the menu command service.
                menuService.GlobalInvoke(StandardCommands.PropertiesWindow);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting the document to null unhooks the store's commit handler and clears the
                // tree, so a disposed control is no longer refreshed by commits.
                ModelingDocData = null;
            }
            base.Dispose(disposing);
        }
    }
}
