/*
 * Common base of the model nodes, each exposing documentation and custom attributes.
 */
namespace LannoTo.CodeGenerator.Linq
{
    using System.Collections.Generic;

    public interface INode
    {
        IDocumentation Documentation
        {
            get;
        }

        IEnumerable<ICustomAttribute> CustomAttributes
        {
            get;
        }
    }
}
