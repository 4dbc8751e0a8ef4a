/*
 * Acts as a Visual Studio text-template directive processor for the VisualEntity directive. It
 * reads the ModelFile and Validation arguments and writes CodeDOM-built members and statements
 * into the transformation class that the template engine compiles. GenerateTransformCode emits a
 * private _database field with a property named after the Database argument, lazy project-item
 * properties and, once per run, a path conversion method. GeneratePreInitializationCode registers
 * two domain models, and GeneratePostInitializationCode emits code that loads the model file into
 * the store inside a transaction, assigns it to _database and can then validate it. The model
 * file's extension sets the framework field, which GetImportsForProcessingRun uses to pick an
 * extra namespace. Emitted code calls the static DTE helpers at the bottom of the class through
 * this processor's type name, so the processor's own assembly is added to the references.
 */
namespace LannoTo.ORDesigner {
using System;
using System.Collections.Generic;
using System.Text;
using EnvDTE;
using System.IO;
using System.CodeDom;
using System.Globalization;
using System.CodeDom.Compiler;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextTemplating;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Shell.Interop;

/// <summary>
/// Class to produce the template output
/// </summary>
    public class ORDesignerDirectiveProcessorBase : RequiresProvidesDirectiveProcessor 
    {
        /// <summary>
        /// Directive name that each directive-specific override below compares against, ignoring
        /// case; those overrides ignore any other directive.
        /// </summary>
        private const string supportedDirectiveName = "VisualEntity";

        /// <summary>
        /// Public name of the processor, returned by FriendlyName.
        /// </summary>
        public const string ORDesignerDirectiveProcessorName = "VECodeGenerator";

        /// <summary>
        /// Required argument holding the model path. It has no default, PostProcessArguments
        /// resolves it to an absolute path, and the generated code then embeds it as a string
        /// literal.
        /// </summary>
        private const string requiresFileParameter = "ModelFile";

        /// <summary>
        /// Optional argument naming a validation aspect; when it is non-empty, the
        /// post-initialization code ends with a ValidateStore call that uses it.
        /// </summary>
        private const string requiresValidationParameter = "Validation";

        /// <summary>
        /// Provided argument whose value names the generated property that exposes the root
        /// element; lowercased, it is also the prefix of the generated transaction variable.
        /// </summary>
        private const string providesModelParameter = "Database";

        /// <summary>
        /// Default for the provided argument. Without an override the property is named Database
        /// and the transaction variable databaseTransaction.
        /// </summary>
        private const string defaultProvidesModelParameter = "Database";

        /// <summary>
        /// Name of the private field that GenerateTransformCode declares and that the load code
        /// from GeneratePostInitializationCode assigns; both use this one constant, so the emitted
        /// declaration and assignment refer to the same field.
        /// </summary>
        private const string rootElementName = "_database";        

        /// <summary>
        /// Set after GenerateTransformCode writes its members and cleared in StartProcessingRun, so
        /// the path conversion method is emitted at most once per processing run, for the first
        /// VisualEntity directive.
        /// </summary>
        private bool oneTimeCodeGenerated = false;

        /// <summary>
        /// Chosen from the model file extension in GeneratePostInitializationCode and read by
        /// GetImportsForProcessingRun. It starts as Linq and is not reset between runs, so an
        /// unrecognized extension keeps whatever value an earlier run set.
        /// </summary>
        private LannoTo.CodeGenerator.Framework framework = LannoTo.CodeGenerator.Framework.Linq;

        protected override string FriendlyName
        {
            // Reports the public processor name, VECodeGenerator.
            get { return ORDesignerDirectiveProcessorName; }
        }
        /// <summary>
        /// Is the specified directive supported
        /// </summary>
        /// <param name="directiveName">case insensitive directive name</param>
        /// <returns>true if specified directive is supported else false</returns>
        public override bool IsDirectiveSupported(string directiveName)
        {
            // Ordinal ignore-case comparison, so visualentity or VISUALENTITY also match, and
            // culture-specific rules play no part.
            return StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0;
        }

        /// <summary>
        /// Does every refresh initialization
        /// </summary>
        /// <param name="languageProvider">a code dom provider instance for the language that we are generating code for</param>
        /// <param name="templateContents">the contents of the template file to be transformed</param>
        /// <param name="errors">a collection of errors for the template file</param>
        public override void StartProcessingRun(CodeDomProvider languageProvider, string templateContents, CompilerErrorCollection errors)
        {
            // Cleared before the base call so that each new run can emit the conversion method
            // again for its first directive.
            this.oneTimeCodeGenerated = false;
            base.StartProcessingRun(languageProvider, templateContents, errors);
        }

        /// <summary>
        /// Initialize the required argument dictionaries for the specified directive processor. The get initialized
        /// with the default values or empty strings
        /// </summary>
        /// <param name="directiveName">case insensitive directive name whose arguments are to be initialized</param>
        /// <param name="requiresDictionary">dictionary that needs to be initialized for required arguments and their default values. Default value can be null if no default is required</param>
        protected override void InitializeRequiresDictionary(string directiveName, IDictionary<string, string> requiresDictionary)
        {
            // Other directive names leave the dictionary untouched.
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
            {
                // A null default makes ModelFile a required argument; Validation defaults to "",
                // which means no validation. A model file the directive already gives is kept.
                if (!requiresDictionary.ContainsKey(requiresFileParameter))
                    requiresDictionary[requiresFileParameter] = null;
                requiresDictionary[requiresValidationParameter] = "";
            }
        }

