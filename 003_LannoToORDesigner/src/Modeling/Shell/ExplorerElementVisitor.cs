/*
 * Builds and refreshes a TreeView that mirrors a model's embedding structure while an element
 * walker visits it. StartTraverse resets the root flag. Visit turns the first non-link element
 * into the root node and each two-role link into a parent/child pair for GetOrCreateTreeNode. That
 * method finds, moves or creates nodes, marks them with KeepNode and adds placeholder role and
 * role-group nodes for each embedding role. EndTraverse prunes every node that was not marked in
 * this pass. TreeNodeHash maps model elements to their nodes across passes.
 */
#region
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
#endregion

namespace LannoTo.ORDesigner.Modeling.Shell {
	public class ExplorerElementVisitor : IElementVisitor {
		private readonly ModelExplorerTreeContainer treeContainer;
		private Hashtable treeNodeHash;
		/// <summary>
		/// Makes sure only one non-link element per traversal becomes a top-level node.
		/// </summary>
		private bool visitedRoot;

		#region Contructors
		public ExplorerElementVisitor(ModelExplorerTreeContainer treeContainer) {
			if (treeContainer == null) throw new ArgumentNullException("treeContainer");

			this.treeContainer = treeContainer;
		}
		#endregion

		#region Public Methods
		public virtual void EndTraverse(ElementWalker walker) {
			PruneTree();
		}

