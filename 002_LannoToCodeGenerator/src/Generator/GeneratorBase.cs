/*
 * Holds the state and CodeDOM helpers that each concrete generator's Build uses. Generate resets
 * the database, options, file list and base name on the instance, then calls Build. Build creates
 * classes and members with Class, Property, Decorate and Attribute, then writes them through
 * AddCode or AddFile into the shared file list that Generate returns. Property only tags
 * auto-implemented properties; ToText rewrites them into source text when the file is written.
 * Both the language of the output and its file extension come from the provider passed to the
 * constructor.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using LannoTo.CodeGenerator.Linq;

namespace LannoTo.CodeGenerator.Generator
{
    /// <summary>
    /// What the generators share: CodeDOM building blocks for one language (C# or VB, chosen by
    /// the provider) and the result files named after the model file.
    /// </summary>
    abstract class GeneratorBase : ICodeGenerator
    {
        /// <summary>
        /// UserData key that marks a property to be written as auto-implemented; its value is the
        /// keyword that takes the place of "abstract" (or "MustOverride" in VB).
        /// </summary>
        const string AutoKey = "AutoProperty";
        protected readonly CodeDomProvider provider;
        /// <summary>
        /// These four fields are reset by every Generate call and read by the subclass during
        /// Build.
        /// </summary>
        protected IDatabase db;
        protected GenerateOptions options;
        protected List<ResultFile> files;
        protected string baseName;

        protected GeneratorBase(CodeDomProvider provider)
        {
            this.provider = provider;
        }

        protected bool IsVB
        {
            // Treats ".vb" and "vb", in any case, as Visual Basic; every other extension is
            // treated as C#.
            get { return this.provider.FileExtension.TrimStart('.').Equals("vb", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// The primary file is "Model.designer.cs|vb"; extra files are named after the model too.
        /// </summary>
        public GenerationResult Generate(IDatabase db, GenerateOptions options)
        {
            if (db == null)
            {
                throw new ArgumentNullException("db");
            }
            this.db = db;
            // Null options mean the defaults: attribute mapping, one file, and properties with
            // backing fields.
            this.options = options ?? new GenerateOptions();
            this.files = new List<ResultFile>();
            // Takes the first of ResultBaseFileName, db.Class and "Model" that is not null, then
            // drops its directory and extension; for example "C:\Models\Northwind.dbml" gives
            // "Northwind".
            this.baseName = Path.GetFileNameWithoutExtension(this.options.ResultBaseFileName ?? db.Class ?? "Model");
            // Build must run after the fields above are set, because it reads them and appends to
            // this.files.
            IEnumerable<string> assemblies = this.Build();
            return new GenerationResult { Files = this.files, Assemblies = assemblies };
        }

        /// <summary>
        /// Adds the result files and returns the assemblies the generated code needs.
        /// </summary>
        protected abstract IEnumerable<string> Build();

        protected void AddFile(string fileName, string content, bool primary, bool source)
        {
            // Every file is marked UTF-8.
            this.files.Add(new ResultFile { FileName = fileName, FileContent = content, IsPrimary = primary, IsSourceFile = source, Encoding = Encoding.UTF8 });
        }

        /// <summary>
        /// Writes one code file: the primary one when className is null, else "Model.code.Class.ext".
        /// </summary>
        protected void AddCode(string className, params CodeNamespace[] namespaces)
        {
            var unit = new CodeCompileUnit();
            unit.Namespaces.AddRange(namespaces);
            // Normalizes the extension to exactly one leading dot, whichever form the provider
            // returns.
            string ext = "." + this.provider.FileExtension.TrimStart('.');
            // With base name "Northwind" in C#, a null class name gives "Northwind.designer.cs"
            // (the primary file), and "Customer" gives "Northwind.code.Customer.cs".
            string name = className == null ? this.baseName + ".designer" + ext : this.baseName + ".code." + className + ext;
            this.AddFile(name, this.ToText(unit), className == null, true);
        }

        string ToText(CodeCompileUnit unit)
        {
            var options = new CodeGeneratorOptions { BracingStyle = "C" };
            foreach (CodeNamespace ns in unit.Namespaces)
            {
                foreach (CodeTypeDeclaration type in ns.Types)
                {
                    // An index loop is used because members are replaced in place while iterating.
                    for (int i = 0; i < type.Members.Count; i++)
                    {
                        if (type.Members[i].UserData.Contains(AutoKey))
                        {
                            // An auto-implemented property is written as an abstract one whose
                            // abstract keyword gives way to the member's real modifier.
                            var text = new StringWriter();
                            // The member is generated on its own, still marked abstract, so
                            // CodeDOM emits accessors without bodies.
                            this.provider.GenerateCodeFromMember(type.Members[i], text, options);
                            // Swaps the abstract keyword for the stored one; for example "public
                            // abstract int Id { get; set; }" becomes "public virtual int Id { get;
                            // set; }", and an empty keyword simply removes the word.
                            string code = text.ToString().Replace(this.IsVB ? "MustOverride " : "abstract ", (string)type.Members[i].UserData[AutoKey]);
                            // A snippet member is written as is, so each line gets an eight-space
                            // indent (namespace and class depth) and loses any trailing carriage
                            // return before the lines are joined again.
                            type.Members[i] = new CodeSnippetTypeMember(string.Join(Environment.NewLine, code.TrimEnd().Split('\n').Select(l => "        " + l.TrimEnd('\r'))));
                        }
                    }
                }
            }
            var writer = new StringWriter();
            // Runs after the rewriting above, so the output contains the snippet text and no
            // abstract marker.
            this.provider.GenerateCodeFromCompileUnit(unit, writer, options);
            return writer.ToString();
        }

        protected static CodeNamespace Namespace(string name, params CodeTypeDeclaration[] types)
        {
            // A null name becomes the empty, global namespace.
            var ns = new CodeNamespace(name ?? "");
            ns.Types.AddRange(types);
            return ns;
        }

        protected static MemberAttributes Access(AccessModifier access)
        {
            // Public, None and any other value not listed all map to public.
            switch (access)
            {
                case AccessModifier.Internal:
                    return MemberAttributes.Assembly;
                case AccessModifier.Private:
                    return MemberAttributes.Private;
                case AccessModifier.Protected:
                    return MemberAttributes.Family;
                case AccessModifier.ProtectedInternal:
                    return MemberAttributes.FamilyOrAssembly;
                default:
                    return MemberAttributes.Public;
            }
        }

        /// <summary>
        /// CodeDOM writes members as virtual unless Final is set, so the default (None) is Final
        /// and gives a non-virtual member. Virtual returns no scope bits, New adds the new keyword
        /// to a non-virtual member, and NewVirtual adds new while leaving the member virtual.
        /// </summary>
        protected static MemberAttributes Modifier(MemberModifier modifier)
        {
            switch (modifier)
            {
                case MemberModifier.New:
                    return MemberAttributes.Final | MemberAttributes.New;
                case MemberModifier.NewVirtual:
                    return MemberAttributes.New;
                case MemberModifier.Override:
                    return MemberAttributes.Override;
                case MemberModifier.Virtual:
                    return 0;
                default:
                    return MemberAttributes.Final;
            }
        }

        protected static CodeTypeDeclaration Class(string name, AccessModifier access, ClassModifier modifier, INode node)
        {
            // Partial, so hand-written partial classes can add to the generated one.
            var type = new CodeTypeDeclaration(name) { IsPartial = true };
            // Only Internal yields a non-public class; Private and Protected fall to public.
            // MustInherit gives abstract, NotInheritable gives sealed, and None adds neither.
            type.TypeAttributes = (access == AccessModifier.Internal ? TypeAttributes.NotPublic : TypeAttributes.Public)
                | (modifier == ClassModifier.MustInherit ? TypeAttributes.Abstract : modifier == ClassModifier.NotInheritable ? TypeAttributes.Sealed : 0);
            Decorate(type, node);
            return type;
        }

        /// <summary>
        /// Adds the node's documentation as doc comments and its custom attributes.
        /// </summary>
        protected static void Decorate(CodeTypeMember member, INode node)
        {
            // A null node adds no comments and no attributes.
            IDocumentation doc = node == null ? null : node.Documentation;
            if (doc != null)
            {
                Comment(member, "summary", doc.Summary);
                Comment(member, "remarks", doc.LongDescription);
            }
            if (node != null && node.CustomAttributes != null)
            {
                foreach (ICustomAttribute attribute in node.CustomAttributes)
                {
                    var declaration = new CodeAttributeDeclaration(attribute.Name);
                    foreach (IAttributeParameter parameter in attribute.Parameters ?? Enumerable.Empty<IAttributeParameter>())
                    {
                        // Each value goes into the source verbatim, so it must already be valid
                        // code in the target language; a null name gives a positional argument.
                        declaration.Arguments.Add(new CodeAttributeArgument(parameter.Name ?? "", new CodeSnippetExpression(parameter.Value)));
                    }
                    member.CustomAttributes.Add(declaration);
                }
            }
        }

        static void Comment(CodeTypeMember member, string tag, string text)
        {
            // Null or empty text adds no tag at all, not even an empty one.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            member.Comments.Add(new CodeCommentStatement("<" + tag + ">", true));
            foreach (string line in text.Split('\n'))
            {
                // Splitting on '\n' and trimming '\r' handles both LF and CRLF text, and escaping
                // stops characters such as < or & from breaking the XML doc comment.
                member.Comments.Add(new CodeCommentStatement(System.Security.SecurityElement.Escape(line.TrimEnd('\r')), true));
            }
            member.Comments.Add(new CodeCommentStatement("</" + tag + ">", true));
        }

        /// <summary>
        /// A CLR type name as written in the model; nullable value types become Nullable&lt;T&gt;.
        /// </summary>
        protected static CodeTypeReference TypeRef(string clrType, bool canBeNull)
        {
            // A missing type name becomes System.Object.
            clrType = clrType ?? "System.Object";
            if (clrType.EndsWith("?"))
            {
                // A trailing "?" is removed and forces nullability; for example "System.Int32?" is
                // handled as "System.Int32" with canBeNull true.
                clrType = clrType.TrimEnd('?');
                canBeNull = true;
            }
            // Type.GetType without an assembly name only resolves types from the core library and
            // the calling assembly, so names it cannot find, and C# aliases such as "int", are
            // emitted as written and never wrapped in Nullable.
            Type type = Type.GetType(clrType, false);
            // Only a resolved value type that is not already Nullable is wrapped; for example
            // "System.DateTime" with canBeNull gives Nullable<System.DateTime>, while
            // "System.String" stays as is.
            if (canBeNull && type != null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
            {
                return new CodeTypeReference("System.Nullable", new CodeTypeReference(clrType));
            }
            return new CodeTypeReference(clrType);
        }

        protected static CodeAttributeDeclaration Attribute(string name, params object[] namesAndValues)
        {
            var attribute = new CodeAttributeDeclaration(name);
            // Reads name/value pairs; an odd last item with no value is ignored.
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                object value = namesAndValues[i + 1];
                // Null and false values are dropped so default settings stay out of the attribute;
                // to write an explicit false, a caller passes new CodePrimitiveExpression(false).
                // For example ("Name", "Customers", "IsPrimaryKey", false) yields only Name =
                // "Customers".
                if (value != null && !false.Equals(value))
                {
                    // A value that is already a CodeExpression (a typeof or an enum field) is used
                    // directly; any other value becomes a literal.
                    attribute.Arguments.Add(new CodeAttributeArgument((string)namesAndValues[i], value as CodeExpression ?? new CodePrimitiveExpression(value)));
                }
            }
            return attribute;
        }

        protected static CodeExpression EnumValue(string type, string name)
        {
            // Produces an expression such as System.Data.Linq.Mapping.UpdateCheck.Never.
            return new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(type), name);
        }

        protected static CodeExpression This(string member)
        {
            return new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), member);
        }

        /// <summary>
        /// Adds a property over a storage field, or an auto-implemented property when the options
        /// ask for them.
        /// </summary>
        protected CodeMemberProperty Property(CodeTypeDeclaration type, string name, CodeTypeReference propertyType, MemberAttributes attributes, INode node, string storage, bool setter)
        {
            var property = new CodeMemberProperty { Name = name, Type = propertyType, Attributes = attributes, HasGet = true, HasSet = setter };
            Decorate(property, node);
            if (this.options.AutoImplementedProperties)
            {
                // Works out the keyword to restore: Override gives override, no scope bits
                // (virtual, as produced by Modifier) gives virtual, and Final gives an empty
                // string, which leaves the member non-virtual.
                MemberAttributes scope = attributes & MemberAttributes.ScopeMask;
                string keyword = scope == MemberAttributes.Override ? (this.IsVB ? "Overrides " : "override ")
                    : scope == 0 ? (this.IsVB ? "Overridable " : "virtual ") : "";
                // Abstract replaces only the scope bits, so a New bit outside the scope mask
                // survives into the text.
                property.Attributes = (attributes & ~MemberAttributes.ScopeMask) | MemberAttributes.Abstract;
                // Ignores the setter flag so the written auto-property always has both accessors.
                property.HasSet = true;
                property.UserData[AutoKey] = keyword;
            }
            else
            {
                // The backing field only exists in this branch; callers must not emit a Storage
                // reference when auto properties are on.
                type.Members.Add(new CodeMemberField(propertyType, storage));
                property.GetStatements.Add(new CodeMethodReturnStatement(This(storage)));
                if (setter)
                {
                    property.SetStatements.Add(new CodeAssignStatement(This(storage), new CodePropertySetValueReferenceExpression()));
                }
            }
            // Added after its storage field, so the field comes first in the class.
            type.Members.Add(property);
            return property;
        }

        /// <summary>
        /// A type and its subtypes, depth first.
        /// </summary>
        protected static IEnumerable<IType> WithSubTypes(IType type)
        {
            // Pre-order: for A with subtypes B (which has C) and D, the sequence is A, B, C, D.
            // Null SubTypes is treated as empty.
            yield return type;
            foreach (IType sub in type.SubTypes ?? Enumerable.Empty<IType>())
            {
                foreach (IType t in WithSubTypes(sub))
                {
                    yield return t;
                }
            }
        }
    }
}
