using LannoTo.CodeGenerator.Generator;

namespace LannoTo.CodeGenerator
{
    /// <summary>
    /// The generators (LINQ to SQL or NHibernate, C# or VB) and the model validators per language.
    /// </summary>
    public static class CodeGeneratorFactory
    {
        /// <summary>
        /// What a mapping is built for besides the model itself.
        /// </summary>
        public class ModelInfo
        {
        }

        public static ICodeGenerator CreateCSharpGenerator()
        {
            return new LinqGenerator(new CSharpCodeProvider());
        }

        public static ICodeGenerator CreateVisualBasicGenerator()
        {
            return new LinqGenerator(new VBCodeProvider());
        }

        public static ICodeGenerator CreateNhiberateCSharpGenerator()
        {
            return new NHibernateGenerator(new CSharpCodeProvider());
        }

        public static ICodeGenerator CreateNhiberateVisualBasicGenerator()
        {
            return new NHibernateGenerator(new VBCodeProvider());
        }

        public static ICodeValidator CreateCSharpValidator()
        {
            return new ModelValidator(new CSharpCodeProvider(), false);
        }

        public static ICodeValidator CreateVisualBasicValidator()
        {
            return new ModelValidator(new VBCodeProvider(), true);
        }
    }
}
