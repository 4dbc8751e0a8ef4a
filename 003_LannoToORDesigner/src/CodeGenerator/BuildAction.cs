/*
 * Numeric codes for a project item's build action and its copy-to-output setting; CopyIfNewer is a
 * second name for IfNewer, value 2.
 */
namespace LannoTo.ORDesigner.CodeGenerator
{
    internal enum BuildAction
    {
        None = 0,
        Complie = 1,
        Content = 2,
        EmbeddedResource = 3,
        CodeAnalysisDictionary = 4,
        ApplicationDefinition = 5,
        Page = 6,
        Resource = 7,
        SplashScreen = 8,
        EntityDeploy = 9,
    }

    internal enum CopyToOutputDirectory
    {
        Never = 0,
        Always = 1,
        IfNewer = 2,
        CopyIfNewer = IfNewer,
    }
}
