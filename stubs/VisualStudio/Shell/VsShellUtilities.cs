// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell). The
// project names this class (an alias) but calls none of its members.
namespace Microsoft.VisualStudio.Shell
{
    public static class VsShellUtilities
    {
    }
}
