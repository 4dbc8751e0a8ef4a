/*
 * Pairs a Visual Studio hierarchy and item id with the matching DTE project item, converting
 * between the two through VSProjectUtil. When built from a project item, it fills the hierarchy
 * pair at once. When built from a hierarchy pair, it looks up the project item only when
 * ProjectItem is first read.
 */
using System;
using System.CodeDom.Compiler;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using LannoTo.ORDesigner.VSDesignerWrap;
using LannoTo.ORDesigner.Resources;

namespace LannoTo.ORDesigner.Common
{
	struct VSProjectItem
	{
		public Microsoft.VisualStudio.Shell.Interop.IVsHierarchy Hierarchy;
		public UInt32 ItemId;
		public VSProjectItem(EnvDTE.ProjectItem pi)
		{
			this._projectItem = pi;
			// If conversion fails, the item gets a null hierarchy and VSITEMID_NIL, which IsEmpty
			// then reports as empty.
			if (VSProjectUtil.ConvertProjectItemToHierarcy(pi, out this.Hierarchy, out this.ItemId) == false)
			{
				this.Hierarchy = null;
				this.ItemId = VSConstants.VSITEMID_NIL;
			}
		}

		public VSProjectItem(IVsHierarchy hierarchy, UInt32 itemId)
		{
			this._projectItem = null;
			this.Hierarchy = hierarchy;
			this.ItemId = itemId;
		}

		public Microsoft.VisualStudio.Shell.Interop.IVsProject IVsProject
		{
			get
			{
				return this.Hierarchy as Microsoft.VisualStudio.Shell.Interop.IVsProject;
			}
		}

		public EnvDTE.Project Project
		{
			get
			{
				if (this.ProjectItem == null) return null;
				return this.ProjectItem.ContainingProject;
			}
		}

		public bool IsEmpty
		{
			get
			{
				return (this.Hierarchy == null && this.ItemId == VSConstants.VSITEMID_NIL);
			}
		}
		public static VSProjectItem Empty
		{
			get
			{
				return _Empty;
			}
		}
		static VSProjectItem _Empty = new VSProjectItem(null, VSConstants.VSITEMID_NIL);

		EnvDTE.ProjectItem _projectItem;
		public EnvDTE.ProjectItem ProjectItem
		{
			get
			{
				// Because this is a struct, the cached lookup is kept only in the copy this getter
				// runs on.
				if (_projectItem == null)
				{
					_projectItem = VSProjectUtil.ConvertHierarcyToProjectItem(this.Hierarchy, this.ItemId);
				}
				return _projectItem;
			}
		}
	}
}
