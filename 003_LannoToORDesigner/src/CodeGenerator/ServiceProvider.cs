/*
 * Wraps an OLE service provider so managed callers can request services by Type or Guid, and
 * exposes IObjectWithSite over the same lookup. A Type request uses the type's GUID. A request for
 * the OLE provider interface returns the wrapped provider, and a request for IObjectWithSite
 * returns this wrapper. Any other Guid goes to QueryService, and the native pointer it returns
 * becomes a managed object. SetSite can replace the wrapped provider later.
 */
#region Using Directives
using System;
using System.Runtime.InteropServices;

using OleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
#endregion

namespace LannoTo.ORDesigner.CodeGenerator
{

    /// <summary>
    /// VSIP specification requires that a DesignerFramework provides ServiceProvider and
    /// also supports IObjectWithSite. This ServicesProvider forwards to standard OLE
    /// IServiceProvider and IObjectWithSite. You can customize it any way you want to
    /// proxy your other services.
    /// </summary>
    internal class ServiceProvider : IServiceProvider, Microsoft.VisualStudio.OLE.Interop.IObjectWithSite
    {
        private OleServiceProvider serviceProvider = null;

	    public ServiceProvider( OleServiceProvider sp )
	    {
		    serviceProvider = sp;
	    }

	    public virtual void Dispose()
	    {
		    if ( serviceProvider != null )
		    {
			    serviceProvider = null;
		    }
	    }

	    ~ServiceProvider()
	    {
		    Dispose();
	    }

	    public virtual object GetService( Guid guid )
	    {
		    return GetService( guid, null );
	    }

	    public virtual object GetService( Type serviceClass )
	    {
		    if ( serviceProvider != null && serviceClass != null )
		    {
			    return GetService( serviceClass.GUID, serviceClass );
		    }
		    return null;
	    }

	    private object GetService( Guid guid, Type serviceClass )
	    {
		    object service = null;
		    // An empty Guid yields null before the wrapped provider is consulted.
		    if ( guid.Equals( Guid.Empty ) )
		    {
			    return null;
		    }

		    if ( guid.Equals( typeof( OleServiceProvider ).GUID ) )
		    {
			    return serviceProvider;
		    }

		    if ( guid.Equals( typeof( Microsoft.VisualStudio.OLE.Interop.IObjectWithSite ).GUID ) )
		    {
			    return this;
		    }

		    IntPtr oleService;
		    // QueryService is asked for IUnknown, and the result is used only when the call
		    // succeeds and the pointer is non-zero; otherwise null is returned.
		    if ( NativeMethods.Succeeded( serviceProvider.QueryService( ref guid, ref NativeMethods.IID_IUnknown, out oleService ) ) &&
			    oleService != IntPtr.Zero )
		    {
			    service = Marshal.GetObjectForIUnknown( oleService );
			    // GetObjectForIUnknown returns a managed wrapper that holds its own reference, so
			    // the reference QueryService handed out is released here.
			    Marshal.Release( oleService );
		    }
		    return service;
	    }


	    void Microsoft.VisualStudio.OLE.Interop.IObjectWithSite.GetSite( ref Guid riid, out IntPtr pSite )
	    {
		    pSite = Marshal.GetIUnknownForObject( GetService( riid ) );
	    }

	    void Microsoft.VisualStudio.OLE.Interop.IObjectWithSite.SetSite( object pUnkSite )
	    {
		    // A site that is not an OLE service provider is ignored, and the current provider is
		    // kept.
		    if ( pUnkSite is OleServiceProvider )
		    {
			    serviceProvider = (OleServiceProvider)pUnkSite;
		    }
	    }
    }
}
