/*
 * Abstract base for a column in an attribute designer grid. Subclasses must supply GetValue and
 * SetValue and may override the virtual hooks. By default those hooks allow all key input, report
 * values as supported, use ClrAttributeDesignerInPlaceEdit for editing, and show no tooltip or
 * checkbox. The column holds a required display name, an initial width percentage and a host that
 * is assigned from outside. It follows the dispose pattern and offers empty event-handler and
 * Dispose hooks for subclasses that subscribe to store events.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.VirtualTreeGrid;

namespace LannoTo.ORDesigner.UI
{
    internal abstract class ColumnDescriptor : IDisposable
    {
        // The default, recommended percentage of the grid that this ColumnDescriptor should consume.
        public const int CalculatePercentage = -1;

        /// <summary>
        /// Set only through the Host property; this class never assigns it itself, so it stays null
        /// until a caller sets it.
        /// </summary>
        private IClrAttributeDesignerColumnHost host;
        // The name of the column, as displayed in the ColumnHeader.
        private readonly string name;

        /// <summary>
        /// Passes the CalculatePercentage sentinel of -1 as the initial percentage instead of a
        /// real share.
        /// </summary>
        protected ColumnDescriptor(string name)
            : this(name, ColumnDescriptor.CalculatePercentage)
        {
        }

        /// <summary>
        /// Only name is checked, and it must be non-null. initialPercentage is stored as given with
        /// no range check, so the -1 sentinel and any other value pass through unchanged.
        /// </summary>
        protected ColumnDescriptor(string name, float initialPercentage)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            this.name = name;
            this.InitialPercentage = initialPercentage;
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-AddEventHandlers"]/*'/>
        public virtual void AddEventHandlers(Store store)
        {
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-AllowKeyDownProcessing"]/*'/>
        public virtual bool AllowKeyDownProcessing(KeyEventArgs e)
        {
            // By default every key event is allowed; an override can return false to reject
            // specific keys.
            return true;
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-AllowKeyPressProcessing"]/*'/>
        public virtual bool AllowKeyPressProcessing(char key, Keys modifiers)
        {
            return true;
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-Dispose"]/*'/>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-Finalize"]/*'/>
        ~ColumnDescriptor()
        {
            // The finalizer passes false, so overrides of Dispose(bool) can avoid touching other
            // managed objects, which may already have been finalized.
            this.Dispose(false);
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-GetCheckBoxTransactionName"]/*'/>
        public virtual string GetCheckBoxTransactionName(object component)
        {
            return string.Empty;
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-GetValue"]/*'/>
        public abstract object GetValue(object component);

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-GetInPlaceEdit"]/*'/>
        public virtual object GetInPlaceEdit(object component, ref string alternateText)
        {
            // Returns a Type rather than an editor instance, so by default the caller receives the
            // ClrAttributeDesignerInPlaceEdit type itself.
            return typeof(ClrAttributeDesignerInPlaceEdit);
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-GetTipText"]/*'/>
        public virtual string GetTipText(object component)
        {
            return null;
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-GetValueSupported"]/*'/>
        public virtual ClrAttributeDesignerValueSupportedStates GetValueSupported(object component)
        {
            // Every component reports Supported unless a subclass narrows this.
            return ClrAttributeDesignerValueSupportedStates.Supported;
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-RemoveEventHandlers"]/*'/>
        public virtual void RemoveEventHandlers(Store store)
        {
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-Dispose"]/*'/>
        void IDisposable.Dispose()
        {
            // Dispose is implemented explicitly, so callers must go through the IDisposable
            // interface. Suppressing finalization afterwards stops the finalizer from running
            // Dispose(false) a second time.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="method-SetValue"]/*'/>
        public abstract void SetValue(object component, object value);

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="property-ColumnIsCheckBox"]/*'/>
        public virtual bool ColumnIsCheckBox
        {
            get
            {
                return false;
            }
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="property-Host"]/*'/>
        public IClrAttributeDesignerColumnHost Host
        {
            get
            {
                return this.host;
            }
            set
            {
                // The value is stored as given, with no validation or change notification.
                this.host = value;
            }
        }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="property-InitialPercentage"]/*'/>
        public float InitialPercentage { get; set; }

        /// <include file='Doc/DomainModels/ORM/CorePackage/PropertyDescriptors/ClrAttributeDesignerColumnDescriptor.xml' path='//var[@name="property-Name"]/*'/>
        internal string Name
        {
            get
            {
                return this.name;
            }
        }
    }
}
