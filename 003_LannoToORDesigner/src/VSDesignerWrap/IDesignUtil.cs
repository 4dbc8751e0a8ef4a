/*
 * Defines two design-time lookups for an EnvDTE project, the CodeDOM provider and the project's
 * service provider. DefaultDesignUtil forwards both calls unchanged to
 * LannoTo.VSDesigner.Data.DesignUtil.
 */
using System;
using System.CodeDom.Compiler;

namespace LannoTo.ORDesigner.VSDesignerWrap
{
	internal interface IDesignUtil
	{
		CodeDomProvider GetCodeDomProvider(IServiceProvider serviceProvider, EnvDTE.Project project);
		IServiceProvider GetServiceProviderForProject(IServiceProvider serviceProvider, EnvDTE.Project project);
	}

	/// <summary>
	/// Hands on to the data designer's DesignUtil.
	/// </summary>
	internal class DefaultDesignUtil : IDesignUtil
	{
		public CodeDomProvider GetCodeDomProvider(IServiceProvider serviceProvider, EnvDTE.Project project)
		{
			return LannoTo.VSDesigner.Data.DesignUtil.GetCodeDomProvider(serviceProvider, project);
		}

		public IServiceProvider GetServiceProviderForProject(IServiceProvider serviceProvider, EnvDTE.Project project)
		{
			return LannoTo.VSDesigner.Data.DesignUtil.GetServiceProviderForProject(serviceProvider, project);
		}
	}
}
