// Stand-in for the DSL Tools property-grid support (Microsoft.VisualStudio.Modeling.Design: the resource attributes,
// ElementTypeDescriptionProvider, ElementTypeDescriptor, ElementPropertyDescriptor, PresentationElementTypeDescriptionProvider).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling.Design
{
    internal static class ResourceText
    {
        internal static string Get(Type owner, string baseName, string id)
        {
            try
            {
                return new ResourceManager(baseName, owner.Assembly).GetString(id);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DisplayNameResourceAttribute : DisplayNameAttribute
    {
        public DisplayNameResourceAttribute(string resourceId, Type resourceType, string resourceName)
        {
            ResourceId = resourceId; ResourceType = resourceType; ResourceName = resourceName;
        }
        public string ResourceId { get; }
        public Type ResourceType { get; }
        public string ResourceName { get; }
        public override string DisplayName => ResourceText.Get(ResourceType, ResourceName, ResourceId) ?? ResourceId.Replace(".DisplayName", string.Empty).Substring(ResourceId.Replace(".DisplayName", string.Empty).LastIndexOfAny(new[] { '.', '/' }) + 1);
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DescriptionResourceAttribute : DescriptionAttribute
    {
        public DescriptionResourceAttribute(string resourceId, Type resourceType, string resourceName)
        {
            ResourceId = resourceId; ResourceType = resourceType; ResourceName = resourceName;
        }
        public string ResourceId { get; }
        public Type ResourceType { get; }
        public string ResourceName { get; }
        public override string Description => ResourceText.Get(ResourceType, ResourceName, ResourceId) ?? string.Empty;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class CategoryResourceAttribute : CategoryAttribute
    {
        public CategoryResourceAttribute(string resourceId, Type resourceType, string resourceName) : base(resourceId)
        {
            ResourceId = resourceId; ResourceType = resourceType; ResourceName = resourceName;
        }
        public string ResourceId { get; }
        public Type ResourceType { get; }
        public string ResourceName { get; }
        protected override string GetLocalizedString(string value) => ResourceText.Get(ResourceType, ResourceName, ResourceId) ?? "Misc";
    }

    /// <summary>Gives model elements an ElementTypeDescriptor in the property grid.</summary>
    public class ElementTypeDescriptionProvider : TypeDescriptionProvider
    {
        public ElementTypeDescriptionProvider() : base(TypeDescriptor.GetProvider(typeof(ModelElement))) { }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            var parent = base.GetTypeDescriptor(objectType, instance);
            return instance is ModelElement e ? CreateTypeDescriptor(parent, e) : parent;
        }

        protected virtual ElementTypeDescriptor CreateTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element) => new ElementTypeDescriptor(parent, element);
    }

    /// <summary>Describes a shape by the element it presents, through that element's own descriptor.</summary>
    public class PresentationElementTypeDescriptionProvider : ElementTypeDescriptionProvider
    {
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            var subject = (instance as Diagrams.PresentationElement)?.ModelElement;
            return subject != null ? TypeDescriptor.GetProvider(subject).GetTypeDescriptor(subject) : base.GetTypeDescriptor(objectType, instance);
        }
    }

    /// <summary>Describes an element by its domain properties (browsable ones), each read and written through its handler.</summary>
    public class ElementTypeDescriptor : CustomTypeDescriptor
    {
        public ElementTypeDescriptor(ModelElement selectedElement) : this(null, selectedElement) { }
        public ElementTypeDescriptor(ICustomTypeDescriptor parent, ModelElement selectedElement) : base(parent) { ModelElement = selectedElement; }

        public ModelElement ModelElement { get; }

        public override string GetComponentName() => DomainClassInfo.TryGetName(ModelElement, out var n) ? n : null;
        public override string GetClassName() => ModelElement.GetDomainClass().DisplayName;

        public override PropertyDescriptorCollection GetProperties() => GetProperties(null);

        /// <summary>
        /// The attributes filter is ignored, so every browsable domain property comes back, whereas
        /// under the ICustomTypeDescriptor contract only properties matching the given attributes
        /// are returned.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var list = new List<PropertyDescriptor>();
            foreach (var p in ModelElement.GetDomainClass().AllDomainProperties)
            {
                if (!p.IsBrowsable || p.ClrProperty == null) continue;
                var attrs = p.ClrProperty.GetCustomAttributes(true).OfType<Attribute>().ToArray();
                if (attrs.OfType<BrowsableAttribute>().Any(b => !b.Browsable)) continue;
                var d = CreatePropertyDescriptor(ModelElement, p, attrs);
                if (d != null) list.Add(d);
            }
            return new PropertyDescriptorCollection(list.ToArray());
        }

        protected virtual ElementPropertyDescriptor CreatePropertyDescriptor(ModelElement requestor, DomainPropertyInfo domainPropertyInfo, Attribute[] attributes)
            => new ElementPropertyDescriptor(this, requestor, domainPropertyInfo, attributes);

        protected internal virtual string GetCategory(ElementPropertyDescriptor propertyDescriptor)
            => propertyDescriptor.Attributes.OfType<CategoryAttribute>().FirstOrDefault()?.Category ?? CategoryAttribute.Default.Category;

        protected internal virtual string GetDescription(ElementPropertyDescriptor propertyDescriptor)
            => propertyDescriptor.Attributes.OfType<DescriptionAttribute>().FirstOrDefault()?.Description ?? string.Empty;
    }

    /// <summary>A domain property in the property grid; setting it opens a transaction.</summary>
    public class ElementPropertyDescriptor : PropertyDescriptor
    {
        private readonly ElementTypeDescriptor owner;

        public ElementPropertyDescriptor(ModelElement modelElement, DomainPropertyInfo domainProperty, Attribute[] attributes) : this(null, modelElement, domainProperty, attributes) { }

        public ElementPropertyDescriptor(ElementTypeDescriptor owner, ModelElement modelElement, DomainPropertyInfo domainProperty, Attribute[] attributes)
            : base(domainProperty.Name, attributes)
        {
            this.owner = owner;
            ModelElement = modelElement;
            DomainPropertyInfo = domainProperty;
        }

        public ModelElement ModelElement { get; }
        public DomainPropertyInfo DomainPropertyInfo { get; }
        public override Type ComponentType => ModelElement.GetType();
        public override Type PropertyType => DomainPropertyInfo.PropertyType;
        public override bool IsReadOnly => DomainPropertyInfo.Kind == DomainPropertyKind.Calculated || DomainPropertyInfo.IsUIReadOnly || Attributes.OfType<ReadOnlyAttribute>().Any(a => a.IsReadOnly);
        public override string Category => owner != null ? owner.GetCategory(this) : base.Category;
        public override string Description => owner != null ? owner.GetDescription(this) : base.Description;
        public override string DisplayName => Attributes.OfType<DisplayNameAttribute>().FirstOrDefault()?.DisplayName ?? DomainPropertyInfo.DisplayName;
        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;

        public override object GetValue(object component) => DomainPropertyInfo.GetValue(ModelElement);

        public override void SetValue(object component, object value)
        {
            using (var t = ModelElement.Store.TransactionManager.BeginTransaction("Set " + DisplayName))
            {
                DomainPropertyInfo.SetValue(ModelElement, value);
                t.Commit();
            }
            OnValueChanged(component, EventArgs.Empty);
        }
    }
}
