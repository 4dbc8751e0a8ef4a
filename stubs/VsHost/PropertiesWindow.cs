// Stand-in for Visual Studio itself: the Properties window. A property grid shows what the active
// window has selected, as its ISelectionService tells (the designer's selection, the diagram when
// nothing is selected in it, or a tool window's selection); the model's type descriptors, type
// converters and UI type editors do the editing, and the grid reads the values again after each
// change committed to the selection's store. A value that fails to set shows its exception's message
// in a message box, as Visual Studio's window does, and the value stays as it was.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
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

        protected override Type DefaultTabType => typeof(PropertiesTab);

        /// <summary>The grid's tab: the selection's properties, each telling why a value was refused.</summary>
        private class PropertiesTab : PropertyTab
        {
            public override string TabName => "Properties";

            public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
                => new PropertyDescriptorCollection(TypeDescriptor.GetProperties(component, attributes).Cast<PropertyDescriptor>()
                    .Select(p => (PropertyDescriptor)new RefusalShown(p)).ToArray());
        }

        /// <summary>A property as its own descriptor has it; a set that throws shows the exception's message.</summary>
        private class RefusalShown : PropertyDescriptor
        {
            private readonly PropertyDescriptor inner;

            public RefusalShown(PropertyDescriptor inner) : base(inner)
            {
                this.inner = inner;
            }

            public override Type ComponentType => inner.ComponentType;
            public override Type PropertyType => inner.PropertyType;
            public override bool IsReadOnly => inner.IsReadOnly;
            public override string DisplayName => inner.DisplayName;
            public override string Category => inner.Category;
            public override string Description => inner.Description;
            public override TypeConverter Converter => inner.Converter;
            public override object GetEditor(Type editorBaseType) => inner.GetEditor(editorBaseType);
            public override bool CanResetValue(object component) => inner.CanResetValue(component);
            public override void ResetValue(object component) => inner.ResetValue(component);
            public override bool ShouldSerializeValue(object component) => inner.ShouldSerializeValue(component);
            public override object GetValue(object component) => inner.GetValue(component);

            public override void SetValue(object component, object value)
            {
                try
                {
                    inner.SetValue(component, value);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Visual Studio", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    throw;
                }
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
