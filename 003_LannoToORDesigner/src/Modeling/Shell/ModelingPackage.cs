/*
 * An abstract Visual Studio package base that manages tool windows and toolbox items for modeling
 * designers. Tool-window types are registered by GUID in one table, and that table later holds the
 * created window instance, so lookup and creation share one map. Initialize replaces the
 * menu-command and command-target services, adds a selection-monitor service, and builds all three
 * through one callback. Toolbox items come from the overridable CreateToolboxItems. They are
 * deduplicated by Id, sorted, added or replaced one at a time, and then their tabs get ids.
 * Resource strings come from a shared static ResourceManager.
 */
namespace LannoTo.ORDesigner.Modeling.Shell {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel.Design;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Reflection;
	using System.Resources;
	using System.Runtime.InteropServices;
	using System.Runtime.Versioning;
	using System.Windows.Forms;
	using LannoTo.ORDesigner;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Modeling.Shell;
	using Microsoft.VisualStudio.OLE.Interop;
	using Microsoft.VisualStudio.Shell;
	using Microsoft.VisualStudio.Shell.Interop;

	[CLSCompliant(false), ComVisible(true), SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Localization string")]
	public abstract class ModelingPackage : Package, IVsToolWindowFactory {
		#region Fields

		private static readonly ResourceManager resManager = new ResourceManager(typeof(LannoTo.ORDesigner.Modeling.Shell.ModelingPackage));
		/// <summary>
		/// Keys are tool-window type GUIDs. A value starts as the registered Type and becomes the
		/// ToolWindow instance once CreateToolWindow runs. GetToolWindow tells the two states apart
		/// by the stored value's runtime type.
		/// </summary>
		private readonly Hashtable toolWindows = new Hashtable();
		private ModelElementLocator locator;
		private OleMenuCommandService menuCommandService;

		#endregion

		#region Properties

		/// <summary>
		/// Reads the DesignTimeRun option from the shell command line. The result is true only when
		/// the option is reported as 1. A failing GetOption call throws instead of returning false.
		/// </summary>
		protected bool DesignTimeRunMode {
			get {
				int option;
				string optionValue;
				IVsAppCommandLine appCommandLine = (IVsAppCommandLine)GetService(typeof(IVsAppCommandLine));
				ErrorHandler.ThrowOnFailure(appCommandLine.GetOption("DesignTimeRun", out option, out optionValue));
				return option == 1;
			}
		}

		/// <summary>
		/// Optimized lazy locator initialization. Call this instead of accessing
		/// the Locator directly from subclass Initialize methods.
		/// </summary>
		public ModelElementLocator Locator {
			[DebuggerStepThrough]
			get {
				if (locator == null) {
					// Built on the first read through the overridable CreateLocator and cached for
					// every later read.
					locator = CreateLocator();
				}

				return locator;
			}
		}

		/// <summary>
		/// The ResourceManager for accessing resources
		/// </summary>
		internal static ResourceManager ModelingResManager {
			get {
				return resManager;
			}
		}

		/// <summary>
		/// Same pattern as DesignTimeRunMode, but it reads the setup option.
		/// </summary>
		protected bool SetupMode {
			get {
				int option;
				string optionValue;
				IVsAppCommandLine appCommandLine = (IVsAppCommandLine)GetService(typeof(IVsAppCommandLine));
				ErrorHandler.ThrowOnFailure(appCommandLine.GetOption("setup", out option, out optionValue));
				return (option == 1);
			}
		}

		#endregion

		#region PublicMethods

		public static void AddOrReplaceToolboxItem(IToolboxService toolbox, ModelingToolboxItem toolboxItem) {
			if (toolbox == null) {
				throw new ArgumentNullException("toolbox");
			}

			if (toolboxItem == null) {
				throw new ArgumentNullException("toolboxItem");
			}

			// The tab's items are copied into a list first, so removing items in the loop below
			// does not change the collection being enumerated.
			List<ToolboxItem> toolboxItems = new List<ToolboxItem>();

			foreach (ToolboxItem item in toolbox.GetToolboxItems(toolboxItem.TabName)) {
				toolboxItems.Add(item);
			}

			// Every item whose runtime type name is BrokenToolboxItem (case-insensitive) is
			// removed until the first ModelingToolboxItem with the same Id (ordinal) is found.
			// That item is removed and the loop stops. Example: tab holds [Broken, A, Broken] and
			// item A is added. The first Broken is removed, then A, and the last Broken stays.
			foreach (ToolboxItem item in toolboxItems) {
				if (StringComparer.OrdinalIgnoreCase.Compare(item.GetType().Name, "BrokenToolboxItem") == 0) {
					toolbox.RemoveToolboxItem(item, toolboxItem.TabName);
				}
				else {
					ModelingToolboxItem modelingToolboxItem = item as ModelingToolboxItem;

					if (modelingToolboxItem != null && modelingToolboxItem.Id.Equals(toolboxItem.Id, StringComparison.Ordinal)) {
						toolbox.RemoveToolboxItem(item, toolboxItem.TabName);
						break;
					}
				}
			}

			// Added whether or not a previous copy was found, so this also works as a plain add.
			toolbox.AddToolboxItem(toolboxItem, toolboxItem.TabName);
		}

		/// <summary>
		/// Returns only an already created instance and never creates one.
		/// </summary>
		public Microsoft.VisualStudio.Modeling.Shell.ToolWindow GetToolWindow(Type toolWindowType) {
			return GetToolWindow(toolWindowType, false);
		}

		#endregion

		#region IVsToolWindowFactory Members

		/// <summary>
		/// Shell entry point for creating a tool window. dwToolWindowId is ignored, and S_OK is
		/// returned whenever the private overload does not throw.
		/// </summary>
		public int CreateToolWindow(ref Guid rguidPersistenceSlot, uint dwToolWindowId) {
			CreateToolWindow(ref rguidPersistenceSlot);
			return VSConstants.S_OK;
		}

		#endregion

		#region ProtectedMethods

		protected void AddToolWindow(Type toolWindowType) {
			if (toolWindowType == null) {
				throw new ArgumentNullException("toolWindowType");
			}

			// Keyed by Type.GUID, which must match the persistence slot the shell later passes to
			// CreateToolWindow. Registering the same type again overwrites the entry, including a
			// window that was already created.
			toolWindows[toolWindowType.GUID] = toolWindowType;
		}

		protected virtual ModelElementLocator CreateLocator() {
			return new ModelElementLocator(this);
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Overriden by derived classes.")]
		protected virtual IList<ModelingToolboxItem> CreateToolboxItems() {
			return new List<ModelingToolboxItem>();
		}


		/// <summary>
		/// base.Initialize runs first so that the service container and shell services can be
		/// queried below.
		/// </summary>
		protected override void Initialize() {
			base.Initialize();

			// register new menucommandservice and ioleservice instances.
			IServiceContainer container = GetService(typeof(IServiceContainer)) as IServiceContainer;

			if (container != null) {
				// One callback serves all three service types, and OnCreateService chooses by the
				// requested type.
				ServiceCreatorCallback sc = new ServiceCreatorCallback(OnCreateService);

				// remove existing menu command service and add a new command service that uses our IOleCommandTarget.
				container.RemoveService(typeof(IMenuCommandService));

				// Both service types are removed before being added, so requests resolve to the
				// callback rather than to any earlier registration.
				container.RemoveService(typeof(Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget));

				container.AddService(typeof(IMenuCommandService), sc);

				container.AddService(typeof(Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget), sc);

				// register monitor selection service.
				container.AddService(typeof(IMonitorSelectionService), sc);
			}

			// Both events share one handler, so an upgrade re-adds items exactly as the first
			// initialization does.
			ToolboxInitialized += OnToolboxInitialized;
			ToolboxUpgraded += OnToolboxInitialized;
		}

		/// <summary>
		/// Collects distinct tab names in first-seen order and removes those tabs. Removal happens
		/// only when IToolboxService and IVsToolbox2 are both available. It then re-adds every
		/// item. A null item list does nothing.
		/// </summary>
		protected void SetupDynamicToolbox() {
			IList<ModelingToolboxItem> items = CreateToolboxItems();

			if (items != null) {
				List<string> tabs = new List<string>();

				foreach (ModelingToolboxItem item in items) {
					if (!tabs.Contains(item.TabName)) {
						tabs.Add(item.TabName);
					}
				}

				// remove our tabs before re-adding them.
				IToolboxService toolbox = GetService(typeof(IToolboxService)) as IToolboxService;

				if (toolbox != null) {
					IVsToolbox2 vstoolbox = GetService(typeof(IVsToolbox)) as IVsToolbox2;

					if (vstoolbox != null) {
						foreach (string tab in tabs) {
							vstoolbox.RemoveTab(tab);
						}
					}
				}

				// re-add our tabs...
				AddToolboxItems(items);
			}
		}

		#endregion

		#region HelperMethods

		private void AddToolboxItems(IList<ModelingToolboxItem> items) {
			// sorting toolbox tab items required for assigning command ids.
			items = SortToolboxItems(items);
			IToolboxService toolbox = GetService(typeof(IToolboxService)) as IToolboxService;

			if (toolbox != null) {
				foreach (ModelingToolboxItem item in items) {
					AddOrReplaceToolboxItem(toolbox, item);
				}
			}

			// set tab id's.
			EnsureToolboxTabIds(items);
		}

		private void CreateToolWindow(ref Guid persistenceSlot) {
			IVsWindowFrame windowFrame;
			// Only a stored Type is accepted here. Once a window was created, the entry holds the
			// instance, so a second create for the same slot also ends in the exception below.
			Type toolWindowType = toolWindows[persistenceSlot] as Type;

			if (toolWindowType == null) {
				throw new ArgumentNullException("persistenceSlot");
			}

			// The tool-window type must have a constructor taking this package.
			Microsoft.VisualStudio.Modeling.Shell.ToolWindow toolWindow = Activator.CreateInstance(toolWindowType, this) as Microsoft.VisualStudio.Modeling.Shell.ToolWindow;

			int[] result = new int[1];
			Guid emptyGuid = Guid.Empty;
			IVsUIShell uiShell = (IVsUIShell)GetService(typeof(IVsUIShell));
			BindingFlags getPropertyFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty;
			// Flags is a non-public instance property of the ToolWindow base, so it is read
			// through reflection and cast to uint.
			uint toolWindowFlags = (uint)typeof(Microsoft.VisualStudio.Modeling.Shell.ToolWindow).InvokeMember("Flags", getPropertyFlags, null, toolWindow, null);
			// A failing HRESULT throws before the instance is stored, so the table keeps the Type.
			ErrorHandler.ThrowOnFailure(uiShell.CreateToolWindow(toolWindowFlags,0, toolWindow, ref emptyGuid, ref persistenceSlot, ref emptyGuid, null, toolWindow.WindowTitle, result, out windowFrame));

			// Replacing the Type with the instance lets later GetToolWindow calls return it
			// directly.
			toolWindows[toolWindowType.GUID] = toolWindow;
		}

		// Make sure that the toolbox tab ids are correctly initialized.
		private void EnsureToolboxTabIds(IEnumerable<ModelingToolboxItem> items) {
			IVsToolbox3 toolbox = GetService(typeof(IVsToolbox)) as IVsToolbox3;

			if (toolbox != null) {
				foreach (ModelingToolboxItem item in items) {
					string outId;

					// set Id only if it is not set yet.
					if (NativeMethods.Failed(toolbox.GetIDOfTab(item.TabName, out outId)) || (outId == null)) {
						// The HRESULT from SetIDOfTab is checked but not acted on, so a failed set
						// is silently skipped.
						NativeMethods.Failed(toolbox.SetIDOfTab(item.TabName, item.TabNameId));
					}
				}
			}
		}

		internal static string GetResourceString(string resourceId) {
			if (resourceId == null) {
				throw new ArgumentNullException("resourceId");
			}

			// Looked up with CurrentUICulture. ResourceManager returns null for an unknown id.
			return ModelingResManager.GetString(resourceId, CultureInfo.CurrentUICulture);
		}

		internal static string GetResourceString(string resourceId, params object[] args) {
			string message = GetResourceString(resourceId);
			// Formatted with CurrentCulture, which can differ from the UI culture used for the
			// lookup.
			return string.Format(CultureInfo.CurrentCulture, message, args);
		}

		public Microsoft.VisualStudio.Modeling.Shell.ToolWindow GetToolWindow(Type toolWindowType, bool forceCreate) {
			if (toolWindowType == null) {
				throw new ArgumentNullException("toolWindowType");
			}

			object toolWindow = toolWindows[toolWindowType.GUID];

			if (toolWindow != null) {
				Microsoft.VisualStudio.Modeling.Shell.ToolWindow window = toolWindow as Microsoft.VisualStudio.Modeling.Shell.ToolWindow;

				// A stored instance is returned as is. If only a Type is stored and forceCreate is
				// false, window is null and null is returned. An unregistered type never reaches
				// this point and gets null at the end.
				if (!forceCreate || window != null) {
					return window;
				}

				IVsUIShell uiShell = GetService(typeof(IVsUIShell)) as IVsUIShell;

				if (uiShell != null) {
					IVsWindowFrame windowFrame;
					object value;
					Guid slot = toolWindowType.GUID;

					// With forceCreate and only a Type stored, the shell finds or creates the
					// frame and its view is returned; an unregistered type returns null.
					if (NativeMethods.Succeeded(uiShell.FindToolWindow((uint)__VSFINDTOOLWIN.FTW_fForceCreate, ref slot,out windowFrame)) && windowFrame != null && NativeMethods.Succeeded(windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView,out value))) {
						return value as Microsoft.VisualStudio.Modeling.Shell.ToolWindow;
					}
				}
			}

			return null;
		}

		private object OnCreateService(IServiceContainer serviceContainer, Type serviceType) {
			if (serviceType == typeof(IMonitorSelectionService)) {
				// A new MonitorSelectionService is built each time the callback asks for one.
				return new MonitorSelectionService(this);
			}
			else if (serviceType == typeof(IMenuCommandService) || serviceType == typeof(Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget)) {
				// Created lazily and shared, so IMenuCommandService and IOleCommandTarget requests
				// resolve to the same object.
				if (menuCommandService == null) {
					menuCommandService = new OleMenuCommandService(this);
				}

				return menuCommandService;
			}

			// Any other requested type yields null.
			return null;
		}

		private void OnToolboxInitialized(object sender, EventArgs e) {
			IList<ModelingToolboxItem> items = CreateToolboxItems();

			if (items != null) {
				AddToolboxItems(items);
			}
		}

		/// <summary>
		/// A null input yields an empty list. Null items are skipped. For each Id only the first
		/// item is kept: A(x), B(x), C(y) gives A and C. The Hashtable's value order is
		/// unspecified, so the final order comes only from ModelingToolboxItemComparer.
		/// </summary>
		private static IList<ModelingToolboxItem> SortToolboxItems(IEnumerable<ModelingToolboxItem> items) {
			if (items == null) {
				return new List<ModelingToolboxItem>();
			}

			Hashtable itemsTable = new Hashtable();

			foreach (ModelingToolboxItem item in items) {
				if (item != null) {
					if (!itemsTable.Contains(item.Id)) {
						itemsTable.Add(item.Id, item);
					}
				}
			}

			List<ModelingToolboxItem> toolboxItems = new List<ModelingToolboxItem>();

			foreach (ModelingToolboxItem item in itemsTable.Values) {
				if (item != null) {
					toolboxItems.Add(item);
				}
			}

			toolboxItems.Sort(new ModelingToolboxItemComparer());

			return toolboxItems;
		}

		#endregion HelperMethods
	}
}
