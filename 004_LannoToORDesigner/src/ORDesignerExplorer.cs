/*
 * Runs the model explorer tree for the designer. It registers extra node icons, sends the selected
 * node's model element to the selection service and starts drags of data class nodes. It also
 * registers the menu commands. The "Add" command is a dynamic item command:
 * AddModelElementMenuCommand builds a sorted list of child types that can be added under the
 * selected element, and the status and execute handlers pick an entry by matched command ID.
 * Database and view commands share OnCommandStatus and OnCommandMenu, which branch on the
 * CommandID. Several base behaviours are reached through reflection on the base class of
 * ORDesignerExplorerBase.
 */
namespace LannoTo.ORDesigner {
	using Microsoft.Win32;

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Reflection;

	using System.Diagnostics;

	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;

	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Shell;
	using Microsoft.VisualStudio.Shell.Interop;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Shell;

	using Microsoft.VisualStudio.TextManager.Interop;
	using Microsoft.VisualStudio.Data;
	using Microsoft.VisualStudio.Data.Services;
	using Microsoft.VisualStudio.VirtualTreeGrid;

	using LannoTo.ORDesigner.Modeling.Shell;

	using DTEDebugger = EnvDTE.Debugger;
	using EnvDTE;

	using LannoTo.VSDesigner.Data;
	using LannoTo.VSDesigner;
	using LannoTo.ORDesigner.UI;
	using LannoTo.ORDesigner.UI.Explorer;

	internal class ORDesignerExplorer : ORDesignerExplorerBase {
		ConfigurationContext configurationContext;
		bool connected;
		ORDesignerDiagram diagram;

		public ORDesignerExplorer(IServiceProvider serviceProvider)
			: base(serviceProvider) {
			// Images are added under string keys and are appended after any images already in the
			// list, so nodes can refer to them by name.
			TreeView objectModelBrowser = ObjectModelBrowser;
			objectModelBrowser.ImageList.Images.Add("DatabaseDisconnected", Resources.ResourceGraphics.DatabaseDisconnected);
			objectModelBrowser.ImageList.Images.Add("DatabaseConnected", Resources.ResourceGraphics.DatabaseConnected);
			objectModelBrowser.ImageList.Images.Add("Table", Resources.ResourceGraphics.Table);
			objectModelBrowser.ImageList.Images.Add("Column", Resources.ResourceGraphics.Column);
			objectModelBrowser.ImageList.Images.Add("KeyColumn", Resources.ResourceGraphics.KeyColumn);


			objectModelBrowser.ItemDrag += new ItemDragEventHandler(ObjectModelBrowser_ItemDrag);
			objectModelBrowser.ShowRootLines = true;
			// Resets Cancel to false, so a collapse goes ahead unless a handler subscribed after
			// this one cancels it again.
			objectModelBrowser.BeforeCollapse += delegate(object sender, TreeViewCancelEventArgs e) { e.Cancel = false; };
			objectModelBrowser.AfterSelect += new TreeViewEventHandler(objectModelBrowser_AfterSelect);
		}

		/// <summary>
		/// Sends the element behind the node to the selection service so that property views follow
		/// the tree. The first matching node type wins. Nodes of any other type leave the current
		/// selection unchanged.
		/// </summary>
		void objectModelBrowser_AfterSelect(object sender, TreeViewEventArgs e) {
			if (e.Node is ExplorerViewNode) {
				SelectionService.SetSelectedComponents(new object[] { ((ExplorerViewNode)e.Node).ModelElement });
			}
			else if (e.Node is ExplorerDiagramNode) {
				SelectionService.SetSelectedComponents(new object[] { ((ExplorerDiagramNode)e.Node).ModelElement });
			}
			else if (e.Node is ExplorerDatabaseNode) {
				SelectionService.SetSelectedComponents(new DatabaseModelElement[] { ((ExplorerDatabaseNode)e.Node).ModelElement });
			}
			else if (e.Node is ExplorerTableNode) {
				SelectionService.SetSelectedComponents(new TableModelElement[] { ((ExplorerTableNode)e.Node).ModelElement });
			}
			else if (e.Node is ExplorerColumnNode) {
				SelectionService.SetSelectedComponents(new ColumnModelElement[] { ((ExplorerColumnNode)e.Node).ModelElement });
			}
		}

