// Stand-in for Visual Studio itself: the local registry service (SLocalRegistry), which tells a
// package the registry root the shell runs under.
using System;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsHost
{
    public partial class VsShell : ILocalRegistry2
    {
        int ILocalRegistry2.GetLocalRegistryRoot(out string pbstrRoot)
        {
            pbstrRoot = RegistryRoot;
            return 0;
        }

        /// <summary>
        /// These throw here, while Visual Studio's local registry creates registered classes and
        /// finds their type libraries.
        /// </summary>
        int ILocalRegistry2.CreateInstance(Guid clsid, object punkOuter, ref Guid riid, uint dwFlags, out IntPtr ppvObj) => throw new NotImplementedException();
        int ILocalRegistry2.GetTypeLibOfClsid(Guid clsid, out ITypeLib pptLib) => throw new NotImplementedException();
        int ILocalRegistry2.GetClassObjectOfClsid(ref Guid clsid, uint dwClsContext, IntPtr lpReserved, ref Guid riid, IntPtr ppvClassObject) => throw new NotImplementedException();
        int ILocalRegistry.CreateInstance(Guid clsid, object punkOuter, ref Guid riid, uint dwFlags, out IntPtr ppvObj) => throw new NotImplementedException();
        int ILocalRegistry.GetTypeLibOfClsid(Guid clsid, out ITypeLib pptLib) => throw new NotImplementedException();
        int ILocalRegistry.GetClassObjectOfClsid(ref Guid clsid, uint dwClsContext, IntPtr lpReserved, ref Guid riid, out IntPtr ppvClassObject) => throw new NotImplementedException();
    }
}
