/*
 * Chooses between checking consistency only (0) or consistency together with schema (1).
 */
using System.Data.Linq.Mapping;
using LannoTo.ORDesigner.Extensibility;
using AutoSync = System.Data.Linq.Mapping.AutoSync;
using Microsoft.VisualStudio.Modeling;


namespace LannoTo.ORDesigner.Common
{
    internal enum ValidationMode
    {
        ValidateConsistency = 0,
        ValidateConsistencyAndSchema = 1,
    }
}
