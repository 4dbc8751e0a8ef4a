/*
 * Declares what the designers ask of an ADO.NET managed provider. It covers capability flags such
 * as batch queries and named parameters, the invariant name and DbProviderFactory, and helpers.
 * The helpers build command text for an object and its columns, pull a procedure name back out of
 * command text, and convert identifiers between object arrays and strings for a mapped type.
 * Context is the only settable member.
 */
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.VisualStudio.Data.Services;

namespace LannoTo.VSDesigner.Data
{
    internal interface IManagedProviderInfo
    {
        bool BatchQueriesSupported
        {
            get;
        }
        ICollection<int> ConcurrencyTypeIDs
        {
            get;
        }
        ConfigurationContext Context
        {
            get;
            set;
        }
        string InvariantName
        {
            get;
        }
        DbProviderFactory ProviderFactory
        {
            get;
        }
        bool RequiresNamedParameters
        {
            get;
        }
        string GetCmdText(IVsDataObjectIdentifier identifier, string[] columns, DbObjectType dbObjectType);
        string GetCmdText(string objectName, string[] columns, DbObjectType dbObjectType);
        object GetProperty(string name);
        string GetSprocNameFromCmdText(string commandText);
        object[] IdConvertToArray(System.Type mappedType, string specificTypeName, string identifier);
        string IdConvertToString(System.Type mappedType, string specificTypeName, object[] arr);
    }
}