		/// <summary>
		/// Only nodes whose exact runtime type is ModelElementTreeNode (not subclasses) and that
		/// hold a DataClass start a drag. The effect is Move when the current diagram already has a
		/// shape for the element, or when the current diagram is the main diagram. Otherwise it is
		/// Copy.
		/// </summary>
		void ObjectModelBrowser_ItemDrag(object sender, ItemDragEventArgs e) {
			if (e.Item != null && e.Item.GetType() == typeof(ModelElementTreeNode)) {
				ModelElementTreeNode itemNode = (ModelElementTreeNode)e.Item;

				if (itemNode.ModelElement is DataClass) {


					ShapeElement elm = ((DiagramDocView)Utility.CurrentDocView).CurrentDiagram.FindShape(itemNode.ModelElement);
					if (elm != null || ((DiagramDocView)Utility.CurrentDocView).CurrentDiagram == Utility.CurrentDocView.MainDiagram) {
						DoDragDrop(itemNode, DragDropEffects.Move);
					} else {

						DoDragDrop(itemNode, DragDropEffects.Copy);
					}
				}

			}
		}

		/// <summary>
		/// Exposes the protected SelectedElement. AddModelElementMenuCommand.ValidAddTypes calls it
		/// to decide whether to build or clear its cached list.
		/// </summary>
		public ModelElement GetSelectedElement() {
			return this.SelectedElement;
		}

		public bool Connected {
			get {
				return this.connected;
			}
			set {
				this.connected = value;
			}
		}
		protected override Modeling.IElementVisitor CreateElementVisitor() {
			return new MyExplorerElementVisitor(this);
		}

		/// <summary>
		/// The four commands below go through AddCommand, which skips any CommandID that is already
		/// registered. The five database and view commands further down are added directly and
		/// share one status handler and one execute handler.
		/// </summary>
		public override void AddCommandHandlers(IMenuCommandService menuCommandService) {
			AddCommand(menuCommandService, new DynamicStatusMenuCommand(
				new EventHandler(OnStatusProperties), new EventHandler(OnMenuProperties), CommonModelingCommands.Properties));

			AddCommand(menuCommandService, new AddModelElementMenuCommand(this,
				new EventHandler(OnStatusAddModelElement), new EventHandler(OnMenuAddModelElement)));

			AddCommand(menuCommandService, new DynamicStatusMenuCommand(
				new EventHandler(OnStatusDelete), new EventHandler(OnMenuDelete), StandardCommands.Delete));

			AddCommand(menuCommandService, new DynamicStatusMenuCommand(
				new EventHandler(OnStatusDeleteAll), new EventHandler(OnMenuDeleteAll), CommonModelingCommands.ModelExplorerDeleteAll));

			if (menuCommandService != null) {
				Func<CommandID, MenuCommand> menuAdd = delegate(CommandID commandID) {
					DynamicStatusMenuCommand menuCommand = new DynamicStatusMenuCommand(
						new EventHandler(this.OnCommandStatus), new EventHandler(this.OnCommandMenu), commandID);
					menuCommandService.AddCommand(menuCommand);
					return menuCommand;
				};
				menuAdd(Constants.ExplorerConnectDatabase);
				menuAdd(Constants.ExplorerRefreshDatabase);
				menuAdd(Constants.ExplorerCloseDatabase);
				menuAdd(Constants.ExplorerCreateView);
				menuAdd(Constants.ExplorerDeleteView);
			}
		}

