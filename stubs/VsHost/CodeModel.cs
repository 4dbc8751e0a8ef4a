// Stand-in for Visual Studio itself: the code model (FileCodeModel) of the project's C# code files
// and the plain text document window a code file opens in. The file's namespaces and classes are
// read from its text each time they are asked for; adding a namespace or a class, removing one,
// renaming one or making a class partial writes the file, and an open window of the file shows the
// new text with the caret at the changed element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsHost
{
    public partial class VsShell
    {
        private readonly Dictionary<string, int> editPoints = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Opens the file in a plain text document window, with the caret where the code model last changed it.</summary>
        public WindowFrame OpenTextDocument(string path, bool show)
        {
            int caret;
            editPoints.TryGetValue(path, out caret);
            TextDocument text = new TextDocument(path, caret);
            WindowFrame frame = new WindowFrame(this, Path.GetFileName(path), text) { Document = path, DocData = text };
            documents[nextCookie++] = frame;
            if (show)
            {
                ((IVsWindowFrame)frame).Show();
            }
            return frame;
        }

        /// <summary>The code model wrote the file: its open windows show the new text at the changed place.</summary>
        internal void CodeFileChanged(string path, int caret)
        {
            editPoints[path] = caret;
            foreach (TextDocument text in documents.Values.Select(f => f.Pane).OfType<TextDocument>().Where(t => string.Equals(t.Path, path, StringComparison.OrdinalIgnoreCase)))
            {
                text.Show(caret);
            }
        }
    }

    /// <summary>A plain text document: the file's text, read-only, in a text box.</summary>
    public class TextDocument
    {
        public TextDocument(string path, int caret)
        {
            Path = path;
            Window = new TextBox { Multiline = true, ReadOnly = true, HideSelection = false, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 10) };
            Show(caret);
        }

        public string Path { get; private set; }

        public TextBox Window { get; private set; }

        /// <summary>Reads the file again and selects the name at the caret (none at the file's start).</summary>
        public void Show(int caret)
        {
            string text = File.Exists(Path) ? File.ReadAllText(Path) : "";
            int start = Math.Min(caret, text.Length);
            int end = start;
            while (start > 0 && end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_' || text[end] == '.'))
            {
                end++;
            }
            Window.Text = WindowsLines(text);
            Window.Select(WindowsLines(text.Substring(0, start)).Length, end - start);
            Window.ScrollToCaret();
        }

        private static string WindowsLines(string text)
        {
            return text.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }

    /// <summary>A namespace or class as it stands in the text: its keyword, name and braces.</summary>
    internal class CodeSpan
    {
        public EnvDTE.vsCMElement Kind;
        public string Name;
        public int Start;
        public int Keyword;
        public int NameStart;
        public int Close;
        public bool IsPartial;
        public CodeSpan Parent;
        public readonly List<CodeSpan> Children = new List<CodeSpan>();

        private static readonly string[] Modifiers = { "public", "internal", "private", "protected", "partial", "static", "sealed", "abstract", "new", "unsafe" };

        /// <summary>
        /// The file's namespaces and classes, nested as they are in the text: comments, strings,
        /// character literals and preprocessor lines are passed over, braces are matched.
        /// </summary>
        public static CodeSpan Parse(string text)
        {
            CodeSpan root = new CodeSpan { Close = text.Length };
            CodeSpan current = root;
            CodeSpan pending = null;
            Stack<CodeSpan> blocks = new Stack<CodeSpan>();
            List<string> modifiers = new List<string>();
            int modifiersStart = -1;
            string previous = "";
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                char next = i + 1 < text.Length ? text[i + 1] : '\0';
                int tokenStart = i;
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if ((c == '/' && next == '/') || c == '#')
                {
                    i = LineEnd(text, i);
                    continue;
                }
                if (c == '/' && next == '*')
                {
                    int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? text.Length : end + 2;
                    continue;
                }
                if (c == '"' || c == '\'' || (c == '@' && next == '"'))
                {
                    i = LiteralEnd(text, i);
                    previous = "literal";
                }
                else if (char.IsLetter(c) || c == '_' || c == '@')
                {
                    string word = ReadIdentifier(text, ref i);
                    bool keyword = (word == "namespace" || (word == "class" && previous != ":" && previous != ",")) && pending == null;
                    if (keyword)
                    {
                        int nameStart = SkipSpace(text, i);
                        int nameEnd = nameStart;
                        string name = ReadName(text, ref nameEnd, word == "namespace");
                        pending = new CodeSpan
                        {
                            Kind = word == "namespace" ? EnvDTE.vsCMElement.vsCMElementNamespace : EnvDTE.vsCMElement.vsCMElementClass,
                            Name = name, Keyword = tokenStart, Start = modifiersStart < 0 ? tokenStart : modifiersStart,
                            NameStart = nameStart, IsPartial = modifiers.Contains("partial"), Parent = current,
                        };
                        current.Children.Add(pending);
                        i = nameEnd;
                    }
                    if (Modifiers.Contains(word))
                    {
                        modifiersStart = modifiersStart < 0 ? tokenStart : modifiersStart;
                        modifiers.Add(word);
                        previous = word;
                        continue;
                    }
                    previous = word;
                }
                else
                {
                    if (c == '{')
                    {
                        blocks.Push(pending);
                        current = pending ?? current;
                        pending = null;
                    }
                    else if (c == '}' && blocks.Count > 0 && blocks.Pop() is CodeSpan closed)
                    {
                        closed.Close = i;
                        current = closed.Parent;
                    }
                    previous = c.ToString();
                    i++;
                }
                modifiers.Clear();
                modifiersStart = -1;
            }
            return root;
        }

        private static int SkipSpace(string text, int i)
        {
            while (i < text.Length && char.IsWhiteSpace(text[i]))
            {
                i++;
            }
            return i;
        }

        /// <summary>An identifier (with its '@').</summary>
        private static string ReadIdentifier(string text, ref int i)
        {
            int start = i;
            while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '@'))
            {
                i++;
            }
            return text.Substring(start, i - start);
        }

        /// <summary>An identifier, or when qualified the dotted name, written without its spaces.</summary>
        private static string ReadName(string text, ref int i, bool qualified)
        {
            string name = ReadIdentifier(text, ref i);
            int dot = SkipSpace(text, i);
            while (qualified && dot < text.Length && text[dot] == '.')
            {
                i = SkipSpace(text, dot + 1);
                name += "." + ReadIdentifier(text, ref i);
                dot = SkipSpace(text, i);
            }
            return name;
        }

        private static int LiteralEnd(string text, int i)
        {
            bool verbatim = text[i] == '@';
            char quote = verbatim ? '"' : text[i];
            for (i += verbatim ? 2 : 1; i < text.Length; i++)
            {
                if (!verbatim && text[i] == '\\')
                {
                    i++;
                }
                else if (text[i] == quote && verbatim && i + 1 < text.Length && text[i + 1] == '"')
                {
                    i++;
                }
                else if (text[i] == quote || (!verbatim && text[i] == '\n'))
                {
                    return i + 1;
                }
            }
            return text.Length;
        }

        public static int LineStart(string text, int i)
        {
            return i <= 0 ? 0 : text.LastIndexOf('\n', i - 1) + 1;
        }

        public static int LineEnd(string text, int i)
        {
            int end = text.IndexOf('\n', i);
            return end < 0 ? text.Length : end + 1;
        }

        public string Indent(string text)
        {
            int start = LineStart(text, Start);
            return text.Substring(start, SkipSpace(text, start) - start);
        }
    }

    /// <summary>The code model of one code file of the project.</summary>
    public class FileCodeModel : EnvDTE.FileCodeModel
    {
        private readonly ProjectItem item;

        public FileCodeModel(ProjectItem item)
        {
            this.item = item;
        }

        internal string Text
        {
            get { return File.Exists(item.Path) ? File.ReadAllText(item.Path) : ""; }
        }

        public EnvDTE.ProjectItem Parent => item;

        public EnvDTE.DTE DTE => item.DTE;

        public string Language => "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}";

        public EnvDTE.CodeElements CodeElements => new CodeElements(this, null);

        /// <summary>Writes the new text and shows the element in the file's open windows.</summary>
        internal void Write(string text, CodeElement changed)
        {
            // This stub writes the change straight to the file on disk, whereas Visual Studio's
            // code model edits the document's text in the editor, and the file on disk stays as it
            // was until the document is saved.
            File.WriteAllText(item.Path, text);
            ((Project)item.ContainingProject).Shell.CodeFileChanged(item.Path, changed == null ? 0 : changed.Find(text).NameStart);
        }

        /// <summary>Adds the namespace before the file's first element (position 0) or at the end of the file.</summary>
        public EnvDTE.CodeNamespace AddNamespace(string Name, object Position)
        {
            // In this stub any Position other than 0 puts the namespace at the end of the file,
            // unlike Visual Studio, where Position may also be a code element to add after, or a
            // number of elements to add after, with -1 for the end.
            string text = Text;
            CodeSpan root = CodeSpan.Parse(text);
            string code = "namespace " + Name + Environment.NewLine + "{" + Environment.NewLine + "}" + Environment.NewLine;
            int at = text.Length;
            if (Equals(Position, 0) && root.Children.Count > 0)
            {
                at = CodeSpan.LineStart(text, root.Children[0].Start);
                code += Environment.NewLine;
            }
            else if (text.Trim().Length > 0)
            {
                code = (text.EndsWith("\n") ? "" : Environment.NewLine) + Environment.NewLine + code;
            }
            CodeNamespace added = new CodeNamespace(this, null, Name);
            Write(text.Insert(at, code), added);
            return added;
        }

        /// <summary>
        /// In this stub Position, Bases and ImplementedInterfaces are ignored and the class always
        /// goes at the end of the file, unlike Visual Studio, which places it by Position and
        /// writes the given bases and interfaces into its declaration.
        /// </summary>
        public EnvDTE.CodeClass AddClass(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) => AddClass(null, Name, Access);

        /// <summary>Adds an empty class at the end of the file or of the namespace.</summary>
        internal EnvDTE.CodeClass AddClass(CodeElement parent, string name, EnvDTE.vsCMAccess access)
        {
            string text = Text;
            CodeSpan scope = parent == null ? CodeSpan.Parse(text) : parent.Find(text);
            string indent = parent == null ? "" : scope.Indent(text) + "    ";
            string modifier = access == EnvDTE.vsCMAccess.vsCMAccessPublic ? "public " : access == EnvDTE.vsCMAccess.vsCMAccessProject ? "internal " : "";
            string code = indent + modifier + "class " + name + Environment.NewLine + indent + "{" + Environment.NewLine + indent + "}" + Environment.NewLine;
            int at = scope.Close;
            if (parent != null && text.Substring(CodeSpan.LineStart(text, at), at - CodeSpan.LineStart(text, at)).Trim().Length == 0)
            {
                at = CodeSpan.LineStart(text, at);
            }
            else if (at > 0 && text[at - 1] != '\n')
            {
                code = Environment.NewLine + code;
            }
            if (scope.Children.Count > 0)
            {
                code = Environment.NewLine + code;
            }
            CodeClass added = new CodeClass(this, parent, name);
            Write(text.Insert(at, code), added);
            return added;
        }

        /// <summary>Takes the element's lines out of the file.</summary>
        public void Remove(object Element)
        {
            string text = Text;
            CodeSpan span = ((CodeElement)Element).Find(text);
            int start = CodeSpan.LineStart(text, span.Start);
            Write(text.Remove(start, CodeSpan.LineEnd(text, span.Close) - start), null);
        }

        /// <summary>
        /// Each of these members throws NotImplementedException in this stub, unlike Visual Studio,
        /// where CodeElementFromPoint returns the element at the point and each Add method writes a
        /// new interface, function, variable, attribute, struct, enum or delegate into the file.
        /// </summary>
        public EnvDTE.CodeElement CodeElementFromPoint(EnvDTE.TextPoint Point, EnvDTE.vsCMElement Scope) => throw new NotImplementedException();
        public EnvDTE.CodeInterface AddInterface(string Name, object Position, object Bases, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
        public EnvDTE.CodeFunction AddFunction(string Name, EnvDTE.vsCMFunction Kind, object Type, object Position, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
        public EnvDTE.CodeVariable AddVariable(string Name, object Type, object Position, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
        public EnvDTE.CodeAttribute AddAttribute(string Name, string Value, object Position) => throw new NotImplementedException();
        public EnvDTE.CodeStruct AddStruct(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
        public EnvDTE.CodeEnum AddEnum(string Name, object Position, object Bases, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
        public EnvDTE.CodeDelegate AddDelegate(string Name, object Type, object Position, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
    }

    /// <summary>The namespaces and classes directly in the file or in one namespace.</summary>
    public class CodeElements : EnvDTE.CodeElements
    {
        private readonly FileCodeModel file;
        private readonly CodeElement parent;

        public CodeElements(FileCodeModel file, CodeElement parent)
        {
            this.file = file;
            this.parent = parent;
        }

        private CodeElement[] Elements
        {
            get
            {
                string text = file.Text;
                CodeSpan scope = parent == null ? CodeSpan.Parse(text) : parent.Find(text);
                // Only namespaces and classes are listed in this stub; Visual Studio's collection
                // also holds the scope's other elements, such as interfaces, structs, enums and
                // delegates.
                return scope.Children.Select(s => s.Kind == EnvDTE.vsCMElement.vsCMElementNamespace ? (CodeElement)new CodeNamespace(file, parent, s.Name) : new CodeClass(file, parent, s.Name)).ToArray();
            }
        }

        public int Count => Elements.Length;

        public object Parent => parent == null ? (object)file : parent;

        public EnvDTE.DTE DTE => file.DTE;

        public IEnumerator GetEnumerator() => Elements.GetEnumerator();

        /// <summary>The element at a position from 1 or of a name; an unknown one is an ArgumentException, as in Visual Studio.</summary>
        public EnvDTE.CodeElement Item(object index)
        {
            CodeElement found = index is int ? Elements.ElementAtOrDefault((int)index - 1) : Elements.FirstOrDefault(e => e.Name == index as string);
            if (found == null)
            {
                throw new ArgumentException("No element " + index + ".");
            }
            return found;
        }

        public void Reserved1(object Element) => throw new NotImplementedException();
        public bool CreateUniqueID(string Prefix, ref string NewName) => throw new NotImplementedException();
    }

    /// <summary>A namespace or class of the file, found in the text by its kind and name under its parent's.</summary>
    public abstract class CodeElement : EnvDTE.CodeElement
    {
        private string name;

        protected CodeElement(FileCodeModel file, CodeElement parent, EnvDTE.vsCMElement kind, string name)
        {
            File = file;
            ParentElement = parent;
            Kind = kind;
            this.name = name;
        }

        internal FileCodeModel File { get; private set; }

        internal CodeElement ParentElement { get; private set; }

        public EnvDTE.vsCMElement Kind { get; private set; }

        /// <summary>Renaming the element writes its new name over the old one in the file.</summary>
        public string Name
        {
            get { return name; }
            set
            {
                string text = File.Text;
                CodeSpan span = Find(text);
                name = value;
                File.Write(text.Remove(span.NameStart, span.Name.Length).Insert(span.NameStart, value), this);
            }
        }

        public EnvDTE.CodeElements Children => new CodeElements(File, this);

        public EnvDTE.ProjectItem ProjectItem => File.Parent;

        public EnvDTE.DTE DTE => File.DTE;

        public string Language => File.Language;

        internal CodeSpan Find(string text)
        {
            CodeSpan scope = ParentElement == null ? CodeSpan.Parse(text) : ParentElement.Find(text);
            CodeSpan span = scope.Children.FirstOrDefault(s => s.Kind == Kind && s.Name == name);
            if (span == null)
            {
                throw new ArgumentException("The file has no " + name + ".");
            }
            return span;
        }

        /// <summary>
        /// Each member from here on throws NotImplementedException in this stub, unlike Visual
        /// Studio, where these return the element's containing collection, full name, start and end
        /// points, parent and members, and read or set its comments.
        /// </summary>
        public EnvDTE.CodeElements Collection => throw new NotImplementedException();
        public string FullName => throw new NotImplementedException();
        public bool IsCodeType => throw new NotImplementedException();
        public EnvDTE.vsCMInfoLocation InfoLocation => throw new NotImplementedException();
        public EnvDTE.TextPoint StartPoint => throw new NotImplementedException();
        public EnvDTE.TextPoint EndPoint => throw new NotImplementedException();
        public object ExtenderNames => throw new NotImplementedException();
        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public string ExtenderCATID => throw new NotImplementedException();
        public object Parent => throw new NotImplementedException();
        public EnvDTE.CodeElements Members => throw new NotImplementedException();
        public string DocComment { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Comment { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.TextPoint GetStartPoint(EnvDTE.vsCMPart Part) => throw new NotImplementedException();
        public EnvDTE.TextPoint GetEndPoint(EnvDTE.vsCMPart Part) => throw new NotImplementedException();
        public EnvDTE.CodeStruct AddStruct(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
        public EnvDTE.CodeEnum AddEnum(string Name, object Position, object Bases, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
        public EnvDTE.CodeDelegate AddDelegate(string Name, object Type, object Position, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
    }

    public class CodeNamespace : CodeElement, EnvDTE.CodeNamespace
    {
        public CodeNamespace(FileCodeModel file, CodeElement parent, string name)
            : base(file, parent, EnvDTE.vsCMElement.vsCMElementNamespace, name)
        {
        }

        /// <summary>
        /// In this stub Position, Bases and ImplementedInterfaces are ignored and the class always
        /// goes at the end of the namespace, unlike Visual Studio, which places it by Position and
        /// writes the given bases and interfaces into its declaration.
        /// </summary>
        public EnvDTE.CodeClass AddClass(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) => File.AddClass(this, Name, Access);

        /// <summary>
        /// These throw NotImplementedException in this stub, unlike Visual Studio, where a
        /// namespace can add a nested namespace or an interface and remove one of its elements.
        /// </summary>
        public EnvDTE.CodeNamespace AddNamespace(string Name, object Position) => throw new NotImplementedException();
        public EnvDTE.CodeInterface AddInterface(string Name, object Position, object Bases, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
        public void Remove(object Element) => throw new NotImplementedException();
    }

    public class CodeClass : CodeElement, EnvDTE80.CodeClass2
    {
        public CodeClass(FileCodeModel file, CodeElement parent, string name)
            : base(file, parent, EnvDTE.vsCMElement.vsCMElementClass, name)
        {
        }

        /// <summary>A partial class has the partial modifier before its class keyword; setting the kind writes or removes it.</summary>
        public EnvDTE80.vsCMClassKind ClassKind
        {
            get { return Find(File.Text).IsPartial ? EnvDTE80.vsCMClassKind.vsCMClassKindPartialClass : EnvDTE80.vsCMClassKind.vsCMClassKindMainClass; }
            set
            {
                string text = File.Text;
                CodeSpan span = Find(text);
                bool partial = value == EnvDTE80.vsCMClassKind.vsCMClassKindPartialClass;
                if (partial && !span.IsPartial)
                {
                    File.Write(text.Insert(span.Keyword, "partial "), this);
                }
                else if (!partial && span.IsPartial)
                {
                    int at = text.LastIndexOf("partial", span.Keyword, span.Keyword - span.Start + 1, StringComparison.Ordinal);
                    int end = at + "partial".Length;
                    while (char.IsWhiteSpace(text[end]))
                    {
                        end++;
                    }
                    File.Write(text.Remove(at, end - at), this);
                }
            }
        }

        /// <summary>
        /// Each member from here on throws NotImplementedException in this stub, unlike Visual
        /// Studio, where a class reports its namespace, bases, access, attributes and parts, and
        /// can add or remove bases, interfaces and members.
        /// </summary>
        public EnvDTE.CodeNamespace Namespace => throw new NotImplementedException();
        public EnvDTE.CodeElements Bases => throw new NotImplementedException();
        public EnvDTE.vsCMAccess Access { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.CodeElements Attributes => throw new NotImplementedException();
        public bool get_IsDerivedFrom(string FullName) => throw new NotImplementedException();
        public EnvDTE.CodeElements DerivedTypes => throw new NotImplementedException();
        public EnvDTE.CodeElements ImplementedInterfaces => throw new NotImplementedException();
        public bool IsAbstract { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.CodeElements PartialClasses => throw new NotImplementedException();
        public EnvDTE80.vsCMDataTypeKind DataTypeKind { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.CodeElements Parts => throw new NotImplementedException();
        public EnvDTE80.vsCMInheritanceKind InheritanceKind { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool IsGeneric => throw new NotImplementedException();
        public bool IsShared { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.CodeElement AddBase(object Base, object Position) => throw new NotImplementedException();
        public EnvDTE.CodeAttribute AddAttribute(string Name, string Value, object Position) => throw new NotImplementedException();
        public void RemoveBase(object Element) => throw new NotImplementedException();
        public void RemoveMember(object Element) => throw new NotImplementedException();
        public EnvDTE.CodeInterface AddImplementedInterface(object Base, object Position) => throw new NotImplementedException();
        public EnvDTE.CodeFunction AddFunction(string Name, EnvDTE.vsCMFunction Kind, object Type, object Position, EnvDTE.vsCMAccess Access, object Location) => throw new NotImplementedException();
        public EnvDTE.CodeVariable AddVariable(string Name, object Type, object Position, EnvDTE.vsCMAccess Access, object Location) => throw new NotImplementedException();
        public EnvDTE.CodeProperty AddProperty(string GetterName, string PutterName, object Type, object Position, EnvDTE.vsCMAccess Access, object Location) => throw new NotImplementedException();
        public EnvDTE.CodeClass AddClass(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
        public void RemoveInterface(object Element) => throw new NotImplementedException();
        public EnvDTE80.CodeEvent AddEvent(string Name, string FullDelegateName, bool CreatePropertyStyleEvent, object Location, EnvDTE.vsCMAccess Access) => throw new NotImplementedException();
    }
}
