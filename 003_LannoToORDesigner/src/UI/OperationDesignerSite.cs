/*
 * Gives a minimal ISite that forwards service requests to the provider it was given. It reports no
 * component, no container, no design mode and an empty name.
 */
namespace LannoTo.ORDesigner.UI
{
	sealed class OperationDesignerSite : System.ComponentModel.ISite
	{
		private readonly System.IServiceProvider serviceProvider;
		public OperationDesignerSite(System.IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
			{
				throw new System.ArgumentNullException("serviceProvider");
			}
			this.serviceProvider = serviceProvider;
		}
		public object GetService(System.Type serviceType)
		{
			return serviceProvider.GetService(serviceType);
		}

		public System.ComponentModel.IComponent Component
		{
			get { return null; }
		}

		public System.ComponentModel.IContainer Container
		{
			get { return null; }
		}

		public bool DesignMode
		{
			get { return false; }
		}

		public string Name
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
			// Assigned names are discarded, so Name always reads empty.
			[System.Diagnostics.DebuggerStepThrough]
			set { }
		}
	}
}
