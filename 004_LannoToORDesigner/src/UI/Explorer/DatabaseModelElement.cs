/*
 * Supplies property-grid metadata for connection and table elements through the TypeDescriptor
 * system. The TypeDescriptionProvider attribute makes TypeDescriptor ask
 * DatabaseModelElementTypeDescriptionProvider for a descriptor, and a parallel provider builds one
 * for TableModelElement. Each provider reads the instance's Name and builds a custom descriptor.
 * That descriptor reports a fixed class name and wraps each public property of the type in a
 * ModelElementPropertyDescriptor. Those property descriptors read and write values by reflection
 * and start out read-only.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using VSLangProj;

namespace LannoTo.ORDesigner.UI.Explorer
{
    [TypeDescriptionProvider(typeof(DatabaseModelElementTypeDescriptionProvider))]
    class DatabaseModelElement
    {
        public DatabaseModelElement()
        {}

        public string ConnectionString { get; internal set; }
        public string Provider { get; internal set; }

        /// <summary>
        /// Internal, so Type.GetProperties() leaves it out of the property list; its result becomes
        /// the component name.
        /// </summary>
        internal string Name
        { get { return ""; } }
    }

    class DatabaseModelElementTypeDescriptionProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// instance is null when TypeDescriptor asks about the type rather than an object, and then
        /// the component name keeps its initial value. A non-null instance must be a
        /// DatabaseModelElement, or the cast throws InvalidCastException.
        /// </summary>
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            string componentName = "";
            if (instance != null)
                componentName = ((DatabaseModelElement)instance).Name;

            return new DatabaseModelElementTypeDescription(objectType, componentName);

        }
    }

    class TableModelElementTypeDescriptionProvider: TypeDescriptionProvider
    {
        /// <summary>
        /// Same shape as the connection provider, except that a non-null instance is cast to
        /// TableModelElement.
        /// </summary>
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            string componentName = "";
            if (instance != null)
                componentName = ((TableModelElement)instance).Name;

            return new TableModelElementTypeDescription(objectType, componentName);
        }
    }
    class TableModelElementTypeDescription : CustomTypeDescriptor
    {
        private readonly Type objectType;
        readonly string componentName = "";
        /// <summary>
        /// With this constructor, componentName keeps its field initializer value.
        /// </summary>
        public TableModelElementTypeDescription(Type objectType)
        {
            this.objectType = objectType;
        }
        public TableModelElementTypeDescription(Type objectType, string componentName)
        {
            this.objectType = objectType;
            this.componentName = componentName;
        }
        public override string GetClassName()
        {
            return "Table";
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Lists every public property of objectType, whatever attributes are passed in.
            var descriptors = from o in objectType.GetProperties()
                                      select new ModelElementPropertyDescriptor(o);
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        public override string GetComponentName()
        {
            return this.componentName;
        }

    }

    class DatabaseModelElementTypeDescription : CustomTypeDescriptor
    {
        private readonly Type objectType;
        private readonly string componentName;

        public DatabaseModelElementTypeDescription(Type objectType, string componentName)
        {
            this.objectType = objectType;
            this.componentName = componentName;
        }

        public override string GetClassName()
        {
            return "Connection";
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Type.GetProperties() with no arguments returns all public instance and static
            // properties. For DatabaseModelElement that gives ConnectionString and Provider, since
            // Name is internal.
            var descriptors = from o in objectType.GetProperties()
                              select new ModelElementPropertyDescriptor(o);
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        public override string GetComponentName()
        {
            return this.componentName;
        }
    }

    public class ModelElementPropertyDescriptor : PropertyDescriptor
    {
        readonly PropertyInfo propertyInfo;
        public bool ReadOnly {get;set;}

        internal Action<object> ValidateValue;

        /// <summary>
        /// Passes an empty attribute array to the base, so the descriptor carries no category or
        /// description of its own. ReadOnly starts true, so the grid shows the value as read-only
        /// until a caller clears it.
        /// </summary>
        public ModelElementPropertyDescriptor(PropertyInfo propertyInfo)
            : base(propertyInfo.Name, new Attribute[0])
        {
            this.propertyInfo = propertyInfo;
            this.ReadOnly = true;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return this.propertyInfo.GetValue(component, null);
        }

        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Runs Utility.ValidateProperty on the new value before assigning it by reflection, so an
        /// exception thrown there leaves the component unchanged.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            Utility.ValidateProperty(propertyInfo, value);
            this.propertyInfo.SetValue(component, value, null);
        }

        /// <summary>
        /// Returning false tells designers that the value never needs persisting; with
        /// CanResetValue false and an empty ResetValue, the grid offers no reset.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// ReflectedType is the type that GetProperties was called on, which is objectType in the
        /// descriptions above.
        /// </summary>
        public override Type ComponentType
        {
            get { return propertyInfo.ReflectedType; }
        }

        public override bool IsReadOnly
        {
            get { return this.ReadOnly; }
        }

        public override Type PropertyType
        {
            get { return propertyInfo.PropertyType; }
        }
    }
}
