using Microsoft.VisualStudio.Shell.Interop;

namespace LannoTo.ORDesigner.Common
{
    /// <summary>
    /// Gives a model the helper for the user code file beside its designer file.
    /// </summary>
    internal static class CodeFileManager
    {
        internal static ORDesignerCodeFileHelper GetCodeFile(IVsHierarchy hierarchy, uint itemId, DataContext model)
        {
            return new ORDesignerCodeFileHelper(new VSProjectItem(hierarchy, itemId), model._codeDomProvider) { DataContext = model };
        }
    }
}