		/// <summary>
		/// Builds the menu text from the entry at CurrentIndex, and "&amp;" makes its first
		/// character the access key. MatchedCommandId is reset afterwards, so a later read with no
		/// fresh match falls back to index 0. The else branch hides the command but leaves
		/// Supported as it was.
		/// </summary>
		private void OnStatusAddModelElement(object sender, EventArgs e) {
			ORDesignerExplorer.AddModelElementMenuCommand cmd = sender as ORDesignerExplorer.AddModelElementMenuCommand;
			if (cmd != null) {
				if (base.SelectedElement != null && cmd.CurrentDomainClass != null) {
					DomainClassInfo childInfo = cmd.CurrentDomainClass;
					cmd.Text = string.Format(
						CultureInfo.CurrentCulture,
						ShellStrings.ModelExplorerAddElementCommandText,
						"&" + childInfo.DisplayName);
					cmd.Enabled = cmd.Visible = cmd.Supported = true;
					cmd.MatchedCommandId = 0;
				}
				else {
					cmd.Enabled = cmd.Visible = false;
				}
			}
		}

		/// <summary>
		/// The delete and delete-all handlers only adapt the event signature to the base class's
		/// Process methods.
		/// </summary>
		private void OnStatusDeleteAll(object sender, EventArgs e) {
			MenuCommand menuCommand = (MenuCommand)sender;
			this.ProcessOnStatusDeleteAllCommand(menuCommand);
		}

		private void OnMenuDeleteAll(object sender, EventArgs e) {
			this.ProcessOnMenuDeleteAllCommand();
		}

		private void OnMenuDelete(object sender, EventArgs e) {
			this.ProcessOnMenuDeleteCommand();
		}

