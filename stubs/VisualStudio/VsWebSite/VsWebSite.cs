// Stand-in for the web site project automation interfaces (VsWebSite.Interop): a web site
// project's object and items, and its assembly references.
namespace VsWebSite
{
    public interface VSWebSite
    {
        AssemblyReferences References { get; }
    }

    public interface AssemblyReferences
    {
        void AddFromGAC(string assemblyName);
    }

    public interface VSWebProjectItem
    {
    }
}

namespace VsWebSite90
{
    public interface VSWebProjectItem2
    {
        void RunCustomTool();
    }
}
