// Stand-in for Visual Studio itself: its text-template generator ("TextTemplatingFileGenerator")
// and the T4 engine's host. The engine is Mono.TextTemplating; the host answers it as Visual
// Studio's does (the directive processors the packages registered, paths from the template's
// folder, assembly references from the loaded assemblies, services from the shell), and the
// transformation is compiled with the framework's code provider (C#) or Roslyn's Visual Basic
// compiler (VB). The template's errors go to the error list.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;
using Microsoft.VisualStudio.Shell;
using Mono.TextTemplating;

namespace VsHost
{
    public partial class VsShell
    {
        public const string TextTemplatingToolName = "TextTemplatingFileGenerator";
        private ErrorListProvider templateErrors;

        /// <summary>A .tt file, or one whose custom tool is the text-template generator.</summary>
        public bool IsTextTemplate(string path)
        {
            ProjectItem item = (ProjectItem)Dte.Solution.FindProjectItem(path);
            string tool = item == null ? "" : item.Properties.Item("CustomTool").Value as string;
            return tool == TextTemplatingToolName || (string.IsNullOrEmpty(tool) && string.Equals(Path.GetExtension(path), ".tt", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Transforms the template and writes its output beside it, nested under it in the project.</summary>
        public bool RunTextTemplate(string path)
        {
            path = Path.GetFullPath(path);
            ProjectItem item = (ProjectItem)Dte.Solution.FindProjectItem(path) ?? (ProjectItem)Dte.Project.ProjectItems.AddFromFile(path);
            TextTemplateHost host = new TextTemplateHost(this);
            string output;
            try
            {
                output = host.Transform(path);
            }
            catch (Exception e)
            {
                host.Errors.Add(new CompilerError(path, 0, 0, null, e.Message));
                output = null;
            }
            templateErrors = templateErrors ?? new ErrorListProvider(host);
            templateErrors.Tasks.Clear();
            foreach (CompilerError error in host.Errors)
            {
                templateErrors.Tasks.Add(new ErrorTask { Document = error.FileName, Line = error.Line - 1, Column = error.Column - 1, Text = error.ErrorText, ErrorCategory = error.IsWarning ? TaskErrorCategory.Warning : TaskErrorCategory.Error });
            }
            int errors = host.Errors.Cast<CompilerError>().Count(e => !e.IsWarning);
            if (output == null)
            {
                WriteLine("The custom tool '" + TextTemplatingToolName + "' failed (" + errors + " errors).");
                return false;
            }
            File.WriteAllText(host.OutputFile, output, host.Encoding);
            if (Dte.Solution.FindProjectItem(host.OutputFile) == null)
            {
                item.ProjectItems.AddFromFile(host.OutputFile);
            }
            WriteLine("The custom tool '" + TextTemplatingToolName + "' wrote " + host.OutputFile + " (" + errors + " errors).");
            return errors == 0;
        }
    }

    /// <summary>The T4 engine's host for one template.</summary>
    public class TextTemplateHost : TemplateGenerator, IServiceProvider
    {
        private readonly VsShell shell;

        public TextTemplateHost(VsShell shell)
        {
            this.shell = shell;
            Encoding = System.Text.Encoding.UTF8;
        }

        public System.Text.Encoding Encoding { get; private set; }

        /// <summary>The template's output, or null when it has errors; OutputFile takes the template's extension (.cs by default).</summary>
        public string Transform(string path)
        {
            TemplateFile = path;
            OutputFile = Path.ChangeExtension(path, ".cs");
            string content = File.ReadAllText(path);
            ParsedTemplate template = ParseTemplate(path, content);
            TemplateSettings settings = TemplatingEngine.GetSettings(this, template);
            if (!string.IsNullOrEmpty(settings.Extension))
            {
                OutputFile = Path.ChangeExtension(path, settings.Extension);
            }
            if (settings.Provider is Microsoft.VisualBasic.VBCodeProvider)
            {
                settings.Provider = new VisualBasicProvider();
            }
            CodeCompileUnit unit = TemplatingEngine.GenerateCompileUnit(this, content, template, settings);
            Errors.AddRange(template.Errors);
            if (unit == null || Errors.HasErrors)
            {
                return null;
            }
            if (settings.Encoding != null)
            {
                Encoding = settings.Encoding;
            }
            string[] references = settings.Assemblies.Union(((Microsoft.VisualStudio.TextTemplating.ITextTemplatingEngineHost)this).StandardAssemblyReferences)
                .Select(ResolveAssemblyReference).Where(r => !string.IsNullOrEmpty(r)).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            CompilerResults results = settings.Provider.CompileAssemblyFromDom(new CompilerParameters(references, Path.Combine(Path.GetTempPath(), settings.Name + "-" + Guid.NewGuid().ToString("N") + ".dll")), unit);
            foreach (CompilerError error in results.Errors.Cast<CompilerError>().Where(e => Path.GetFileName(e.FileName) == Path.GetFileName(path)))
            {
                // The engine's line pragmas name the template by its file name alone.
                error.FileName = path;
            }
            Errors.AddRange(results.Errors);
            if (Errors.HasErrors)
            {
                return null;
            }
            try
            {
                using (CompiledTemplate compiled = new CompiledTemplate(this, results.PathToAssembly, settings.GetFullName(), settings.Culture, references))
                {
                    string output = compiled.Process();
                    return Errors.HasErrors ? null : output;
                }
            }
            finally
            {
                File.Delete(results.PathToAssembly);
            }
        }

        /// <summary>The shell's services (the DTE for the directive processor's code).</summary>
        public object GetService(Type serviceType)
        {
            return shell.GetService(serviceType.GUID);
        }

        /// <summary>The processor class registered under this name by a loaded package (ProvideDirectiveProcessor).</summary>
        protected override Type ResolveDirectiveProcessor(string processorName)
        {
            Attribute registration = shell.Registrations("ProvideDirectiveProcessorAttribute")
                .FirstOrDefault(a => string.Equals((string)VsShell.Value(a, "ProcessorName"), processorName, StringComparison.OrdinalIgnoreCase));
            return registration == null ? base.ResolveDirectiveProcessor(processorName) : (Type)VsShell.Value(registration, "ProcessorType");
        }

        /// <summary>A path from the template's folder. The engine hands on a requires value (ModelFile='x') as "='x'": the path is what the quotes hold.</summary>
        protected override string ResolvePath(string path)
        {
            return base.ResolvePath(path == null ? null : path.TrimStart('=').Trim('\''));
        }

        /// <summary>An assembly by file, else the loaded assembly of that name, else as the engine finds it.</summary>
        protected override string ResolveAssemblyReference(string assemblyReference)
        {
            if (File.Exists(assemblyReference))
            {
                return assemblyReference;
            }
            string name = assemblyReference.Split(',')[0].Trim();
            if (name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - 4);
            }
            System.Reflection.Assembly loaded = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location) && string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
            return loaded != null ? loaded.Location : base.ResolveAssemblyReference(assemblyReference);
        }
    }

