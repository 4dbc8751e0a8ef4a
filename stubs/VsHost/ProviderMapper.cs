// Stand-in for Visual Studio itself: the data tools' ADO.NET provider mapper (IDTAdoDotNetProviderMapper),
// which names a data provider by its ADO.NET invariant name and back, over the registered data providers.
using System;
using System.Linq;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.DataTools.Interop;

namespace VsHost
{
    public class ProviderMapper : IDTAdoDotNetProviderMapper
    {
        private readonly IVsDataProviderManager providers;

        public ProviderMapper(IVsDataProviderManager providers)
        {
            this.providers = providers;
        }

        public string MapGuidToInvariantName(Guid guidProvider)
        {
            IVsDataProvider provider;
            return providers.Providers.TryGetValue(guidProvider, out provider) ? provider.GetProperty("InvariantName") as string : null;
        }

        public Guid MapInvariantNameToGuid(string bstrInvariantName, string bstrConnectionString, bool fEncryptedString)
        {
            return providers.Providers.Values.Where(p => string.Equals(p.GetProperty("InvariantName") as string, bstrInvariantName, StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Guid).FirstOrDefault();
        }
    }
}
