/*
 * Reads two properties from the IVsAppId service, casts them to the VSASKUEdition and
 * VSASubSKUEdition enums and caches each in a static field so later calls skip the service. The
 * parameterless GetVSSKU uses the package's service provider, and IsExpressSKU builds on it.
 */
namespace LannoTo.VSDesigner.Common
{
    using LannoTo.VSDesigner.Interop;
    using LannoTo.VSDesigner.VSDesignerPackage;
    using System;

    internal class SKUInformation
    {
        /// <summary>
        /// Re-read from the service only while this equals VSASKUEdition_Unknown; a failed read
        /// leaves it unchanged, so the next call tries again.
        /// </summary>
        private static VSASKUEdition vsSKU;
        private static VSASubSKUEdition vsSubSKU;

        internal static VSASKUEdition GetVSSKU()
        {
            return GetVSSKU(VSDesignerPackage.ServiceProvider);
        }

        internal static VSASKUEdition GetVSSKU(IServiceProvider serviceProvider)
        {
            if (vsSKU == VSASKUEdition.VSASKUEdition_Unknown)
            {
                object service = serviceProvider.GetService(typeof(IVsAppId));
                if ((service != null) && (service is IVsAppId))
                {
                    object pvar;
                    ((IVsAppId) service).GetProperty(-8534, out pvar);
                    // The unboxing cast throws if the property is null or not of the enum's
                    // underlying type; the empty catch swallows that and keeps the cached value.
                    try
                    {
                        vsSKU = (VSASKUEdition) pvar;
                    }
                    catch
                    {
                    }
                }
            }
            return vsSKU;
        }

        internal static VSASubSKUEdition GetVSSubSKU(IServiceProvider serviceProvider)
        {
            if (vsSubSKU == VSASubSKUEdition.VSASubSKUEdition_Unknown)
            {
                object service = serviceProvider.GetService(typeof(IVsAppId));
                if ((service != null) && (service is IVsAppId))
                {
                    object pvar;
                    ((IVsAppId) service).GetProperty(-8546, out pvar);
                    try
                    {
                        vsSubSKU = (VSASubSKUEdition) pvar;
                    }
                    catch
                    {
                    }
                }
            }
            return vsSubSKU;
        }

        internal static bool IsExpressSKU
        {
            get
            {
                // Checking the field first avoids a service lookup once the edition is known.
                if (vsSKU == VSASKUEdition.VSASKUEdition_Unknown)
                {
                    GetVSSKU();
                }
                return (vsSKU == VSASKUEdition.VSASKUEdition_Express);
            }
        }
    }
}