        /// <summary>
        /// Initialize the provided argument dictionaries for the specified directive processor. The get initialized
        /// with the default values or empty strings
        /// </summary>
        /// <param name="directiveName">case insensitive directive name whose arguments are to be initialized</param>
        /// <param name="providesDictionary">dictionary that needs to be initialized for provided arguments and their default values. Default value can be null if no default is required</param>
        protected override void InitializeProvidesDictionary(string directiveName, IDictionary<string, string> providesDictionary)
        {
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
            {
                // The value placed here is the name the generated root property takes unless the
                // directive supplies another one.
                providesDictionary[providesModelParameter] = defaultProvidesModelParameter;
            }
        }

        /// <summary>
        /// Emits members of the generated transformation class into codeBuffer: the root field and
        /// property, the once-per-run path conversion method, and the ContainingProject,
        /// TemplateProjectItem and ModelProjectItem properties with their backing fields. Nothing
        /// is written when languageProvider is null. The property named by the Database argument
        /// returns _database, which the post-initialization code fills.
        /// </summary>
        protected override void GenerateTransformCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
        {
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
            {
                // The root field and property are typed as the Linq IDatabase whatever framework
                // the model file selects; only the imported namespace varies with the framework.
                Type contextType = typeof(LannoTo.CodeGenerator.Linq.IDatabase);

                if (languageProvider != null)
                {
                    // Private field that the post-initialization load code assigns; its name comes
                    // from rootElementName, not from the directive.
                    CodeMemberField rootElementField =
                        new CodeMemberField()
                        {
                            Name = ORDesignerDirectiveProcessorBase.rootElementName,
                            Type = new CodeTypeReference(contextType),
                            Attributes=System.CodeDom.MemberAttributes.Private,
                        };

                    // Read-only private property. With the default argument, the template reads
                    // the loaded root through a property called Database.
                    CodeMemberProperty rootElementProperty =
                        new CodeMemberProperty()
                        {
                            Name = providesArguments[providesModelParameter],
                            Type = new CodeTypeReference(contextType),
                            Attributes=System.CodeDom.MemberAttributes.Private,
                            HasSet = false,
                            HasGet = true,
                        };

                    // The getter is a single return of this._database with no null check, so it
                    // yields null until the post-initialization load has assigned the field.
                    rootElementProperty.GetStatements.Add(
                        new CodeMethodReturnStatement(
                            new CodeFieldReferenceExpression
                            (
                                new CodeThisReferenceExpression(),
                                rootElementField.Name
                            )));

                    // Module.ConvertDataContextRelativePathToTemplateRelativePath
                    CodeMemberMethod convertDataContextRelativePathToTemplateRelativePathMethod = null;
                    // The template file must exist on disk because its path is baked into the
                    // method as a literal. Once the flag is set, later directives in the same run
                    // skip the method so it is not declared twice.
                    if (!oneTimeCodeGenerated && File.Exists(this.Host.TemplateFile))
                    {
                        convertDataContextRelativePathToTemplateRelativePathMethod = new CodeMemberMethod()
                        {
                            Name = "ConvertDataContextRelativePathToTemplateRelativePath",
                            ReturnType = new CodeTypeReference(typeof(string)),
                        };
                        convertDataContextRelativePathToTemplateRelativePathMethod.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "path"));
                        convertDataContextRelativePathToTemplateRelativePathMethod.Attributes = System.CodeDom.MemberAttributes.Public;
                        // string modelPath = <model file>;
                        CodeVariableDeclarationStatement modelPathVariable =
                            new CodeVariableDeclarationStatement(
                                typeof(string),
                                "modelPath",
                                new CodePrimitiveExpression(requiresArguments[requiresFileParameter]));
                        // The model path is the absolute path produced in PostProcessArguments,
                        // embedded as a string literal so the generated method needs no access to
                        // the directive arguments.
                        convertDataContextRelativePathToTemplateRelativePathMethod.Statements.Add(modelPathVariable);

                        // string templatePath = <template file>;
                        CodeVariableDeclarationStatement templateRelativePathVariable =
                            new CodeVariableDeclarationStatement(
                                typeof(string),
                                "templatePath",
                                new CodePrimitiveExpression(this.Host.TemplateFile));
                        // The template path is likewise fixed at generation time from the host's
                        // TemplateFile.
                        convertDataContextRelativePathToTemplateRelativePathMethod.Statements.Add
                            (templateRelativePathVariable);
                        // return Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation.ConvertModelRelativePathToTemplateRelativePath(modelPath, templatePath, path);
                        CodeMethodReturnStatement convertDataContextRelativePathToTemplateRelativePathMethodReturn =
                            new CodeMethodReturnStatement(
                                new CodeMethodInvokeExpression(
                                    new CodeMethodReferenceExpression(
                                        new CodeTypeReferenceExpression(typeof(Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation).FullName),
                                        "ConvertModelRelativePathToTemplateRelativePath"),
                                    new CodeVariableReferenceExpression(modelPathVariable.Name),
                                    new CodeVariableReferenceExpression(templateRelativePathVariable.Name),
                                    new CodeVariableReferenceExpression("path")));

                        // The emitted method forwards both literals and its own path argument to
                        // ModelingTextTransformation, so the generated code depends on the VSHost
                        // assembly that GetReferencesForProcessingRun adds.
                        convertDataContextRelativePathToTemplateRelativePathMethod.Statements.Add(
                            convertDataContextRelativePathToTemplateRelativePathMethodReturn);
                    }

                    //
                    // ProjectItem TemplateProjectItem property
                    //
                    var templateProjectItemField = new CodeMemberField { Type = new CodeTypeReference(typeof(EnvDTE.ProjectItem)), Name = "_TemplateProjectItem" };
                    {
                        // The getter resolves the template's project item on first read and caches
                        // it in _TemplateProjectItem. The call is emitted as a static
                        // GetProjectItemByFileName on this.GetType(), which is the runtime
                        // processor type and may be a derived class. A null result is not cached,
                        // so a template absent from the solution triggers a new search on each
                        // read.
                        CodeMemberProperty templateProjectItemProperty =
                            new CodeMemberProperty()
                            {
                                Name = "TemplateProjectItem",
                                Type = new CodeTypeReference(typeof(ProjectItem)),
                                HasGet = true,
                                HasSet = false,
                            };

                        // if (this._TemplateProjectItem == null)
                        //     this._TemplateProjectItem = GetProjectItemByFileName(this.Host.TemplateFile, this.Host);
                        templateProjectItemProperty.GetStatements.Add(
                            new CodeConditionStatement(
                                new CodeBinaryOperatorExpression
                                (
                                    new CodeFieldReferenceExpression(
                                        new CodeThisReferenceExpression(), templateProjectItemField.Name),
                                    CodeBinaryOperatorType.IdentityEquality,
                                    new CodeDefaultValueExpression(new CodeTypeReference(typeof(Project)))
                                ),
                                new CodeAssignStatement(
                                    new CodeFieldReferenceExpression(
                                        new CodeThisReferenceExpression(), templateProjectItemField.Name),
                                    new CodeMethodInvokeExpression(
                                        new CodeTypeReferenceExpression(this.GetType()),
                                        "GetProjectItemByFileName", new CodePropertyReferenceExpression(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Host"), "TemplateFile"), new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Host")
                                )
                            )));

                        // return _TemplateProjectItem;
                        templateProjectItemProperty.GetStatements.Add(
                            new CodeMethodReturnStatement(
                                new CodeFieldReferenceExpression(
                                    new CodeThisReferenceExpression(), templateProjectItemField.Name)));

                        //
                        // ProjectItem ModelProjectItem property
                        //
                        var modelProjectItemField = new CodeMemberField { Type = new CodeTypeReference(typeof(ProjectItem)), Name = "_ModelProjectItem" };
                        {
                            // Same lazy pattern for the model file's project item, but the path is
                            // the resolved ModelFile literal. The lookup compares it with each
                            // item's first file name ignoring case, so it finds the item only when
                            // the two paths are spelled the same apart from case.
                            CodeMemberProperty modelProjectItemProperty =
                                new CodeMemberProperty()
                                {
                                    Name = "ModelProjectItem",
                                    Type = new CodeTypeReference(typeof(ProjectItem)),
                                    HasGet = true,
                                    HasSet = false,
                                };

                            // if (this._ModelProjectItem == null)
                            //     this._ModelProjectItem = GetProjectItemByFileName("fileName", this.Host);
                            modelProjectItemProperty.GetStatements.Add(
                                new CodeConditionStatement(
                                    new CodeBinaryOperatorExpression
                                    (
                                        new CodeFieldReferenceExpression(
                                            new CodeThisReferenceExpression(), modelProjectItemField.Name),
                                        CodeBinaryOperatorType.IdentityEquality,
                                        new CodeDefaultValueExpression(new CodeTypeReference(typeof(Project)))
                                    ),
                                    new CodeAssignStatement(
                                        new CodeFieldReferenceExpression(
                                            new CodeThisReferenceExpression(), modelProjectItemField.Name),
                                        new CodeMethodInvokeExpression(
                                            new CodeTypeReferenceExpression(this.GetType()),
                                            "GetProjectItemByFileName",
																								new CodePrimitiveExpression(requiresArguments[requiresFileParameter]), new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Host")
                                    )
                                )));

                            // return _ModelProjectItem;
                            modelProjectItemProperty.GetStatements.Add(
                                new CodeMethodReturnStatement(
                                    new CodeFieldReferenceExpression(
                                        new CodeThisReferenceExpression(), modelProjectItemField.Name)));

                            {
                                //
                                // Project ContainingProject property
                                //
                                CodeMemberProperty containingProjectProperty = null;
                                {
                                    // Private getter that calls the static GetTemplateProject with
                                    // this.Host on every read, without caching; the generated call
                                    // throws when the template's project item cannot be found.
                                    containingProjectProperty =
                                        new CodeMemberProperty
                                        {
                                            Name = "ContainingProject",
                                            Type = new CodeTypeReference(typeof(Project)),
																						Attributes = MemberAttributes.Private,
                                            HasGet = true,
                                            HasSet = false,
                                        };

                                    containingProjectProperty.GetStatements.Add(
                                        new CodeMethodReturnStatement(
                                            new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(this.GetType()), "GetTemplateProject", new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Host"))));
                                }

                                {
                                    // Formatting options for the members written below; they
                                    // control indentation, bracing, blank lines and member order
                                    // in the emitted text.
                                    var option = new CodeGeneratorOptions();
                                    option.BlankLinesBetweenMembers = true;
                                    option.IndentString = "    ";
                                    option.VerbatimOrder = true;
                                    option.BracingStyle = "C";

                                    // The StringWriter wraps codeBuffer itself, so each member is
                                    // appended straight to the buffer the engine passed in, and
                                    // disposing the writer keeps those contents.
                                    using (StringWriter writer = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
                                    {
                                        // Each member is written on its own with
                                        // GenerateCodeFromMember, which produces class-member text
                                        // rather than a whole type, matching the class-body code
                                        // this method contributes.
                                        languageProvider.GenerateCodeFromMember
                                            (rootElementField, writer, option);

                                        // property to expose the root element
                                        languageProvider.GenerateCodeFromMember
                                            (rootElementProperty, writer, option);

                                        // Null when the method was already emitted in this run or
                                        // when the template file was not on disk.
                                        if (convertDataContextRelativePathToTemplateRelativePathMethod != null)
                                        {
                                            // method to convert model relative paths to template relative paths
                                            languageProvider.GenerateCodeFromMember
                                                (convertDataContextRelativePathToTemplateRelativePathMethod, writer, option);
                                        }

                                        // property to expose the EnvDTE.Project element
                                        languageProvider.GenerateCodeFromMember
                                            (containingProjectProperty, writer, option);

                                        // Backing field for TemplateProjectItem. It starts null,
                                        // which the getter treats as not yet looked up.
                                        languageProvider.GenerateCodeFromMember
                                            (templateProjectItemField, writer, option);

                                        // property to expose the EnvDTE.ProjectItem element
                                        languageProvider.GenerateCodeFromMember
                                            (templateProjectItemProperty, writer, option);

                                        // Backing field for ModelProjectItem, also null until the
                                        // first successful lookup.
                                        languageProvider.GenerateCodeFromMember
                                            (modelProjectItemField, writer, option);

                                        // property to expose the EnvDTE.ProjectItem element
                                        languageProvider.GenerateCodeFromMember
                                            (modelProjectItemProperty, writer, option);
                                    }
                                    // Reached only when languageProvider was non-null, after every
                                    // member has been written.
                                    oneTimeCodeGenerated = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Emits one this.AddDomainModel(typeof(...)) statement per domain model, so the generated
        /// code registers both models ahead of the post-initialization code that loads the model
        /// into this.Store. Nothing is written for other directives or without a language provider.
        /// </summary>
        protected override void GeneratePreInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
        {
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0 && languageProvider != null)
            {
                // Full type names fed to CodeTypeOfExpression, so the output names each type fully
                // and does not depend on the template's imports.
                string[] persistableDomains =
                    new string[] 
                {
                    typeof(CoreDesignSurfaceDomainModel).FullName,
                    typeof(ORDesignerDomainModel).FullName                    
                };

                // Same formatting options as the other code generators in this class.
                var option = new CodeGeneratorOptions();
                option.BlankLinesBetweenMembers = true;
                option.IndentString = "    ";
                option.VerbatimOrder = true;
                option.BracingStyle = "C";

                // Statements are appended to codeBuffer through the writer, one per domain model.
                using (StringWriter writer = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
                {
                    // The array order sets the registration order: the core design surface model
                    // first, then the OR designer model.
                    foreach (string domainName in persistableDomains)
                    {
                        // this.AddDomainModel(typeof(DomainName));
                        CodeExpressionStatement domainStmt =
                            new CodeExpressionStatement(
                                new CodeMethodInvokeExpression(
                                    new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "AddDomainModel"),
                                        new CodeTypeOfExpression(domainName)));

                        languageProvider.GenerateCodeFromStatement(domainStmt, writer, option);
                    }
                }
            }
        }

        /// <summary>
        /// The base value false loads the model alone through LoadCSModel or LoadVBModel. A derived
        /// processor that returns true gets diagram rules enabled and a LoadModelAndDiagram call
        /// that also reads the model path with .diagram appended.
        /// </summary>
        protected virtual bool LoadDiagramData { get { return false; } }

        /// <summary>
        /// Emits post-initialization code that loads the model file into this.Store and assigns the
        /// root element to _database. Before that, when the model file exists on disk, it changes
        /// the host's output encoding and records the framework from the file's extension, both as
        /// side effects outside the emitted code.
        /// </summary>
        protected override void GeneratePostInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
        {
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
            {
                string modelFile = requiresArguments[requiresFileParameter];
                // A null, empty or missing model file skips the encoding and framework updates,
                // but load code is still emitted below with the same path.
                if (string.IsNullOrEmpty(modelFile) == false && File.Exists(modelFile))
                {
                    // The output encoding follows what EncodingHelper reports for the model file.
                    this.Host.SetOutputEncoding(EncodingHelper.GetEncoding(modelFile), false);

                    var file = new FileInfo(modelFile);
                    // Matching is on the lowercased extension; for example Model.DECO gives .deco
                    // and selects Linq, while an unlisted extension such as .xml leaves framework
                    // unchanged.
                    switch (file.Extension.ToLower())
                    {
                        case ".l2s":
                            framework = LannoTo.CodeGenerator.Framework.LinqToSql;
                            break;
                        case ".deco":
                            framework = LannoTo.CodeGenerator.Framework.Linq;
                            break;
                        case ".nhib":
                            framework = LannoTo.CodeGenerator.Framework.NHibernate;
                            break;
                    }
                }

                if (languageProvider != null)
                {
                    // For example, the default Database gives databaseTransaction; lowercasing
                    // with the invariant culture yields the same name on every machine.
                    string transactionVariableName = providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Transaction";

                    // Declared as null outside the try block, so the finally block can test and
                    // dispose it even when BeginTransaction was never reached.
                    CodeVariableDeclarationStatement transactionVariable =
                        new CodeVariableDeclarationStatement(
                            new CodeTypeReference(typeof(Microsoft.VisualStudio.Modeling.Transaction)),
                            transactionVariableName,
                            new CodePrimitiveExpression(null));

                    // Finally-block statement that disposes the transaction only if it was
                    // created; it runs after a successful Commit and also when the load throws.
                    CodeConditionStatement transactionNullCheck =
                            new CodeConditionStatement(
                                    new CodeBinaryOperatorExpression(
                                        new CodeVariableReferenceExpression(transactionVariableName),
                                        CodeBinaryOperatorType.IdentityInequality,
                                        new CodePrimitiveExpression(null)),
                                        new CodeExpressionStatement(
                                            new CodeMethodInvokeExpression(
                                                new CodeVariableReferenceExpression(transactionVariableName),
                                                "Dispose",
                                                new CodeExpression[0])));

                    // Statements of the try block, added in the order they must run: create the
                    // result, begin the transaction, load, check the result, commit.
                    var tryStatements = new List<CodeStatement>();

                    // Declared inside the try block, passed to the load call and read by the
                    // Failed check afterwards.
                    CodeVariableDeclarationStatement serializationResultVariable =
                        new CodeVariableDeclarationStatement(
                            new CodeTypeReference(typeof(Microsoft.VisualStudio.Modeling.SerializationResult)),
                            "serializationResult",
                            new CodeObjectCreateExpression(
                                new CodeTypeReference(typeof(Microsoft.VisualStudio.Modeling.SerializationResult)),
                                new CodeExpression[0]));



                    // These stay null unless LoadDiagramData is true; the writer below tests them
                    // for null to decide whether to emit the diagram statements.
                    CodeMethodInvokeExpression enableDiagramRules = null;
                    CodeVariableDeclarationStatement DiagramFileNameV = null;
                    CodeAssignStatement diagramFileNameAssign = null;
                    // Used only on the model-only path; the diagram path calls LoadModelAndDiagram
                    // directly.
                    string loadModelMethodName = "LoadModel";

                    // LoadDiagramData is read again when the load expression is built, so both
                    // reads must agree; an override should return a stable value.
                    if (LoadDiagramData)
                    {
                        enableDiagramRules =
                        new CodeMethodInvokeExpression(
                            new CodeMethodReferenceExpression(new CodeTypeReferenceExpression("ORDesignerDomainModel"), "EnableDiagramRules"),
                            new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"));
                        // Declared without an initializer; the assignment below sets it to the
                        // model path with .diagram appended, for example C:\m.deco gives
                        // C:\m.deco.diagram.
                        DiagramFileNameV = new CodeVariableDeclarationStatement(new CodeTypeReference(typeof(string)), "diagramFileName");
                        diagramFileNameAssign = new CodeAssignStatement(
                                new CodeVariableReferenceExpression("diagramFileName"),
                                new CodeBinaryOperatorExpression(
                                    new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
                                    CodeBinaryOperatorType.Add,
                                    new CodePrimitiveExpression(".diagram")));
                    }
                    else
                    {
                        // Picks LoadCSModel for a C# code provider and LoadVBModel for any other
                        // provider, following the language of the generated transformation.
                        loadModelMethodName = LannoTo.ORDesigner.Common.CodeGenUtils.IsCSharpCodeProvider(languageProvider) ? "LoadCSModel" : "LoadVBModel";
                    }
                    {
                        // Both load calls pass serializationResult, this.Store and the model path
                        // literal. The diagram variant adds diagramFileName; the model-only
                        // variant passes this.TemplateProjectItem, the lazy property emitted by
                        // GenerateTransformCode, so both generators must run for the output to
                        // compile.
                        CodeMethodInvokeExpression loadModelExpression =
                        LoadDiagramData ? new CodeMethodInvokeExpression(
                                    new CodeMethodReferenceExpression(
                                        new CodeFieldReferenceExpression(
                                            new CodeTypeReferenceExpression(typeof(ORDesignerSerializationHelper)), "Instance"),
                                        "LoadModelAndDiagram"),
                                    new CodeVariableReferenceExpression("serializationResult"),
                                    new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
                                    new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
                                    new CodeVariableReferenceExpression("diagramFileName"),
                                    new CodePrimitiveExpression(null),
                                    new CodePrimitiveExpression(null))
                                    :
                            new CodeMethodInvokeExpression(
                                    new CodeMethodReferenceExpression(
                                        new CodeFieldReferenceExpression(
                                            new CodeTypeReferenceExpression(typeof(ORDesignerSerializationHelper)), "Instance"),
                                        loadModelMethodName),
                                    new CodeVariableReferenceExpression("serializationResult"),
                                    new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
                                    new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
                                    new CodePrimitiveExpression(null),
                                    new CodePrimitiveExpression(null),
                                    new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "TemplateProjectItem"));

                        // Emits this._database = <load call>, so the returned root becomes what
                        // the Database property exposes.
                        CodeAssignStatement assignment =
                            new CodeAssignStatement
                            (
                                new CodeFieldReferenceExpression(
                                    new CodeThisReferenceExpression(),
                                    ORDesignerDirectiveProcessorBase.rootElementName),
                                loadModelExpression
                            );
                        // The result variable comes first so that it is in scope for both the load
                        // call and the Failed check.
                        tryStatements.Add(serializationResultVariable);
                        // BeginTransaction("Load", true) is emitted after the result variable and
                        // before the load, so the load runs inside the transaction.
                        tryStatements.Add(
                            new CodeAssignStatement(
                                new CodeVariableReferenceExpression(transactionVariableName),
                                new CodeMethodInvokeExpression(
                                    new CodePropertyReferenceExpression(
                                        new CodePropertyReferenceExpression(
                                            new CodeThisReferenceExpression(),
                                            "Store"),
                                        "TransactionManager"),
                                    "BeginTransaction",
                                    new CodePrimitiveExpression("Load"), new CodePrimitiveExpression(true))));
                        tryStatements.Add(assignment);
                        // A failed result throws SerializationException before Commit, so a failed
                        // load is not committed, and the finally block still disposes the
                        // transaction.
                        CodeConditionStatement serializationResultCheck =
                            new CodeConditionStatement(
                                    new CodePropertyReferenceExpression(
                                        new CodeVariableReferenceExpression("serializationResult"),
                                        "Failed"),
                                        new CodeThrowExceptionStatement(
                                            new CodeObjectCreateExpression(
                                                new CodeTypeReference(typeof(Microsoft.VisualStudio.Modeling.SerializationException)),
                                                new CodeVariableReferenceExpression("serializationResult"))));
                        tryStatements.Add(serializationResultCheck);
                        // Commit is the last try statement and runs only when the load neither
                        // threw nor reported failure.
                        tryStatements.Add(new CodeExpressionStatement(
                                new CodeMethodInvokeExpression(
                                    new CodeVariableReferenceExpression(transactionVariableName),
                                    "Commit",
                                    new CodeExpression[0])));
                    }
                    // No catch clauses: exceptions from the load or the Failed check leave the
                    // generated code after the finally block has run.
                    var tryfinally =
                        new CodeTryCatchFinallyStatement(tryStatements.ToArray(), new CodeCatchClause[0], new CodeStatement[] { transactionNullCheck });

                    // Validation defaults to the empty string from InitializeRequiresDictionary,
                    // so without a value no ValidateStore call is emitted.
                    string validationAspect = requiresArguments[requiresValidationParameter];
                    CodeMethodInvokeExpression validateStoreMethodInvoke = null;
                    if (string.IsNullOrEmpty(validationAspect) == false)
                    {
                        // The call passes the aspect string and the transformation's Errors
                        // collection.
                        validateStoreMethodInvoke = new CodeMethodInvokeExpression(
                            new CodeThisReferenceExpression(),
                            "ValidateStore",
                            new CodePrimitiveExpression(validationAspect),
                            new CodePropertyReferenceExpression(
                                new CodeThisReferenceExpression(), "Errors"));
                    }

                    var option = new CodeGeneratorOptions();
                    option.BlankLinesBetweenMembers = true;
                    option.IndentString = "    ";
                    option.VerbatimOrder = true;
                    option.BracingStyle = "C";

                    // Output order is diagram rules, diagram file name, transaction declaration,
                    // try/finally, then validation, so validation runs only after the load has
                    // committed without an exception.
                    using (StringWriter writer = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
                    {
                        if (enableDiagramRules != null)
                        {
                            // EnableDiagramRules function is used to enable diagram rule methods in a model 
                            // since we don't use the default loading mechanism - we must enable diagram rules by ourselves
                            languageProvider.GenerateCodeFromStatement(new CodeExpressionStatement(enableDiagramRules), writer, option);
                        }

                        if(DiagramFileNameV != null)
                        {
                            // the diagram file name variable
                            languageProvider.GenerateCodeFromStatement(DiagramFileNameV, writer, option);

                            // diagramFileName = modelFileName + ".diagram";
                            languageProvider.GenerateCodeFromStatement(diagramFileNameAssign, writer, option);
                        }

                        // Transaction variable
                        languageProvider.GenerateCodeFromStatement(transactionVariable, writer, option);

                        // generate the try-finally block
                        languageProvider.GenerateCodeFromStatement(tryfinally, writer, option);

                        if (validateStoreMethodInvoke != null)
                        {
                            // this.ValidateStore(aspect, this.Errors);
                            languageProvider.GenerateCodeFromStatement(
                                new CodeExpressionStatement(validateStoreMethodInvoke), writer, option);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validate the values of the resolved arguments as necessary
        /// </summary>
        /// <param name="directiveName">case insensitive directive name to be processed</param>
        /// <param name="requiresArguments">required arguments after they have been resolved</param>
        /// <param name="providesArguments">provided arguments after they have been resolved</param>
        protected override void PostProcessArguments(string directiveName, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
        {
            // This runs before the Generate methods, so each emitted model-path literal and the
            // File.Exists check use the path returned by Host.ResolvePath rather than the text
            // written in the directive.
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
            {
                // resolve the paths to absolute paths
                requiresArguments[requiresFileParameter] = this.Host.ResolvePath(requiresArguments[requiresFileParameter]);
            }
        }

        #region Processes Imports And Assembly Information
        /// <summary>
        /// Get all the namespaces that need to be imported for the directive that we are handling
        /// </summary>
        /// <returns>Returns a string array of namespaces required for processor</returns>
        public override string[] GetImportsForProcessingRun()
        {
            // A null base result is treated as empty, and the four fixed namespaces are added on
            // every call.
            var importsList = new List<string>(base.GetImportsForProcessingRun() ?? new string[0]);
            importsList.Add("Microsoft.VisualStudio.Modeling");
            importsList.Add("System.CodeDom.Compiler");
            importsList.Add("LannoTo.ORDesigner");
            importsList.Add("Microsoft.VisualStudio.TextTemplating.VSHost");

            // Linq and LinqToSql share the Linq namespace, while NHibernate adds its own. Because
            // framework is set during directive processing, the namespace reflects the last
            // existing model file whose extension was recognized.
            if (framework == LannoTo.CodeGenerator.Framework.Linq || framework == LannoTo.CodeGenerator.Framework.LinqToSql)
                importsList.Add(typeof(LannoTo.CodeGenerator.Linq.IDatabase).Namespace);
            else if (framework == LannoTo.CodeGenerator.Framework.NHibernate)
                importsList.Add(typeof(LannoTo.CodeGenerator.NHibernate.IDatabase).Namespace);

            return importsList.ToArray();
        }

        /// <summary>
        /// Get all the assemblies that need to added for the directive that we are handling
        /// This function can be overridden by the derived classes
        /// </summary>
        /// <returns>Returns a string array of fully qualified paths for all assemblies (and resolved paths) that are required for processor</returns>
        public override string[] GetReferencesForProcessingRun()
        {
            // Starts from the base references, then adds the assemblies whose types the generated
            // code names: this processor's own assembly for the static helper calls, plus the
            // modeling, diagram, shell, code generator and VSHost transformation assemblies.
            var assembliesToAddList = new List<string>(base.GetReferencesForProcessingRun() ?? new string[0]);
            assembliesToAddList.Add(this.GetType().Assembly.Location);
            assembliesToAddList.Add(typeof(Microsoft.VisualStudio.Modeling.Diagrams.Diagram).Assembly.Location);
            assembliesToAddList.Add(typeof(Microsoft.VisualStudio.Modeling.Store).Assembly.Location);
            assembliesToAddList.Add(typeof(LannoTo.CodeGenerator.GenerationResult).Assembly.Location);            
            assembliesToAddList.Add(typeof(Services).Assembly.Location);
            assembliesToAddList.Add(typeof(Microsoft.VisualStudio.Shell.Interop.IVsUIShell).Assembly.Location);
            assembliesToAddList.Add(typeof(Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation).Assembly.Location);

            // EnvDTE is loaded by its fixed full strong name, and its Location is the path added
            // to the references.
            System.Reflection.Assembly envDTEAssembly =
                System.Reflection.Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            
            if (envDTEAssembly != null)
                assembliesToAddList.Add(envDTEAssembly.Location);

            return assembliesToAddList.ToArray();
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// Retrieves the current EnvDTE.ProjectItem interface for the specified physical fileName.
        /// </summary>
        /// <param name="fileName">fileName of EnvDTE.ProjectItem interface to retrieve</param>
        /// <returns>EnvDTE.ProjectItem interface (or throws exception)</returns>
        private EnvDTE.ProjectItem GetProjectItemByFileName(string fileName)
        {
            // Instance shortcut that uses this processor's Host, which must also be an
            // IServiceProvider.
            return GetProjectItemByFileName(fileName, this.Host);
        }

        /// <summary>
        /// Retrieves the current EnvDTE.ProjectItem interface for the specified physical fileName.
        /// </summary>
        /// <param name="filePath">fileName of EnvDTE.ProjectItem interface to retrieve</param>
        /// <param name="Host">Host instance which is used to retrieve DTE instance</param>
        /// <returns>EnvDTE.ProjectItem interface, or null if not found</returns>
        public static EnvDTE.ProjectItem GetProjectItemByFileName(string filePath, ITextTemplatingEngineHost Host)
        {
            // The host is cast to IServiceProvider to reach the DTE service; the null check
            // catches only a null host.
            System.IServiceProvider serviceProvider = (System.IServiceProvider)Host;
            if (serviceProvider == null)
            {
                throw new Exception("Host property returned unexpected value (null)");
            }

            // The DTE object comes from the host's services, and the search below walks every
            // project in the open solution.
            EnvDTE.DTE dte = (EnvDTE.DTE)serviceProvider.GetService(typeof(EnvDTE.DTE));
            if (dte == null)
            {
                throw new Exception("Unable to retrieve EnvDTE.DTE");
            }

            // Projects are searched in solution order and their items depth-first. The first item
            // whose first file name equals filePath, ignoring case, is returned; null means there
            // was no match anywhere.
            foreach (EnvDTE.Project project in dte.Solution.Projects)
            {
                foreach (EnvDTE.ProjectItem item in project.ProjectItems)
                {
                    var projectItem = GetProjectItem(item, filePath);
                    if (projectItem != null)
                    {
                        return projectItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the current EnvDTE.ProjectItem interface for the specified physical fileName.
        /// </summary>
        /// <param name="filePath">fileName of EnvDTE.ProjectItem interface to retrieve</param>
        /// <param name="Host">Host instance which is used to retrieve DTE instance</param>
        /// <returns>EnvDTE.ProjectItem interface, or null if not found</returns>
        public static EnvDTE.ProjectItem GetProjectItemByFileName(string filePath, System.IServiceProvider Host)
        {
            // Same search as the host overload, for callers that already hold an IServiceProvider.
            System.IServiceProvider serviceProvider = Host;
            if (serviceProvider == null)
            {
                throw new Exception("Host property returned unexpected value (null)");
            }

            EnvDTE.DTE dte = (EnvDTE.DTE)serviceProvider.GetService(typeof(EnvDTE.DTE));
            if (dte == null)
            {
                throw new Exception("Unable to retrieve EnvDTE.DTE");
            }

            foreach (EnvDTE.Project project in dte.Solution.Projects)
            {
                foreach (EnvDTE.ProjectItem item in project.ProjectItems)
                {
                    var projectItem = GetProjectItem(item, filePath);
                    if (projectItem != null)
                    {
                        return projectItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Recursive depth-first search: an item is checked before its children, and each child
        /// subtree is searched fully before the next sibling.
        /// </summary>
        static ProjectItem GetProjectItem(ProjectItem parentItem, string fileName)
        {
            // Items without Properties skip the name test, but their children are still searched.
            if (parentItem.Properties != null)
            {
                // Only the first file name (index 0) is compared with the path string as given;
                // for example C:\A\t.tt matches c:\a\T.TT but not the relative name t.tt.
                string fileInProject = parentItem.get_FileNames(0);
                if (string.Equals(fileInProject, fileName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return parentItem;
                }
            }
            // A null ProjectItems collection ends the search below this item.
            if (parentItem.ProjectItems != null)
            {
                foreach (ProjectItem item in parentItem.ProjectItems)
                {
                    var projectItem = GetProjectItem(item, fileName);
                    if (projectItem != null)
                    {
                        return projectItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the current EnvDTE.Project interface for the template
        /// </summary>
        /// <returns>EnvDTE.Project interface (or throws exception)</returns>
        public EnvDTE.Project GetTemplateProject()
        {
            // Instance shortcut that uses this processor's Host.
            return GetTemplateProject(this.Host);
        }

        /// <summary>
        /// Retrieves the current EnvDTE.Project interface for the template
        /// </summary>
        /// <param name="Host">Host instance which is used to retrieve DTE instance</param>
        /// <returns>EnvDTE.Project interface (or throws exception)</returns>
        public static EnvDTE.Project GetTemplateProject(ITextTemplatingEngineHost Host)
        {
            // Looks up the template's project item and returns its ContainingProject; a missing
            // item and a null project both end in the same exception.
            string templateFile = Host.TemplateFile;
            ProjectItem dteService = GetProjectItemByFileName(templateFile, Host);
            EnvDTE.Project prj = null;
            if (dteService != null)
                prj = dteService.ContainingProject;
            if (prj == null)
            {
                throw new Exception("DTE.ActiveSolutionProjects[0] returned null");
            }
            return prj;
        }
        #endregion
    }
    }
