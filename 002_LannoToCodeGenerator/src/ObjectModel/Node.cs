using System.Collections.Generic;
using LannoTo.CodeGenerator.Linq;

namespace LannoTo.CodeGenerator.ObjectModel
{
    /// <summary>
    /// Base of every model node: its documentation and custom attributes.
    /// </summary>
    public abstract class Node : INode
    {
        public IDocumentation Documentation { get; set; }

        public IEnumerable<ICustomAttribute> CustomAttributes { get; set; }

        internal Node Clone()
        {
            return (Node)this.MemberwiseClone();
        }
    }
}
