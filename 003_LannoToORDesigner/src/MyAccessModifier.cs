/*
 * Pairs separate access modifiers for a getter and a setter.
 */
using LannoTo.CodeGenerator;
namespace LannoTo.ORDesigner
{
    public class MyAccessModifier
    {
        public AccessModifier Getter { get; set; }
        public AccessModifier Setter { get; set; }
    }
}
