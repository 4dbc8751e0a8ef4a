// Stand-in for Visual Studio itself: the Properties window. A property grid shows what the active
// window has selected, as its ISelectionService tells (the designer's selection, the diagram when
// nothing is selected in it, or a tool window's selection); the model's type descriptors, type
// converters and UI type editors do the editing, and the grid reads the values again after each
// change committed to the selection's store.
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;

namespace VsHost
{
    public class PropertiesWindow : PropertyGrid
    {
        private readonly Func<WindowFrame> activeFrame;
        private Store store;

        /// <param name="activeFrame">The window the user is in.</param>
        public PropertiesWindow(Func<WindowFrame> activeFrame)
        {
            this.activeFrame = activeFrame;
            Dock = DockStyle.Fill;
            Application.Idle += OnIdle;
        }

        /// <summary>The objects the frame's window has selected.</summary>
        public static object[] Selection(WindowFrame frame)
        {
            IServiceProvider pane = frame == null ? null : frame.Pane as IServiceProvider;
            ISelectionService service = pane == null ? null : pane.GetService(typeof(ISelectionService)) as ISelectionService;
            object[] selected = service == null ? new object[0] : service.GetSelectedComponents().Cast<object>()
                .Where(o => !(o is ModelElement) || !((ModelElement)o).IsDeleted).ToArray();
            DiagramDocView view = pane as DiagramDocView;
            return selected.Length == 0 && view != null && view.CurrentDiagram != null ? new object[] { view.CurrentDiagram } : selected;
        }

        /// <summary>Follows the active window's selection once the user's input is handled.</summary>
        private void OnIdle(object sender, EventArgs e)
        {
            object[] selection = Selection(activeFrame());
            if (!selection.SequenceEqual(SelectedObjects ?? new object[0]))
            {
                SelectedObjects = selection;
                Follow(selection.OfType<ModelElement>().Select(m => m.Store).FirstOrDefault());
            }
        }

        private void Follow(Store newStore)
        {
            if (store != null && !store.Disposed)
            {
                store.TransactionManager.TransactionCommitted -= OnTransactionCommitted;
            }
            store = newStore;
            if (store != null)
            {
                store.TransactionManager.TransactionCommitted += OnTransactionCommitted;
            }
        }

        private void OnTransactionCommitted(object sender, TransactionCommitEventArgs e)
        {
            if (IsHandleCreated)
            {
                BeginInvoke((Action)(() =>
                {
                    SelectedObjects = new object[0];
                    OnIdle(this, EventArgs.Empty);
                }));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.Idle -= OnIdle;
                Follow(null);
            }
            base.Dispose(disposing);
        }
    }
}
