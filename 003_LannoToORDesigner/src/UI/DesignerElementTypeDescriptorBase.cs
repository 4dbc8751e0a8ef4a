/*
 * Base type descriptor for designer model elements shown in a property grid. It replaces any help
 * keyword on each domain property descriptor with the subclass's HelpKeyword. It reports the
 * subclass's ClassName when that is non-empty, and gives the Name property of named elements its
 * own description. It also hides properties that the current code-generation framework does not
 * support. Subclasses supply ClassName and HelpKeyword, while the filtering reads
 * DslUtility.Framework and the element's ElementType each time properties are requested.
 */
namespace LannoTo.ORDesigner.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using LannoTo.CodeGenerator;
    using LannoTo.ORDesigner.Common;
    using LannoTo.ORDesigner.Extensibility;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;

    internal abstract class DesignerElementTypeDescriptorBase : ElementTypeDescriptor
    {
        /// <summary>
        /// A null or empty value makes GetClassName fall back to the base class name.
        /// </summary>
        protected abstract string ClassName { get; }

        protected abstract string HelpKeyword { get; }

        internal DesignerElementTypeDescriptorBase(ModelElement instance)
            : base(instance)
        { }

        internal DesignerElementTypeDescriptorBase(ICustomTypeDescriptor parent, ModelElement instance)
            : base(parent, instance)
        { }

        /// <summary>
        /// Sealed so subclasses cannot create descriptors that skip the help keyword.
        /// </summary>
        protected sealed override ElementPropertyDescriptor CreatePropertyDescriptor(ModelElement requestor, DomainPropertyInfo domainPropertyInfo, Attribute[] attributes)
        {
            attributes = EnsureHelpKeywordAttribute(attributes, this.HelpKeyword);
            ElementPropertyDescriptor descriptor = base.CreatePropertyDescriptor(requestor, domainPropertyInfo, attributes);
            return descriptor;
        }

        /// <summary>
        /// A null or empty array is returned unchanged, so such properties get no help keyword.
        /// Otherwise any existing HelpKeywordAttribute is removed and a new one is appended last.
        /// For example, [Category, HelpKeyword("a")] becomes [Category, HelpKeyword(helpKeyword)].
        /// </summary>
        private static Attribute[] EnsureHelpKeywordAttribute(Attribute[] attributes, string helpKeyword)
        {
            if ((attributes == null) || (attributes.Length == 0))
            {
                return attributes;
            }
            List<Attribute> inputList = new List<Attribute>();
            foreach (Attribute attribute in attributes)
            {
                if (!(attribute is HelpKeywordAttribute))
                {
                    inputList.Add(attribute);
                }
            }
            inputList.Add(new HelpKeywordAttribute(helpKeyword));
            return inputList.ToArray();
        }

        public override string GetClassName()
        {
            if (string.IsNullOrEmpty(this.ClassName))
                return base.GetClassName();
            return this.ClassName;
        }

        public override string GetComponentName()
        {
            string name = base.GetComponentName();
            return name;
        }

        protected override string GetCategory(ElementPropertyDescriptor propertyDescriptor)
        {
            string defaultCategory = base.GetCategory(propertyDescriptor);
            return defaultCategory;
        }

        /// <summary>
        /// For the Name domain property of a named element, returns the element's own name
        /// description when it is non-blank after trimming. In every other case it uses the base
        /// description.
        /// </summary>
        protected override string GetDescription(ElementPropertyDescriptor propertyDescriptor)
        {
            if (propertyDescriptor != null
                && propertyDescriptor.ModelElement != null
                && propertyDescriptor.DomainPropertyInfo.Id == NamedElement.NameDomainPropertyId
                && propertyDescriptor.ModelElement is NamedElement)
            {
                string description = ((NamedElement)this.ModelElement).GetNamePropertyDescription();
                if (StringUtil.NotEmptyAfterTrim(description))
                    return description;
            }
            return base.GetDescription(propertyDescriptor);
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The filtered collection keeps the base order and drops each descriptor that
            // IsSupport rejects.
            PropertyDescriptorCollection baseCollection = base.GetProperties(attributes);
            List<PropertyDescriptor> supportedCollection = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor descriptor in baseCollection)
            {
                if (IsSupport(descriptor))
                {
                    supportedCollection.Add(descriptor);
                }
            }

            return new PropertyDescriptorCollection(supportedCollection.ToArray());
        }

        /// <summary>
        /// Returns false only for the exact, case-sensitive property names listed under the current
        /// framework and element type. Every other combination returns true, including a null
        /// framework or a framework that is not listed.
        /// </summary>
        protected bool IsSupport(PropertyDescriptor propertyDescriptor)
        {
            Framework? framework = DslUtility.Framework;
            ModelElementType elementType = ((IObject)ModelElement).ElementType;
            switch (framework)
            {
                // Entity5 hides the listed properties only on DataContext and MemberProperty
                // elements.
                case LannoTo.CodeGenerator.Framework.Entity5:
                    {
                        switch (elementType)
                        {
                            case ModelElementType.DataContext:
                                switch (propertyDescriptor.Name)
                                {
                                    case "AccessModifier":
                                    case "BaseType":
                                    case "ContextNamespace":
                                    case "DataContext":
                                    case "EntityBase":
                                    case "EntityNamespace":
                                    case "ExternalMapping":
                                    case "InheritanceModifier":
                                    case "Serialization":
                                        return false;
                                }
                                break;
                            case ModelElementType.MemberProperty:
                                switch (propertyDescriptor.Name)
                                {
                                    case "AccessModifier":
                                    case "AutoSync":
                                    case "DelayLoaded":
                                    case "InheritanceModifier":
                                    case "ReadOnly":
                                    case "TimeStamp":
                                    case "UpdateCheck":
                                        return false;
                                }
                                break;
                        }
                        break;
                    }
                // NHibernate and Gateway share one hidden set. For example, Lazy is hidden on
                // DataClass and AssociationProperty under these frameworks, but stays visible
                // under Entity5.
                case LannoTo.CodeGenerator.Framework.NHibernate:
                case LannoTo.CodeGenerator.Framework.Gateway:
                    switch (elementType)
                    {
                        case ModelElementType.DataContext:
                            switch (propertyDescriptor.Name)
                            {
                                case "CommandTimeout":
                                case "DriverClass":
                                case "MappingType":
                                case "PerClassPerFile":
                                case "ProxyFactoryClass":
                                case "ShowSql":
                                case "TargetProjects":
                                case "AutoProperties":
                                    return false;
                            }
                            break;
                        case ModelElementType.AssociationProperty:
                            switch (propertyDescriptor.Name)
                            {
                                case "Lazy":
                                case "Cascade":
                                    return false;
                            }
                            break;
                        case ModelElementType.DataClass:
                            switch (propertyDescriptor.Name)
                            {
                                case "Lazy":
                                    return false;
                            }
                            break;
                        case ModelElementType.Association:
                            switch (propertyDescriptor.Name)
                            {
                                case "Table":
                                    return false;
                            }
                            break;
                    }
                    break;
            }
            return true;
        }
    }
}