    /// <summary>Visual Basic's code provider, whose compile step is Roslyn's Visual Basic compiler in process (Mono has no vbnc).</summary>
    public class VisualBasicProvider : Microsoft.VisualBasic.VBCodeProvider
    {
        public override CompilerResults CompileAssemblyFromDom(CompilerParameters options, params CodeCompileUnit[] compilationUnits)
        {
            SyntaxTree[] trees = compilationUnits.Select(unit =>
            {
                StringWriter code = new StringWriter();
                GenerateCodeFromCompileUnit(unit, code, new CodeGeneratorOptions());
                return VisualBasicSyntaxTree.ParseText(code.ToString());
            }).ToArray();
            string runtime = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory();
            VisualBasicCompilation compilation = VisualBasicCompilation.Create(Path.GetFileNameWithoutExtension(options.OutputAssembly), trees,
                options.ReferencedAssemblies.Cast<string>().Concat(new[] { typeof(object).Assembly.Location, Path.Combine(runtime, "Microsoft.VisualBasic.dll") }).Distinct().Select(r => MetadataReference.CreateFromFile(r)),
                new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            CompilerResults results = new CompilerResults(options.TempFiles) { PathToAssembly = options.OutputAssembly };
            foreach (Diagnostic diagnostic in compilation.Emit(options.OutputAssembly).Diagnostics.Where(d => d.Severity >= DiagnosticSeverity.Warning))
            {
                FileLinePositionSpan span = diagnostic.Location.GetMappedLineSpan();
                results.Errors.Add(new CompilerError(span.Path, span.StartLinePosition.Line + 1, span.StartLinePosition.Character + 1, diagnostic.Id, diagnostic.GetMessage()) { IsWarning = diagnostic.Severity == DiagnosticSeverity.Warning });
            }
            return results;
        }
    }
}