		/// <summary>
		/// Two element types get their own path, matching the fallbacks in CurrentDomainClass. A
		/// MemberProperty gets a ClrAttribute named "CustomAttribute", and a ClrAttribute gets an
		/// AttributeParameter named "Parameter". Each is added in its own unnamed transaction,
		/// which is rolled back before any failure is rethrown.
		/// </summary>
		private void OnMenuAddModelElement(object sender, EventArgs e) {
			ORDesignerExplorer.AddModelElementMenuCommand cmd = sender as ORDesignerExplorer.AddModelElementMenuCommand;
			if (cmd != null) {
				Store store = this.ModelingDocData.Store;
				DomainClassInfo childInfo = cmd.CurrentDomainClass;
				DomainRoleInfo embeddingInfo = cmd.CurrentEmbeddingDomainRole;
				ModelElement parent = base.SelectedElement;

				if (parent is MemberProperty) {
					using (Transaction t = parent.Store.TransactionManager.BeginTransaction()) {
						try {
							ClrAttribute arrt = new ClrAttribute(parent.Partition);
							arrt.Name = "CustomAttribute";
							((MemberProperty)parent).ClrAttributes.Add(arrt);
							t.Commit();
						}
						catch {
							t.Rollback();
							throw;
						}
					}
				}
				else if (parent is ClrAttribute) {
					using (Transaction t = parent.Store.TransactionManager.BeginTransaction()) {
						try {
							AttributeParameter attrParamter = new AttributeParameter(parent.Partition);
							attrParamter.Name = "Parameter";
							((ClrAttribute)parent).Parameters.Add(attrParamter);

							t.Commit();
						}
						catch {
							t.Rollback();
							throw;
						}
					}
				}
				else {
					// The generic path needs a store, a child class, an embedding role and a
					// parent. When any is null nothing is created, but MatchedCommandId is still
					// reset.
					if (store != null && childInfo != null && embeddingInfo != null && parent != null) {
						bool readyForEditing = true;
						ModelElement newElement = null;
						ArrayList createdItems = new ArrayList();
						string tranDesc = string.Format(CultureInfo.CurrentCulture, ShellStrings.ModelExplorerAddElementUndoText, childInfo.DisplayName);
						using (Transaction t = store.TransactionManager.BeginTransaction(tranDesc)) {
							try {
								newElement = this.CreateChildElementAndLink(parent, childInfo);
								createdItems.Add(newElement);
								t.Commit();
							}
							catch (OperationCanceledException) {
								readyForEditing = false;
								int transactionDepth = t.TransactionDepth;
								t.Rollback();
								if (transactionDepth != 1) {
									throw;
								}
							}
						}
						if (readyForEditing) {
							if (newElement != null) {
								// Expands and selects the new element's node under the node that
								// was selected when the command ran.
								EnsureVisibleAndSelectElementNode(base.ObjectModelBrowser.SelectedNode, newElement);
							}

							// A role with multiplicity one can hold only one child. Clearing the
							// cached parent class forces ValidAddTypes to rebuild, and the rebuild
							// skips roles that already have a linked element.
							if (embeddingInfo.IsOne) {
								cmd.ResetValidAddTypes();
							}
						}
					}
					cmd.MatchedCommandId = 0;
				}
			}
		}
		private ModelElement CreateChildElementAndLink(ModelElement parent, DomainClassInfo childClass) {
			// Reaches past ORDesignerExplorerBase to its own base class and calls that class's
			// non-public instance method by name through reflection. If the method is renamed or
			// its signature changes, GetMethod returns null and Invoke throws a
			// NullReferenceException. Any exception the invoked method throws arrives wrapped in a
			// TargetInvocationException, except a cancellation, which is passed on unwrapped.
			Type baseType = typeof(ORDesignerExplorerBase).BaseType;
			MethodInfo m = baseType.GetMethod("CreateChildElementAndLink", BindingFlags.NonPublic | BindingFlags.Instance);
			try {
				return (ModelElement)m.Invoke(this, new object[] { parent, childClass });
			}
			catch (TargetInvocationException ex) {
				OperationCanceledException canceled = ex.InnerException as OperationCanceledException;
				if (canceled != null) {
					throw canceled;
				}
				throw;
			}
		}
		/// <summary>
		/// Same reflection pattern as CreateChildElementAndLink, but with no unwrapping. Any
		/// exception from the target arrives as a TargetInvocationException, and the bool result is
		/// unboxed from Invoke.
		/// </summary>
		private bool EnsureVisibleAndSelectElementNode(TreeNode containerNode, ModelElement element) {
			Type baseType = typeof(ORDesignerExplorerBase).BaseType;
			MethodInfo m = baseType.GetMethod("EnsureVisibleAndSelectElementNode", BindingFlags.NonPublic | BindingFlags.Instance);
			return (bool)m.Invoke(this, new object[] { containerNode, element });
		}

		/// <summary>
		/// Both properties handlers pass sender and e unchanged to the same-named handler on the
		/// base class of ORDesignerExplorerBase.
		/// </summary>
		private void OnStatusProperties(object sender, EventArgs e) {
			Type baseType = typeof(ORDesignerExplorerBase).BaseType;
			MethodInfo m = baseType.GetMethod("OnStatusProperties", BindingFlags.NonPublic | BindingFlags.Instance);
			m.Invoke(this, new object[] { sender, e });
		}

		private void OnMenuProperties(object sender, EventArgs e) {
			Type baseType = typeof(ORDesignerExplorerBase).BaseType;
			MethodInfo m = baseType.GetMethod("OnMenuProperties", BindingFlags.NonPublic | BindingFlags.Instance);
			m.Invoke(this, new object[] { sender, e });
		}

		private void OnStatusDelete(object sender, EventArgs e) {
			MenuCommand menuCommand = (MenuCommand)sender;
			this.ProcessOnStatusDeleteCommand(menuCommand);
		}
		/// <summary>
		/// Registration is skipped when a command with the same ID already exists, so a repeated
		/// call keeps the first command and its handlers.
		/// </summary>
		private static void AddCommand(IMenuCommandService menuCommandService, MenuCommand command) {
			if (menuCommandService.FindCommand(command.CommandID) == null) {
				menuCommandService.AddCommand(command);
			}
		}

