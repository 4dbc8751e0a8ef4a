/*
 * A property descriptor that reads and writes the DesignConnection of the DataContext which owns
 * the described connection. It ignores the component argument.
 */
namespace LannoTo.ORDesigner.UI
{
    using System;

    internal class DesignConnectionPropertyDescriptor : NamedElementPropertyDescriptor
    {
        private DataContext _dataContext;

        public DesignConnectionPropertyDescriptor(DesignConnection designConnection, Attribute[] attributes) : base(designConnection, attributes)
        {
        }

        public override object GetValue(object component)
        {
            return this.DataContext.DesignConnection;
        }

        public override void SetValue(object component, object value)
        {
            this.DataContext.DesignConnection = (DesignConnection)value;
        }

        public DataContext DataContext
        {
            get
            {
                // Looked up from the connection and cached. It stays null, and is looked up again
                // on the next call, while the element is not a DesignConnection or has no context.
                if ((this._dataContext == null) && (this.Element is DesignConnection))
                {
                    this._dataContext = ((DesignConnection)this.Element).DataContext;
                }
                return this._dataContext;
            }
        }
    }
}
