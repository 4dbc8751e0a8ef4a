/*
 * Declares the project-system services the designer relies on. They give access to the current
 * project and item, and they convert between hierarchy items and automation project items. They
 * also enumerate projects and items at solution, project or collection scope, and they supply
 * shell UI helpers such as the shell font and message dialogs.
 */
namespace LannoTo.ORDesigner.VSDesignerWrap
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;

	using LannoTo.ORDesigner.Common;
	using EnvDTE;
	using LannoTo.VSDesigner.Data;

	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Shell.Interop;

	using Designer = Microsoft.VisualStudio.Designer.Interfaces;

	internal interface IVSProjectUtil
	{
		#region Methods & Properties 

		Project CurrentProject { get; }
		VSProjectItem CurrentProjectItem { get; }
		/// <summary>
		/// This property is write-only, and the interface declares no getter for it.
		/// </summary>
		VSProjectItem CurrentProjectItemOverride { set; }
		string ServerExplorerTitle { get; }

		ProjectItem AddChildFile(ProjectItem projItem, string childFilePath);
		ProjectItem ConvertHierarcyToProjectItem(IVsHierarchy hierarchy, uint itemId);
		/// <summary>
		/// This method is the reverse of ConvertHierarcyToProjectItem. The bool result reports
		/// success, and the hierarchy and item ID come back through out parameters.
		/// </summary>
		bool ConvertProjectItemToHierarcy(ProjectItem pItem, out IVsHierarchy hierarchy, out uint itemId);
		/// <summary>
		/// The three overloads cover every item, the items of one project, and the items of one
		/// collection.
		/// </summary>
		IEnumerable<ProjectItem> FindAllProjectItems();
		IEnumerable<ProjectItem> FindAllProjectItems(Project p);
		IEnumerable<ProjectItem> FindAllProjectItems(ProjectItems pItems);
		IEnumerable<Project> FindAllProjects();
		Project GetProjectFromHierarchy(IVsHierarchy hier);
		ProjectItem GetProjectItem(IVsProject project, string filename);
		string GetProjectItemFilename(ProjectItem pi);
		Font GetShellFont(System.IServiceProvider sp);
		bool IsWebProject(Project p);
		/// <summary>
		/// Unlike a plain message box, this dialog also takes a help link.
		/// </summary>
		DialogResult ShowDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string helpLink);

		#endregion
	}
}
