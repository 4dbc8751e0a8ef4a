namespace LannoTo.CodeGenerator.Generator
{
    /// <summary>
    /// The C# code provider the designer loads C# models with.
    /// </summary>
    public class CSharpCodeProvider : Microsoft.CSharp.CSharpCodeProvider
    {
    }

    /// <summary>
    /// The Visual Basic code provider the designer loads VB models with.
    /// </summary>
    public class VBCodeProvider : Microsoft.VisualBasic.VBCodeProvider
    {
    }
}
