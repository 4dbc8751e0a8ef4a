/*
 * Stores and reads back the last validation result for a project item, as a nullable bool.
 */
using System;

namespace LannoTo.ORDesigner.Extensibility
{
    internal interface IValidationCache
    {
        Nullable<bool> GetLastValidationResult(EnvDTE.ProjectItem pi);
        void SetLastValidationResult(EnvDTE.ProjectItem pi, bool result);
    }
}
