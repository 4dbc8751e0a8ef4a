/*
 * Gives static access to CodeDom provider and project service-provider lookups by forwarding every
 * call to the DefaultDesignUtil instance held in I. The parameterless overload supplies
 * Services.ServiceProvider and VSProjectUtil.CurrentProject itself.
 */
using System;
using System.CodeDom.Compiler;
using LannoTo.ORDesigner.Common;

namespace LannoTo.ORDesigner.VSDesignerWrap
{
    internal static class DesignUtil
    {
        /// <summary>
        /// Uses the current project, so the result follows whatever VSProjectUtil reports at the
        /// time of the call.
        /// </summary>
        internal static CodeDomProvider GetCodeDomProvider()
        {
            return I.GetCodeDomProvider(Services.ServiceProvider, VSProjectUtil.CurrentProject);
        }

        internal static CodeDomProvider GetCodeDomProvider(IServiceProvider serviceProvider, EnvDTE.Project project)
        {
            return I.GetCodeDomProvider(serviceProvider, project);
        }

        internal static IServiceProvider GetServiceProviderForProject(IServiceProvider serviceProvider, EnvDTE.Project project)
        {
            return I.GetServiceProviderForProject(serviceProvider, project);
        }

        private static readonly IDesignUtil I = new DefaultDesignUtil(); 
    }
}
