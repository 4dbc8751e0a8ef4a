namespace LannoTo.ORDesigner.Common
{
    using System;
    using System.Text;
    using EnvDTE;
    using System.Linq;
    using System.CodeDom.Compiler;
    using LannoTo.ORDesigner.Resources;
    using LannoTo.ORDesigner.VSDesignerWrap;

    // The class offers services to read/update the generated code.  It automatically
    // creates the code file and it's namespace if they are not already created.
    internal class CodeFileHelper
    {
        private VSProjectItem _designerFileItem;
        private CodeDomProvider _provider;

        internal CodeFileHelper(VSProjectItem projectItem, CodeDomProvider provider)
        {
            DesignerFileItem = projectItem;
            Provider = provider;
        }

        #region Underlying stuff.
        internal virtual CodeClass CreateOrSelectClass(string nsName, string className)
        {
            // Resolves the namespace first so that CustomToolNamespace, when set, overrides the
            // name passed in, and an empty name falls back to the file's root namespace.
            nsName = GetNamespaceName(nsName);
            CodeClass cc = null;
            if (FileCodeModel != null)
            {
                CodeNamespace ns = GetNamespace(nsName);
                // When no namespace can be found or created, both the lookup and the new class go
                // into the file's top-level code elements.
                CodeElements scope = (ns == null ? FileCodeModel.CodeElements : ns.Children);

                string className_cleaned = MakeValidIdentifier(className); // for languages that don't have a CodeDomProvider.
                // The lookup uses the escaped name, while the validity check uses the raw name. A
                // name that is already taken, or one that is invalid, adds nothing, and the method
                // returns null.
                if ((FindClass(scope, className_cleaned) == null) && IsValidIdentifier(className))
                {
                    // The class is added inside one undo unit named for the table add, so a single
                    // undo removes it.
                    using (CompoundAction ibca = new CompoundAction(CodeFileItem, ResourceStrings.Trans_AddTable))
                    {
                        if (ns != null)
                        {
                            cc = ns.AddClass(className_cleaned, null, null, null, vsCMAccess.vsCMAccessDefault);
                        }
                        else
                        {
                            // No namespace was found or created, so the class is added to the code model's
                            // CodeElements in the global namespace.
                            cc = FileCodeModel.AddClass(className_cleaned, null, null, null, vsCMAccess.vsCMAccessDefault);
                        }
                        // Commit is only reached after the class is added. If AddClass throws,
                        // disposing the action without a commit leaves it uncommitted.
                        ibca.Commit();
                    }
                }
            }
            // This runs even when no class was added, so the code file is loaded and activated on
            // every call.
            OpenCodeFile();
            return cc;
        }

        /// <summary>
        /// Looks for the code file in the designer file's project. If it is missing, it is added to
        /// the project, unless the designer item is empty, in which case null is returned.
        /// </summary>
        private ProjectItem EnsureCodeFile()
        {
            string path = CodeFilePath;
            ProjectItem pi = VSProjectUtil.GetProjectItem(DesignerFileItem.IVsProject, path);
            if (pi == null)
            {
                VSProjectItem projectItem = DesignerFileItem;
                if (!projectItem.IsEmpty)
                {
                    pi = MyProjectUtil.AddFileToProject(projectItem, path);
                }
            }
            return pi;
        }

        protected CodeClass FindClass(CodeElements scope, string name)
        {
            foreach (CodeElement ce in scope)
            {
                // Both sides are escaped and compared with the language's case rules, so under a
                // case-insensitive provider "customer" matches an existing "Customer".
                if ((ce.Kind == vsCMElement.vsCMElementClass) &&
                    StringUtil.EqualValue(MakeValidIdentifier(ce.Name), name, IsCaseInsensitiveLanguage))
                {
                    return ce as CodeClass;
                }
            }
            return null;
        }

        protected CodeNamespace FindNamespace(string name, out string validNamespaceString)
        {
            // The out value is the escaped form of the requested name, which GetNamespace uses as
            // the name of a new namespace when none matches.
            validNamespaceString = MakeValidNamespace(name);
            // Only top-level namespaces are searched, so a namespace nested inside another
            // namespace element is never matched.
            foreach (CodeElement ce in FileCodeModel.CodeElements)
            {
                if (ce.Kind == vsCMElement.vsCMElementNamespace)
                {
                    string nsName = MakeValidNamespace(ce.Name);
                    if (StringUtil.EqualValue(nsName, validNamespaceString, IsCaseInsensitiveLanguage))
                    {
                        return ce as CodeNamespace;
                    }
                }
            }
            return null;
        }

        protected CodeNamespace GetNamespace(string nsName)
        {
            if (StringUtil.Empty(nsName))
            {
                nsName = FileNamespace;
            }
            // This is checked again because FileNamespace itself can be empty, for example for a
            // VB provider that has no custom tool namespace.
            if (StringUtil.Empty(nsName))
            {
                // If we don't have a valid namespace name there's nothing more we can do.
                return null;
            }
            if (!IsValidNamespace(nsName))
            {
                // If the namespace name is not valid there's nothing more we can do.
                return null;
            }
            string validNamespaceString;
            CodeNamespace ns = FindNamespace(nsName, out validNamespaceString);
            if (ns != null)
            {
                return ns;
            }
            // A namespace that is missing is created at position 0, at the top of the file.
            return FileCodeModel.AddNamespace(validNamespaceString, 0);
        }

        protected string GetNamespaceName(string name)
        {
            // name - will be a namespace such as "Customers" or "Northwind.Customers"
            //        or the entire file's namespace such as "Northwind.People".
            string nsName = CustomToolNamespace;
            // A non-empty custom tool namespace always wins, so the name argument is ignored
            // whenever one is set.
            if (StringUtil.Empty(nsName))
            {
                nsName = name;
                if (StringUtil.Empty(nsName))
                {
                    // NOTE: If the name is empty OR whitespace (i.e. multiple lines and spaces)
                    // then we'll be using the root namespace.  (e.g. "Northwind")
                    nsName = FileNamespace;
                }
            }
            return nsName;
        }

        internal string[] GetNamespaceParts(string nsName)
        {
            if (nsName == null)
            {
                return new string[0];
            }
            else
            {
                // A null name gives zero parts, so IsValidNamespace and MakeValidNamespace see an
                // empty array rather than an exception. An empty string still gives one empty
                // part.
                return nsName.Split('.');
            }
        }

        protected virtual bool IsValidIdentifier(string identifier)
        {
            return Validation.IsValidIdentifierLangIndependent(identifier);
        }

        internal bool IsValidNamespace(string nsName)
        {
            if (nsName == null)
            {
                return false;
            }
            foreach (string namespacePart in GetNamespaceParts(nsName))
            {
                if (!IsValidIdentifier(namespacePart))
                {
                    return false;
                }
            }
            return true;
        }

        protected virtual string MakeValidIdentifier(string identifier)
        {
            // Blank or whitespace names are returned unchanged, because escaping them would
            // produce a non-empty but meaningless identifier.
            if ((!StringUtil.EmptyOrSpace(identifier)) && (!Provider.IsValidIdentifier(identifier)))
            {
                identifier = Provider.CreateEscapedIdentifier(identifier);
            }
            return identifier;
        }

        protected string[] MakeValidIdentifiers(params string[] identifiers)
        {
            string[] result = new string[identifiers.Length];
            for (int i = 0; i < identifiers.Length; i++)
            {
                result[i] = MakeValidIdentifier(identifiers[i]);
            }
            return result;
        }

        internal string MakeValidNamespace(string name)
        {
            string[] validParts = MakeValidIdentifiers(GetNamespaceParts(name));
            // A null first part after escaping means the input was null or blank, so the file's
            // namespace is used instead.
            if (validParts == null || validParts.Length == 0 || validParts[0] == null)
            {
                // NOTE: The user is allowed to enter in blank ("" or " ") so we support just going with that too.
                return FileNamespace;
            }
            StringBuilder nsBuilder = new StringBuilder();
            for (int i = 0; i < validParts.Length; i++)
            {
                // Empty parts are dropped. A separator is added after any non-final part that is
                // kept, so "A..B" gives "A.B".
                if (!string.IsNullOrEmpty(validParts[i]))
                {
                    nsBuilder.Append(validParts[i]);
                    if (i < validParts.Length - 1)
                    {
                        nsBuilder.Append(".");
                    }
                }
            }
            return nsBuilder.ToString();
        }

        internal void MoveElement(TextPoint destPoint, CodeElement element)
        {
            TextPoint startPoint = element.StartPoint;
            TextPoint endPoint = element.EndPoint;
            MoveText(destPoint, startPoint, endPoint);
        }

        internal void MoveElementIntoNamespace(CodeElement element, CodeNamespace targetNS)
        {
            CodeElements targetElements = (targetNS != null) ? targetNS.Children : FileCodeModel.CodeElements;
            try
            {
                // Item throws ArgumentException when no element has that name. If the name is
                // found, the method returns at once.
                targetElements.Item(element.Name);
                return;
            }
            catch (ArgumentException) { }
        }

        private void MoveText(TextPoint destPoint, TextPoint startPoint, TextPoint endPoint)
        {
            // The file is loaded without activating it, because its document selection is needed
            // for the cut and paste below.
            OpenCodeFile(false);
            VSProjectItem p = CodeFileItem;
            if (!p.IsEmpty)
            {
                if (CodeFileItem.ProjectItem.Document != null)
                {
                    if (CodeFileItem.ProjectItem.Document.Selection != null)
                    {
                        TextSelection ts = CodeFileItem.ProjectItem.Document.Selection as TextSelection;
                        // The offsets are read from the points before the cut. After the cut, text
                        // shifts, so a destination that lies after the element would land at a
                        // stale offset.
                        ts.MoveToAbsoluteOffset(startPoint.AbsoluteCharOffset, false);
                        ts.MoveToAbsoluteOffset(endPoint.AbsoluteCharOffset, true);
                        ts.Cut();
                        ts.MoveToAbsoluteOffset(destPoint.AbsoluteCharOffset, false);
                        // Two new lines are inserted and the cursor moves up one, so the pasted
                        // text sits on its own line with a blank line between it and the following
                        // code.
                        ts.NewLine(2);
                        ts.LineUp(false, 1);
                        ts.Paste();
                        ts.SmartFormat();
                    }
                }
            }
        }

        // It's important to note that this method will always cause the code file to be loaded.
        // If you don't want this operation to occur then make sure you don't call this method.
        internal void OpenCodeFile()
        {
            OpenCodeFile(true);
        }

        internal void OpenCodeFile(bool activate)
        {
            if (!CodeFileItem.IsEmpty)
            {
                MyProjectUtil.OpenOrActivateItem(CodeFileItem, activate);
            }
        }

        internal virtual void RenameClass(string nsName, string oldName, string newName)
        {
            // Note: This is used to rename both tables and OperationSets(sprocs & functions)
            // we've split these across the DataContext & User class in the designer and use additional
            // namespaces to separate operationsets so we MUST pass in the namespace to allow us to locate
            // modify classes in the correct namespace!
            string validNamespaceString;
            if (FileCodeModel == null)
            {
                return;
            }
            CodeNamespace ns = FindNamespace(nsName, out validNamespaceString);
            CodeElements scope = (ns == null ? FileCodeModel.CodeElements : ns.Children);
            // If a class named newName already exists in the scope, the rename is skipped so that
            // two classes never share a name.
            CodeClass ccNew = FindClass(scope, MakeValidIdentifier(newName));
            if (ccNew == null)
            {
                CodeClass cc = FindClass(scope, MakeValidIdentifier(oldName));
                if (cc != null)
                {
                    if (IsValidIdentifier(newName))
                    {
                        // The escaped form is assigned, so a keyword such as "class" becomes a
                        // legal identifier for the provider.
                        cc.Name = MakeValidIdentifier(newName);
                    }
                }
            }
        }
        #endregion

        #region Properties
        internal bool CodeFileContainsCode
        {
            get
            {
                // FileCodeModel can be null for a file that is not code, so it is checked before
                // Count is read.
                return (CodeFileExists && (FileCodeModel != null) && (FileCodeModel.CodeElements.Count > 0));
            }
        }

        internal bool CodeFileExists
        {
            get
            {
                // This only queries the project. Unlike CodeFileItem, it never creates the file.
                return !(VSProjectUtil.GetProjectItem(DesignerFileItem.IVsProject, CodeFilePath) == null);
            }
        }

        protected VSProjectItem CodeFileItem
        {
            get
            {
                // Every read calls EnsureCodeFile, which can add the code file to the project as a
                // side effect, even inside property getters.
                return new VSProjectItem(EnsureCodeFile());
            }
        }

        internal string CodeFilePath
        {
            get
            {
                VSProjectItem X = DesignerFileItem;
                if (!X.IsEmpty && Provider != null)
                {
                    // The designer file name plus the provider's extension, for example
                    // "Model.dbml" plus "cs" gives "Model.dbml.cs". Without a provider the path is
                    // null.
                    return (VSProjectUtil.GetProjectItemFilename(DesignerFileItem.ProjectItem) + "." + Provider.FileExtension);
                }
                return null;
            }
        }

        protected string CustomToolNamespace
        {
            get
            {
                string nsName = null;
                try
                {
                    // Any failure reading the property, such as a missing property, yields null,
                    // so callers go on to their fallbacks.
                    nsName = PropertiesUtility.CustomToolNamespace(DesignerFileItem.ProjectItem.Properties);
                }
                catch { }
                return nsName;
            }
        }

        // We should not hold on to the file code model as it could be stashed and no longer in sync.
        protected VSProjectItem DesignerFileItem
        {
            get
            {
                return _designerFileItem;
            }
            set
            {
                _designerFileItem = value;
            }
        }

        protected FileCodeModel FileCodeModel
        {
            get
            {
                // Gets the FileCodeModel (to use for querying elements and methods).
                // The FileCodeModel can be null in some cases (e.g. if the item is
                // xml or an html page) so you should always handle this case.
                try
                {
                    return CodeFileItem.ProjectItem.FileCodeModel;
                }
                catch
                {
                }
                return null;
            }
        }

        protected string FileNamespace
        {
            get
            {
                string nsName = CustomToolNamespace;
                // For VB the project root namespace is not used, so the result stays empty unless
                // a custom tool namespace is set.
                if (StringUtil.Empty(nsName) && !CodeGenUtils.IsVBCodeProvider(Provider))
                {
                    try
                    {
                        nsName = PropertiesUtility.RootNamespace(CodeFileItem.Project.Properties);
                    }
                    catch
                    {
                    }
                }
                return nsName;
            }
        }

        protected bool IsCaseInsensitiveLanguage
        {
            get
            {
                // Having no provider counts as case-sensitive comparison.
                return ((Provider != null) && ((Provider.LanguageOptions & LanguageOptions.CaseInsensitive) == LanguageOptions.CaseInsensitive));
            }
        }

        protected CodeDomProvider Provider
        {
            get { return this._provider; }
            set { this._provider = value; }
        }
        #endregion
    }
}