		/// <summary>
		/// The casts of SelectedNode depend on OnCommandStatus having made each command visible
		/// only for the matching node type. Connect runs only when the node is not yet connected,
		/// while Refresh always calls Connect. CreateView opens a modeless form with no arguments.
		/// DeleteView removes the view from the document view first and then removes its node from
		/// the tree.
		/// </summary>
		private void OnCommandMenu(object sender, EventArgs e) {
			MenuCommand menuCommand = (MenuCommand)sender;
			CommandID commandID = menuCommand.CommandID;
			if (commandID == Constants.ExplorerConnectDatabase) {
                ExplorerDatabaseNode databaseNode = (ExplorerDatabaseNode)ObjectModelBrowser.SelectedNode;
                if (!databaseNode.IsConnected) databaseNode.Connect();
			}else if (commandID == Constants.ExplorerRefreshDatabase) {
				ExplorerDatabaseNode databaseNode = (ExplorerDatabaseNode)ObjectModelBrowser.SelectedNode;
				databaseNode.Connect();
			} else if (commandID == Constants.ExplorerCloseDatabase) {
				ExplorerDatabaseNode databaseNode = (ExplorerDatabaseNode)ObjectModelBrowser.SelectedNode;
				databaseNode.Close();
			}
			else if (commandID == Constants.ExplorerCreateView) {
				CreateDiagramViewForm frm = new CreateDiagramViewForm();
				frm.Show();
			} else if (commandID == Constants.ExplorerDeleteView) {
				ExplorerViewNode viewNode = (ExplorerViewNode)ObjectModelBrowser.SelectedNode;
				Utility.CurrentDocView.DeleteView(viewNode.ModelElement);
				viewNode.Remove();
			} else if (commandID == Constants.CommandAppendDataClasses) {
			}
		}
		protected ORDesignerDiagram Diagram {
			get { return diagram; }
			set { diagram = value; }
		}
		/// <summary>
		/// Every command starts hidden and becomes visible only for its node type: the database
		/// commands on a database node, CreateView on a diagram node, and DeleteView and
		/// CommandAppendDataClasses on a view node. Enabled is never changed here.
		/// </summary>
		private void OnCommandStatus(object sender, EventArgs e) {
			MenuCommand menuCommand = (MenuCommand)sender;
			menuCommand.Visible = false;
			CommandID commandID = menuCommand.CommandID;
			if (commandID == Constants.ExplorerConnectDatabase || commandID == Constants.ExplorerRefreshDatabase || commandID == Constants.ExplorerCloseDatabase) {
                if (ObjectModelBrowser.SelectedNode is ExplorerDatabaseNode) menuCommand.Visible = true;
			} else if (commandID == Constants.ExplorerCreateView) {
				if (ObjectModelBrowser.SelectedNode is ExplorerDiagramNode){
					menuCommand.Visible = true;
				} 
			} else if (commandID == Constants.ExplorerDeleteView) {
				if (ObjectModelBrowser.SelectedNode is ExplorerViewNode)
					menuCommand.Visible = true;
				else
					menuCommand.Visible = false;
			} else if (commandID == Constants.CommandAppendDataClasses) {
				if (ObjectModelBrowser.SelectedNode is ExplorerViewNode)
					menuCommand.Visible = true;
				else
					menuCommand.Visible = false;
			}
		}

		internal ExplorerDatabaseNode CreateDatabaseNode(ORDesignerDiagram diagram) {
            ExplorerDatabaseNode result = new ExplorerDatabaseNode(this, diagram);
			return result;
		}

		/// <summary>
		/// Uses the image at position 1 for both the normal and the selected state, so the icon
		/// does not change on selection.
		/// </summary>
		internal ExplorerTreeNode CreateFolderTreeNode(string text) {
			ExplorerTreeNode result = new MyTreeNode(text);
			result.ImageIndex = 1;
			result.SelectedImageIndex = 1;
			return result;
		}

