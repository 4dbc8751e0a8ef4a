/*
 * Groups edits to a project item's text buffer into one undo unit. The constructor opens the unit,
 * Commit closes it, and disposing without Commit aborts it. Callers wrap it in a using block and
 * call Commit at the end of the successful path.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Design.Serialization;
using Microsoft.VisualStudio.TextManager.Interop;
using LannoTo.ORDesigner.VSDesignerWrap;

namespace LannoTo.ORDesigner.Common {
    internal class CompoundAction : IDisposable {
        private IVsCompoundAction action;
        private bool disposed;
        private DocData docData;

        internal CompoundAction(VSProjectItem item, string undoText) {
            if(!item.IsEmpty && (undoText != null)) {
                // If the document data cannot be opened, the error is swallowed and no undo group
                // is opened, but callers' edits still proceed.
                try {
                    this.docData = new DocData(Services.ServiceProvider, VSProjectUtil.GetProjectItemFilename(item.ProjectItem));
                    this.action = this.docData.Buffer as IVsCompoundAction;
                }
                catch {
                    if(this.docData != null) {
                        this.docData.Dispose();
                        this.docData = null;
                    }
                }
                if(this.action != null) {
                    this.action.OpenCompoundAction(undoText);
                }
            }
        }

        internal void Commit() {
            if(this.action != null) {
                this.action.CloseCompoundAction();
                // Clearing the action lets the later Dispose skip the abort.
                this.action = null;
            }
        }

        private void Dispose(bool disposing) {
            if(!this.disposed) {
                // Only an explicit Dispose touches the buffer and document data; the finalizer
                // just marks the object disposed.
                if(disposing) {
                    if(this.action != null) {
                        this.action.AbortCompoundAction();
                        this.action = null;
                    }
                    if(this.docData != null) {
                        this.docData.Dispose();
                        this.docData = null;
                    }
                }
                this.disposed = true;
            }
        }

        ~CompoundAction() {
            this.Dispose(false);
        }

        void IDisposable.Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
