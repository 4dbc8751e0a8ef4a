/*
 * Root model object holding the connection, data classes, methods and the builder that edits them.
 */
namespace LannoTo.ORDesigner.Extensibility
{
    public interface IDataContext : IObject
    {
        void LoadConnectionFromSettings();
        IObject Connection { get; }
        IObjectCollection<IDataClass> DataClasses { get; }
        IObjectCollection<IMethod> Methods { get; }
        IModelBuilder ModelBuilder { get; }
    }
}
