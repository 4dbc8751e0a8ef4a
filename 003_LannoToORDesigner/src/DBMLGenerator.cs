/*
 * Turns a data context from the designer into generated code files by choosing a code generator
 * from the CodeDomProvider's language and the context's framework setting. Generate copies the
 * context's options, translates the context into a database object model, runs the generator, and
 * converts its result files into the designer's ResultFile type. It also adds any assemblies the
 * generator needs to the caller's referencedAssemblies collection. ValidateModel uses a
 * language-matched validator in the same way.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

namespace LannoTo.ORDesigner
{
    using CG = LannoTo.CodeGenerator;
    using Extensibility;

    [System.Runtime.InteropServices.Guid(GUID)]
    class DBMLGenerator : IORDesignerCodeGenerator
    {
        public const string GUID = "CADE3E9C-4EAB-48A1-A6D4-03FDAEAA0E14";

        /// <summary>
        /// Copies the five fields of a generator result into a new designer ResultFile, one field
        /// at a time.
        /// </summary>
        internal static ResultFile ConvertResultFile(CG.ResultFile linqResultFile)
        {
            ResultFile rf = new ResultFile();
            rf.Encoding = linqResultFile.Encoding;
            rf.FileContent = linqResultFile.FileContent;
            rf.FileName = linqResultFile.FileName;
            rf.IsPrimary = linqResultFile.IsPrimary;
            rf.IsSourceFile = linqResultFile.IsSourceFile;
            return rf;
        }

        /// <summary>
        /// Default and Default40 select the plain C# or Visual Basic generator, and NHiberate
        /// selects that framework's generators. Any other framework, or a provider that is neither
        /// C# nor Visual Basic, gives null.
        /// </summary>
        internal static CG.ICodeGenerator CreateGenerator(CodeDomProvider provider, CG.Framework framework)
        {
            if (framework == CG.Framework.Default || framework == CG.Framework.Default40)
            {
                bool isCSharp = Common.CodeGenUtils.IsCSharpCodeProvider(provider);
                bool isVisualBasic = Common.CodeGenUtils.IsVBCodeProvider(provider);
                if (isCSharp)
                {
                    return LannoTo.CodeGenerator.CodeGeneratorFactory.CreateCSharpGenerator();
                }
                if (isVisualBasic)
                {
                    return LannoTo.CodeGenerator.CodeGeneratorFactory.CreateVisualBasicGenerator();
                }
            }
            else if (framework == CG.Framework.NHiberate)
            {
                bool isCSharp = Common.CodeGenUtils.IsCSharpCodeProvider(provider);
                bool isVisualBasic = Common.CodeGenUtils.IsVBCodeProvider(provider);
                if (isCSharp)
                {
                    return LannoTo.CodeGenerator.CodeGeneratorFactory.CreateNhiberateCSharpGenerator();
                }
                if (isVisualBasic)
                {
                    return LannoTo.CodeGenerator.CodeGeneratorFactory.CreateNhiberateVisualBasicGenerator();
                }
            }
            return null;
        }

        /// <summary>
        /// This choice depends only on the language: C# or Visual Basic gives a validator, and any
        /// other provider gives null.
        /// </summary>
        internal static CG.ICodeValidator CreateValidator(CodeDomProvider provider)
        {

            bool isCSharp = Common.CodeGenUtils.IsCSharpCodeProvider(provider);
            bool isVisualBasic = Common.CodeGenUtils.IsVBCodeProvider(provider);
            if (isCSharp)
            {
                return LannoTo.CodeGenerator.CodeGeneratorFactory.CreateCSharpValidator();
            }
            if (isVisualBasic)
            {
                return LannoTo.CodeGenerator.CodeGeneratorFactory.CreateVisualBasicValidator();
            }
            return null;
        }


        #region IORDesignerCodeGenerator 成员

        public IEnumerable<IResultFile> Generate(
            IDataContext dataContext, 
            CodeDomProvider provider, 
            string sourceFilename, 
            string resultFilename,
            string fileNamespace, 
            ICollection<string> referencedAssemblies, 
            ICollection<Message> errors)
        {
            // These arguments are checked before any work starts. sourceFilename, resultFilename
            // and fileNamespace are not checked.
            if (dataContext == null) throw new ArgumentNullException("dataContext");
            if (provider == null) throw new ArgumentNullException("provider");
            if (referencedAssemblies == null) throw new ArgumentNullException("referencedAssemblies");
            if (errors == null) throw new ArgumentNullException("errors");


            // The casts to DataContext happen outside the try block. If the context is some other
            // IDataContext, InvalidCastException reaches the caller instead of being added to
            // errors.
            CG::ICodeGenerator generator = CreateGenerator(provider, ((DataContext)dataContext).Framework);

            CG::GenerateOptions options = new CG.GenerateOptions();
            options.CodePerClassPerFile = ((DataContext)dataContext).PerClassPerFile;
            options.MappingType = ((DataContext)dataContext).MappingType;
            options.AutoImplementedProperties = false;
            options.AutoImplementedProperties = ((DataContext)dataContext).AutoProperties;

            // When no generator matches, the result is an empty list and nothing is added to
            // errors.
            if (generator == null)
            {
                return new List<IResultFile>();
            }

            try
            {
                options.ResultBaseFileName = sourceFilename;

                // The context is converted into the generator's Database model before generation.
                LannoTo.CodeGenerator.ObjectModel.Database db = Translator.UniversalTranslator.DataContextToDBML((DataContext)dataContext, false);

                CG::GenerationResult result = generator.Generate(db, options);
                // The generator may return no assembly list. When it returns one, each entry is
                // appended, and entries the caller already holds are not filtered out.
                if (result.Assemblies != null)
                {
                    foreach (string assembly in result.Assemblies)
                    {
                        referencedAssemblies.Add(assembly);
                    }
                }

                List<IResultFile> ret = new List<IResultFile>();
                foreach (CG::ResultFile f in result.Files)
                {
                    ResultFile rf = ConvertResultFile(f);
                    ret.Add(rf);
                }
                return ret;
            }
            catch (Exception e)
            {
                // Any failure during translation or generation becomes one Error message in the
                // caller's errors collection, and no exception is rethrown.
                Message m = new Message(e);
                m.Severity = Severity.Error;
                errors.Add(m);
            }
            // Reached only after an exception, so the caller gets null here, which differs from
            // the empty list returned when no generator exists.
            return null;
        }

        /// <summary>
        /// When no validator matches the provider, the result is an empty message list, so callers
        /// can always enumerate it.
        /// </summary>
        internal static IEnumerable<CG::ValidationMessage> ValidateModel(CodeDomProvider provider, CG::ObjectModel.Database db)
        {
            CG::ICodeValidator validator = CreateValidator(provider);
            if (validator != null)
                return validator.ValidateModel(db);
            return new List<CG::ValidationMessage>();
        }

        #endregion
    }
}
