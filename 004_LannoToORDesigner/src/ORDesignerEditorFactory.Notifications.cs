using System;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using LannoTo.ORDesigner.VSDesignerWrap;
using EnvDTE;

namespace LannoTo.ORDesigner
{
	internal partial class ORDesignerEditorFactory
	{
		/// <summary>
		/// Makes the project load the designer's package when it opens, so the custom tool and
		/// the designer's services are there before a model is opened.
		/// </summary>
		private void SetProjectStartupPackage(ProjectItem item)
		{
			IVsHierarchy hierarchy = VSProjectUtil.GetHierarchyFromProject(ServiceProvider, item.ContainingProject);
			object services;
			if (hierarchy != null
				&& ErrorHandler.Succeeded(hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_StartupServices, out services))
				&& services is IVsProjectStartupServices)
			{
				Guid package = typeof(ORDesignerPackage).GUID;
				((IVsProjectStartupServices)services).AddStartupService(ref package);
			}
		}

		/// <summary>
		/// Nests the model's diagram file ("Orders.deco.diagram") under the model when it exists
		/// and is not nested yet.
		/// </summary>
		private static void AddLayoutFile(ProjectItem item)
		{
			string layoutFile = item.get_FileNames(0) + ".diagram";
			if (File.Exists(layoutFile) && item.DTE.Solution.FindProjectItem(layoutFile) == null)
			{
				item.ProjectItems.AddFromFile(layoutFile);
			}
		}

		/// <summary>
		/// Marks the model as a designer file, which offers "View Code" on it.
		/// </summary>
		private static void EnableViewCode(ProjectItem item)
		{
			item.Properties.Item("SubType").Value = "Designer";
		}

		/// <summary>
		/// A renamed model takes its layout file along: "Orders.deco.diagram" becomes
		/// "Sales.deco.diagram".
		/// </summary>
		int IVsEditorFactoryNotify.NotifyItemRenamed(IVsHierarchy pHier, uint itemid, string pszMkDocumentOld, string pszMkDocumentNew)
		{
			ProjectItem item = VSProjectUtil.ConvertHierarcyToProjectItem(pHier, itemid);
			ProjectItem layout = item == null ? null : item.DTE.Solution.FindProjectItem(pszMkDocumentOld + ".diagram");
			if (layout != null)
			{
				layout.Name = Path.GetFileName(pszMkDocumentNew) + ".diagram";
			}
			return VSConstants.S_OK;
		}
	}
}
