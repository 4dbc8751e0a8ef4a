/*
 * Builds and refreshes the object-model browser tree as an element walker visits the model. Each
 * node is cached in TreeNodeHash, keyed either by its model element or by a fixed string for
 * folders such as "Associations", "DataClasses" and the per-element "_Attributes" keys. A cached
 * node is only marked KeepNode and has its text refreshed, so revisits do not create duplicates.
 * Order matters: the DataContext visit creates the folders that DataClass visits insert into, and
 * a class's node must exist before its MemberProperty nodes are placed under it. PruneTree reaches
 * a non-public base overload through reflection and passes it the first top-level node as the
 * root.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LannoTo.ORDesigner.Modeling;
using LannoTo.ORDesigner.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI.Explorer
{
    internal class MyExplorerElementVisitor : ExplorerElementVisitor
    {
        private readonly ORDesignerExplorer explorer;
        /// <summary>
        /// Set only while visiting a DataContext and reused by later DataClass visits, which insert
        /// association nodes into it.
        /// </summary>
        ExplorerTreeNode associationFolderNode = null;

        public MyExplorerElementVisitor(ORDesignerExplorer treeContainer)
            : base(treeContainer)
        {
            explorer = treeContainer;
        }

        public override bool Visit(ElementWalker walker, ModelElement modelElement)
        {
            if (modelElement is DataContext)
            {
                // A null lookup means no node has been built for this element yet, so it is
                // created once and cached. Later visits only refresh it.
                ModelElementTreeNode dcnode = (ModelElementTreeNode)TreeNodeHash[modelElement];
                if (dcnode == null)
                {
                    dcnode = explorer.CreateModelElementTreeNode(modelElement);
                    // The DataContext node is added at the top level of the browser, which makes
                    // it the Nodes[0] root that PruneTree passes on.
                    explorer.ObjectModelBrowser.Nodes.Add(dcnode);
                    dcnode.ShowDomainClass = false;
                    TreeNodeHash[modelElement] = dcnode;
                }

                dcnode.KeepNode = true;
                dcnode.UpdateNodeText();

                // Folder keys are fixed strings, so each folder is created once and sits under the
                // DataContext node that first created it.
                associationFolderNode = (ExplorerTreeNode)TreeNodeHash["Associations"];
                if (associationFolderNode == null)
                {
                    associationFolderNode = explorer.CreateFolderTreeNode("Associations");
                    dcnode.Nodes.Add(associationFolderNode);
                    TreeNodeHash["Associations"] = associationFolderNode;
                }

                associationFolderNode.KeepNode = true;
                associationFolderNode.UpdateNodeText();

                ExplorerTreeNode dataclassesFolder = (ExplorerTreeNode)TreeNodeHash["DataClasses"];
                if (dataclassesFolder == null)
                {
                    dataclassesFolder = explorer.CreateFolderTreeNode("DataClasses");
                    dcnode.Nodes.Add(dataclassesFolder);
                    TreeNodeHash["DataClasses"] = dataclassesFolder;
                }

                dataclassesFolder.KeepNode = true;
                dataclassesFolder.UpdateNodeText();
            }
            else if (modelElement is DataClass)
            {
                DataClass cls = (DataClass)modelElement;
                
                // Associations are gathered from each class. When two classes share an
                // association, the second visit finds it in the hash and only refreshes it, so it
                // is inserted once.
                foreach (Association a in cls.AssociationsToAllParents)
                {
                    ModelElementTreeNode ainfonode = (ModelElementTreeNode)TreeNodeHash[a];
                    if (ainfonode == null)
                    {
                        ainfonode = explorer.CreateModelElementTreeNode(a);
                        ainfonode.ShowDomainClass = false;
                        ainfonode.KeepNode = true;
                        ainfonode.UpdateNodeText();

                        TreeNodeHash[a] = ainfonode;
                        explorer.InsertTreeNode(associationFolderNode.Nodes, ainfonode);
                    }
                    else
                    {
                        ainfonode.KeepNode = true;
                        ainfonode.UpdateNodeText();
                    }
                }

                ModelElementTreeNode node = (ModelElementTreeNode)TreeNodeHash[modelElement];
                if (node == null)
                {
                    node = explorer.CreateModelElementTreeNode(modelElement);
                    node.SelectedImageIndex = node.ImageIndex = 3;
                    // The "DataClasses" folder was registered during the DataContext visit. A
                    // class visited before that would find no parent here.
                    ExplorerTreeNode parent = (ExplorerTreeNode)TreeNodeHash["DataClasses"];
                    node.KeepNode = true;
                    node.ShowDomainClass = false;
                    node.UpdateNodeText();
                    explorer.InsertTreeNode(parent.Nodes, node);
                    TreeNodeHash[modelElement] = node;
                }
                else
                {
                    node.KeepNode = true;
                    node.UpdateNodeText();
                }
            }
            else if (modelElement is MemberProperty)
            {
                MemberProperty pro = (MemberProperty)modelElement;
                DataClass cls = pro.DataClass;
                // The class's own node is the parent, so properties nest under their class. The
                // class must already have been visited.
                ExplorerTreeNode dscnode = (ExplorerTreeNode)TreeNodeHash[cls];
                ModelElementTreeNode node = (ModelElementTreeNode)TreeNodeHash[pro];
                if (node == null)
                {
                    node = explorer.CreateModelElementTreeNode(pro);
                    node.SelectedImageIndex = node.ImageIndex = 4;
                    node.KeepNode = true;
                    node.ShowDomainClass = false;
                    node.UpdateNodeText();
                    explorer.InsertTreeNode(dscnode.Nodes, node);
                    TreeNodeHash[pro] = node;
                }
                else
                {
                    node.KeepNode = true;
                    node.UpdateNodeText();
                }
            }

            // This runs for every named element after its own node has been handled above, adding
            // an Attributes folder when it carries CLR attributes.
            if (modelElement is NamedElement)
            {
                if (((NamedElement)modelElement).ClrAttributes.Count > 0)
                {
                    // The key makes the folder unique per element. For example, property "Id" on
                    // class "Customer" gives "Customer_Id_Attributes", and the class itself gives
                    // "Customer_Attributes". Adding the class name keeps same-named properties in
                    // different classes apart.
                    string attrparentkey;
                    if (modelElement is MemberProperty)
                    {
                        MemberProperty property = (MemberProperty)modelElement;
                        attrparentkey = property.DataClass.Name + "_" +
                                        property.Name + "_Attributes";
                    }
                    else
                        attrparentkey = ((NamedElement)modelElement).Name + "_Attributes";

                    ExplorerTreeNode folder = (ExplorerTreeNode)TreeNodeHash[attrparentkey];
                    if (folder == null)
                    {
                        // The folder is only created and cached here. It is attached to the
                        // element's node below.
                        folder = ((ORDesignerExplorer)TreeContainer).CreateFolderTreeNode("Attributes");
                        TreeNodeHash[attrparentkey] = folder;
                    }
                    folder.KeepNode = true;
                    folder.UpdateNodeText();

                    // The element's own node is taken from the hash, so it must have been
                    // registered by one of the branches above.
                    TreeNode propertynode = (TreeNode)TreeNodeHash[modelElement];
                    // The Contains check stops a revisit from inserting the folder twice. Index 0
                    // keeps Attributes above the element's other children.
                    if (!propertynode.Nodes.Contains(folder))
                        propertynode.Nodes.Insert(0, folder);

                    foreach (ClrAttribute a in ((NamedElement)modelElement).ClrAttributes)
                    {
                        ExplorerTreeNode attrparent = folder;
                        AttributeTreeNode attributenode = TreeNodeHash[a] as AttributeTreeNode;
                        if (attributenode == null)
                        {
                            attributenode = new AttributeTreeNode(a);
                            attributenode.KeepNode = true;
                            attributenode.UpdateNodeText();

                            explorer.InsertTreeNode(attrparent.Nodes, attributenode);
                            TreeNodeHash[a] = attributenode;
                        }
                        else
                        {
                            attributenode.KeepNode = true;
                            attributenode.UpdateNodeText();
                        }

                        // Parameter nodes are appended with Nodes.Add in the order of
                        // a.Parameters, not sorted through InsertTreeNode.
                        foreach (AttributeParameter p in a.Parameters)
                        {
                            AttributeParameterTreeNode parameterNode = TreeNodeHash[p] as AttributeParameterTreeNode;
                            if (parameterNode == null)
                            {
                                parameterNode = new AttributeParameterTreeNode(p);
                                attributenode.Nodes.Add(parameterNode);
                                TreeNodeHash[p] = parameterNode;
                            }
                            parameterNode.KeepNode = true;
                            parameterNode.UpdateNodeText();
                        }
                    }
                }
            }

            return true;
        }

        protected override void PruneTree()
        {
            // This looks up the base class's non-public instance PruneTree overload that takes a
            // single TreeNode, so the root can be chosen here.
            System.Reflection.MethodInfo method = typeof(ExplorerElementVisitor).GetMethod(
                "PruneTree",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                null,
                new Type[] { typeof(TreeNode) },
                new System.Reflection.ParameterModifier[] { new System.Reflection.ParameterModifier(1) });

            TreeNode root = null;
            // The first top-level node is the DataContext node added in Visit. When the browser is
            // empty, null is passed as the root.
            if (explorer.ObjectModelBrowser.Nodes.Count > 0) root = explorer.ObjectModelBrowser.Nodes[0];
            method.Invoke(this, new object[] { root });
        }
    }
}
