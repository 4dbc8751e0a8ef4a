/*
 * Builds the property grid list for a data context element. It starts from the base properties and
 * drops the pinyin option unless the product is licensed as CN. It then appends a connection entry
 * plus documentation and custom attribute entries. For the NHibernate3 framework it moves the
 * connection and Provider entries under the Hibernate configuration category, and it hides
 * TargetProjects when the mapping type targets multiple projects. PropertyDescriptorProxy makes
 * the move possible: it carries a new attribute set while forwarding every value operation to the
 * original descriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Properties;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace LannoTo.ORDesigner.UI
{
    internal class DataContextTypeDescriptor : DesignerElementTypeDescriptorBase
    {
        public DataContextTypeDescriptor(ICustomTypeDescriptor parent, ModelElement element)
            : base(parent, element)
        {
        }

        #region Overrides
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection baseCollection = base.GetProperties(attributes);
            if (!ProductLicenseProvider.IsCN)
            {
                for (int i = 0; i < baseCollection.Count; i++)
                {
                    PropertyDescriptor p = baseCollection[i];
                    if (p.Name == "ChineseCharacterToPinyin")
                    {
                        baseCollection.Remove(p);
                    }
                }
            }
            // The connection entry must be added before the NHibernate step below, which finds it
            // by the connection's name.
            AddConnectionToProperties(baseCollection);
            NamedElement.AddDocumentToProperties(baseCollection);
            NamedElement.AddCustomAttributesToProperties(baseCollection);
            if (((DataContext) this.ModelElement).Framework == Framework.NHibernate3)
            {
                //把属性移到Hibernate分类下
                var toRemove =
                    baseCollection.Cast<PropertyDescriptor>().Where(
                        o =>
                        o.Name == ((DataContext) this.ModelElement).DesignConnection.Name || o.Name == "Provider").ToList();
                // The matching descriptors are removed first and then added back as proxies, so
                // each name still appears once in the collection.
                toRemove.ForEach(baseCollection.Remove);
                toRemove.ForEach(p =>
                                     {

                                         // Every attribute except the existing category attribute
                                         // is kept, so the Hibernate category added next is the
                                         // only category the proxy carries.
                                         var attris = p.Attributes.Cast<Attribute>().Where(o => !(o is CategoryResourceAttribute)).ToList();
                                         CategoryResourceAttribute attri = new CategoryResourceAttribute(DslResources.PropertyCategory_HibernateConfig,
                                                     typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.Properties.DslResources");
                                         attris.Add(attri);
                                      // The proxy keeps the original name and forwards reads and
                                      // writes to it, so the only visible change in the grid is
                                      // the category.
                                      PropertyDescriptorProxy proxy = new PropertyDescriptorProxy(p,attris.ToArray());
                                         baseCollection.Add(proxy);
                                     }
                    );
                //多目标
                MappingType type = ((DataContext) this.ModelElement).MappingType;
                if (type == MappingType.Hbm2NetMultilple)
                {
                   // SingleOrDefault gives null when there is no TargetProjects entry and throws
                   // if there is more than one.
                   var prop = baseCollection.Cast<PropertyDescriptor>().SingleOrDefault( o => o.Name== "TargetProjects");
                   if (prop != null)
                   {
                       baseCollection.Remove(prop);
                   }
                }
            }
            return baseCollection;
        }
        #endregion

        #region Non-Public
        /// <summary>Attached a DesignConnection node to the list of properties</summary>
        private void AddConnectionToProperties(PropertyDescriptorCollection baseCollection)
        {
            try
            {
                DataContext o = (DataContext)ModelElement;
                // Makes sure a DesignConnection exists before a descriptor is built over it.
                o.CreateDesignConnectionIfNull();

                Attribute[] connectionAttributes = DesignConnection.PropertyAttributes;
                // LINQ and LINQ2SQL keep the default connection attributes; every other framework
                // gets the NHibernate attribute set.
                if (((DataContext)this.ModelElement).Framework == Framework.LINQ ||
                    ((DataContext)this.ModelElement).Framework == Framework.LINQ2SQL)
                {
                    connectionAttributes = DesignConnection.PropertyAttributes;
                }
                else
                {
                    connectionAttributes = DesignConnection.NHPropertyAttributes;
                }
                DesignConnectionPropertyDescriptor connectionPD =
                    new DesignConnectionPropertyDescriptor(o.DesignConnection,
                        connectionAttributes);
                baseCollection.Add(connectionPD);
            }
            catch(Exception e)
            {
                // The exception is logged and then rethrown, so the caller building the grid still
                // sees the failure.
                DiagramUtils.LogError(e);
                throw;
            }
        }
        protected override string HelpKeyword
        {
            get { return "Microsoft.VisualStudio.LinqSQLDesigner";  }
        }
        protected override string ClassName
        {
            get { return "DataContext"; }
        }
        #endregion
    }
    internal class PropertyDescriptorProxy : PropertyDescriptor
    {
        private PropertyDescriptor source;
        /// <summary>
        /// The name comes from the source descriptor, but the attributes come only from the caller
        /// and replace the source's own.
        /// </summary>
        public PropertyDescriptorProxy(PropertyDescriptor source, params Attribute[] attrs):base(source.Name,attrs)
        {
            this.source = source;
        }

        public override bool CanResetValue(object component)
        {
            return source.CanResetValue(component);
        }

        public override object GetValue(object component)
        {
            return source.GetValue(component);
        }

        public override void ResetValue(object component)
        {
            source.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            source.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return source.ShouldSerializeValue(component);
        }

        public override Type ComponentType
        {
            get
            {
                return source.ComponentType;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return source.IsReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return source.PropertyType;
            }
        }
    }
}
