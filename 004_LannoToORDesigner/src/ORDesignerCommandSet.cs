/*
 * Builds and handles the designer's context-menu commands for the diagram. GetMenuCommands takes
 * the base command list, strips the stock add-compartment-item commands, then registers
 * DataMenuCommand entries through the AddMenuCommand overloads, each tied to the DiagramArea
 * values where it applies, and adds several self-contained command classes straight to
 * MenuService. Status callbacks read the current single selection through Selected, SelectedArea,
 * CurrentClass and CurrentDiagram, and click handlers act on the same selection, wrapping model
 * edits in store transactions. The static ContextPoint is shared by zoom, paste and add-class, so
 * those actions use the point where the context menu was opened. GetMenuCommandsCommands must be
 * assigned by GetMenuCommands before any AddMenuCommand call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.ORClipboard;
using LannoTo.ORDesigner.DslPackage;
using LannoTo.ORDesigner.UI;
using LannoTo.ORDesigner.Properties;
using LannoTo.ORDesigner.VSDesignerWrap;
using LannoTo.VSDesigner.Data.Schema;
using DialogResult = System.Windows.Forms.DialogResult;
using Microsoft.VisualStudio.Shell.Design;
using Microsoft.VisualStudio.Data.Services;
using LannoTo.ORDesigner.Modeling.Diagrams;
using System.ComponentModel.Design;
using MenuCommand = System.ComponentModel.Design.MenuCommand;
using OleMenuCommand = Microsoft.VisualStudio.Shell.OleMenuCommand;
using ServiceProvider = LannoTo.ORDesigner.CodeGenerator.ServiceProvider;
using Constants = LannoTo.ORDesigner.Constants;
using System.CodeDom.Compiler;
using EnvDTE;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// This is the command set custom code for ORDesignerCommandSet.
	/// </summary>
	internal partial class ORDesignerCommandSet : ORDesignerCommandSetBase
	{
		/// <summary>
		/// List returned by GetMenuCommands; AddMenuCommand appends to it, so it must already hold
		/// the base list before any command is registered.
		/// </summary>
		protected IList<MenuCommand> GetMenuCommandsCommands;

		// Context Menu Point
		public static PointD ContextPoint;

		/// <summary>
		/// CachedSelected and CachedDiagramArea form a one-entry cache for SelectedArea: the area
		/// is recomputed only when the selected object differs by reference from the last one seen.
		/// </summary>
		private ModelElement CachedSelected;
		private DiagramArea CachedDiagramArea;

		/// <summary>
		/// Filled lazily by the ModelBuilder property from the current diagram's data context, then
		/// kept for later reads even if the current diagram changes.
		/// </summary>
		private ModelBuilder modelBuilder;

		#region EF

		/// <summary>
		/// Example: selecting a ClassShape recomputes and returns DataClass; asking again with the
		/// same shape returns the cached value without calling GetAreaFromElement. While both
		/// Selected and CachedSelected are null, the field's default value is returned rather than
		/// Unknown.
		/// </summary>
		internal DiagramArea SelectedArea
		{
			get
			{
				if (Selected != CachedSelected)
				{
					CachedDiagramArea = GetAreaFromElement(Selected);
					CachedSelected = Selected;
				}

				return CachedDiagramArea;
			}
		}

		#endregion

		/// <summary>
		/// Maps a selected shape or model element to the DiagramArea used to filter menu commands.
		/// Null or any type not listed yields Unknown. A compartment counts as PropertiesHeader
		/// only when it belongs to a ClassShape and is named DataPropertiesCompartment; any other
		/// compartment stays Unknown.
		/// </summary>
		public static DiagramArea GetAreaFromElement(ModelElement SelectedElement)
		{
			var ret = DiagramArea.Unknown;

			if (SelectedElement != null)
			{
				if (SelectedElement is ORDesignerDiagram)
				{
					return DiagramArea.DataContext;
				}
				else if (SelectedElement is ClassShape)
				{
					return DiagramArea.DataClass;
				}
				else if (SelectedElement is ElementListCompartment)
				{
					var compartment = (ElementListCompartment)SelectedElement;

					if (compartment.ParentShape is ClassShape && compartment.Name == "DataPropertiesCompartment")
					{
						ret = DiagramArea.PropertiesHeader;
					}

					return ret;
				}
				else if (SelectedElement is MemberProperty)
				{
					return DiagramArea.Property;
				}
				else if (SelectedElement is RelatedMethod)
				{
					// A RelatedMethod attached to a class maps to Method for an entity class and
					// Function otherwise; one with no DataClass maps to ScalarMethod.
					var storeProcedure = (RelatedMethod)SelectedElement;

					if (storeProcedure.DataClass != null)
					{
						return storeProcedure.DataClass.IsEntityClass ? DiagramArea.Method : DiagramArea.Function;
					}

					return DiagramArea.ScalarMethod;
				}
				else if (SelectedElement is AssociationConnector)
				{
					return DiagramArea.Association;
				}
				else if (SelectedElement is InheritanceConnector)
				{
					ret = DiagramArea.Inheritance;
				}
			}
			return ret;
		}

		/// <summary>
		/// The base SingleSelection cast to ModelElement, or null when it is not one.
		/// </summary>
		internal ModelElement Selected
		{
			get { return SingleSelection as ModelElement; }
		}

		/// <summary>
		/// Starts from the base list, removes the base add-compartment-item commands by matching
		/// their exact runtime type, looked up by name in the modeling shell assembly, then
		/// registers this designer's commands. Commands built as their own classes go to
		/// MenuService rather than into the returned list. Any failure during registration is
		/// logged and rethrown.
		/// </summary>
		protected override IList<MenuCommand> GetMenuCommands()
		{
			GetMenuCommandsCommands = base.GetMenuCommands();

			//HACK: Delete commands from MenuCommands.
			MenuCommand[] oldCommands = (GetMenuCommandsCommands.Where(o => o.GetType() == typeof(CommandSet).Assembly.GetType("Microsoft.VisualStudio.Modeling.Shell.AddCompartmentShapeItemMenuCommand"))).ToArray();
			// ToArray above snapshots the matches, so removing them from the list here does not
			// disturb the enumeration.
			foreach (MenuCommand command in oldCommands) GetMenuCommandsCommands.Remove(command);

			try
			{
				AddMenuCommand(OnCommandAddClass, Constants.CommandAddClass, DiagramArea.DataContext);
				// Add Property applies to a class shape or its properties header and is visible
				// only while at most one item is selected.
				AddMenuCommand(OnCommandAddProperty, null, null, OnlySingleSelectionStatus, Constants.CommandAddProperty, DiagramArea.DataClass | DiagramArea.PropertiesHeader, null);
				AddMenuCommand(OnCommandAddAssociation, AddAssociationStatus, null, OnlySingleSelectionStatus, Constants.CommandAddAssociation, DiagramArea.DataClass | DiagramArea.DataContext, null);
				AddMenuCommand(OnCommandAddInheritance, AddInheritanceStatus, null, OnlySingleSelectionStatus, Constants.CommandAddInheritance, DiagramArea.DataClass | DiagramArea.DataContext, null);
				MenuService.AddCommand(new ConvertToAssociationMenuCommand(this));

				AddMenuCommand(OnCommandLayoutDiagram, Constants.CommandLayoutDiagram2, DiagramArea.DataContext);

				AddMenuCommand(OnCommandClick, Constants.CommandZoomGroup, DiagramArea.DataContext);
				AddMenuCommand(OnCommandZoomToFit, Constants.CommandZoomFit, DiagramArea.DataContext);
				// One zoom command per entry in CommandZoomLevels; the ZoomLevels value at the
				// same index is stored as its Tag, which GetCommandZoomLevel reads back for
				// zooming and for the check mark. Both arrays are read with the same index, so
				// ZoomLevels must be at least as long.
				for (int i = 0; i < Constants.CommandZoomLevels.Length; i++)
				{
					AddMenuCommand(OnCommandZoomTo, null, CommandZoomToIsChecked, Constants.CommandZoomLevels[i], DiagramArea.DataContext, Constants.ZoomLevels[i]);
				}

				AddMenuCommand(OnCommandViewCode, ViewCodeEnabled, null, ViewCodeVisible, Constants.CommandViewCode,
					DiagramArea.DataClass | DiagramArea.DataContext, null);

				// Cut, Copy and Paste reuse the standard command IDs; Paste also accepts the
				// data-context background, the methods pane background and the properties header
				// as targets.
				AddMenuCommand(OnCommandCut, CopyStatus, StandardCommands.Cut, DiagramArea.DataClass | DiagramArea.Method | DiagramArea.Property | DiagramArea.ResultSet | DiagramArea.ScalarMethod);
				AddMenuCommand(OnCommandCopy, CopyStatus, StandardCommands.Copy, DiagramArea.DataClass | DiagramArea.Method | DiagramArea.Property | DiagramArea.ResultSet | DiagramArea.ScalarMethod);
				AddMenuCommand(OnCommandPaste, PasteStatus, StandardCommands.Paste, DiagramArea.DataClass | DiagramArea.DataContext | DiagramArea.Method | DiagramArea.MethodPaneBackground | DiagramArea.PropertiesHeader | DiagramArea.Property | DiagramArea.ResultSet | DiagramArea.ScalarMethod);

				// When stored procedures are disabled the toggle stays registered, but only for
				// DiagramArea.Unset.
				if (!DesignerOptions.DisableStoreProcedure)
					AddMenuCommand(OnToggleMethodsPane, MethodsPaneStatus, Constants.CommandToggleMethodsPane, DiagramArea.DataContext | DiagramArea.MethodPaneBackground);
				else
					AddMenuCommand(OnToggleMethodsPane, MethodsPaneStatus, Constants.CommandToggleMethodsPane, DiagramArea.Unset);

				MenuService.AddCommand(new UpdateModelMenuCommand(this));
				MenuService.AddCommand(new UpdateDatabaseMenuCommand(this));

				// Move Up and Move Down apply to a selected property; CheckCommandStatus enables
				// each only when the property can move in that direction.
				AddMenuCommand(OnCommandClick, CheckCommandStatus, Constants.CommandMoveUp, DiagramArea.Property);
				AddMenuCommand(OnCommandClick, CheckCommandStatus, Constants.CommandMoveDown, DiagramArea.Property);

				//Diagram commands
				AddMenuCommand(OnCommandClick, null, null, CheckCommandVisible, Constants.CommandCreateDiagramView, DiagramArea.DataContext, null);
				AddMenuCommand(OnCommandClick, null, null, CheckCommandVisible, Constants.CommandCloseDiagramView, DiagramArea.DataContext, null);
				AddMenuCommand(OnCommandClick, null, null, CheckCommandVisible, Constants.CommandAppendDataClasses, DiagramArea.DataContext, null);
				AddMenuCommand(OnCommandClick, CheckCommandStatus, Constants.CommandPreviousDiagramView, DiagramArea.DataContext);
				AddMenuCommand(OnCommandClick, CheckCommandStatus, Constants.CommandNextDiagramView, DiagramArea.DataContext);

				AddMenuCommand(OnCommandClick, null, null, delegate(DataMenuCommand command) { return false; }, Constants.CommandTest, DiagramArea.DataContext, null);

				MenuService.AddCommand(new AddTemplateFileMenuCommand(MenuService));
				MenuService.AddCommand(new OpenTemplatesFolderMenuCommand());
				MenuService.AddCommand(new SaveTemplateMenuCommand());

				MenuService.AddCommand(new ProductAboutMenuCommand());

				MenuService.AddCommand(new SelectAssociationTableCommand(this));
				MenuService.AddCommand(new RefreshAssociationTableCommand(this));
			}
			catch (Exception ex)
			{
				DiagramUtils.LogError(ex);
				throw;
			}

			return GetMenuCommandsCommands;
		}

		public ModelBuilder ModelBuilder
		{
			get
			{
				if (modelBuilder == null)
				{
					var dataContext = DiagramUtils.GetDataContext(CurrentDiagram);
					modelBuilder = dataContext.ModelBuilder;
				}

				return modelBuilder;
			}
		}

		/// <summary>
		/// Shared click handler that branches on the sender's CommandID. The three update IDs throw
		/// NotSupportedException, and an ID with no branch does nothing.
		/// </summary>
		private void OnCommandClick(object sender, EventArgs e)
		{
			_ = ((MenuCommand)sender).CommandID;

			if (((MenuCommand)sender).CommandID == Constants.CommandUpdateModel)
			{
				throw new NotSupportedException();
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandUpdateDataClass)
			{
				throw new NotSupportedException();
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandUpdateTable)
			{
				throw new NotSupportedException();
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandMoveUp)
			{
				// Move Up looks up the property's index in its class's MemberProperty list and
				// does nothing at index 0. Example: moving the property at index 3 puts it at
				// index 2 and selects the item now at 2, which is the moved property.
				var property = (MemberProperty)Selected;
				var dataClass = property.DataClass;
				var index = dataClass.MemberProperty.IndexOf(property);
				if (index == 0)
					return;
				// The move and the reselection share one transaction; if either throws, Commit is
				// skipped and disposing the open transaction discards the change.
				var transaction = dataClass.Store.TransactionManager.BeginTransaction();
				try
				{
					dataClass.MemberProperty.Move(index, index - 1);
					var entity = CurrentDiagram;
					entity.SelectionManager.SelectMemberProperty(dataClass.MemberProperty[index - 1]);
					transaction.Commit();
				}
				finally
				{
					if (transaction != null)
						transaction.Dispose();
				}
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandMoveDown)
			{
				// Move Down mirrors Move Up: the last property, at index Count - 1, stays put;
				// otherwise it moves forward and the item now at index + 1 is selected.
				var property = (MemberProperty)Selected;
				var dataClass = property.DataClass;
				var index = dataClass.MemberProperty.IndexOf(property);
				if (index == dataClass.MemberProperty.Count - 1)
					return;
				var transaction = dataClass.Store.TransactionManager.BeginTransaction();
				try
				{
					dataClass.MemberProperty.Move(index, index + 1);
					var entity = CurrentDiagram;
					entity.SelectionManager.SelectMemberProperty(dataClass.MemberProperty[index + 1]);
					transaction.Commit();
				}
				finally
				{
					if (transaction != null)
						transaction.Dispose();
				}
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandTest)
			{
				DoTest();
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandPreviousDiagramView)
			{
				// Status for the view navigation commands comes from CheckCommandStatus, which
				// enables each only when the document view has a previous or next view.
				CurrentORDesignerDocView.ShowPreviousDiagram();
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandNextDiagramView)
			{
				CurrentORDesignerDocView.ShowNextDiagram();
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandCreateDiagramView)
			{
				// Both view forms are shown modeless with Show, so the handler returns at once.
				CreateDiagramViewForm form = new CreateDiagramViewForm();
				form.Show();
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandCloseDiagramView)
			{
				CurrentORDesignerDocView.CloseCurrentView();
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandAppendDataClasses)
			{
				AppendDataClassesViewForm form = new AppendDataClassesViewForm(CurrentORDesignerDocView.Diagram);
				form.Show();
			}
			else if (((MenuCommand)sender).CommandID == Constants.CommandOpenTemplatesFolder)
			{
				CodeDomProvider provider = DesignUtil.GetCodeDomProvider(this.ServiceProvider, VSProjectUtil.CurrentProject);

				string path = ApplicationInfo.TemplatesPath;
				System.Diagnostics.Process.Start(path);
			}
		}
		private void DoTest()
		{
			IVsDataExplorerConnectionManager ecm = Services.GetService<IVsDataExplorerConnectionManager>();
			if (ecm != null)
			{
				IDictionary<string, IVsDataExplorerConnection> connections = ecm.Connections;
			}
			IVsDataExplorerNodeSelection xx = Services.GetService<IVsDataExplorerNodeSelection>();
			IVsDataExplorerNodeSelection obj = this.ServiceProvider.GetService(typeof(IVsDataExplorerNodeSelection)) as IVsDataExplorerNodeSelection;
			if (obj != null)
			{
			}
			IVsDataViewIconInfo b = Services.GetService<IVsDataViewIconInfo>();
			IVsDataConnectionDialogFactory ff = Services.GetService<IVsDataConnectionDialogFactory>();
			IVsDataViewInfo inf = Services.GetService<IVsDataViewInfo>();
			object svr= Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(IVsDataExplorerNodeSelection));
			object x = this.ServiceProvider.GetService(typeof(IVsDataViewSelectionInfo));
			IVsDataMappedObjectSelection f=Services.GetService<IVsDataMappedObjectSelection>();
		}

		/// <summary>
		/// Close View and Append Data Classes are hidden while the main diagram is current, so they
		/// appear only on additional diagram views. Create Diagram View and the update-model ID are
		/// always hidden; every other ID is visible.
		/// </summary>
		private bool CheckCommandVisible(MenuCommand command)
		{
			if (command.CommandID == Constants.CommandUpdateModel)
			{
				return false;
			}
			if (command.CommandID == Constants.CommandCloseDiagramView || command.CommandID == Constants.CommandAppendDataClasses)
			{
				if (this.CurrentORDesignerDocView.CurrentDiagram == this.CurrentORDesignerDocView.MainDiagram) return false;
			}
			else if (command.CommandID == Constants.CommandCreateDiagramView)
			{
				return false;
			}
			else if (command.CommandID == Constants.CommandSaveTemplate)
			{
				return true;
			}
			return true;
		}

		/// <summary>
		/// Enables Move Down unless the selected property is last, Move Up unless it is first, and
		/// the view navigation commands when a neighbouring view exists. Example: in a class with 3
		/// properties, the one at index 2 gets Move Up but not Move Down. Any other ID returns
		/// false.
		/// </summary>
		private bool CheckCommandStatus(MenuCommand command)
		{
			if (command.CommandID == Constants.CommandMoveDown)
			{
				var property = (MemberProperty)Selected;
				var dataClass = property.DataClass;
				int index = dataClass.MemberProperty.IndexOf(property);
				if (index < dataClass.MemberProperty.Count - 1)
					return true;
			}
			else if (command.CommandID == Constants.CommandMoveUp)
			{
				var property = (MemberProperty)Selected;
				var dataClass = property.DataClass;
				int index = dataClass.MemberProperty.IndexOf(property);
				if (index > 0) return true;
			}
			//Diagram command
			else if (command.CommandID == Constants.CommandPreviousDiagramView)
			{
				return CurrentORDesignerDocView.PreviousView != null;
			}
			else if (command.CommandID == Constants.CommandNextDiagramView)
			{
				return CurrentORDesignerDocView.NextView != null;
			}
			return false;
		}

		/// <summary>
		/// Checked only when a diagram is open, the command carries a zoom Tag, and that value
		/// equals the diagram's current ZoomLevel.
		/// </summary>
		private bool CommandZoomToIsChecked(DataMenuCommand command)
		{
			ORDesignerDiagram dgm = CurrentDiagram;
			int cmdzoom = GetCommandZoomLevel(command);

			return dgm != null && cmdzoom != -1 && dgm.ZoomLevel == cmdzoom;
		}

		/// <summary>
		/// Returns the int stored as Tag by GetMenuCommands, or -1 for any other Tag, which both
		/// callers treat as no zoom level.
		/// </summary>
		private static int GetCommandZoomLevel(DataMenuCommand command)
		{
			if (command.Tag is int) return (int)command.Tag;

			else return -1;
		}

		internal void OnCommandZoomToFit(object sender, EventArgs e)
		{
			var currentDiagram = CurrentDiagram;
			if (currentDiagram != null)
			{
				currentDiagram.ZoomToFit();
			}
		}

		/// <summary>
		/// With a recorded ContextPoint the zoom is applied around that point; with an empty point
		/// ZoomLevel is set directly.
		/// </summary>
		internal void OnCommandZoomTo(object sender, EventArgs e)
		{
			DataMenuCommand command = (DataMenuCommand)sender;
			ORDesignerDiagram dgm = CurrentDiagram;
			int cmdzoom = GetCommandZoomLevel(command);

			if (dgm != null && cmdzoom != -1)
			{
				if (!ContextPoint.IsEmpty)
				{
					dgm.SetZoomLevel(cmdzoom, ContextPoint);
				}
				else
				{
					dgm.ZoomLevel = cmdzoom;
				}
			}
		}

		/// <summary>
		/// Hidden in web projects, whatever is selected.
		/// </summary>
		private static bool ViewCodeVisible(DataMenuCommand command)
		{
			return !MyProjectUtil.IsWebProject();
		}

		/// <summary>
		/// Enabled only when the data context has a code file helper that allows changes.
		/// </summary>
		private bool ViewCodeEnabled(DataMenuCommand command)
		{
			var dataContext = CurrentDiagram.ModelElement;
			return dataContext != null && dataContext.CodeFileHelper != null && dataContext.CodeFileHelper.EnableChanges;
		}

		/// <summary>
		/// Visits every selected item: a class shape opens or selects that class in the code file
		/// by its model name, and the diagram itself does the same for the data context, passing
		/// true as the second argument only in that case. Other selected kinds are ignored.
		/// </summary>
		internal void OnCommandViewCode(object sender, EventArgs e)
		{
			if (CurrentDiagram != null && this.CurrentSelection.Count > 0)
			{
				var dataContext = CurrentDiagram.ModelElement;

				foreach (var current in this.CurrentSelection)
				{
					if (current is ClassShape)
					{
						var item = (current as ClassShape).ModelElement;
						if (item != null) { dataContext.CodeFileHelper.CreateOrSelectClass(item.Name, false); }
					}
					else if (current is ORDesignerDiagram)
					{
						dataContext.CodeFileHelper.CreateOrSelectClass(dataContext.Name, true);
					}
				}
			}
		}

		/// <summary>
		/// Besides enabling the command, this status callback rewrites the menu text to Hide or
		/// Show according to the methods pane's current visibility.
		/// </summary>
		private bool MethodsPaneStatus(DataMenuCommand command)
		{
			string text = this.CurrentORDesignerDocView.DesignerContainer.MethodsPaneVisible ? ResourceStrings.Command_HideMethodsPane : ResourceStrings.Command_ShowMethodsPane;
			command.Text = text;
			return true;
		}

		internal void OnToggleMethodsPane(object sender, EventArgs e)
		{
			this.CurrentORDesignerDocView.DesignerContainer.MethodsPaneVisible = !this.CurrentORDesignerDocView.DesignerContainer.MethodsPaneVisible;
		}

		private bool PasteStatus(DataMenuCommand command)
		{
			//Determine whether paste is enabled
			IDataObject data = Clipboard.GetDataObject();

			// Formats are tried in order: a toolbox item the current diagram can merge wins; then
			// a data source reference, allowed by DragDropHelper given whether a class is
			// selected; anything else falls to ClipboardUtils.CanPaste with the current class
			// shape.
			if (IsSupportedToolboxItem(data))
			{
				return true;
			}

			DataClass currentClass = this.CurrentClass;
			if (DSRef.IsSupported(data))
			{
				return DragDropHelper.ShouldAllowDrop(data, currentClass != null, false);
			}
			else
			{
				ORDesignerDiagram dgm = this.CurrentDiagram;
				ClassShape currentClassShape = this.CurrentClassShape;
				return dgm != null && ClipboardUtils.CanPaste(data, dgm, currentClassShape);
			}
		}

		/// <summary>
		/// After the base select-all, narrows the diagram's selection to the shapes
		/// FilterSelectionToClasses returns; a null result leaves the base selection in place.
		/// </summary>
		protected override void ProcessOnMenuSelectAllCommand()
		{
			base.ProcessOnMenuSelectAllCommand();

			ORDesignerDiagram dgm = this.CurrentDiagram;

			if (dgm != null)
			{
				DiagramItemCollection items = DragDropHelper.FilterSelectionToClasses(dgm);

				if (items != null)
				{
					dgm.SelectionManager.SelectedShapes.Set(items);
				}
			}
		}

		/// <summary>
		/// Select All is shown only when SelectedArea overlaps DataContext or MethodPaneBackground,
		/// tested with a bitwise AND of the flags. If the base left it enabled, it is disabled when
		/// the data context holds no entity classes.
		/// </summary>
		protected override void ProcessOnStatusSelectAllCommand(MenuCommand command)
		{
			base.ProcessOnStatusSelectAllCommand(command);
			if (command != null)
			{
				DiagramArea isSelectAllEnabled = DiagramArea.DataContext | DiagramArea.MethodPaneBackground;

				bool isEnabled = (this.SelectedArea & isSelectAllEnabled) != 0;
				command.Visible = isEnabled;

				if (command.Enabled)
				{
					ORDesignerDiagram dgm = this.CurrentDiagram;

					if (dgm != null)
					{
						DataContext context = dgm.ModelElement;

						if (context != null) //does not contains leaf items
							if (!context.ContainsEntityClasses)
								command.Enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// On the main diagram, Delete either edits text in an active in-place editor or falls back
		/// to the base delete. On any other diagram view it deletes only the selected class shapes,
		/// in one transaction, leaving other selected items alone.
		/// </summary>
		protected override void ProcessOnMenuDeleteCommand()
		{
			if (CurrentORDesignerDocView.CurrentDiagram == CurrentORDesignerDocView.MainDiagram)
			{
				InPlaceTextEditor textEditor = InPlaceTextEditor.Instance;
				if (textEditor.InUse)
				{
					// Removes the selected text by joining the parts before and after the
					// selection, then puts the caret at the old selection start. Example: "abcdef"
					// with SelectionStart 2 and SelectionLength 2 gives before "ab", afterLength 6
					// - 2 - 2 = 2, after "ef", and the result "abef" with the caret at 2. With no
					// selection the text is unchanged.
					TextBox box = textEditor.EditorControl;
					string text = box.SelectedText;
					string fullText = box.Text;
					int selectionStart = box.SelectionStart;
					int afterLength = box.Text.Length - box.SelectionLength - box.SelectionStart;
					string before = string.Empty;
					string after = string.Empty;
					if (selectionStart > 0)
						before = fullText.Substring(0, selectionStart);
					if (afterLength > 0)
						after = fullText.Substring(box.SelectionStart + box.SelectionLength, afterLength);
					box.Text = before + after;
					box.SelectionStart = selectionStart;
				}
				else
				{
					base.ProcessOnMenuDeleteCommand();
				}
			}
			else if (base.CurrentDocumentSelection.Count > 0)
			{
				using (Transaction transaction = base.CurrentDocData.Store.TransactionManager.BeginTransaction("DeleteTransaction"))
				{
					// ToList copies the selected shapes before the designer selection is cleared
					// below, so the list stays fixed while the shapes are deleted.
					List<ClassShape> classShapes = CurrentDocumentSelection.Cast<Object>().Where(o => o is ClassShape).Cast<ClassShape>().ToList();
					DiagramDocView view = CurrentDocView;

					if (view != null)
					{
						if (view.SelectionCount > 0)
						{
							view.CurrentDesigner.Selection.Clear();
						}
					}
					classShapes.ForEach(o => o.Delete());
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// True only for a clipboard toolbox item whose prototype the current diagram can merge.
		/// </summary>
		internal bool IsSupportedToolboxItem(IDataObject data)
		{
			ModelingToolboxItem item = GetToolboxItemFromClipboard(data);
			return item != null && CanPasteToolboxItem(item, CurrentDiagram);
		}

		/// <summary>
		/// Each object in the chain is null-checked before asking the diagram's ElementOperations
		/// whether the item's prototype can be merged.
		/// </summary>
		internal static bool CanPasteToolboxItem(ModelingToolboxItem item, Diagram diagram)
		{
			return item != null && diagram != null && diagram.ElementOperations != null && item.Prototype != null &&
				diagram.ElementOperations.CanMergeElementGroupPrototype(diagram, item.Prototype);
		}

		/// <summary>
		/// Returns null for null data, a missing toolbox service, non-toolbox data, or a toolbox
		/// item that is not a ModelingToolboxItem.
		/// </summary>
		internal static ModelingToolboxItem GetToolboxItemFromClipboard(IDataObject data)
		{
			var svc = Services.IToolboxService;

			if (data != null && svc != null && svc.IsToolboxItem(data))
			{
				return svc.DeserializeToolboxItem(data) as ModelingToolboxItem;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// With an in-place editor active, the paste goes to its text box. Otherwise a toolbox item
		/// is dropped onto the diagram; failing that, a data source reference is dropped at
		/// ContextPoint if allowed, and then the clipboard is pasted as model content if
		/// ClipboardUtils accepts it, so both of those steps can run for one paste.
		/// InternalException is shown in a message box; other errors are logged and rethrown.
		/// </summary>
		internal void OnCommandPaste(object sender, EventArgs e)
		{
			InPlaceTextEditor textEditor = InPlaceTextEditor.Instance;
			if (textEditor.InUse)
			{
				textEditor.EditorControl.Paste();
			}
			else
			{
				ORDesignerDiagram dgm = this.CurrentDiagram;
				if (dgm != null)
				{
					DataClass currentClass = this.CurrentClass;
					try
					{
						IDataObject data = Clipboard.GetDataObject();

						if (!DoToolboxItemPaste(data))
						{
							if (DragDropHelper.ShouldAllowDrop(data, currentClass != null, false))
							{
								DSRef d = new DSRef(data);
								dgm.Dragger.SetDropPoint(ContextPoint);
								DragDropHelper.DoDrop(d, dgm, currentClass);
							}

							ClassShape currentClassShape = this.CurrentClassShape;

							if (ClipboardUtils.CanPaste(data, dgm, currentClassShape))
							{
								ClipboardUtils.PasteWithArrange(data, dgm, currentClassShape, ContextPoint);
							}
						}
					}
					catch (InternalException exception)
					{
						DesignUtils.ShowMessageBox(exception.Message, null, MessageBoxIcon.Hand);
					}
					catch (Exception exception)
					{
						DiagramUtils.LogError(exception);
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Shape of the selected element's class on the current diagram, as resolved by
		/// DiagramUtils.GetClassShape.
		/// </summary>
		private ClassShape CurrentClassShape
		{
			get
			{
				return DiagramUtils.GetClassShape(Selected, CurrentDiagram);
			}
		}

		/// <summary>
		/// Replays a toolbox item as a drag-and-drop at ContextPoint: the point is converted from
		/// world coordinates to device coordinates of the main client view, then to screen
		/// coordinates through the designer container, wrapped in a copy DragEventArgs and passed
		/// to the diagram's OnDragDrop. Returns false without acting when there is no toolbox item
		/// or any view object is missing, so OnCommandPaste goes on to try other formats.
		/// </summary>
		internal bool DoToolboxItemPaste(IDataObject data)
		{
			ModelingToolboxItem item = GetToolboxItemFromClipboard(data);

			if (item == null)
			{
				return false;
			}

			if (CurrentDiagram == null || CurrentDiagram.SelectionManager == null
				|| CurrentDiagram.SelectionManager.MainDiagramClientView == null || CurrentORDesignerDocView == null
				|| CurrentORDesignerDocView.DesignerContainer == null)
			{
				return false;
			}

			DiagramClientView view = CurrentDiagram.SelectionManager.MainDiagramClientView;

			System.Drawing.Point pt = view.WorldToDevice(ContextPoint);
			pt = CurrentORDesignerDocView.DesignerContainer.PointToScreen(pt);

			DragEventArgs e = new DragEventArgs(data, 0, pt.X, pt.Y, DragDropEffects.Copy, DragDropEffects.Copy);

			DiagramDragEventArgs dragEvent = DragDropHelper.ToDiagramDragEventArgs(e, item.Prototype, CurrentDiagram);

			CurrentDiagram.OnDragDrop(dragEvent);

			return true;
		}

		/// <summary>
		/// Copy and Cut follow one pattern: text operations go to an active in-place editor,
		/// otherwise the diagram is handed to ClipboardUtils when it has a model element.
		/// </summary>
		internal void OnCommandCopy(object sender, EventArgs e)
		{
			InPlaceTextEditor textEditor = InPlaceTextEditor.Instance;
			if (textEditor.InUse)
			{
				textEditor.EditorControl.Copy();
			}
			else
			{
				ORDesignerDiagram dgm = this.CurrentDiagram;

				if (dgm != null && dgm.ModelElement != null)
				{
					ClipboardUtils.Copy(dgm);
				}
			}
		}

		/// <summary>
		/// Enabled when a diagram with a model element is open and ClipboardUtils.CanCopy accepts
		/// its selection manager.
		/// </summary>
		internal bool CopyStatus(DataMenuCommand command)
		{
			ORDesignerDiagram dgm = this.CurrentDiagram;
			return dgm != null && dgm.ModelElement != null && ClipboardUtils.CanCopy(dgm.SelectionManager);
		}

		internal void OnCommandCut(object sender, EventArgs e)
		{
			InPlaceTextEditor textEditor = InPlaceTextEditor.Instance;
			if (textEditor.InUse)
			{
				textEditor.EditorControl.Cut();
			}
			else
			{
				ORDesignerDiagram dgm = this.CurrentDiagram;

				if (dgm != null && dgm.ModelElement != null)
				{
					ClipboardUtils.Cut(dgm);
				}
			}
		}

		internal void OnCommandLayoutDiagram(object sender, EventArgs e)
		{
			ORDesignerDiagram dgm = CurrentDiagram;
			if (dgm != null)
			{
				dgm.AutoLayoutDiagram();
			}
		}

		/// <summary>
		/// The class comes from the selection, which may be the class shape or its properties
		/// header; DiagramUtils adds the new property and selects it.
		/// </summary>
		public void OnCommandAddProperty(object sender, EventArgs e)
		{
			DataClass currentClass = this.CurrentClass;
			ORDesignerDiagram dgm = this.CurrentDiagram;

			DiagramUtils.AddAndSelectNewProperty(currentClass, dgm);
		}

		/// <summary>
		/// Enabled only when the data context reports ContainsTwoEntityClasses.
		/// </summary>
		private bool AddInheritanceStatus(DataMenuCommand command)
		{
			DataContext dataContext = this.CurrentDiagram.ModelElement;
			return dataContext != null && dataContext.ContainsTwoEntityClasses;
		}

		/// <summary>
		/// With a class selected, the inheritance dialog starts from that class; from the diagram
		/// background it opens for the whole data context.
		/// </summary>
		internal void OnCommandAddInheritance(object sender, EventArgs e)
		{
			DataClass currentClass = this.CurrentClass;
			if (currentClass != null)
			{
				NewInheritanceDialog.CreateInheritanceFrom(currentClass);
			}
			else
			{
				ORDesignerDiagram dgm = this.CurrentDiagram;

				if (dgm != null && dgm.ModelElement != null)
				{
					NewInheritanceDialog.CreateInheritance(dgm.ModelElement);
				}
			}
		}

		/// <summary>
		/// Visible when zero or one item is selected.
		/// </summary>
		private bool OnlySingleSelectionStatus(DataMenuCommand command)
		{
			return base.CurrentSelection.Count <= 1;
		}

		/// <summary>
		/// A selected class with no properties disables Add Association; otherwise it is enabled
		/// when the data context contains entity classes.
		/// </summary>
		private bool AddAssociationStatus(DataMenuCommand command)
		{
			DataContext dataContext = this.CurrentDiagram.ModelElement;

			DataClass currentClass = this.CurrentClass;
			if (currentClass != null && currentClass.MemberProperty.Count == 0)
			{
				return false;
			}

			return dataContext != null && dataContext.ContainsEntityClasses;
		}

		/// <summary>
		/// Builds the association editor for the selected class or, with none, for the data
		/// context, shows it modally and disposes it afterwards; nothing is shown when neither
		/// applies.
		/// </summary>
		internal void OnCommandAddAssociation(object sender, EventArgs e)
		{
			DataClass currentClass = this.CurrentClass;
			Form form = null;

			if (currentClass != null)
			{
				form = AssociationEditorDialog.Create(currentClass);
			}
			else
			{
				ORDesignerDiagram dgm = this.CurrentDiagram;

				if (dgm != null && dgm.ModelElement != null)
				{
					form = AssociationEditorDialog.Create(dgm.ModelElement);
				}
			}

			if (form != null)
			{
				form.ShowDialog();
				form.Dispose();
			}
		}

		/// <summary>
		/// Class behind the current selection, as resolved by DiagramUtils.GetDataClass.
		/// </summary>
		private DataClass CurrentClass
		{
			get
			{
				return DiagramUtils.GetDataClass(Selected);
			}
		}

		/// <summary>
		/// The drop point is set to ContextPoint before tracking starts, and the empty table is
		/// added inside the tracking scope, which is disposed before the selection step. The new
		/// class is selected only if it exists and has not been deleted.
		/// </summary>
		internal void OnCommandAddClass(object sender, EventArgs e)
		{
			ORDesignerDiagram dgm = this.CurrentDiagram;

			if (dgm != null && dgm.ModelElement != null && dgm.ModelElement.ModelBuilder != null)
			{
				ModelBuilder builder = dgm.ModelElement.ModelBuilder;

				dgm.Arranger.DropPoint = ContextPoint;
				DataClass dataClass;
				using (dgm.Arranger.BeginTracking())
				{
					dataClass = builder.AddEmptyDataTable();
				}

				if (dataClass != null && !dataClass.IsDeleted)
					dgm.SelectionManager.SelectModelElement(dataClass);
			}
		}

		/// <summary>
		/// The document view's current diagram cast to ORDesignerDiagram, or null when it is of
		/// another type.
		/// </summary>
		internal ORDesignerDiagram CurrentDiagram
		{
			get { return CurrentORDesignerDocView.CurrentDiagram as ORDesignerDiagram; }
		}

		/// <summary>
		/// The overloads fill omitted callbacks and the Tag with null and all lead to the last one,
		/// which builds a DataMenuCommand bound to this command set and the given area and appends
		/// it to GetMenuCommandsCommands.
		/// </summary>
		private void AddMenuCommand(EventHandler handler, CommandID command, DiagramArea area)
		{
			AddMenuCommand(handler, null, null, command, area, null);
		}

		private void AddMenuCommand(EventHandler handler, Func<DataMenuCommand, bool> enabledStatusHandler, CommandID command, DiagramArea area)
		{
			AddMenuCommand(handler, enabledStatusHandler, null, command, area, null);
		}

		private void AddMenuCommand(EventHandler handler, Func<DataMenuCommand, bool> enabledStatusHandler, Func<DataMenuCommand, bool> checkedStatusHandler, CommandID command, DiagramArea area, object Tag)
		{
			AddMenuCommand(handler, enabledStatusHandler, checkedStatusHandler, null, command, area, Tag);
		}

		private void AddMenuCommand(EventHandler handler, Func<DataMenuCommand, bool> enabledStatusHandler, Func<DataMenuCommand, bool> checkedStatusHandler, Func<DataMenuCommand, bool> visibleStatusHandler, CommandID command, DiagramArea area, object Tag)
		{
			var dataCommand = new DataMenuCommand(this, handler, enabledStatusHandler, checkedStatusHandler, visibleStatusHandler, area, command);
			// Tag carries per-command data, such as the zoom level read by GetCommandZoomLevel.
			dataCommand.Tag = Tag;
			GetMenuCommandsCommands.Add(dataCommand);
		}

		public ORDesignerCommandSet(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		private partial class SaveTemplateMenuCommand : OleMenuCommand
		{
			public SaveTemplateMenuCommand()
				: base(OnCommandClick, Constants.CommandSaveTemplate, MenuStrings.CopyToLannoToTemplatesFolder)
			{
			}

			/// <summary>
			/// Wraps a native window handle in a NativeWindow through AssignHandle.
			/// </summary>
			private static System.Windows.Forms.NativeWindow GetWindowFromHost(int hwnd)
			{
				NativeWindow window = null;
				IntPtr ptr = new IntPtr(hwnd);
				try
				{
					NativeWindow hostWindow = new NativeWindow();
					hostWindow.AssignHandle(ptr);
					window = hostWindow;
				}
				finally
				{
					ptr = IntPtr.Zero;
				}
				return window;
			}

			/// <summary>
			/// Shown only when the active document's name ends in .tt, compared case-insensitively;
			/// visibility is recomputed each time OleStatus is read.
			/// </summary>
			public override int OleStatus
			{
				get
				{
					DTE dte = Services.GetService<DTE>();
					if (dte != null && dte.ActiveDocument != null && dte.ActiveDocument.Name.EndsWith(".tt", StringComparison.CurrentCultureIgnoreCase))
					{
						this.Visible = true;
					}
					else
					{
						this.Visible = false;
					}

					return base.OleStatus;
				}
			}
		}

		private class UpdateDatabaseMenuCommand : DataMenuCommand
		{
			/// <summary>
			/// Kept because the static click handler gets only the command as sender and reaches
			/// the outer command set through it.
			/// </summary>
			private readonly ORDesignerCommandSet commandSet;
			public UpdateDatabaseMenuCommand(ORDesignerCommandSet commandSet)
				: base(commandSet, OnCommandClick, null, null, null
				, DiagramArea.DataContext,
				Constants.CommandUpdateDatabase, MenuStrings.UpdateDatabaseFromModel)
			{
				this.commandSet = commandSet;
			}
			/// <summary>
			/// Opens the update form in the model-to-database direction for the current diagram's
			/// data context. The form title is the menu text with ampersand accelerator markers
			/// removed, so a text such as "&amp;Update" becomes "Update".
			/// </summary>
			private static void OnCommandClick(object sender, EventArgs args)
			{

				var commandSet = ((UpdateDatabaseMenuCommand)sender).commandSet;
				ORDesignerDiagram diagram = commandSet.CurrentDiagram;
				DataContext dataContext = DiagramUtils.GetDataContext(diagram);

				// EnsureConnected runs before SchemaServer is read, which both the form and the
				// later connection lookup use.
				dataContext.MyDataSource.EnsureConnected();

				var database = dataContext.MyDataSource.SchemaServer;
				var updateModelForm = new UpdateModelForm(dataContext, database, UpdateModelForm.Direction.ModelToDatabase);
				updateModelForm.Text = ((UpdateDatabaseMenuCommand)sender).Text.Replace("&", string.Empty);

				if (updateModelForm.ShowDialog() == DialogResult.OK)
				{
					// After a successful update, the matching Server Explorer connection node is
					// refreshed here on the UI thread; a connection that cannot be found is skipped,
					// and a failed refresh is ignored, as the update itself is done.
					try
					{ 
						IVsDataExplorerConnectionManager ecm = Services.IVsDataExplorerConnectionManager;
						IVsDataExplorerConnection conn=ecm.FindConnection(database.Connection.Provider, database.Connection.EncryptedConnectionString, true);
						if(conn!=null)conn.ConnectionNode.Refresh();
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private class UpdateModelMenuCommand : DataMenuCommand
		{
			private readonly ORDesignerCommandSet commandSet;
			public UpdateModelMenuCommand(ORDesignerCommandSet commandSet)
				: base(commandSet, OnCommandClick, null, null, null
				, DiagramArea.DataContext,
				Constants.CommandUpdateModel, MenuStrings.UpdateModelFromDatabase)
			{
				this.commandSet = commandSet;
			}
			/// <summary>
			/// Same flow as the database command, in the database-to-model direction, with nothing
			/// done after the dialog closes.
			/// </summary>
			private static void OnCommandClick(object sender, EventArgs args)
			{
				var commandSet = ((UpdateModelMenuCommand)sender).commandSet;
				ORDesignerDiagram diagram = commandSet.CurrentDiagram;
				DataContext dataContext = DiagramUtils.GetDataContext(diagram);

				dataContext.MyDataSource.EnsureConnected();

				var database = dataContext.MyDataSource.SchemaServer;
				var updateModelForm = new UpdateModelForm(dataContext, database, UpdateModelForm.Direction.DatabaseToModel);
				updateModelForm.Text = ((UpdateModelMenuCommand)sender).Text.Replace("&", string.Empty);
				updateModelForm.ShowDialog();
			}
		}

		private class ProductAboutMenuCommand : OleMenuCommand
		{
			public ProductAboutMenuCommand()
				: base(OnCommandClick, Constants.CommandAbout, "Visual Entity")
			{
			}

			/// <summary>
			/// Shows the license form modally.
			/// </summary>
			private static void OnCommandClick(object sender, EventArgs args)
			{
				new LicenseForm().ShowDialog();
			}
		}

		private partial class AddTemplateFileMenuCommand : OleMenuCommand
		{
			/// <summary>
			/// Collects .tt files from the three template folders, skipping folders that do not
			/// exist, and registers one FileMenuCommand per file with MenuService.
			/// </summary>
			public AddTemplateFileMenuCommand(IMenuCommandService MenuService)
				: base(OnCommandClick, Constants.CommandLannoToTemplate)
			{
				#region EF
				List<System.IO.FileInfo> fileInfos = new List<System.IO.FileInfo>();
				string[] templateDirs = new string[] { ApplicationInfo.TemplatesPath, ApplicationInfo.CSTemplatePath, ApplicationInfo.VBTemplatePath };
				// The suffix test on f.Name is case-sensitive, so a file ending in .TT is not
				// picked up.
				templateDirs.Select(o => new System.IO.DirectoryInfo(o)).Where(o => o.Exists).Select(o => o.GetFiles().Where(f => f.Name.EndsWith(".tt"))).ToList().ForEach(fileInfos.AddRange);
				#endregion

				int baseStartID = Constants.CommandLannoToTemplate.ID;

				for (int i = 0; i < fileInfos.Count; ++i)
				{
					System.IO.FileInfo fileInfo = fileInfos[i];
					// IDs count up from the base command's ID plus one. Example: with base ID 100
					// and three files, the IDs are 101, 102 and 103, in folder order then
					// file-listing order.
					CommandID id = new CommandID(Constants.guidCmdSet, baseStartID + i + 1);
					LanguageType type;
					// Language comes from the containing folder's name ending in CS or VB;
					// anything else gets None.
					if (fileInfo.DirectoryName.EndsWith("CS")) type = LanguageType.CSharp;
					else if (fileInfo.DirectoryName.EndsWith("VB")) type = LanguageType.VB;
					else type = LanguageType.None;
					FileMenuCommand command = new FileMenuCommand(OnCommandClick, id, fileInfo, type);
					command.BeforeQueryStatus += new EventHandler(command_BeforeQueryStatus);
					MenuService.AddCommand(command);
				}
			}

			/// <summary>
			/// Hides a C# template unless the current code provider is C#, and a VB template unless
			/// it is VB; None-typed templates stay visible.
			/// </summary>
			void command_BeforeQueryStatus(object sender, EventArgs e)
			{
				FileMenuCommand command = sender as FileMenuCommand;
				LanguageType type = ((FileMenuCommand)sender).Type;
				var provider = LannoTo.ORDesigner.VSDesignerWrap.DesignUtil.GetCodeDomProvider();
				if (type == LanguageType.VB && !CodeGenUtils.IsVBCodeProvider(provider)) command.Visible = false;
				else if (type == LanguageType.CSharp && !CodeGenUtils.IsCSharpCodeProvider(provider)) command.Visible = false;
				else
				{
					command.Visible = true;
				}
			}

			/// <summary>
			/// Forces this parent command visible every time OleStatus is read.
			/// </summary>
			public override int OleStatus
			{
				get
				{
					Visible = true;
					return base.OleStatus;
				}
			}

			/// <summary>
			/// For a line containing &lt;#@ that also contains the marker text checked below in any
			/// case, replaces an existing requires="ModelFile='...'" value with fileName, or
			/// appends one when absent; any other line returns null. Example:
			/// requires="ModelFile='old.edmx'" becomes requires="ModelFile='new.edmx'" for fileName
			/// new.edmx.
			/// </summary>
			private static string SetModelFileName(string line, string fileName)
			{
				if (System.Text.RegularExpressions.Regex.IsMatch(line, @"\s*<#@"))
				{
					if (line.IndexOf("VisualEntity", StringComparison.CurrentCultureIgnoreCase) >= 0)
					{
						System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"requires=""ModelFile='\S+'""", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
						System.Text.RegularExpressions.Match match = regex.Match(line);
						if (match.Success)
						{
							line = regex.Replace(line, string.Format(@"requires=""ModelFile='{0}'""", fileName));
						}
						else
						{
							line += string.Format(@"requires=""ModelFile='{0}'""", fileName);
						}

						return line;
					}
				}

				return null;
			}
		}

		private class OpenTemplatesFolderMenuCommand : OleMenuCommand
		{
			public OpenTemplatesFolderMenuCommand()
				: base(OnCommandClick, Constants.CommandOpenTemplatesFolder, GetText())
			{
			}

			private static string GetText()
			{
				return LannoTo.ORDesigner.Properties.Resources.OpenTemplatesFolder;
			}

			/// <summary>
			/// Hands the templates folder path to Process.Start.
			/// </summary>
			private static void OnCommandClick(object sender, EventArgs args)
			{
				string path = ApplicationInfo.TemplatesPath;
				System.Diagnostics.Process.Start(path);
			}
		}

		private enum LanguageType
		{
			CSharp,
			VB,
			None
		}

		/// <summary>
		/// Menu command carrying a template file and its inferred language, with the file name as
		/// its text; command_BeforeQueryStatus reads Type to decide visibility.
		/// </summary>
		private class FileMenuCommand : OleMenuCommand
		{
			public FileMenuCommand(EventHandler invokeHandler, CommandID id, System.IO.FileInfo file, LanguageType languageType)
				: base(invokeHandler, id, file.Name)
			{
				FileInfo = file;
				Type = languageType;
			}

			internal LanguageType Type { get; private set; }

			internal System.IO.FileInfo FileInfo { get; private set; }
		}

		private class ConvertToAssociationMenuCommand : DataMenuCommand
		{
			private readonly ORDesignerCommandSet commandSet;

			public ConvertToAssociationMenuCommand(ORDesignerCommandSet commandSet)
				: base(commandSet, OnClick, CheckEnable, null, CheckVisible, DiagramArea.DataClass, Constants.CommandConvertToAssociation)
			{
				this.commandSet = commandSet;
			}

			/// <summary>
			/// Shown only when the framework setting is Entity Framework.
			/// </summary>
			private static bool CheckVisible(DataMenuCommand menuCommand)
			{
				var framework = DslUtility.Framework;
				if (framework == global::LannoTo.CodeGenerator.Framework.EntityFramework)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			/// <summary>
			/// Enabled when the selected class has exactly two parent associations, which OnClick
			/// reads as the two ends of the new association.
			/// </summary>
			private static bool CheckEnable(DataMenuCommand menuCommand)
			{
				DataClass item = ((ConvertToAssociationMenuCommand)menuCommand).commandSet.CurrentClass;
				if (item.AssociationsToAllParents.Count == 2)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			/// <summary>
			/// Replaces a class linking two parents with a many-to-many association between those
			/// parents. In the callback, the association takes its source and target keys from the
			/// FKTarget of the two old associations and its table name from the class Source or, if
			/// empty, its Name. The class's properties are copied into a list before it is deleted;
			/// a new non-entity class, named from ManyToManyAssociationTable made unique among the
			/// context's elements, receives them and becomes the association's table. The
			/// transaction is then committed, or rolled back and the error rethrown.
			/// </summary>
			private static void OnClick(object sender, EventArgs args)
			{
				DataClass dataClass = ((ConvertToAssociationMenuCommand)sender).commandSet.CurrentClass;
				var associations = dataClass.AssociationsToAllParents;
				Association association1 = associations[0];
				Association association2 = associations[1];
				DataClass parent1 = association1.Parent;
				DataClass parent2 = association2.Parent;
				ModelBuilder.AddAssociation(parent1, parent2, false,
					delegate (Transaction tran, Association assoc)
					{
						DataContext context = DiagramUtils.CurrentDiagram.ModelElement;
						assoc.FKSource = association1.FKTarget;
						assoc.FKTarget = association2.FKTarget;
						assoc.TableName = string.IsNullOrEmpty(dataClass.Source) ? dataClass.Name : dataClass.Source;
						assoc.Cardinality = CardinalityEnum.ManyToMany;
						assoc.IsForeignKey = false;
						assoc.SetDefaultMemberNames();
						var propertys = dataClass.MemberProperty.ToList();
						dataClass.Delete();
						StringBuilder builder = new StringBuilder("ManyToManyAssociationTable");
						NamingUtils.MakeUniqueNameFromNamedElement(builder, context.Elements);
						DataClass newClass = context.ModelBuilder.AddEmptyDataTable();
						newClass.IsEntityClass = false;
						newClass.Name = builder.ToString();
						newClass.Source = dataClass.Source;
						newClass.MemberProperty.AddRange(propertys);
						assoc.DataClassName = newClass.Name;
						assoc.TableDataClass = newClass;
						try
						{
							tran.Commit();
						}
						catch
						{
							tran.Rollback();
							throw;
						}
					});
			}
		}

		private class SelectAssociationTableCommand : DataMenuCommand
		{
			private readonly ORDesignerCommandSet commandSet;

			public SelectAssociationTableCommand(ORDesignerCommandSet commandSet)
				: base(commandSet, OnClick, CheckEnable, null, CheckVisible, DiagramArea.Association, Constants.CommandSelectAssociationTable)
			{
				this.commandSet = commandSet;
			}

			/// <summary>
			/// Shown only under Entity Framework; CheckEnable always enables it once shown.
			/// </summary>
			private static bool CheckVisible(DataMenuCommand arg)
			{
				var framework = DslUtility.Framework;
				if (framework == global::LannoTo.CodeGenerator.Framework.EntityFramework)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			private static bool CheckEnable(DataMenuCommand arg)
			{
				return true;
			}

			/// <summary>
			/// Uses the association's child class, or the parent when there is no child, to connect
			/// its data source and show a table picker. On OK, a non-entity data class built from
			/// the chosen table's columns becomes the association's table and TableName is set, all
			/// in one transaction that is rolled back and rethrown on failure.
			/// </summary>
			private static void OnClick(object sender, EventArgs e)
			{
				AssociationConnector connector = (AssociationConnector)((CommandSetLibrary)((SelectAssociationTableCommand)sender).commandSet).SingleSelection;
				Association association = connector.ModelElement;
				var deepdataClass = association.Child ?? association.Parent;
				deepdataClass.DataContext.MyDataSource.EnsureConnected();
				var form = new NHSelectTableForm(deepdataClass.DataContext.MyDataSource.SchemaServer);
				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
				{
					IDBSchemaTable table = form.SelectedTable;
					using (var tran = deepdataClass.Store.TransactionManager.BeginTransaction())
					{
						try
						{
							association.TableDataClass = deepdataClass.DataContext.ModelBuilder.AddDataTable("ManyToManyAssociationTable", table.Columns, table, table.Name);
							association.TableDataClass.IsEntityClass = false;
							association.TableName = table.Name;
							tran.Commit();
						}
						catch (Exception)
						{
							tran.Rollback();
							throw;
						}
					}
				}
			}
		}

		private class RefreshAssociationTableCommand : DataMenuCommand
		{
			private readonly ORDesignerCommandSet commandSet;

			public RefreshAssociationTableCommand(ORDesignerCommandSet commandSet)
				: base(commandSet, OnClick, CheckEnable, null, CheckVisible, DiagramArea.Association, Constants.CommandRefreshAssociationTable)
			{
				this.commandSet = commandSet;
			}

			/// <summary>
			/// Shown only under Entity Framework; CheckEnable always enables it once shown.
			/// </summary>
			private static bool CheckVisible(DataMenuCommand arg)
			{
				var framework = DslUtility.Framework;
				if (framework == global::LannoTo.CodeGenerator.Framework.EntityFramework)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			private static bool CheckEnable(DataMenuCommand arg)
			{
				return true;
			}

			/// <summary>
			/// Resolves the association's data class the same way as SelectAssociationTableCommand,
			/// connects its data source and shows the table picker.
			/// </summary>
			private static void OnClick(object sender, EventArgs e)
			{
				var connector = (AssociationConnector)((RefreshAssociationTableCommand)sender).commandSet.Selected;
				var association = connector.ModelElement;
				var dataClass = association.Child ?? association.Parent;
				dataClass.DataContext.MyDataSource.EnsureConnected();
				var form = new NHSelectTableForm(dataClass.DataContext.MyDataSource.SchemaServer);
				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
				{
					IDBSchemaTable table = form.SelectedTable;
				}
			}
		}
	}
}
