// Stand-in for Visual Studio itself: the project's hierarchy (IVsHierarchy/IVsProject) over the
// folder project, giving each of its files an item id; the root item's automation object is the
// project, an item's is its project item; the root gives the project's default namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VsHost
{
    public class ProjectHierarchy : IVsHierarchy, IVsProject
    {
        public const uint VSITEMID_ROOT = 0xFFFFFFFE;
        private readonly Project project;
        private readonly List<ProjectItem> items = new List<ProjectItem>();

        public ProjectHierarchy(Project project)
        {
            this.project = project;
        }

        /// <summary>Found when the file is an item of the project; ids are given in order of asking.</summary>
        int IVsProject.IsDocumentInProject(string pszMkDocument, out int pfFound, VSDOCUMENTPRIORITY[] pdwPriority, out uint pitemid)
        {
            ProjectItem item = project.Find(System.IO.Path.GetFullPath(pszMkDocument));
            pfFound = item == null ? 0 : 1;
            pitemid = item == null ? 0 : ItemId(item);
            if (pdwPriority != null && pdwPriority.Length > 0)
            {
                pdwPriority[0] = pfFound != 0 ? VSDOCUMENTPRIORITY.DP_Standard : VSDOCUMENTPRIORITY.DP_Unsupported;
            }
            return 0;
        }

        /// <summary>The item's id; a renamed item keeps its id.</summary>
        public uint ItemId(ProjectItem item)
        {
            if (!items.Contains(item))
            {
                items.Add(item);
            }
            return (uint)items.IndexOf(item) + 1;
        }

        /// <summary>The item's file.</summary>
        int IVsProject.GetMkDocument(uint itemid, out string pbstrMkDocument)
        {
            ProjectItem item = items.ElementAtOrDefault((int)itemid - 1);
            pbstrMkDocument = item == null ? null : item.Path;
            return item == null ? Microsoft.VisualStudio.VSConstants.E_INVALIDARG : 0;
        }

        /// <summary>
        /// Each member that throws NotImplementedException here is implemented by a real Visual
        /// Studio project hierarchy, so code that opens items, asks for the site or advises
        /// hierarchy events fails against this stub.
        /// </summary>
        int IVsProject.OpenItem(uint itemid, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame) => throw new NotImplementedException();
        int IVsProject.GetItemContext(uint itemid, out IOleServiceProvider ppSP) => throw new NotImplementedException();
        int IVsProject.GenerateUniqueItemName(uint itemidLoc, string pszExt, string pszSuggestedRoot, out string pbstrItemName) => throw new NotImplementedException();
        int IVsProject.AddItem(uint itemidLoc, VSADDITEMOPERATION dwAddItemOperation, string pszItemName, uint cFilesToOpen, string[] rgpszFilesToOpen, IntPtr hwndDlgOwner, VSADDRESULT[] pResult) => throw new NotImplementedException();
        int IVsHierarchy.SetSite(IOleServiceProvider psp) => throw new NotImplementedException();
        int IVsHierarchy.GetSite(out IOleServiceProvider ppSP) => throw new NotImplementedException();
        int IVsHierarchy.QueryClose(out int pfCanClose) => throw new NotImplementedException();
        int IVsHierarchy.Close() => throw new NotImplementedException();
        int IVsHierarchy.GetGuidProperty(uint itemid, int propid, out Guid pguid) => throw new NotImplementedException();
        int IVsHierarchy.SetGuidProperty(uint itemid, int propid, ref Guid rguid) => throw new NotImplementedException();
        /// <summary>The automation object (ExtObject) of the project root or of an item, the root's default namespace; no other property.</summary>
        int IVsHierarchy.GetProperty(uint itemid, int propid, out object pvar)
        {
            pvar = null;
            // Only ExtObject and the root's DefaultNamespace are answered, unlike a real project
            // hierarchy, which also answers properties such as the name, caption and parent item;
            // those fail here.
            if (propid == (int)__VSHPROPID.VSHPROPID_ExtObject)
            {
                ProjectItem item = items.ElementAtOrDefault((int)itemid - 1);
                pvar = itemid == VSITEMID_ROOT ? (object)project : item != null && project.Find(item.Path) == item ? item : null;
            }
            else if (propid == (int)__VSHPROPID.VSHPROPID_DefaultNamespace && itemid == VSITEMID_ROOT)
            {
                pvar = project.Properties.Item("DefaultNamespace").Value;
            }
            return pvar == null ? unchecked((int)0x80020003) : 0;
        }

        int IVsHierarchy.SetProperty(uint itemid, int propid, object var) => throw new NotImplementedException();
        int IVsHierarchy.GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested) => throw new NotImplementedException();
        int IVsHierarchy.GetCanonicalName(uint itemid, out string pbstrName) => throw new NotImplementedException();
        int IVsHierarchy.ParseCanonicalName(string pszName, out uint pitemid) => throw new NotImplementedException();
        int IVsHierarchy.Unused0() => throw new NotImplementedException();
        int IVsHierarchy.AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie) => throw new NotImplementedException();
        int IVsHierarchy.UnadviseHierarchyEvents(uint dwCookie) => throw new NotImplementedException();
        int IVsHierarchy.Unused1() => throw new NotImplementedException();
        int IVsHierarchy.Unused2() => throw new NotImplementedException();
        int IVsHierarchy.Unused3() => throw new NotImplementedException();
        int IVsHierarchy.Unused4() => throw new NotImplementedException();
    }
}
