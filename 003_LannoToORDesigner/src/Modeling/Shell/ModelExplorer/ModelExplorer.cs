/*
 * Reads the model explorer's display strings by name from a resource set embedded in this
 * assembly, through one resource manager shared by all lookups.
 */
namespace LannoTo.ORDesigner.Modeling.Shell.ModelExplorer
{
    /// <summary>
    /// The model explorer's strings (ModelExplorer.resx).
    /// </summary>
    internal static class ModelExplorer
    {
        private static readonly global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("LannoTo.ORDesigner.Modeling.Shell.ModelExplorer.ModelExplorer", typeof(ModelExplorer).Assembly);

        internal static string ModelBrowser
        {
            get { return resourceManager.GetString("ModelBrowser"); }
        }
    }
}
