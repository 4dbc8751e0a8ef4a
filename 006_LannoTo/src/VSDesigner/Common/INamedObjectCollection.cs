/*
 * Lets both non-generic and generic collections hand out the name service that creates and
 * validates unique names for their members.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace LannoTo.VSDesigner.Common
{
    internal interface INamedObjectCollection : System.Collections.ICollection
    {
        INameService GetNameService();
    }
    internal interface INamedObjectCollection<T> : System.Collections.Generic.ICollection<T>
    {
        INameService GetNameService();
    }
}
