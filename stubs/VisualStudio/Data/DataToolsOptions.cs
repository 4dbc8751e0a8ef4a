// Stand-in for the options service of Visual Studio's database tools (Microsoft.VisualStudio.DataTools.Interop):
// the interfaces the data designer reads a database-tools option through. The host offers no such service.
namespace Microsoft.VisualStudio.DataTools.Interop
{
    public interface IDBToolsOptionProvider
    {
        IDBToolsOptionReaderWriter GetDBToolsOptionReaderWriter();
    }

    public interface IDBToolsOptionReaderWriter
    {
        object GetDBToolsOption(int option);
    }
}
