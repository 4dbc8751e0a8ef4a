/*
 * Implements IVSProjectUtil by mixing direct Visual Studio shell calls with members forwarded by
 * name to a type loaded from Assemblies.ORDesignerDsl. The current project item comes from an
 * override when one is set, and otherwise from the shell's current selection; CurrentProject
 * builds on that item and falls back to ProjectItemUtil. Most other members pass a method name and
 * an argument array to the inherited InvokePublicMethod and cast the result, so a name or
 * signature mismatch shows up only at run time. The two hierarchy conversions call the shell
 * directly and report failure with null or false.
 */
namespace LannoTo.ORDesigner.VSDesignerWrap
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;

    using Microsoft.Win32;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Shell;
    using EnvDTE;
    using LannoTo.ORDesigner.Common;
    using ORDesigner;

    /// <summary>
    /// Wraps the Microsoft.VisualStudio.ORDesigner.VSDesignerWrap.DefaultVSProjectUtil class
    /// </summary>
    internal class DefaultVSProjectUtil : ReflectObject, IVSProjectUtil
    {
        /// <summary>
        /// Handed to the base constructor together with Assemblies.ORDesignerDsl, and used to
        /// resolve SourceType once per AppDomain.
        /// </summary>
        private const String TypeName = "Microsoft.VisualStudio.ORDesigner.VSDesignerWrap.DefaultVSProjectUtil";
        private static readonly Type SourceType = Assemblies.ORDesignerDsl.GetType(TypeName);

        private VSProjectItem _CurrentProjectItemOverride;

        public DefaultVSProjectUtil():base(Assemblies.ORDesignerDsl, TypeName)
        {
            // Starts as VSProjectItem.Empty, so CurrentProjectItem reads the live selection until
            // a non-empty override is assigned.
            this._CurrentProjectItemOverride = VSProjectItem.Empty;
        }

        #region properties

        #region IVSProjectUtil Members

        EnvDTE.Project IVSProjectUtil.CurrentProject
        {
            get 
            {
                // The override or selection item comes first; only an empty item, or one whose
                // Project is null, falls back to ProjectItemUtil.
                VSProjectItem currentProjectItem = this.CurrentProjectItem;
                if (!currentProjectItem.IsEmpty && currentProjectItem.Project != null)
                {
                    return currentProjectItem.Project;
                }

                // Resets the shared ProjectItemUtil.CurrentProject to null before the lookup,
                // which changes state that any other reader of that property sees.
                ProjectItemUtil.CurrentProject = null;
                EnvDTE.Project currentProject = ProjectItemUtil.GetCurrentProject();
                return currentProject;
            }
        }

        public VSProjectItem CurrentProjectItem
        {
		    get 
		    {
                // A non-empty override always wins over the shell selection; assign
                // VSProjectItem.Empty to return to the live selection.
                if(!_CurrentProjectItemOverride.IsEmpty)
                {
                    return _CurrentProjectItemOverride;
                }
                // Returned as it stands when the selection service is missing or any step throws,
                // because both catch blocks swallow exceptions.
                VSProjectItem projectItem = new VSProjectItem();
			    try 
			    {
				    IVsMonitorSelection monitorSelection = Services.GetService<IVsMonitorSelection>();
				    if(monitorSelection == null)
				    {
					    return projectItem;
				    }

				    IntPtr hierPtr = IntPtr.Zero;
				    IVsMultiItemSelect multiItemSelect = null;
				    IntPtr selectionContainerPtr = IntPtr.Zero;

				    //This initial value is required as the next call one of the arguments is out only and 
				    // as a result the value will never be set if no failure occurrs
                    projectItem.ItemId=uint.MaxValue;
				    try
				    {
					    try
					    {
						    // A failing HRESULT becomes an exception that the empty catch
						    // discards, so the finally block still runs and the item is returned
						    // with whatever was filled in.
						    ErrorHandler.ThrowOnFailure(
                                monitorSelection.GetCurrentSelection(
                                        out hierPtr,
                                        out projectItem.ItemId,
                                        out multiItemSelect,
                                        out selectionContainerPtr
						            )
                            );
					    }
					    catch{}
				    }
				    finally 
				    {
					    // The selection container is released without being used; only the
					    // hierarchy is kept.
					    if(selectionContainerPtr != IntPtr.Zero)
					    {
						    Marshal.Release(selectionContainerPtr);
					    }

					    if(hierPtr != IntPtr.Zero)
					    {
						    // The managed wrapper is obtained before the raw reference is
						    // released, so Hierarchy stays usable after Marshal.Release; an object
						    // that is not an IVsHierarchy gives null.
						    projectItem.Hierarchy = Marshal.GetObjectForIUnknown(hierPtr) as IVsHierarchy;
						    Marshal.Release(hierPtr);
                            // Zeroed so the same pointer is not released a second time.
                            hierPtr = IntPtr.Zero;
					    }
				    }
			    }
                catch { }

                return projectItem;
            }
        }

        public VSProjectItem CurrentProjectItemOverride
        {
            // Write-only; assigning VSProjectItem.Empty restores the selection-based lookup.
            set { _CurrentProjectItemOverride = value; }
        }

        string IVSProjectUtil.ServerExplorerTitle
        {
            // Read by name through GetPublicProperty and cast to string.
            get { return (string)GetPublicProperty("ServerExplorerTitle"); }
        }

        #endregion
        #endregion

        #region IVSProjectUtil Members

        ProjectItem IVSProjectUtil.AddChildFile(ProjectItem projItem, String childFilePath)
        {
            // Forwards the item and path by name; a result of the wrong type fails the cast at run
            // time.
            return (ProjectItem)InvokePublicMethod("AddChildFile", new object[] { projItem, childFilePath });
        }

        /// <summary>
        /// Converts from an IVsHierarchy/ItemId to a DTE ProjectItem.
        /// </summary>
        public ProjectItem ConvertHierarcyToProjectItem(IVsHierarchy hierarchy, uint itemId)
        {
            object o = null;
            // Starts as E_FAIL, so an exception from GetProperty, which the empty catch discards,
            // still yields null.
            int hr = VSConstants.E_FAIL;
            try
            {
                hr = hierarchy.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_ExtObject, out o);
            }
            catch (Exception)
            {
            }
            if (ErrorHandler.Failed(hr))
            {
                return null;
            }
            // An ExtObject of any other type also yields null.
            return o as ProjectItem;
        }

        /// <summary>
        /// Converts a DTE ProjectItem to an IVsHierarchy/ItemId
        /// </summary>
        public bool ConvertProjectItemToHierarcy(ProjectItem pItem, out IVsHierarchy hierarchy, out uint itemId)
        {
            IServiceProvider serviceProvider = ORDesigner.Services.ServiceProvider;

            // Assigned first so every false return has defined outs; itemId is 0 on each false
            // path, while hierarchy may already be set.
            hierarchy = null;
            itemId = 0;
            // Requires a non-null pItem; an item with no containing project returns false at once.
            if (pItem.ContainingProject == null)
            {
                return false;
            }
            hierarchy = VSProjectUtil.GetHierarchyFromProject(serviceProvider, pItem.ContainingProject);

            // GetItemId needs the hierarchy as an IVsProject; otherwise the method returns false.
            IVsProject project = hierarchy as IVsProject;
            if (project == null)
            {
                return false;
            }

            try
            {
                // Any exception from the item id lookup becomes a false return.
                itemId = ProjectItemUtil.GetItemId(project, pItem);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enumerate all of the ProjectItems in the current solution.
        /// </summary>
        IEnumerable<ProjectItem> IVSProjectUtil.FindAllProjectItems()
        {
            // Passes null for the arguments, whereas FindAllProjects passes an empty array.
            return (IEnumerable<ProjectItem>)InvokePublicMethod("FindAllProjectItems", null);
        }

        /// <summary>
        /// Enumerate all of the ProjectItems in the specified project.
        /// </summary>
        IEnumerable<ProjectItem> IVSProjectUtil.FindAllProjectItems(EnvDTE.Project p)
        {
            // Shares the name FindAllProjectItems with the other two wrappers; only the argument
            // array differs.
            return (IEnumerable<ProjectItem>)InvokePublicMethod("FindAllProjectItems", new object[] { p });
        }

        /// <summary>
        /// Enumerate all of the ProjectItems in the project item collection.
        /// </summary>
        IEnumerable<ProjectItem> IVSProjectUtil.FindAllProjectItems(EnvDTE.ProjectItems pItems)
        {
            return (IEnumerable<ProjectItem>)InvokePublicMethod("FindAllProjectItems", new object[] { pItems });
        }

        /// <summary>
        /// Enumerate all of the Projects in the current solution.
        /// </summary>
        IEnumerable<EnvDTE.Project> IVSProjectUtil.FindAllProjects()
        {
            IEnumerable<EnvDTE.Project> res;
            res = (IEnumerable<EnvDTE.Project>)InvokePublicMethod("FindAllProjects", new object[0]);
            return res;
        }

        EnvDTE.Project IVSProjectUtil.GetProjectFromHierarchy(IVsHierarchy hier)
        {
            return (EnvDTE.Project)InvokePublicMethod("GetProjectFromHierarchy", new object[] { hier });
        }
        
        EnvDTE.ProjectItem IVSProjectUtil.GetProjectItem(IVsProject project, string filename)
        {
            return (ProjectItem)InvokePublicMethod("GetProjectItem", new object[] { project, filename });
        }

        String IVSProjectUtil.GetProjectItemFilename(ProjectItem pi)
        {
            // Unlike its neighbours, this is answered locally by ProjectItemUtil and not through
            // the wrapped type.
            return LannoTo.ORDesigner.Common.ProjectItemUtil.GetFileFullPath(pi);
        }

        Font IVSProjectUtil.GetShellFont(IServiceProvider sp)
        {
            return (Font) InvokePublicMethod("GetShellFont", new object[]{sp});
        }

        bool IVSProjectUtil.IsWebProject(EnvDTE.Project p)
        {
            // Unboxes the result, so a null return throws NullReferenceException here.
            return (bool)InvokePublicMethod("IsWebProject", new object[]{p});
        }

        DialogResult IVSProjectUtil.ShowDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, String helpLink)
        {
            // Passes all six arguments in declaration order and unboxes the DialogResult.
            return (DialogResult)InvokePublicMethod("ShowDialog", new object[]{message, caption, buttons, icon, defaultButton, helpLink});
        }
        #endregion
    }
}
