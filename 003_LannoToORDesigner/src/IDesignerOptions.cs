/*
 * User options for the designer: naming rules, grid look, methods pane, table names, update-check
 * default, validation generation, license key and association labels; some are read-only.
 */
using System.Drawing;

namespace LannoTo.ORDesigner
{
    internal interface IDesignerOptions
    {
        bool EnablePluralization { get; set; }
        bool EnableCamelName { get; set; }
        bool ShowGrid { get; set; }
        Color GridColor { get; set; }
        int GridSize { get; set; }
        bool MethodsPaneVisible { get; set; }
        int MethodsPaneWidth { get; set; }
        bool ShortTableName { get; set; }
        LannoTo.CodeGenerator.UpdateCheck DefaultUpdateCheck { get; }
        bool GenerateValidation { get; }
        string LicenseKey { get; set; }
        bool DisplayAssociationDecoratorText { get; set; }
        double ListItemIndent { get; }
    }
}
