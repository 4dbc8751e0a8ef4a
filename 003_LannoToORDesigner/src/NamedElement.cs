/*
 * Defines the abstract base for named designer items. The element's name is kept in a field that
 * falls back to a cached per-type default when no name is set. Documentation and custom attributes
 * are held as links to other store elements, and extra values are kept in an optional hashtable
 * bag. Extensions reach the element through IObject, which reads and writes properties by Guid.
 * The code generator sees it through INode, and validation walks it through IValidate. Property
 * grid support comes from a modal attribute editor, static attribute sets and MyDocument, which
 * edits the linked documentation inside store transactions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.UI;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Item in a design surface.
    /// </summary>
    [DebuggerDisplay("{GetType().Name,nq} (Name = {Name})")]
    [ValidationState(ValidationState.Enabled)]
    [DomainObjectId("a3d530e1-13e6-47e3-a7cc-c3c03047b550")]
    [DescriptionResource("LannoTo.ORDesigner.NamedElement.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DisplayNameResource("LannoTo.ORDesigner.NamedElement.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    internal abstract partial class NamedElement : ModelElement, LannoTo.ORDesigner.Common.IValidate, LannoTo.ORDesigner.Extensibility.IObject, LannoTo.CodeGenerator.Linq.INode
    {
        /// <summary>
        /// Domain class identifier.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0xa3d530e1U, 0x13e6, 0x47e3, 0xa7, 0xcc, 0xc3, 0xc0, 0x30, 0x47, 0xb5, 0x50);

        /// <summary>
        /// Re-entrancy guard for CreateDocumentIfNull: a nested call made while its transaction is
        /// open returns without creating a second Document.
        /// </summary>
        private bool documentCreating = false;

        /// <summary>
        /// Protected, so only concrete subclasses can be built; partition and property assignments
        /// pass straight to ModelElement.
        /// </summary>
        protected NamedElement(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        #region CustomAttributesEditor
        /// <summary>
        /// Editor for custom attribute collection
        /// </summary>
        private class CustomAttributesEditor : UITypeEditor
        {
            /// <summary>
            /// Finds the NamedElement behind the grid selection in one of four ways. It may be the
            /// element itself, the parent shape of a list compartment, each element or shape in a
            /// multi-selection, or otherwise a shape's model element. It then opens
            /// CustomAttributesForm modally. The incoming value is always returned unchanged.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {

                // With no context or no selected instance, no form opens and the value is returned
                // as is.
                if (context != null && context.Instance != null)
                {
                    NamedElement element = null;
                    if (context.Instance is NamedElement)
                    {
                        element = (NamedElement)context.Instance;
                    }
                    else if (context.Instance is ElementListCompartment)
                    {
                        // The compartment belongs to a shape; the cast throws InvalidCastException
                        // if that shape's model element is not a NamedElement.
                        ShapeElement parent = ((ElementListCompartment)context.Instance).ParentShape;
                        element = (NamedElement)parent.ModelElement;
                    }
                    else if (context.Instance is Object[])
                    {
                        // Keeps NamedElements and maps shapes to their model elements, dropping
                        // anything else. For example, [shapeA, "text", elementB] becomes
                        // [modelElementOfA, elementB]. Cast throws if a shape's model element is
                        // not a NamedElement.
                        NamedElement[] elements =
                            (from obj in ((Object[])context.Instance)
                             where obj is NamedElement || obj is ShapeElement
                             select obj is NamedElement ? obj : ((ShapeElement)obj).ModelElement).Cast<NamedElement>().ToArray();

                        // An empty filtered set opens nothing; element stays null in this branch,
                        // so the single-element form below is skipped too.
                        if (elements.Length > 0)
                        {
                            CustomAttributesForm form = new CustomAttributesForm(elements, provider);
                            form.ShowDialog();
                        }
                    }
                    else
                    {
                        // Any other instance is assumed to be a ShapeElement; anything else makes
                        // this cast throw.
                        element = (NamedElement)((ShapeElement)context.Instance).ModelElement;
                    }

                    if (element != null)
                    {
                        // The ClrAttributes getter always builds a new collection, so the null
                        // check below passes whenever an element was found.
                        LinkedElementCollection<ClrAttribute> collection = element.ClrAttributes;

                        if (collection != null)
                        {
                            CustomAttributesForm form = new CustomAttributesForm(new NamedElement[] { element }, provider);
                            form.ShowDialog();
                        }
                    }
                }

                return value;
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // Modal makes the property grid show an ellipsis button that calls EditValue.
                return UITypeEditorEditStyle.Modal;
            }
        }
        #endregion

        #region MyDocument
        /// <summary>
        /// Adapts the element's linked Document to two string properties for the grid. Reads fall
        /// back to an empty string when no Document is linked; writes create the Document if needed
        /// inside a store transaction.
        /// </summary>
        internal class MyDocument
        {
            private NamedElement member;

            public MyDocument(NamedElement member)
            {
                this.member = member;
            }
            [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
            public string LongDescription
            {
                get
                {
                    // Without a linked Document the grid shows an empty string rather than null.
                    return member.Document != null ? member.Document.LongDescription : string.Empty;
                }
                set
                {
                    // CreateDocumentIfNull commits its own transaction first, so the null check
                    // inside the next transaction normally finds the Document already linked.
                    member.CreateDocumentIfNull();
                    // Store changes need an open transaction; disposing it without Commit rolls
                    // the changes back.
                    using (Transaction t = member.Store.TransactionManager.BeginTransaction())
                    {
                        if (member.Document == null)
                        {
                            member.Document = new Document(member.Store);
                        }
                        member.Document.LongDescription = value;
                        t.Commit();
                    }

                }
            }

            [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
            public string Summary
            {
                get
                {
                    return member.Document != null ? member.Document.Summary : string.Empty;
                }
                set
                {
                    // Unlike LongDescription, no separate creation step runs, so a new Document
                    // and the Summary value commit or roll back together in this one transaction.
                    using (Transaction t = member.Store.TransactionManager.BeginTransaction())
                    {
                        if (member.Document == null)
                        {
                            member.Document = new Document(member.Store);
                        }
                        member.Document.Summary = value;
                        t.Commit();
                    }

                }
            }

        }
        #endregion


        #region CreateDocumentIfNull
        /// <summary>
        /// Add description and summary to this element
        /// </summary>
        public void CreateDocumentIfNull()
        {
            // Does nothing when a Document is already linked or a creation is in progress.
            if (this.Document == null && !documentCreating)
            {
                documentCreating = true;
                // The transaction name is built from Name, e.g. Name "Customer" gives
                // "CreateCustomerDocument"; false marks it as not a serializing transaction.
                using (Microsoft.VisualStudio.Modeling.Transaction transaction = Store.TransactionManager.BeginTransaction(string.Format("Create{0}Document", Name), false))
                {
                    this.Document = new Document(Store);
                    transaction.Commit();
                    // Cleared only after Commit so nested calls during the commit still see the
                    // guard set.
                    documentCreating = false;
                }
            }
        }
        #endregion

        #region DisplayDocument
        /// <summary>
        /// Creates one MyDocument for this element on first access and caches it in doc for later
        /// reads.
        /// </summary>
        internal MyDocument DisplayDocument
        {
            get
            {
                if (doc == null)
                {
                    doc = new MyDocument(this);
                }
                return doc;
            }
        }

        #endregion

        /// <summary>
        /// Description shown for the Name property.
        /// </summary>
        protected internal virtual string GetNamePropertyDescription()
        {
            // Base returns an empty string; subclasses may override it to describe their Name
            // property.
            return string.Empty;
        }

        #region IObject Members

        /// <summary>
        /// An id with no matching domain property throws ItemNotFoundException instead of returning
        /// null; the value is read through DomainPropertyInfo.
        /// </summary>
        object Extensibility.IObject.GetProperty(Guid propertyId)
        {
            DomainPropertyInfo info = DiagramUtils.GetPropertyInfo(this, ref propertyId);
            if (info == null)
            {
                throw new LannoTo.ORDesigner.Extensibility.ItemNotFoundException();
            }
            return info.GetValue(this);
        }

        /// <summary>
        /// Same lookup as GetProperty; the write goes through DomainPropertyInfo, so it is a store
        /// change.
        /// </summary>
        void Extensibility.IObject.SetProperty(Guid propertyId, object value)
        {
            DomainPropertyInfo info = DiagramUtils.GetPropertyInfo(this, ref propertyId);
            if (info == null)
            {
                throw new LannoTo.ORDesigner.Extensibility.ItemNotFoundException();
            }
            info.SetValue(this, value);
        }

        object Extensibility.IObject.GetPropertyBag(string propertyName)
        {
            // A missing bag and a missing key both return null, as does a key stored with a null
            // value.
            if (this.PropertyBag != null && this.PropertyBag.ContainsKey(propertyName))
            {
                return (this.PropertyBag[propertyName]);
            }
            return null;
        }

        void Extensibility.IObject.SetPropertyBag(string propertyName, object value)
        {
            // The first write creates the table through the PropertyBag setter, which runs the
            // property handler's change notifications.
            if (this.PropertyBag == null)
            {
                this.PropertyBag = new Hashtable();
            }
            // Removing first turns Add into an overwrite; Hashtable.Add throws on a duplicate key.
            // Changes to an existing table happen in place and do not pass through the PropertyBag
            // setter.
            if (this.PropertyBag.ContainsKey(propertyName))
            {
                this.PropertyBag.Remove(propertyName);
            }
            this.PropertyBag.Add(propertyName, value);
        }

        void Extensibility.IObject.Delete()
        {
            // Delegates to ModelElement.Delete, which removes the element from its store.
            this.Delete();
        }

        Guid Extensibility.IObject.ClassId
        {
            // Reports the domain class of the runtime subclass, not NamedElement.DomainClassId.
            get { return GetDomainClass().Id; }
        }


        #endregion

        void IValidate.Validate(ValidationMode validationMode)
        {
            // The validation mode is ignored; ElementValidators.ValidateNamedElement checks this
            // element.
            ElementValidators.ValidateNamedElement(this);
        }

        void IValidate.ValidateChildren(ValidationMode validationMode)
        {
            // Routes to the static helper so subclasses share the same child walk.
            ValidateChildren(this, validationMode);
        }

        IEnumerable<ModelElement> IValidate.ChildElements
        {
            // Null gives the helper nothing to iterate, so a plain NamedElement has no children to
            // validate.
            get { return null; }
        }

        /// <summary>
        /// Walks ChildElements, calling Validate and then ValidateChildren on each IValidate child.
        /// Each child is therefore checked before its own descendants, depth first. Children not
        /// implementing IValidate are skipped, and a null element or a null child list does
        /// nothing.
        /// </summary>
        internal static void ValidateChildren(IValidate validatingElement, ValidationMode validationMode)
        {
            if (validatingElement != null && validatingElement.ChildElements != null)
                foreach (ModelElement child in validatingElement.ChildElements)
                {
                    if (child is IValidate)
                    {
                        ((IValidate)child).Validate(validationMode);
                        ((IValidate)child).ValidateChildren(validationMode);
                    }
                }
        }


        /// <summary>
        /// Caches the defaultName value read by GetNameValue; null means it has not been read yet.
        /// </summary>
        private string _defaultName;
        /// <summary>
        /// Backing field for DisplayDocument, created on first access.
        /// </summary>
        private MyDocument doc = null;
        /// <summary>
        /// Removes the default name cache, because a descendant reference has just changed.
        /// </summary>
        internal void RemoveDefaultNameCache()
        {
            // The next Name read on an element without an explicit name re-reads defaultName.
            _defaultName = null;
        }

        /// <summary>
        /// Default name string associated with a particular model element type.
        /// </summary>
        internal virtual string defaultName
        {
            // Base fallback name; subclasses override it to supply their own default.
            get { return "Element"; }
        }

        #region IObject Members

        /// <summary>
        /// ElementType of the owner
        /// </summary>
        public abstract ModelElementType ElementType { get; }

        #endregion

        #region Document
        /// <summary>
        /// Documentation linked to this element.
        /// </summary>
        internal virtual Document Document
        {
            [DebuggerStepThrough]
            get
            {
                // Follows the NamedElementReferencesDocument relationship from this element's
                // role; returns null when no link exists.
                return DomainRoleInfo.GetLinkedElement(this, NamedElementReferencesDocument.NamedElementDomainRoleId) as Document;
            }
            [DebuggerStepThrough]
            set
            {
                // Replaces any existing link; as a store change it needs an open transaction.
                DomainRoleInfo.SetLinkedElement(this, NamedElementReferencesDocument.NamedElementDomainRoleId, value);
            }
        }
        #endregion

        #region ClrAttributes
        /// <summary>
        /// Custom attributes linked to this element.
        /// </summary>
        public virtual LinkedElementCollection<ClrAttribute> ClrAttributes
        {
            [DebuggerStepThrough]
            get
            {
                // A new collection is built on each call; it is a view over the relationship links
                // from this element's role.
                return new LinkedElementCollection<ClrAttribute>(this, NamedElementReferencesClrAttributes.NamedElementDomainRoleId);
            }
        }
        #endregion

        #region CustomAttributesAttributes

        /// <summary>
        /// Attributes for custom attribute collection property
        /// </summary>
        public static Attribute[] CustomAttributesAttributes = new Attribute[] {
            new EditorAttribute(typeof(CustomAttributesEditor), typeof(UITypeEditor)),
            new TypeConverterAttribute(typeof(CustomAttributesTypeConverter)),
            new DisplayNameResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes/ClrAttribute.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
            new CategoryResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes/ClrAttribute.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
            new DescriptionResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes/ClrAttribute.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")};

        #endregion CustomAttributesAttributes

        #region MVCAttributes

        /// <summary>
        /// Attributes for the attribute collection property
        /// </summary>
        public static Attribute[] MVCAttributes = new Attribute[] {
            new EditorAttribute(typeof(AttributesEditor), typeof(UITypeEditor)),
            new TypeConverterAttribute(typeof(CustomAttributesTypeConverter)),
            new DisplayNameResourceAttribute("MVCAttribute_DisplayName", typeof(NamedElement), "LannoTo.ORDesigner.Properties.DslResources"),
            new CategoryResourceAttribute("MVCAttribute_Category", typeof(NamedElement), "LannoTo.ORDesigner.Properties.DslResources"),
            new DescriptionResourceAttribute("MVCAttribute_Description", typeof(NamedElement), "LannoTo.ORDesigner.Properties.DslResources")};

        #endregion MVCAttributes

        /// <summary>
        /// Adds one DocumentPropertyDescriptor built from Document.PropertyAttributes. Any
        /// exception is logged and rethrown with its original stack trace.
        /// </summary>
        public static void AddDocumentToProperties(System.ComponentModel.PropertyDescriptorCollection properties)
        {
            try
            {
                DocumentPropertyDescriptor dpd = new DocumentPropertyDescriptor(Document.PropertyAttributes);
                properties.Add(dpd);
            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
                throw;
            }
        }

        #region +AddCustomAttributesToProperties

        /// <summary>
        /// Add custom attributes to the collection of item properties.
        /// </summary>
        /// <param name="properties">Collection of item properties.</param>
        internal static void AddCustomAttributesToProperties(System.ComponentModel.PropertyDescriptorCollection properties)
        {
            try
            {
                // The "Attributes" property uses MVCAttributes, so its editor is AttributesEditor,
                // not CustomAttributesEditor.
                properties.Add(new CustomAttributesPropertyDescriptor("Attributes", MVCAttributes));
            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
                throw;
            }
        }
        #endregion AddCustomAttributesToProperties

        #region INode Members

        /// <summary>
        /// Exposes the linked Document to the code generator; null when no Document is linked.
        /// </summary>
        LannoTo.CodeGenerator.Linq.IDocumentation LannoTo.CodeGenerator.Linq.INode.Documentation
        {
            get { return this.Document; }
        }

        /// <summary>
        /// Iterator: the links are read only when the caller enumerates, and each ClrAttribute is
        /// yielded as an ICustomAttribute.
        /// </summary>
        IEnumerable<LannoTo.CodeGenerator.Linq.ICustomAttribute> LannoTo.CodeGenerator.Linq.INode.CustomAttributes
        {
            get
            {
                foreach (ClrAttribute x in ClrAttributes)
                {
                    yield return x;
                }
            }
        }

        #endregion
        #region ValidateNamedElementMultiplicity
        /// <summary>
        /// Validates that relationship NamedElementReferencesDocument has at least a lower bound of 1 incoming relationship.
        /// </summary>
        [ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu)]
        private void ValidateNamedElementMultiplicity(Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
        {
            // Logs error DSL0001 when no Document is linked, during open, save and menu
            // validation. The message is formatted with "NamedElement", the element's Name and
            // "Document".
            if (this.Document == null)
            {
                context.LogViolation(Microsoft.VisualStudio.Modeling.Validation.ViolationType.Error, string.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "NamedElement", Name, "Document"),"DSL0001", new ModelElement[] { this });
            }
        }

        #endregion

        #region NameChanged
        /// <summary>
        /// Raised by SetNameValue only when the stored name actually changes.
        /// </summary>
        public event EventHandler<EventArgs> NameChanged;
        #endregion
    }

    #region NamePropertyHandler
    internal partial class NamedElement
    {
        /// <summary>
        /// Provides an instance of this Domain Property in the given store.
        /// <para>Domain Path: ORDesignerDomainModel/NamedElement.Name</para>
        /// </summary>
        public static readonly Guid NameDomainPropertyId = new Guid(0x79a9c46eU, 0xc24b, 0x44a6, 0xa4, 0x87, 0xeb, 0x0b, 0x82, 0x17, 0x97, 0x52);

        /// <summary>
        /// Null means no explicit name; GetNameValue then falls back to the default.
        /// </summary>
        private string _name;

        /// <summary>
        /// Name of the element.
        /// </summary>
        [DisplayNameResource("LannoTo.ORDesigner.NamedElement/Name.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [CategoryResource("LannoTo.ORDesigner.NamedElement/Name.Category", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
        [DescriptionResource("LannoTo.ORDesigner.NamedElement/Name.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [DomainObjectId("79a9c46e-c24b-44a6-a487-eb0b82179752")]
        [ElementName]
        public string Name
        {
            [DebuggerStepThrough]
            get
            {
                // Reads and writes go through the handler singleton, so store change notifications
                // fire on writes.
                return NamePropertyHandler.Instance.GetValue(this);
            }
            [DebuggerStepThrough]
            set
            {
                NamePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Returns the explicit name, or the cached default. For example, with _name null and
        /// defaultName "Element", it caches and returns "Element".
        /// </summary>
        private string GetNameValue()
        {
            if (_name != null)
            {
                return _name;
            }
            if (_defaultName == null)
            {
                _defaultName = defaultName;
            }
            return _defaultName;
        }

        /// <summary>
        /// Compares against the stored _name, not the effective name. Setting null on an element
        /// named "Orders" fires NameChanged.
        /// </summary>
        private void SetNameValue(string newName)
        {
            string oldName = _name;
            _name = newName;
            if (oldName != newName && NameChanged != null)
            {
                NameChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handler for Name domain property.
        /// </summary>
        internal sealed partial class NamePropertyHandler : DomainPropertyValueHandler<NamedElement, string>
        {
            /// <summary>
            /// Private, so Instance is the only handler.
            /// </summary>
            private NamePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return NameDomainPropertyId;
                }
            }

            public sealed override string GetValue(NamedElement element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                // Returns the effective name, which includes the default fallback.
                return element.GetNameValue();
            }

            public sealed override void SetValue(NamedElement element, string newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                // oldValue is the effective name. Assigning "Element" to an unnamed element whose
                // default is "Element" is a no-op, and _name stays null.
                string oldValue = this.GetValue(element);
                if (newValue != oldValue)
                {
                    // ValueChanging runs before the field is stored, ValueChanged after. The new
                    // value is re-read, so setting null on "Orders" reports the default name, such
                    // as "Element", not null.
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetNameValue(newValue);
                    this.ValueChanged(element, oldValue, this.GetValue(element));
                }
            }

            /// <summary>
            /// Singleton instance of this Property Handler.
            /// </summary>
            public static readonly NamePropertyHandler Instance = new NamePropertyHandler();
        }
    }
    #endregion NamePropertyHandler
    #region PropertyBagPropertyHandler
    internal partial class NamedElement
    {
        /// <summary>
        /// Provides an instance of this Domain Property in the given store.
        /// <para>Domain Path: ORDesignerDomainModel/NamedElement.PropertyBag</para>
        /// </summary>
        public static readonly Guid PropertyBagDomainPropertyId = new Guid(0x256303b4U, 0x4e65, 0x43db, 0xbb, 0x89, 0x9e, 0xf0, 0x4a, 0x25, 0xcf, 0x24);

        /// <summary>
        /// Backing field for PropertyBag; null until a value is assigned.
        /// </summary>
        private Hashtable propertyBagPropertyStorage;

        /// <summary>
        /// Bag of additional values stored with the element.
        /// </summary>
        [DescriptionResource("LannoTo.ORDesigner.NamedElement/PropertyBag.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [Browsable(false)]
        [DomainObjectId("256303b4-4e65-43db-bb89-9ef04a25cf24")]
        [DisplayNameResource("LannoTo.ORDesigner.NamedElement/PropertyBag.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public Hashtable PropertyBag
        {
            [DebuggerStepThrough]
            get
            {
                // Reads the field directly without going through the handler.
                return propertyBagPropertyStorage;
            }
            [DebuggerStepThrough]
            set
            {
                // Writes go through the handler so change notifications fire.
                PropertyBagPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Handler for PropertyBag domain property.
        /// </summary>
        internal sealed partial class PropertyBagPropertyHandler : DomainPropertyValueHandler<NamedElement, Hashtable>
        {
            private PropertyBagPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get
                {
                    return PropertyBagDomainPropertyId;
                }
            }

            public sealed override Hashtable GetValue(NamedElement element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                // Returns the stored table itself, or null.
                return element.propertyBagPropertyStorage;
            }

            public sealed override void SetValue(NamedElement element, Hashtable newValue)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                Hashtable oldValue = this.GetValue(element);
                // Reference comparison: assigning the same Hashtable instance does nothing even
                // after its contents changed, while a different table with equal contents counts
                // as a change.
                if ((object)newValue != (object)oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    // Stored between ValueChanging and ValueChanged, which both receive the old
                    // and new references.
                    element.propertyBagPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// Singleton instance of this Property Handler.
            /// </summary>
            public static readonly PropertyBagPropertyHandler Instance = new PropertyBagPropertyHandler();
        }
    }
    #endregion PropertyBagPropertyHandler
}
