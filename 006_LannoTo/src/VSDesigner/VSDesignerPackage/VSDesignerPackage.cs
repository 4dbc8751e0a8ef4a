/*
 * Reaches a package type in the VSDesigner assembly by reflection. The type is resolved once when
 * this class is initialised, and each read of ServiceProvider invokes that type's public static
 * ServiceProvider property and casts the result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using Microsoft.Win32;


namespace LannoTo.VSDesigner.VSDesignerPackage
{
    internal class VSDesignerPackage
    {
        private const string TypeName = "Microsoft.VSDesigner.VSDesignerPackage.VSDesignerPackage";
        static readonly Type SourceType = Assemblies.VSDesigner.GetType(TypeName);

        public static IServiceProvider ServiceProvider
        {
            get
            {
                const BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Static | BindingFlags.GetProperty;
                object serviceProvider = SourceType.InvokeMember("ServiceProvider", bindingFlags, null, null, null);
                return (IServiceProvider) serviceProvider;
            }
        }
    }
}
