using Microsoft.VisualStudio.Shell.Interop;

namespace LannoTo.ORDesigner.Common
{
    /// <summary>
    /// Hands out the code file helper of a model's project item.
    /// </summary>
    internal static class CodeFileManager
    {
        /// <summary>
        /// The helper over the item's code, in the language of the model's code provider.
        /// </summary>
        internal static ORDesignerCodeFileHelper GetCodeFile(IVsHierarchy hierarchy, uint itemId, DataContext model)
        {
            return new ORDesignerCodeFileHelper(new VSProjectItem(hierarchy, itemId), model._codeDomProvider);
        }
    }
}
