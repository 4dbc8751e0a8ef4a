/*
 * Reports a long operation on the shell's status bar. SetLabel stores and shows the text,
 * SetProgress draws a bar under that label, and ClearBar ends the bar; Dispose also runs ClearBar.
 * Each call does nothing when the status bar service is unavailable.
 */
using System;
using LannoTo.ORDesigner.VSDesignerWrap;
using Microsoft.VisualStudio.Shell.Interop;

namespace LannoTo.ORDesigner.Common
{
    /// <summary>
    /// The shell's status bar during a long operation: a label and a progress bar in percent.
    /// </summary>
    internal class StatusBarHelper : IProgressFeedback, IDisposable
    {
        private readonly IVsStatusbar statusBar = Services.IVsStatusbar;
        private uint cookie;
        private string label = string.Empty;

        public void SetLabel(string text)
        {
            label = text ?? string.Empty;
            if (statusBar != null)
            {
                statusBar.SetText(label);
            }
        }

        public void SetProgress(int Percent)
        {
            if (statusBar != null)
            {
                // Percent is clamped to 0–100, so 150 draws a full bar and -5 an empty one.
                statusBar.Progress(ref cookie, 1, label, (uint)Math.Max(0, Math.Min(100, Percent)), 100);
            }
        }

        public void ClearBar()
        {
            if (statusBar != null)
            {
                statusBar.Progress(ref cookie, 0, string.Empty, 0, 0);
                statusBar.Clear();
            }
        }

        public void Dispose()
        {
            ClearBar();
        }
    }
}
