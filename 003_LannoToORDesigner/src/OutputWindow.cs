/*
 * Writes text to, or clears, the Visual Studio Output window's General pane, fetching the output
 * window service on each call. Write creates the pane when it is missing and by default clears old
 * content first.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Diagnostics;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;

    internal class OutputWindow
    {
        internal static void Clear()
        {
            IVsOutputWindow service = Services.GetService<IVsOutputWindow>();
            // When the General pane does not exist yet, GetPane leaves pane null and Clear does
            // nothing.
            Guid rguidPaneGuid = VSConstants.GUID_OutWindowGeneralPane;
            IVsOutputWindowPane pane;
            service.GetPane(ref rguidPaneGuid, out pane);
            if (pane != null)
            {
                pane.Clear();
            }
        }

        internal static void Write(string text)
        {
            Write(text, true);
        }

        internal static void Write(string text, bool clear)
        {
            IVsOutputWindow service = Services.GetService<IVsOutputWindow>();
            Guid rguidPaneGuid = VSConstants.GUID_OutWindowGeneralPane;
            IVsOutputWindowPane pane;
            service.GetPane(ref rguidPaneGuid, out pane);
            if (pane == null)
            {
                // The two true flags make the new pane visible and clear it with the solution. A
                // new pane is empty, so clearing is skipped here.
                service.CreatePane(ref rguidPaneGuid, "", Convert.ToInt32(true), Convert.ToInt32(true));
                // CreatePane returns no pane, so it is fetched again. If it is still missing, the
                // text is dropped.
                service.GetPane(ref rguidPaneGuid, out pane);
                if (pane == null)
                {
                    return;
                }
            }
            else if (clear)
            {
                pane.Clear();
            }
            // OutputString reports failure as an HRESULT, so a failure is only traced.
            if (ErrorHandler.Failed(pane.OutputString(text)))
            {
                Trace.WriteLine("Failed to write on the Output window pane.");
            }
        }
    }
}