		/// <summary>
		/// A node whose text is fixed when it is built and returned unchanged by ProvideNodeText.
		/// </summary>
		class MyTreeNode : ExplorerTreeNode {
			readonly string text;
			public MyTreeNode(string text) {
				this.text = text;
			}
			protected override string ProvideNodeText() {
				return text;
			}
		}
		#region IDisposable Members
		/// <summary>
		/// Runs for both values of disposing. After the base cleanup, the connection is closed only
		/// when the context and its connection both exist.
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if (configurationContext != null && configurationContext.Connection != null)
				configurationContext.Connection.Close();
		}
		#endregion
		/// <summary>
		/// Each valid child type takes the command ID at base ID plus its list index. For example,
		/// with a base ID of 100 and three valid types, IDs 100, 101 and 102 each stand for one
		/// type.
		/// </summary>
		private sealed class AddModelElementMenuCommand : DynamicStatusMenuCommand {
			private List<ChildElementCreationInfo> associatedvalidAddTypes;
			private DomainClassInfo currentRolePlayer;
			private readonly ORDesignerExplorer parentContainer;

			public AddModelElementMenuCommand(ORDesignerExplorer parentContainer, EventHandler statusHandler, EventHandler execHandler)
				: base(statusHandler, execHandler, CommonModelingCommands.ModelExplorerAddModelElement) {
				this.parentContainer = parentContainer;
			}
			/// <summary>
			/// Abstract classes are always refused. Otherwise ElementOperations decides whether a
			/// prototype holding only that class's ID, built in the default partition, can be
			/// merged under the parent.
			/// </summary>
			private static bool CanMergeChildTypeUnderParentElement(ElementOperations elemOps, ModelElement parentElement, DomainClassInfo childInfo) {
				if (childInfo.ImplementationClass.IsAbstract) {
					return false;
				}
				ElementGroupPrototype elementGroupPrototype = new ElementGroupPrototype(parentElement.Store.DefaultPartition, childInfo.Id);
				return elemOps.CanMergeElementGroupPrototype(parentElement, elementGroupPrototype);
			}
			/// <summary>
			/// With a base ID of 100 and three types, cmdId 102 gives index 2, which matches and is
			/// stored. cmdId 103 gives index 3, which fails and resets MatchedCommandId to 0.
			/// Reading ValidAddTypes here can rebuild the cached list.
			/// </summary>
			public override bool DynamicItemMatch(int cmdId) {
				int index = cmdId - base.CommandID.ID;

				if (index >= 0 && this.ValidAddTypes != null && index < this.ValidAddTypes.Count) {
					base.MatchedCommandId = cmdId;
					return true;
				}
				else {
					base.MatchedCommandId = 0;
					return false;
				}
			}