		/// <summary>
		/// The parent must already have a node in TreeNodeHash; otherwise the lookup returns null
		/// and setting KeepNode throws.
		/// </summary>
		private void GetOrCreateTreeNode(ElementWalker walker, DomainRoleInfo childRoleInfo, ModelElement parentElement, ModelElement childElement) {
			ExplorerTreeNode parentNode = null;
			if(parentElement != null) {
				parentNode = (ExplorerTreeNode)TreeNodeHash[parentElement];
				parentNode.KeepNode = true;
			}
			ExplorerTreeNode existingChildNode = null;
			if(childElement != null) {
				existingChildNode = (ExplorerTreeNode)TreeNodeHash[childElement];
			}

			ModelElementTreeNode parentModelElementTreeNode = parentNode as ModelElementTreeNode;

			//Test if parentModelElementTreeNode is parent's child in the diagram
			if(existingChildNode != null && parentModelElementTreeNode != null) {
				ModelElementTreeNode tmp = null;
				// A RoleTreeNode sits directly under its owner's element node, while an element
				// node sits under a RoleGroupTreeNode one level deeper.
				if(existingChildNode is RoleTreeNode)
					tmp = existingChildNode.Parent as ModelElementTreeNode;
				else if(existingChildNode.Parent is RoleGroupTreeNode)
					tmp = existingChildNode.Parent.Parent as ModelElementTreeNode;
				if(tmp != null && tmp.ModelElement != parentElement) {
					TreeNodeHash[childElement] = null;
					existingChildNode.Remove();
					existingChildNode = null;
				}
			}

			//test if node existing.
			bool oldNode = existingChildNode != null;

			//if not exist
			if(existingChildNode == null) {
				// No parent means this is the root, which goes straight into the TreeView's
				// top-level nodes.
				if(parentNode == null) {
					//the modelElement is root
					existingChildNode = treeContainer.CreateModelElementTreeNode(childElement);
					existingChildNode.UpdateNodeText();
					TreeNodeHash[childElement] = existingChildNode;
					treeContainer.InsertTreeNode(TreeView.Nodes, existingChildNode);
				}
				else {
					// For a single-valued role, no new node is made: the child is attached as
					// RolePlayer of the placeholder RoleTreeNode that the parent's earlier pass
					// created for this role.
					if(childRoleInfo.OppositeDomainRole.IsOne) {
						//create RoleTreeNode
						for(int i = 0; i < parentNode.Nodes.Count; i++) {
							RoleTreeNode n = parentNode.Nodes[i] as RoleTreeNode;
							if(n != null && n.RoleInfo == childRoleInfo) {
								n.RolePlayer = childElement;
								existingChildNode = n;

								int imageIndex = -1;
								bool showDomainClass = true;
								treeContainer.GetExplorerNodeCustomSettings(childElement.GetDomainClass(), out imageIndex, out showDomainClass);
								//set sub-node image and ShowDomainClass.
								n.SelectedImageIndex = n.ImageIndex = imageIndex;
								n.ShowDomainClass = showDomainClass;

								TreeNodeHash[childElement] = existingChildNode;
							}
						}
					}
					else {
						//find if a RoleGroupTreeNode exist
						RoleGroupTreeNode roleGroupTreeNode = null;
						// For a many-valued role, the child is placed under the matching group
						// node; if the parent has no such group, existingChildNode stays null and
						// the rest of this method is skipped.
						for(int i = 0; i < parentNode.Nodes.Count; i++) {
							RoleGroupTreeNode n = parentNode.Nodes[i] as RoleGroupTreeNode;
							if(n != null && n.RoleInfo == childRoleInfo) {
								roleGroupTreeNode = n;
								break;
							}
						}
						//if exist
						if(roleGroupTreeNode != null) {
							//Create modelElement node
							existingChildNode = treeContainer.CreateModelElementTreeNode(childElement);
							existingChildNode.UpdateNodeText();
							TreeNodeHash[childElement] = existingChildNode;
							treeContainer.InsertTreeNode(roleGroupTreeNode.Nodes, existingChildNode);
						}
					}
				}
			}

			if(existingChildNode != null) {
				String oldText = existingChildNode.Text;
				existingChildNode.UpdateNodeText();
				// Only nodes that existed before this call report a text change; new nodes were
				// already inserted with current text.
				if(oldNode && string.Compare(oldText, existingChildNode.Text, StringComparison.CurrentCulture) != 0) {
					treeContainer.TreeNodeTextChanged(existingChildNode);
				}
				// Marks the node so the next PruneTree keeps it.
				existingChildNode.KeepNode = true;

				RoleTreeNode tmpRoleNode = existingChildNode as RoleTreeNode;
				if(tmpRoleNode != null && tmpRoleNode.RolePlayer != childElement) {
					tmpRoleNode.RolePlayer = childElement;
				}

				// Adds or refreshes one placeholder node per embedding role that the child plays,
				// so that this element's own children can attach to it later in the walk.
				System.Collections.ObjectModel.ReadOnlyCollection<DomainRoleInfo> roles = childElement.GetDomainClass().AllDomainRolesPlayed;
				for(int i = 0; i < roles.Count; i++) {
					//Test children is not traversed
					bool notTraversed = false;
					if(walker != null) {
						// Asks the walker, through a non-public method, whether children along
						// this relationship are hidden; with a null walker every role counts as
						// traversed.
						System.Reflection.MethodInfo method = walker.GetType().GetMethod("IsElementChildrenNotTraversedBasedOnHiddenPath", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
						notTraversed = (bool)method.Invoke(walker, new object[] { childElement, roles[i].DomainRelationship });
					}
					if(roles[i].IsEmbedding && !roles[i].DomainRelationship.ImplementationClass.IsAbstract && !notTraversed) {
						DomainRoleInfo oppositeRole = roles[i].OppositeDomainRole;

						// A single-valued role gets a RoleTreeNode keyed by the opposite role; an
						// existing one has its RolePlayer cleared until a link visit sets it
						// again.
						if(roles[i].IsOne) {
							bool existed = false;
							//Find if RoleTreeNode exist
							foreach(ExplorerTreeNode t in existingChildNode.Nodes) {
								tmpRoleNode = t as RoleTreeNode;
								if(tmpRoleNode != null && tmpRoleNode.RoleInfo == oppositeRole) {
									existed = true;
									tmpRoleNode.RolePlayer = null;
									break;
								}
							}
							if(existed) {
								tmpRoleNode.UpdateNodeText();
							}
							else {
								//Create new RoleTreeNode
								tmpRoleNode = treeContainer.CreateRoleTreeNode(oppositeRole);
								tmpRoleNode.UpdateNodeText();
								treeContainer.InsertTreeNode(existingChildNode.Nodes, tmpRoleNode);
							}
							tmpRoleNode.KeepNode = true;
						}
						else { //IsMany
							bool existed = false;
							RoleGroupTreeNode roleGroupNode = null;
							foreach(ExplorerTreeNode t in existingChildNode.Nodes) {
								roleGroupNode = t as RoleGroupTreeNode;
								if(roleGroupNode != null && roleGroupNode.RoleInfo == oppositeRole) {
									existed = true;
									break;
								}
							}
							if(existed) {
								roleGroupNode.UpdateNodeText();
							}
							else {
								//Create new RoleGroupTreeNode
								roleGroupNode = treeContainer.CreateRoleGroupTreeNode(oppositeRole);
								roleGroupNode.UpdateNodeText();
								treeContainer.InsertTreeNode(existingChildNode.Nodes, roleGroupNode);
							}
							roleGroupNode.KeepNode = true;
						}
					}
				}
			}
		}

		protected virtual void PruneTree() {
			PruneTree(null);
		}
		/// <summary>
		/// Every child must be an ExplorerTreeNode or the foreach cast throws. Kept nodes have
		/// KeepNode reset for the next pass; unmarked ones are gathered and removed only after
		/// enumeration, because removing them inside the loop would break the enumerator.
		/// </summary>
		private void PruneTree(TreeNode parentNode) {
			TreeNodeCollection childrenToProcess = parentNode != null ? parentNode.Nodes : TreeView.Nodes;
			IList itemsToRemove = new ArrayList();

			foreach(ExplorerTreeNode node in childrenToProcess) {
				if(node.KeepNode) {
					node.KeepNode = false;
				}
				else {
					// remove from the end
					itemsToRemove.Add(node);
				}

				// recursively call to remove any children nodes that need to be removed
				PruneTree(node);
			}

			foreach(ExplorerTreeNode node in itemsToRemove) {
				// remove the node
				// must delete all nodes and corresponding elements from the hash table
				// to avoid memory leak. Otherwise, elements of native property
				// node.Tag will be kept in memory.
				if(parentNode != null) {
					parentNode.Nodes.Remove(node);
				}
				else {
					TreeView.Nodes.Remove(node);
				}
				ModelElementTreeNode modelNode = node as ModelElementTreeNode;
				if(modelNode != null && modelNode.ModelElement != null) {
					// The hash entry is set to null rather than removed, which is enough for later
					// lookups because a missing key also returns null.
					TreeNodeHash[modelNode.ModelElement] = null;
				}
				else {
					RoleTreeNode roleNode = node as RoleTreeNode;
					if(roleNode != null && roleNode.RolePlayer != null) {
						TreeNodeHash[roleNode.RolePlayer] = null;
					}
				}
			}
		}

		// Sets the Visited state.
		public virtual void StartTraverse(ElementWalker walker) {
			this.visitedRoot = false;
		}

		/// <summary>
		/// Returns true in every case, including deleted elements and links without exactly two
		/// roles.
		/// </summary>
		public virtual bool Visit(ElementWalker walker, ModelElement modelElement) {
			if(modelElement == null) {
				throw new ArgumentNullException("modelElement");
			}
			// The as-cast gives null for other walker types, which switches off the hidden-path
			// check in GetOrCreateTreeNode.
			DslModelExplorerWalker dslWalker = walker as DslModelExplorerWalker;

			// Ignore elements that are in the process of being deleted.
			if(!modelElement.IsDeleted) {
				ElementLink link = modelElement as ElementLink;
				if(link != null) 
				{
					IList relRoles = link.GetDomainRelationship().DomainRoles;

					if(relRoles.Count != 2) {
						return true;
					}

					DomainRoleInfo nonEmbeddedRole = null;
					ModelElement embeddedElement = null;
					ModelElement nonEmbeddedElement = null;
					// The player of the role marked IsEmbedding is passed as the parent and the
					// other player as the child, with the child's role as the role to match.
					for(int i = 0; i < 2; i++) {
						DomainRoleInfo d = (DomainRoleInfo)relRoles[i];
						ModelElement n = DomainRoleInfo.GetRolePlayer(link, d.Id);
						if(d.IsEmbedding) {
							embeddedElement = n;
						}
						else {
							nonEmbeddedElement = n;
							nonEmbeddedRole = d;
						}
					}
					GetOrCreateTreeNode(dslWalker, nonEmbeddedRole, embeddedElement, nonEmbeddedElement);
				}
				else if(!this.visitedRoot) {
					this.visitedRoot = true;
					GetOrCreateTreeNode(dslWalker, null, null, modelElement);
				}
			}

			return true;
		}

		#endregion

		#region Properties
		public ModelExplorerTreeContainer TreeContainer {
			[System.Diagnostics.DebuggerStepThrough]get { return this.treeContainer; }
		}
		public Hashtable TreeNodeHash {
			[System.Diagnostics.DebuggerStepThrough]get {
				// Created on first use and kept across traversals so that nodes are reused rather
				// than rebuilt.
				if(this.treeNodeHash == null) {
					this.treeNodeHash = new Hashtable();
				}
				return this.treeNodeHash;
			}
		}

		TreeView TreeView {
			[System.Diagnostics.DebuggerStepThrough]get { return treeContainer.ObjectModelBrowser; }
		}
		#endregion
	}
}
