/*
 * Exposes one CLR property of a specific ModelElement as a PropertyDescriptor, so TypeDescriptor
 * consumers such as property grids can read and edit it. Reads and writes use reflection on the
 * bound instance and ignore the component argument passed in, and each write runs in its own store
 * transaction.
 */
using Microsoft.VisualStudio.Modeling;
using System;
using System.ComponentModel;
using System.Reflection;
namespace LannoTo.ORDesigner.UI
{
    public class MyElementPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The descriptor is named after the reflected property and starts with no attributes;
        /// ReadOnly starts false.
        /// </summary>
        public MyElementPropertyDescriptor(PropertyInfo propertyInfo, ModelElement instance) : base(propertyInfo.Name, new Attribute[0])
        {
            this.propertyInfo = propertyInfo;
            this.instance = instance;
            this.ReadOnly = false;
        }
        public MyElementPropertyDescriptor(PropertyInfo propertyInfo, ModelElement instance, Attribute[] attributes) : base(propertyInfo.Name, attributes)
        {
            this.propertyInfo = propertyInfo;
            this.instance = instance;
            this.ReadOnly = false;
        }
        /// <summary>
        /// Resetting is not supported, so ResetValue does nothing and ShouldSerializeValue reports
        /// false.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }
        public override object GetValue(object component)
        {
            return this.propertyInfo.GetValue(this.instance, null);
        }
        public override void ResetValue(object component)
        {
        }
        public override void SetValue(object component, object value)
        {
            // The modeling Store requires changes to happen inside a transaction, so the reflected
            // setter runs within one that is committed on success.
            using (Transaction transaction = this.instance.Store.TransactionManager.BeginTransaction())
            {
                try
                {
                    this.propertyInfo.SetValue(this.instance, value, null);
                    transaction.Commit();
                }
                catch
                {
                    // A failed set rolls back any partial changes, and the exception is rethrown
                    // to the caller.
                    transaction.Rollback();
                    throw;
                }
            }
        }
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
        public override Type ComponentType
        {
            get
            {
                return this.propertyInfo.ReflectedType;
            }
        }
        public override bool IsReadOnly
        {
            get
            {
                return this.ReadOnly;
            }
        }
        /// <summary>
        /// Backs IsReadOnly and can be changed after construction to lock the property.
        /// </summary>
        public bool ReadOnly { get; set; }
        public override Type PropertyType
        {
            get
            {
                return this.propertyInfo.PropertyType;
            }
        }
        private readonly PropertyInfo propertyInfo;
        internal Action<object> ValidateValue;
        private readonly ModelElement instance;
    }
}
