/*
 * Declares a COM interface that receives an OLE service provider through SetSite. It then exposes
 * VARIANT-valued and GUID-valued properties keyed by integer IDs and offers an Initialize call.
 * None of its methods keep PreserveSig, so a failing HRESULT throws. Two enums follow that list
 * edition and sub-edition codes.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Win32;

namespace LannoTo.VSDesigner.Interop
{
    [
        ComImport,
        Guid("1EAA526A-0898-11d3-B868-00C04F79F802"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        ComVisible(false)
    ]
    internal interface IVsAppId
    {
        /// SetSite

        void SetSite(
            [MarshalAs(UnmanagedType.Interface)] IOleServiceProvider pSP);

        /// GetProperty

        void GetProperty(int propid, [MarshalAs(UnmanagedType.Struct)] out object pvar);

        /// SetProperty

        void SetProperty(int propid, [In, MarshalAs(UnmanagedType.Struct)] object var);

        /// GetGuidProperty

        void GetGuidProperty(int propid, out Guid pguid);

        /// SetGuidProperty

        void SetGuidProperty(int propid, ref Guid rguid);

        /// Initialize

        void Initialize();
    }

    /// <summary>
    /// Several names share a value (2100 and 2300 each appear twice), so converting such a number
    /// back to a name cannot tell which member was meant.
    /// </summary>
    internal enum VSASKUEdition
    {
        VSASKUEdition_None = 0,
        VSASKUEdition_Express = 500,
        VSASKUEdition_AcademicStudent = 2100,
        VSASKUEdition_AcademicProfessional = 2100,
        VSASKUEdition_AcademicTeaching = 2300,
        VSASKUEdition_AcademicEnterprise = 2300,
        VSASKUEdition_AcademicStudentMSDNAA = 2200,
        VSASKUEdition_Standard = 1000,
        VSASKUEdition_Professional = 2000,
        VSASKUEdition_Enterprise = 3000,
        VSASKUEdition_DownloadTrial = 2500,
    }

    /// <summary>
    /// Each member after None is a distinct bit, so a combined value such as VB | CSharp gives 6,
    /// which matches no single member.
    /// </summary>
    internal enum VSASubSKUEdition
    {
        VSASubSKUEdition_None = 0,
        VSASubSKUEdition_VC = 1,
        VSASubSKUEdition_VB = 2,
        VSASubSKUEdition_CSharp = 4,
        VSASubSKUEdition_Architect = 8,
        VSASubSKUEdition_IDE = 16,
        VSASubSKUEdition_JSharp = 32,
        VSASubSKUEdition_Web = 64,
    }
}