			/// <summary>
			/// Compares class info by reference. It is only called after ValidAddTypes has assigned
			/// a new list, so associatedvalidAddTypes is non-null at that point.
			/// </summary>
			private bool ExistInCurrentAssociatedTypes(DomainClassInfo childInfo) {
				foreach (ChildElementCreationInfo info in associatedvalidAddTypes) {
					if (info.ChildDomainClassInfo == childInfo) {
						return true;
					}
				}
				return false;
			}
			/// <summary>
			/// Rejects null inputs and classes already listed, then defers to the merge test.
			/// </summary>
			private bool IncludeChildTypeUnderParentElement(ElementOperations elemOps, ModelElement parentElement, DomainClassInfo childInfo) {
				if (elemOps == null || childInfo == null || parentElement == null) {
					return false;
				}
				if (this.ExistInCurrentAssociatedTypes(childInfo)) {
					return false;
				}
				return CanMergeChildTypeUnderParentElement(elemOps, parentElement, childInfo);
			}
			/// <summary>
			/// Clearing the cached class makes the next ValidAddTypes read rebuild the list for the
			/// current selection.
			/// </summary>
			internal void ResetValidAddTypes() {
				currentRolePlayer = null;
			}
			/// <summary>
			/// Returns the list entry at CurrentIndex. When the list is null or empty, it falls
			/// back to ClrAttribute under a MemberProperty and AttributeParameter under a
			/// ClrAttribute, and otherwise returns null, which hides the command.
			/// </summary>
			internal DomainClassInfo CurrentDomainClass {
				get {
					if (ValidAddTypes != null && ValidAddTypes.Count != 0) {
						return ValidAddTypes[CurrentIndex].ChildDomainClassInfo;
					}

					ModelElement me = this.parentContainer.SelectedElement;
					if (me != null) {
						DomainDataDirectory directory = me.Partition.DomainDataDirectory;
						if (me is MemberProperty)
							return directory.GetDomainClass(ClrAttribute.DomainClassId);
						if (me is ClrAttribute)
							return directory.GetDomainClass(AttributeParameter.DomainClassId);
					}

					return null;
				}
			}

