/*
 * Gives collections of linked DataClass elements an Append extension that simply calls Add.
 */
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner {
    static class MyDataClasses {
        internal static void Append(this LinkedElementCollection<DataClass> source, DataClass item) {
            source.Add(item);
        }
    }
}
