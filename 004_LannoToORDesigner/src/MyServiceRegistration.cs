using System;
using System.ComponentModel.Design;
using LannoTo.ORDesigner.Extensibility;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Registers the designer's services with the package and offers them to the shell, where the
    /// extensibility nodes find the serializer and the code generator by their GUIDs.
    /// </summary>
    internal class MyServiceRegistration
    {
        internal void RegisterServices()
        {
            IServiceContainer container = Services.IServiceContainer;
            ServiceCreatorCallback callback = CreateService;
            container.AddService(typeof(IDataClassDesigners), callback, true);
            container.AddService(typeof(DBMLSerializer), callback, true);
            container.AddService(typeof(DBMLGenerator), callback, true);
        }

        private static object CreateService(IServiceContainer container, Type serviceType)
        {
            if (serviceType == typeof(IDataClassDesigners))
            {
                return new DataClassDesigners();
            }
            if (serviceType == typeof(DBMLSerializer))
            {
                return new DBMLSerializer();
            }
            if (serviceType == typeof(DBMLGenerator))
            {
                return new DBMLGenerator();
            }
            return null;
        }
    }
}
