/*
 * Wraps an IServiceProvider and exposes typed lookups for a few Visual Studio data and designer
 * services. Each lookup uses an as-cast, so a missing or mismatched service yields null. With the
 * parameterless constructor, ServiceProvider must be assigned before any lookup, or the call
 * throws.
 */
using System;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner {
	/// <summary>Simple wrapper class for service by interface</summary>
	class ServiceInstance : IServiceProvider {
		public IServiceProvider ServiceProvider;
		public ServiceInstance() { }
		public ServiceInstance(IServiceProvider ServiceProvider) {
			this.ServiceProvider = ServiceProvider;
		}

		#region Service property
		/// <summary>Data object change events</summary>
		public IVsDataObjectChangeEvents DataObjectChangeEvents {
			get { return GetService<IVsDataObjectChangeEvents>(); }
		}
		/// <summary>Data Object Identifier Converter</summary>
		public IVsDataObjectIdentifierConverter IVsDataObjectIdentifierConverter {
			get { return GetService<IVsDataObjectIdentifierConverter>(); }
		}
		/// <summary>Compare members</summary>
		public IVsDataObjectMemberComparer IVsDataObjectMemberComparer {
			get { return GetService<IVsDataObjectMemberComparer>(); }
		}
		/// <summary>Code DOM provider</summary>
		public IVSMDCodeDomProvider IVSMDCodeDomProvider {
			get { return GetService<IVSMDCodeDomProvider>(); }
		}
		#endregion

		object IServiceProvider.GetService(Type t) {
			// The explicit interface version returns the raw service without any cast.
			return ServiceProvider.GetService(t);
		}

		public T GetService<T>() where T : class {
			return ServiceProvider.GetService(typeof(T)) as T;
		}
	}
}