			/// <summary>
			/// Has no fallback, so it returns null in the two special cases. OnMenuAddModelElement
			/// does not use the role on those paths.
			/// </summary>
			internal DomainRoleInfo CurrentEmbeddingDomainRole {
				get {
					if (ValidAddTypes != null && ValidAddTypes.Count != 0) {
						return ValidAddTypes[CurrentIndex].EmbeddingRoleInfo;
					}
					return null;
				}
			}
			/// <summary>
			/// With a base ID of 100 and a MatchedCommandId of 102 this gives 2. A matched ID of 0
			/// or below gives 0.
			/// </summary>
			private int CurrentIndex {
				get {
					if (base.MatchedCommandId <= 0) {
						return 0;
					}
					return base.MatchedCommandId - base.CommandID.ID;
				}
			}
			/// <summary>
			/// The list is cached per domain class of the selected element, not per element. Its
			/// IsOne filtering reflects the element that was selected when the list was built. A
			/// null ElementOperations returns null and leaves the cache as it is. No selection
			/// clears the cache.
			/// </summary>
			private IList<ChildElementCreationInfo> ValidAddTypes {
				get {
					if (this.parentContainer.GetSelectedElement() != null) {
						ModelElement parentElement = this.parentContainer.SelectedElement;
						DomainClassInfo selParentDomainClass = parentElement.GetDomainClass();
						ElementOperations elemOps = this.parentContainer.ElementOperations;
						if (elemOps != null) {
							if (currentRolePlayer != selParentDomainClass) {
								currentRolePlayer = selParentDomainClass;
								associatedvalidAddTypes = new List<ChildElementCreationInfo>();
								ReadOnlyCollection<DomainRoleInfo> rolesPlayed = selParentDomainClass.AllDomainRolesPlayed;
								List<DomainRoleInfo> domainRoleCollection = new List<DomainRoleInfo>();

								// Collects embedding roles of concrete relationships. A role whose
								// relationship derives from a two-role base relationship is
								// inserted just before the base's embedding role when that role is
								// already in the list, so derived roles come before their base.
								// Otherwise the role is appended.
								foreach (DomainRoleInfo domainRoleInfo in rolesPlayed) {
									if (domainRoleInfo.IsEmbedding && !domainRoleInfo.DomainRelationship.ImplementationClass.IsAbstract) {
										DomainRelationshipInfo baseRelationship = domainRoleInfo.DomainRelationship.BaseDomainRelationship;
										int insertIndex = -1;
										if (baseRelationship != null && baseRelationship.DomainRoles.Count == 2) {
											DomainRoleInfo mainRole = baseRelationship.DomainRoles[0].IsEmbedding ? baseRelationship.DomainRoles[0] : baseRelationship.DomainRoles[1];
											insertIndex = domainRoleCollection.IndexOf(mainRole);
										}
										if (insertIndex != -1) {
											domainRoleCollection.Insert(insertIndex, domainRoleInfo);
										}
										else {
											domainRoleCollection.Add(domainRoleInfo);
										}
									}
								}
								// For each role, descendants of the child class are tried from
								// last to first, and each mergeable one not yet listed is added.
								// The child class itself is then tried. If an earlier role already
								// listed it, its embedding role is moved to this role instead of
								// adding a duplicate.
								foreach (DomainRoleInfo roleInfo in domainRoleCollection) {
									DomainClassInfo childDomainClass = roleInfo.OppositeDomainRole.RolePlayer;
									ReadOnlyCollection<DomainClassInfo> allDescendants = childDomainClass.AllDescendants;
									bool existLinkedElement = false;
									if (roleInfo.IsOne) {
										existLinkedElement = DomainRoleInfo.GetLinkedElement(parentElement, roleInfo.Id) != null;
									}
									if (existLinkedElement) continue;

									for (int i = allDescendants.Count - 1; i >= 0; i--) {
										DomainClassInfo desInfo = allDescendants[i];
										if (this.IncludeChildTypeUnderParentElement(elemOps, parentElement, desInfo)) {
											associatedvalidAddTypes.Add(new ChildElementCreationInfo(allDescendants[i], roleInfo));
										}
									}
									if (CanMergeChildTypeUnderParentElement(elemOps, parentElement, childDomainClass)) {
										if (this.ExistInCurrentAssociatedTypes(childDomainClass)) {
											foreach (ChildElementCreationInfo info in associatedvalidAddTypes) {
												if (info.ChildDomainClassInfo == childDomainClass) {
													info.EmbeddingRoleInfo = roleInfo;
													break;
												}
											}
										}
										else associatedvalidAddTypes.Add(new ChildElementCreationInfo(childDomainClass, roleInfo));
									}
								}
								// Sorts by class Name, case-sensitively, in the current UI
								// culture. This order fixes which command ID maps to which type,
								// even though the menu text uses DisplayName.
								if (associatedvalidAddTypes.Count > 1) {
									associatedvalidAddTypes.Sort(delegate(ChildElementCreationInfo m1, ChildElementCreationInfo m2) {
										return string.Compare(m1.ChildDomainClassInfo.Name, m2.ChildDomainClassInfo.Name, false, CultureInfo.CurrentUICulture);
									});
								}
							}
						}
						else {
							return null;
						}
					}
					else {
						currentRolePlayer = null;
						associatedvalidAddTypes = null;
					}
					return associatedvalidAddTypes;
				}
			}
			/// <summary>
			/// Pairs a child class with the embedding role used to create it. Both are required,
			/// and the role stays settable so that a later role can take over an entry.
			/// </summary>
			private class ChildElementCreationInfo {
				readonly DomainClassInfo childDomainClassInfo;
				DomainRoleInfo embeddingRoleInfo;
				internal ChildElementCreationInfo(DomainClassInfo childDomainClassInfo, DomainRoleInfo embeddingRoleInfo) {
					if (childDomainClassInfo == null) {
						throw new ArgumentNullException("childDomainClassInfo");
					}
					if (embeddingRoleInfo == null) {
						throw new ArgumentNullException("embeddingRoleInfo");
					}
					this.childDomainClassInfo = childDomainClassInfo;
					this.embeddingRoleInfo = embeddingRoleInfo;
				}
				internal DomainClassInfo ChildDomainClassInfo {
					[DebuggerStepThrough]
					get {
						return this.childDomainClassInfo;
					}
				}
				internal DomainRoleInfo EmbeddingRoleInfo {
					[DebuggerStepThrough]
					get {
						return this.embeddingRoleInfo;
					}
					set {
						this.embeddingRoleInfo = value;
					}
				}
			}
		}

	}
}
