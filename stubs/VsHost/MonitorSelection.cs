// Stand-in for Visual Studio itself: the selection monitor (SVsShellMonitorSelection), which
// tells its sinks which document window is active.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsHost
{
    public partial class VsShell : IVsMonitorSelection
    {
        private const uint DocumentFrameElement = (uint)Constants.SEID_DocumentFrame;
        private readonly Dictionary<uint, IVsSelectionEvents> selectionSinks = new Dictionary<uint, IVsSelectionEvents>();
        private WindowFrame activeDocument;

        /// <summary>The active document frame, null when none is active.</summary>
        public WindowFrame ActiveDocument
        {
            get { return activeDocument; }
        }

        /// <summary>Makes the document frame the active one and tells the sinks.</summary>
        public void ActivateDocument(WindowFrame frame)
        {
            WindowFrame old = activeDocument;
            activeDocument = frame;
            if (old != frame)
            {
                foreach (IVsSelectionEvents sink in selectionSinks.Values.ToArray())
                {
                    sink.OnElementValueChanged(DocumentFrameElement, old, frame);
                }
            }
        }

        /// <summary>A closed document frame is no longer the active one.</summary>
        public void DocumentClosed(WindowFrame frame)
        {
            if (activeDocument == frame)
            {
                ActivateDocument(null);
            }
        }

        int IVsMonitorSelection.AdviseSelectionEvents(IVsSelectionEvents pSink, out uint pdwCookie)
        {
            pdwCookie = nextCookie++;
            selectionSinks[pdwCookie] = pSink;
            return 0;
        }

        int IVsMonitorSelection.UnadviseSelectionEvents(uint dwCookie)
        {
            selectionSinks.Remove(dwCookie);
            return 0;
        }

        int IVsMonitorSelection.GetCurrentElementValue(uint elementid, out object pvarValue)
        {
            pvarValue = elementid == DocumentFrameElement ? activeDocument : null;
            return pvarValue == null ? E_FAIL : 0;
        }

        /// <summary>The project's hierarchy with the active document's item, or its root when no document of the project is active.</summary>
        int IVsMonitorSelection.GetCurrentSelection(out IntPtr ppHier, out uint pitemid, out IVsMultiItemSelect ppMIS, out IntPtr ppSC)
        {
            int found = 0;
            pitemid = ProjectHierarchy.VSITEMID_ROOT;
            if (activeDocument != null)
            {
                ((IVsProject)Dte.Project.Hierarchy).IsDocumentInProject(activeDocument.Document, out found, null, out pitemid);
            }
            pitemid = found == 0 ? ProjectHierarchy.VSITEMID_ROOT : pitemid;
            ppHier = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(Dte.Project.Hierarchy);
            ppMIS = null;
            ppSC = IntPtr.Zero;
            return 0;
        }
        int IVsMonitorSelection.GetCmdUIContextCookie(ref Guid rguidCmdUI, out uint pdwCmdUICookie) => throw new NotImplementedException();
        int IVsMonitorSelection.IsCmdUIContextActive(uint dwCmdUICookie, out int pfActive) => throw new NotImplementedException();
        int IVsMonitorSelection.SetCmdUIContext(uint dwCmdUICookie, int fActive) => throw new NotImplementedException();
    }
}
