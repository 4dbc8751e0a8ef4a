namespace LannoTo.ORDesigner
{
    using System;
    using LannoTo.ORDesigner.Common;
    using EnvDTE80;
    using System.CodeDom.Compiler;
    using Microsoft.VisualStudio.Modeling;
    using EnvDTE;
    using System.Linq;
    using System.Text;

    // Offers services to read/update the designer's code file.
    // The class automatically creates the file and namespace if they do not already exist to
    // make things work more smoothly.
    internal class ORDesignerCodeFileHelper : CodeFileHelper
    {
        private DataContext _dataContext;
        private bool _enableChanges;
        internal ORDesignerCodeFileHelper(VSProjectItem projectItem, CodeDomProvider provider)
            : base(projectItem, provider)
        {
            _enableChanges = true;
            this.EnableErrorReporting = true;
            // Outside a project, or in a web project, changes are turned off from the start, so no
            // code file is created or edited.
            if (!MyProjectUtil.IsInProject || MyProjectUtil.IsWebProject())
            {
                this.EnableChanges = false;
            }
        }
        #region Underlying stuff
        internal void CreateOrSelectClass(string className, bool isDataContext)
        {
            if (this.EnableChanges)
            {
                string namespaceName = isDataContext ? this.ContextNamespace : this.EntityNamespace;
                if (IsValidIdentifier(className))
                {
                    // This is only a seed for the base call: the class is first created under a
                    // name unique in the model's class scope, then renamed below.
                    StringBuilder uniqueNameBuilder = new StringBuilder(className);

                    if (DataContext != null)
                    {
                        NamingUtils.MakeUniqueNameFromNamedElement(uniqueNameBuilder, this.DataContext.ElementsInClassScope);
                    }
                    using (CompoundAction ibca = new CompoundAction(CodeFileItem, Resources.ResourceStrings.Trans_AddTable))
                    {
                        CodeNamespace ns = GetNamespace(namespaceName);
                        CodeElements scope = (ns == null ? FileCodeModel.CodeElements : ns.Children);
                        string className_cleaned = MakeValidIdentifier(className); // for languages that don't have a CodeDomProvider.
                        if (FindClass(scope, className_cleaned) == null)
                        {
                            CodeClass cc = base.CreateOrSelectClass(namespaceName, uniqueNameBuilder.ToString());
                            ((CodeClass2)cc).ClassKind = vsCMClassKind.vsCMClassKindPartialClass;
                            // The uniquified name is replaced by the requested, escaped name once
                            // the class exists. The FindClass check above ensures the name is free
                            // in this scope.
                            cc.Name = className_cleaned;
                            // If base.CreateOrSelectClass returned null, the cast above throws
                            // before Commit, and the undo unit is left uncommitted.
                            ibca.Commit();
                        }
                        else
                        {
                            OpenCodeFile();
                        }
                    }
                }
            }
        }

        protected override bool IsValidIdentifier(string identifier)
        {
            if (base.IsValidIdentifier(identifier))
            {
                return true;
            }
            else
            {
                if (this.EnableErrorReporting)
                {
                    // No error rollback is raised while an undo, redo or rollback is already
                    // running, so a second rollback does not start in the middle of one.
                    if (!DesignUtils.IsInUndoRedoRollback(this.DataContext))
                    {
                        Validation.DoErrorRollback(new InvalidIdentifierException(identifier), this.DataContext);
                    }
                }
                return false;
            }
        }

        internal void RenameClass(string oldName, string newName, bool isDataContext)
        {
            if (EnableChanges && CodeFileExists)
            {
                // We save a little time and code by only updating in the specified namespace
                // there is no valid reason to ever do a rename without specifying the correct namespace.
                string namespaceName = isDataContext ? this.ContextNamespace : this.EntityNamespace;
                // The undo unit uses the current model transaction's name, so the code edit
                // appears under the same undo entry.
                using (CompoundAction ibca = new CompoundAction(this.CodeFileItem, CurrentOMTransactionText))
                {
                    OpenCodeFile(false);
                    RenameClass(namespaceName, oldName, newName);
                    ibca.Commit();
                }
            }
        }

        // Renames the namespace and sorts all of the namespace contents properly!
        internal void RenameNamespace(string oldName)
        {
            if (this.EnableChanges && CodeFileExists)
            {
                using (LannoTo.ORDesigner.Common.CompoundAction ibca = new CompoundAction(this.CodeFileItem, this.CurrentOMTransactionText))
                {
                    this.OpenCodeFile(false);
                    string validNamespaceString;
                    CodeNamespace ns = FindNamespace(oldName, out validNamespaceString);
                    // This runs even when the namespace is not found, in which case the file's
                    // top-level elements are sorted instead.
                    SortNamespaceElements(ns);
                    // Only an empty namespace is removed, so one that still holds user code
                    // survives the rename.
                    if ((ns != null) && (ns.Children.Count == 0))
                    {
                        FileCodeModel.Remove(ns);
                    }
                    ibca.Commit();
                }
            }
        }

        // Scans the contents of a namespace and moves them out if their corresponding DataClass has been
        // moved to a new namespace already.
        private void SortNamespaceElements(CodeNamespace sourceNS)
        {
            CodeElements sourceElements = (sourceNS != null) ? sourceNS.Children : FileCodeModel.CodeElements;
            string contextNamespace = GetNamespaceName(DataContext.ContextNamespace);
            string entityNamespace = GetNamespaceName(DataContext.EntityNamespace);
            bool oldReporting = this.EnableErrorReporting;
            try
            {
                // Error reporting is turned off so that checking a namespace being edited does not
                // raise rollback errors. It is restored in finally.
                this.EnableErrorReporting = false;
                if (StringUtil.NotEmpty(contextNamespace) && !IsValidIdentifier(contextNamespace) ||
                    StringUtil.NotEmpty(entityNamespace) && !IsValidIdentifier(entityNamespace))
                {
                    // We return not throwing an invalid identifier exception for each table when the NS
                    // will not be able to be found anyway!  This also prevent the latest ns from being blanked
                    // if you are in the middle of editing the ns names.
                    return;
                }
            }
            finally
            {
                this.EnableErrorReporting = oldReporting;
            }
            // The DataContext class is matched on its escaped name. Any other class is matched
            // against the model elements' escaped names.
            string datacontext = MakeValidIdentifier(DataContext.Name);
            foreach (CodeElement element in sourceElements)
            {
                if (element.Kind != vsCMElement.vsCMElementClass)
                {
                    continue;
                }
                if (StringUtil.EqualValue(element.Name, datacontext, IsCaseInsensitiveLanguage))
                {
                    MoveElementIntoNamespace(element, GetNamespace(contextNamespace));
                }
                else if (DataContext.Elements.Where(x => StringUtil.EqualValue(element.Name, MakeValidIdentifier(x.Name), IsCaseInsensitiveLanguage)).Count() > 0)
                {
                    MoveElementIntoNamespace(element, GetNamespace(entityNamespace));
                }
            }
        }

        // Renames both namespaces and moves elements into
        // the correct ones based on the class lists
        internal void UpdateAllNamespaces()
        {
            if (this.EnableChanges && CodeFileExists)
            {
                using (CompoundAction ibca = new CompoundAction(this.CodeFileItem, this.CurrentOMTransactionText))
                {
                    OpenCodeFile(false);
                    // Classes at the top level of the file are sorted first. Then each namespace
                    // is sorted and, if it is left empty, removed.
                    SortNamespaceElements(null);//Fix containment only
                    foreach (CodeElement ce in FileCodeModel.CodeElements.Cast<CodeElement>().ToList())
                    {
                        if (ce.Kind == vsCMElement.vsCMElementNamespace)
                        {
                            RenameNamespace(ce.Name);
                        }
                    }
                    ibca.Commit();
                }
            }
        }
        #endregion
        #region Properties
        private string ContextNamespace
        {
            get { return (this.DataContext != null) ? this.GetNamespaceName(DataContext.ContextNamespace) : null; }
        }

        // This is important because we must use the same transaction name as the outer transaction so
        // that the undo stack reports the latest code operation properly.
        internal string CurrentOMTransactionText
        {
            get
            {
                Transaction tx = DesignUtils.GetCurrentTransaction(this.DataContext);
                // With no open transaction the undo unit gets an empty name.
                return (tx != null) ? tx.Name : string.Empty;
            }
        }

        internal DataContext DataContext
        {
            get { return this._dataContext; }
            set { this._dataContext = value; }
        }

        internal bool EnableChanges
        {
            // Changes stay off without a provider or in debug mode, whatever value was set.
            get { return ((this.Provider != null) && (!DesignUtils.InDebugMode && _enableChanges)); }
            set 
            { 
                _enableChanges = value;
            }
        }

        /// <summary>
        /// If this property is true we'll raise an exception when invalid identifiers are specified.
        /// This property should be EXPLICITLY set to true, if you are not actively handling invalid identifiers.
        /// </summary>
        internal bool EnableErrorReporting
        {
            get;
            set;
        }

        private string EntityNamespace
        {
            get { return (this.DataContext != null) ? this.GetNamespaceName(DataContext.EntityNamespace) : null; }
        }
        #endregion
    }
}
