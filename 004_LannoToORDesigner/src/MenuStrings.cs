/*
 * Reads menu texts from the "LannoTo.ORDesigner.MenuStrings" resource in this assembly, one
 * property per key. The ResourceManager is created once. Each getter calls GetString, which uses
 * the current UI culture and returns null for a missing key.
 */
namespace LannoTo.ORDesigner
{
    /// <summary>
    /// The texts of the designer's own menu commands (MenuStrings.resx).
    /// </summary>
    internal static class MenuStrings
    {
        private static readonly global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("LannoTo.ORDesigner.MenuStrings", typeof(MenuStrings).Assembly);

        internal static string CopyToLannoToTemplatesFolder
        {
            get { return resourceManager.GetString("CopyToLannoToTemplatesFolder"); }
        }

        internal static string TemplateExists
        {
            // Used elsewhere as a format string, with the existing template's path as {0}.
            get { return resourceManager.GetString("TemplateExists"); }
        }

        internal static string UpdateDatabaseFromModel
        {
            get { return resourceManager.GetString("UpdateDatabaseFromModel"); }
        }

        internal static string UpdateModelFromDatabase
        {
            get { return resourceManager.GetString("UpdateModelFromDatabase"); }
        }
    }
}
