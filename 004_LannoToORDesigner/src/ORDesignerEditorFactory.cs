using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using IServiceProvider = System.IServiceProvider;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.VSDesignerWrap;
using LannoTo.ORDesigner.CodeGenerator;
using EnvDTE;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Derives from ModelingEditorFactory to provide creation of our document data and view instances
	/// within the context of a Visual Studio package.
	/// </summary>
	internal abstract class ORDesignerEditorFactoryBase : ModelingEditorFactory
	{
		/// <summary>
		/// Constructor
		/// </summary>
		protected ORDesignerEditorFactoryBase(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		/// <summary>
		/// Creates an instance of ORDesignerDocData
		/// </summary>
		public override ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId)
		{
			// The doc data is always tagged with ORDesignerEditorFactory's GUID, whichever
			// subclass creates it.
			return new ORDesignerDocData(ServiceProvider, typeof(ORDesignerEditorFactory).GUID);
		}

		/// <summary>
		/// Creates an instance of ORDesignerDocView
		/// </summary>
		protected override ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption)
		{
			editorCaption = string.Empty;
			return new ORDesignerDocView(docData, ServiceProvider);
		}
	}

	/// <summary>
	/// The ORDesignerEditorFactory derives from ORDesignerEditorFactoryBase to provide creation of our document data and view instances
	/// within the context of a Visual Studio package.
	/// </summary>
	[Guid("9A47FF4E-4EB3-4153-B932-7DA0605B9220")]
	internal partial class ORDesignerEditorFactory : ORDesignerEditorFactoryBase, IVsEditorFactory, IVsEditorFactoryNotify
	{
		/// <summary>
		/// These fields hold state only during one CreateEditorInstance call; its finally block
		/// resets both.
		/// </summary>
		private VSProjectItem item = VSProjectItem.Empty;
		private bool isViewCode = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public ORDesignerEditorFactory(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{ }

		#region IVsEditorFactoryNotify save

		/// <summary>
		/// Method override for IVsEditorFactoryNotify
		///  This method notifies the editor factory that an item is being saved with a new name.
		/// </summary>
		int IVsEditorFactoryNotify.NotifyItemAdded(uint grfEFN, IVsHierarchy pHier, uint itemid, string pszMkDocument)
		{
			ProjectItem item = VSProjectUtil.ConvertHierarcyToProjectItem(pHier, itemid);
			if (item != null)
			{
				// Null unless the name ends in "deco", and then the removal below does nothing.
				string generatedFileNamePrefix = GetExpectedGeneratedFileNamePrefix(item);

				// Stale generated children are removed before the code generator is assigned.
				RemoveChildGeneratedFiles(item, generatedFileNamePrefix);

				//for wince project,CustomTool is not supported.
				if (!MyProjectUtil.IsSmartDeviceProject(pHier))
				{
					SetCustomTool(item);
				}

				// Runs even when the custom tool was skipped for a smart device project.
				SetProjectStartupPackage(item);

				// update layout file if necessary
				AddLayoutFile(item);

				// Enable the "View Code" menu item for this item.
				EnableViewCode(item);
			}

			return VSConstants.S_OK;
		}

		/// <summary>
		/// Method override for IVsEditorFactoryNotify
		/// </summary>
		int IVsEditorFactoryNotify.NotifyDependentItemSaved(IVsHierarchy pHier, uint itemidParent, string pszMkDocumentParent, uint itemidDpendent, string pszMkDocumentDependent)
		{
			// Nothing to do when a dependent file is saved.
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Remove every generated child item under the specified item whose name matches the specified name prefix.
		/// </summary>
		/// <remarks>
		/// A child item will be removed if its name is the name prefix followed by ".cs" or ".vb";
		/// other child items are searched recursively.
		/// </remarks>
		private static void RemoveChildGeneratedFiles(ProjectItem item, string expectedGeneratedFileNamePrefix)
		{
			if (expectedGeneratedFileNamePrefix != null)
			{
				string correctCsName = expectedGeneratedFileNamePrefix + ".cs";
				string correctVbName = expectedGeneratedFileNamePrefix + ".vb";

				// EnvDTE collections are 1-based.
				for (int i = 1; i <= item.ProjectItems.Count; i++)
				{
					ProjectItem cur = item.ProjectItems.Item(i);
					if (cur != null)
					{
						// Both .cs and .vb outputs are matched whatever the project language,
						// ignoring case.
						if (cur.Name.Equals(correctCsName, StringComparison.OrdinalIgnoreCase)
						 || cur.Name.Equals(correctVbName, StringComparison.OrdinalIgnoreCase))
						{
							// Found a generated file; remove it.
							cur.Remove();
						}
						else
						{
							// Search deeper for generated files
							RemoveChildGeneratedFiles(cur, expectedGeneratedFileNamePrefix);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the prefix to expect that all generated files should have.
		/// </summary>
		/// <param name="item"></param>
		/// <returns>
		/// <c>null</c> if the specified item's file name does not match the designer file naming pattern,
		/// or if the item is not a designer file.
		/// </returns>
		private static string GetExpectedGeneratedFileNamePrefix(ProjectItem item)
		{
			string expected = null;
			if (item != null
				&& item.Name.EndsWith("deco", StringComparison.OrdinalIgnoreCase))
			{
				expected = item.Name.Substring(0, item.Name.Length - "deco".Length).TrimEnd('.') + ".designer";
			}
			return expected;
		}

		/// <summary>
		/// Set the custom tool of the projectitem to the designer's code generator.
		/// </summary>
		/// <param name="projectItem"></param>
		internal static void SetCustomTool(ProjectItem projectItem)
		{
			if (projectItem != null)
			{
				try
				{
					Property customTool = projectItem.Properties.Item("CustomTool");
					if (customTool != null)
					{
						customTool.Value = SingleFileGenerator.GENERATOR_NAME;
					}
				}
				catch (Exception e)
				{
					// Logged and rethrown, so the failure still reaches NotifyItemAdded's caller.
					DiagramUtils.LogError(e);
					throw;
				}
			}
		}
		#endregion

		/// <summary>
		/// method override for CreateDocData to determine if the document should be opend with code view.
		/// </summary>
		public override ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId)
		{
			// MapLogicalView sets this earlier in the same CreateEditorInstance call.
			if (isViewCode)
			{
				OpenCodeView(item);
				// OpenCodeView has set CancelEditorCreate, so no designer doc data is needed.
				return null;
			}
			else
			{
				ModelingDocData result = base.CreateDocData(fileName, hierarchy, itemId);
				return result;
			}
		}

		private void OpenCodeView(VSProjectItem pi)
		{
			// Set first so the designer is cancelled on every path below, including when no code
			// file can be opened.
			base.CancelEditorCreate = 1;
			CodeDomProvider cdp = DesignUtil.GetCodeDomProvider();
			// An existing code file that already holds code is opened as is; otherwise the model
			// is loaded so the class can be created or selected.
			if (!(pi.IsEmpty || cdp == null))
			{
				CodeFileHelper cfh = new CodeFileHelper(pi, cdp);
				if (cfh.CodeFileContainsCode)
				{
					cfh.OpenCodeFile();
					return;
				}
			}
			bool modelIsTemporary;
			List<Message> msgs = new List<Message>();
			DataContext model = ORDesignerSerializationHelper.LoadObjectModelFromProjectItem(pi, msgs, out modelIsTemporary);
			if (model != null && model.CodeFileHelper != null)
			{
				((CodeFileHelper)model.CodeFileHelper).OpenCodeFile();
				// Ensure the CodeFileHelper has the correct class name and namespace names.
				model.CodeFileHelper.CreateOrSelectClass(model.Name, true);
				// Only a model loaded just for this call is disposed with its store; a model that
				// is already open is left alone.
				if (modelIsTemporary && model.Store != null)
				{
					model.Store.Dispose();
					model.Dispose();
				}
			}
		}

		/// <summary>
		/// method override for createDocView to determine if the document should be opend with code view.
		/// </summary>
		protected override ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption)
		{
			if (isViewCode)
			{
				// In code view no designer window is made, so there is no view and no caption.
				editorCaption = null;
				return null;
			}
			else
			{
				ModelingDocView view = base.CreateDocView(docData, physicalView, out editorCaption);
				return view;
			}
		}

		/// <summary>
		/// method override for GetDocData to determine if the document should be opend with code view.
		/// </summary>
		protected override ModelingDocData GetDocData(object existingDocData)
		{
			if (isViewCode)
			{
				OpenCodeView(item);
				return null;
			}
			return base.GetDocData(existingDocData);
		}
           
		/// <summary>
		/// method override for MapLogicalView to remember if the document should be opend with code view.
		/// </summary>
		protected override string MapLogicalView(Guid logicalView, object viewContext)
		{
			// The code view is remembered here so that the later CreateDocData, GetDocData and
			// CreateDocView calls open the code file instead of the diagram.
			if (logicalView == VSConstants.LOGVIEWID_Code)
			{
				isViewCode = true;
				return "Code";
			}
			else
			{
				isViewCode = false;
				return base.MapLogicalView(logicalView, viewContext);
			}
		}

		#region IVsEditorFactory Implements
		/// <summary>
		/// method override for CreateEditorInstance to remember the project item being opened.
		/// </summary>
		int IVsEditorFactory.CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW)
		{
			int result = (int)VSConstants.E_FAIL;
			try
			{
				// Stored before the base call because CreateDocData and GetDocData read it during
				// that call.
				item = new VSProjectItem(pvHier, itemid);
				result = base.CreateEditorInstance(grfCreateDoc, pszMkDocument, pszPhysicalView, pvHier, itemid, punkDocDataExisting, out ppunkDocView, out ppunkDocData, out pbstrEditorCaption, out pguidCmdUI, out pgrfCDW);
			}
			catch (Exception e)
			{
				DiagramUtils.LogError(e);
				throw;
			}
			finally
			{
				// Reset even on failure so a later open does not reuse this item or the code-view
				// mode.
				item = VSProjectItem.Empty;
				isViewCode = false;
			}
			return result;
		}
		#endregion
	}
}
