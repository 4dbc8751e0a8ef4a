/*
 * Model method with its parameters, plus a settable backing method and related class.
 */
using System.CodeDom;

namespace LannoTo.ORDesigner.Extensibility
{
    public interface IMethod : IObject
    {
        IMethod BackingMethod { get; set; }
        IObjectCollection<IParameter> Parameters {
            get;
        }
        IDataClass RelatedClass { get; set; }
    }
}
