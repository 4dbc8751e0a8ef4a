/*
 * Answers questions about the open Visual Studio project and acts on its items: whether a project,
 * web project or smart-device project is present, which items use the designer's custom tool, and
 * how to add, open or show files. Most members start from VSProjectUtil.CurrentProject or a
 * VSProjectItem and call COM hierarchy interfaces. Failed HRESULTs and exceptions become null or
 * false, except in GetServiceProviderFromHierarchy, which throws. GetExtension forwards by
 * reflection to a static method of a type loaded from the ORDesignerDsl assembly.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.CodeGenerator;
using LannoTo.ORDesigner.VSDesignerWrap;
using IVsHierarchy = Microsoft.VisualStudio.Shell.Interop.IVsHierarchy;
using IVsUIHierarchy = Microsoft.VisualStudio.Shell.Interop.IVsUIHierarchy;
using IVsUIShellOpenDocument = Microsoft.VisualStudio.Shell.Interop.IVsUIShellOpenDocument;
using IVsWindowFrame = Microsoft.VisualStudio.Shell.Interop.IVsWindowFrame;
using Project = EnvDTE.Project;
using ProjectItem = EnvDTE.ProjectItem;

namespace LannoTo.ORDesigner.Common
{
	internal class MyProjectUtil
	{
		private const String TypeName = "Microsoft.VisualStudio.ORDesigner.Common.MyProjectUtil";
		private const Int32 SmartDevicePropertyId = 8000;
		/// <summary>
		/// Resolved once, when the class is first used; GetExtension depends on it.
		/// </summary>
		private static readonly Type SourceType = Assemblies.ORDesignerDsl.GetType(TypeName);

		public static Boolean IsInProject
		{
			get { return VSProjectUtil.CurrentProject != null; }
		}

		/// <summary>
		/// Builds a provider from the item's site as reported by GetItemContext. Returns null when
		/// there is no global service provider, the item is empty, it has no IVsProject, the call
		/// returns a failing HRESULT, or anything throws.
		/// </summary>
		public static IServiceProvider GetProjectItemServiceProvider(VSProjectItem projectItem)
		{
			try
			{
				if(Services.ServiceProvider == null || projectItem.IsEmpty)
					return null;

				Microsoft.VisualStudio.OLE.Interop.IServiceProvider site;
				var project= projectItem.IVsProject;
				if (project == null) return null;
				if(Microsoft.VisualStudio.ErrorHandler.Failed(project.GetItemContext(projectItem.ItemId, out site)))
					return null;

				return new ServiceProvider(site);
			}
			catch(Exception)
			{
				return null;
			}
		}

		public static Boolean IsAnyWebProject()
		{
			return IsInProject && VSProjectUtil.IsWebProject(VSProjectUtil.CurrentProject);
		}

		/// <summary>
		///   Get the <see cref="CodeDomProvider" /> from current project if exists, otherwise return <see langword="null" />.
		/// </summary>
		public static CodeDomProvider GetProjectCodeDomProvider()
		{
			return DesignUtil.GetCodeDomProvider();
		}

		internal static Boolean IsWebProject()
		{
			return IsInProject && IsWebProject(VSProjectUtil.CurrentProject);
		}

		public static Boolean IsWebProject(Project p)
		{
			if(p == null)
				return false;
			// Web projects are recognised only by comparing Kind to this fixed project-type GUID;
			// a null project counts as not web.
			return p.Kind == "{E24C65DC-7377-472b-9ABA-BC803B73C61A}";
		}

		/// <summary>
		///   Add an external file to current project, such as the data mapping file.
		/// </summary>
		/// <param name="item">The item hints where to add.</param>
		/// <param name="fileName">The file want to add.</param>
		/// <returns>The project item added.</returns>
		public static ProjectItem AddFileToProject(VSProjectItem item, string fileName)
		{
			//返回空
			if(!IsInProject || item.IsEmpty || item.Project == null) return null;

			try
			{
				// Before adding, a missing file is created empty so that AddFromFile has a file on
				// disk to add.
				var pi = item.ProjectItem;
				//确保文件存在。
				if(!File.Exists(fileName))
					using(var s  = File.Create(fileName)) { }

				// The add action is chosen before it runs. Web projects go through the parent
				// Collection, and every other case falls back to the item's own ProjectItems. When
				// neither is available, nothing is added and null is returned.
				Func<ProjectItem> addFileAction = null;
				if(IsWebProject(item.Project))
				{
					if(pi.Collection != null)
						//web 项目使用ProjectItems属性会崩溃，只有web项目会如此。
						addFileAction = () => pi.Collection.AddFromFile(fileName);
				}

				if(pi.ProjectItems != null && addFileAction == null)
					addFileAction = () => pi.ProjectItems.AddFromFile(fileName);
				if(addFileAction != null) 
					return addFileAction();
			}
			catch(Exception e)
			{
				// Any failure here, including creating the file, is logged and the method returns
				// null.
				DiagramUtils.LogError(e);
			}
			return null;
		}

		public static Boolean IsSmartDeviceProject(IVsHierarchy hierarchy)
		{
			object value = null;
			// Only the success of GetProperty on the root item and a non-null value decide the
			// result; the value itself is not inspected.
			return Microsoft.VisualStudio.ErrorHandler.Succeeded(hierarchy.GetProperty(Microsoft.VisualStudio.VSConstants.VSITEMID_ROOT, SmartDevicePropertyId, out value)) && value != null;
		}

		public static bool IsProjectItemOurDesigner(ProjectItem pi)
		{
			if(pi == null) return false ;
			// Unnamed items are rejected before the custom-tool check runs.
			if(string.IsNullOrEmpty(pi.Name))
				return false;
			return CodeGenUtils.IsUsingDefaultCustomTool(pi);
		}

		public static String GetExtension(String name)
		{
			var extension = SourceType.InvokeMember("GetExtension", BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, new object[] { name });
			return (String) extension;
		}

		public static void OpenOrActivateItem(VSProjectItem item, Boolean activate)
		{
			var view = Services.IVsUIShellOpenDocument;
			var fileName = VSProjectUtil.GetProjectItemFilename(item.ProjectItem);
			// Nothing happens unless the item, the shell open-document service and a non-empty
			// file name are all present.
			if(item.ProjectItem != null && view != null && fileName.NotEmpty())
			{
				item.ProjectItem.Open("{00000000-0000-0000-0000-000000000000}");
				IVsUIHierarchy hierarchy;
				IVsWindowFrame frame;
				Int32 exists;
				Guid logicalView = Microsoft.VisualStudio.VSConstants.LOGVIEWID_Primary;
				var priority = new uint[1];

				// After opening, the frame is looked up through IsDocumentOpen. It is shown only
				// if the document is reported open and has a frame. Activate picks Show, which
				// gives it focus, or ShowNoActivate, which does not.
				if(Microsoft.VisualStudio.ErrorHandler.Succeeded(view.IsDocumentOpen(item.Hierarchy as IVsUIHierarchy, item.ItemId, fileName, ref logicalView, 0, out hierarchy, priority, out frame, out exists)) && exists != 0 && frame != null)
				{
					if(activate)
						frame.Show();
					else
						frame.ShowNoActivate();
				}
			}
		}

		internal static IEnumerable<ProjectItem> FindDesigners(Project project)
		{
			// ToList scans the project once here, while the overload below returns a lazy query
			// that rescans on every enumeration.
			var list = VSProjectUtil.FindAllProjectItems(project).Where(IsProjectItemOurDesigner);
			return list.ToList();
		}

		internal static IEnumerable<ProjectItem> FindDesigners()
		{
			return VSProjectUtil.FindAllProjectItems().Where(IsProjectItemOurDesigner);
		}

		public static Microsoft.VisualStudio.OLE.Interop.IServiceProvider GetServiceProviderFromHierarchy(IVsHierarchy hierarchy)
		{
			Microsoft.VisualStudio.OLE.Interop.IServiceProvider provider = null;
			// Unlike the other helpers, a failing GetSite throws instead of returning null.
			Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(hierarchy.GetSite(out provider));
			return provider;
		}
	}
}
