// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell).
using System;
using System.Runtime.InteropServices;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// A managed service provider over an OLE one: a service type is asked for by its GUID
    /// through QueryService.
    /// </summary>
    public class ServiceProvider : System.IServiceProvider, IDisposable
    {
        private IOleServiceProvider serviceProvider;

        public ServiceProvider(IOleServiceProvider sp)
        {
            if (sp == null)
            {
                throw new ArgumentNullException("sp");
            }
            serviceProvider = sp;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }
            if (serviceType == typeof(IOleServiceProvider))
            {
                return serviceProvider;
            }
            // A type without a GUID (Mono gives such types the empty GUID) cannot be asked for.
            return serviceType.GUID == Guid.Empty ? null : GetService(serviceType.GUID);
        }

        public object GetService(Guid guid)
        {
            if (serviceProvider == null)
            {
                return null;
            }
            Guid iid = VSConstants.IID_IUnknown;
            IntPtr unknown;
            if (ErrorHandler.Failed(serviceProvider.QueryService(ref guid, ref iid, out unknown)) || unknown == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                return Marshal.GetObjectForIUnknown(unknown);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }

        public void Dispose()
        {
            serviceProvider = null;
        }
    }
}
