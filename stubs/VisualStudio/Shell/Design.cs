// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell.Design and
// Microsoft.VisualStudio.Shell.Design.Serialization).
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Microsoft.VisualStudio.Shell.Design
{
    /// <summary>An extension that sets up a design surface when the surface is created.</summary>
    public abstract class DesignSurfaceExtension
    {
        public abstract void Initialize(DesignSurface surface);
    }
}

namespace Microsoft.VisualStudio.Shell.Design.Serialization
{
    /// <summary>
    /// A file's document as the running document table holds it: Buffer is its text buffer (or
    /// document object) while the document is open, null otherwise.
    /// </summary>
    public class DocData : IDisposable
    {
        private readonly string fileName;
        private object buffer;

        public DocData(IServiceProvider serviceProvider, string fileName)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            this.fileName = fileName;
            IVsRunningDocumentTable table = serviceProvider.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
            IVsHierarchy hierarchy;
            uint itemId, cookie;
            IntPtr document;
            if (table != null && ErrorHandler.Succeeded(table.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, fileName, out hierarchy, out itemId, out document, out cookie)) && document != IntPtr.Zero)
            {
                try
                {
                    buffer = Marshal.GetObjectForIUnknown(document);
                }
                finally
                {
                    Marshal.Release(document);
                }
                IVsTextLines lines;
                IVsTextBufferProvider provider = buffer as IVsTextBufferProvider;
                if (provider != null && ErrorHandler.Succeeded(provider.GetTextBuffer(out lines)))
                {
                    buffer = lines;
                }
            }
        }

        public object Buffer
        {
            get { return buffer; }
        }

        /// <summary>Asks the shell to make the file editable; throws CheckoutException.Canceled when refused.</summary>
        public void CheckoutFile(IServiceProvider serviceProvider)
        {
            IVsQueryEditQuerySave2 queryEdit = serviceProvider.GetService(typeof(SVsQueryEditQuerySave)) as IVsQueryEditQuerySave2;
            uint result, info;
            if (queryEdit != null && (ErrorHandler.Failed(queryEdit.QueryEditFiles(0, 1, new string[] { fileName }, null, null, out result, out info)) || result != (uint)tagVSQueryEditResult.QER_EditOK))
            {
                throw CheckoutException.Canceled;
            }
        }

        public void Dispose()
        {
            buffer = null;
        }
    }
}
