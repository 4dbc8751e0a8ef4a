/*
 * Converts between object-model files and DataContext model roots, and validates project items
 * that hold such models. ValidateProjectItem calls LoadObjectModelFromProjectItem, which takes the
 * model from a designer already open on the item or else loads it from file. A file load goes
 * through LoadObjectModelFromStream, which builds a fresh Store with MakeFakeStore and parses it
 * with the singleton's LoadModel override. A model taken from an open designer belongs to that
 * designer, while a model loaded from file owns its own Store. SerializeModel goes the other way,
 * writing a model to a UTF-8 string through a serializer chosen by file extension.
 */
namespace LannoTo.ORDesigner 
{
    using EnvDTE;
    using System.ComponentModel.Design;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    
    /// <summary>
    /// Sealed singleton that adds static load, save and validation helpers and overrides diagram
    /// creation and model loading from its base helper.
    /// </summary>
    public sealed class ORDesignerSerializationHelper : LannoTo.ORDesigner.ORDesignerSerializationHelperBase
    {
        /// <summary>
        /// Created on first read of Instance and kept for the rest of the process.
        /// </summary>
        private static ORDesignerSerializationHelper instance;

        /// <summary>
        /// Private, so Instance is the only way to obtain the helper.
        /// </summary>
        private ORDesignerSerializationHelper()
        {
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static ORDesignerSerializationHelper Instance
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                // Lazy creation: the first caller builds the helper and later callers get the same
                // object.
                if ((instance == null))
                {
                    instance = new ORDesignerSerializationHelper();
                }
                return instance;
            }
        }


        /// <summary>
        /// Returns the DataContext held by a designer already active on the item, or null if any of
        /// these is true: the designer service is absent, the item is null, no designer is active
        /// on it, OpenModel does not return a ModelBuilder, or its ObjectModel is not a
        /// DataContext. A model found here is owned by the open designer, so callers must not
        /// dispose it.
        /// </summary>
        private static LannoTo.ORDesigner.DataContext GetLoadedObjectModel(EnvDTE.ProjectItem projectItem)
        {
            LannoTo.ORDesigner.Extensibility.IDataClassDesigners idataClassDesigners = LannoTo.ORDesigner.Services.IDataClassDesigners;
            LannoTo.ORDesigner.DataContext dataContext = null;
            if (((idataClassDesigners != null) 
                        && ((projectItem != null) && (idataClassDesigners.IsDesignerActive(projectItem) == true))))
            {
                LannoTo.ORDesigner.ModelBuilder modelBuilder = idataClassDesigners.OpenModel(projectItem) as LannoTo.ORDesigner.ModelBuilder;
                if ((modelBuilder != null))
                {
                    dataContext = modelBuilder.ObjectModel as LannoTo.ORDesigner.DataContext;
                }
            }
            return dataContext;
        }

        /// <summary>
        /// Returns null, without throwing, for a null model or when no serializer is registered for
        /// the file's extension. Save exceptions are logged and then rethrown unchanged.
        /// </summary>
        internal static string SerializeModel(string fileName, LannoTo.ORDesigner.DataContext modelRoot)
        {
            if ((modelRoot == null))
            {
                return null;
            }
            System.IO.MemoryStream mStream = null;
            LannoTo.ORDesigner.Extensibility.IORDesignerSerializer ser = LannoTo.ORDesigner.Extensibility.GlobalExtensibility.GetSerializer(LannoTo.ORDesigner.Common.MyProjectUtil.GetExtension(fileName));
            if ((ser == null))
            {
                return null;
            }
            try
            {
                System.Collections.Generic.List<LannoTo.ORDesigner.Extensibility.Message> errors = new System.Collections.Generic.List<LannoTo.ORDesigner.Extensibility.Message>();
                mStream = ser.Save(modelRoot, System.Text.Encoding.UTF8, errors);
            }
            catch (System.Exception ex)
            {
                LannoTo.ORDesigner.DiagramUtils.LogError(ex);
                throw;
            }

            // The stream is decoded with UTF-8, the same encoding Save was asked to write, so
            // characters outside ASCII survive the round trip.
            return LannoTo.ORDesigner.Common.FileUtils.StreamToString(mStream, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty name, and lets File.OpenRead's
        /// exceptions escape for a missing or unreadable file. The stream is read by the
        /// extension-selected serializer, and a resulting model is named after the file.
        /// </summary>
        internal static LannoTo.ORDesigner.DataContext LoadObjectModelFromFile(string fileName, System.Collections.Generic.List<LannoTo.ORDesigner.Extensibility.Message> errors)
        {
            if ((string.IsNullOrEmpty(fileName) == true))
            {
                throw new System.ArgumentNullException("fileName");
            }
            // While it loads, the file is the package's document, as in the designer: DslUtility
            // takes the framework of the model's rules from that document's file.
            LannoTo.ORDesigner.ORDesignerPackage package = LannoTo.ORDesigner.Services.ServiceProvider as LannoTo.ORDesigner.ORDesignerPackage;
            // Remembers the current document so the finally block can restore it; it is null when
            // the service provider is not the package, and then no swap happens.
            Microsoft.VisualStudio.Modeling.Shell.DocData document = (package != null) ? package.DocData : null;
            using (System.IO.FileStream fileStream = System.IO.File.OpenRead(fileName))
            {
                try
                {
                    // The temporary document data is created for this load only and points at the
                    // file being read through SetUntitledDocPath.
                    if ((package != null))
                    {
                        package.DocData = new LannoTo.ORDesigner.ORDesignerDocData(package, typeof(LannoTo.ORDesigner.ORDesignerEditorFactory).GUID);
                        ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData)package.DocData).SetUntitledDocPath(fileName);
                    }
                    DataContext res = LoadObjectModelFromStream(LannoTo.ORDesigner.Common.MyProjectUtil.GetExtension(fileName), fileStream, errors);
                    if ((res != null))
                    {
                        // Only a non-null root is renamed; a failed load returns null and leaves
                        // the errors list filled.
                        res.SetDefaultNameFromFilename(fileName);
                    }
                    return res;
                }
                finally
                {
                    // Runs on success and on exceptions alike: the temporary document data is
                    // disposed and the remembered one is put back, so the package never keeps the
                    // load's document.
                    if ((package != null))
                    {
                        package.DocData.Dispose();
                        package.DocData = document;
                    }
                }
            }
        }

        /// <summary>
        /// Both arguments are required. The stream is rewound to position 0, so it must be
        /// seekable, and its whole content is parsed into a new Store.
        /// </summary>
        internal static LannoTo.ORDesigner.DataContext LoadObjectModelFromStream(string fileType, System.IO.Stream stream, System.Collections.Generic.ICollection<LannoTo.ORDesigner.Extensibility.Message> errors)
        {
            if ((stream == null))
            {
                throw new System.ArgumentNullException("stream");
            }
            if ((errors == null))
            {
                throw new System.ArgumentNullException("errors");
            }
            LannoTo.ORDesigner.DataContext modelRoot;
            Microsoft.VisualStudio.Modeling.Store tempStore = ORDesignerSerializationHelper.MakeFakeStore();
            Microsoft.VisualStudio.Modeling.SerializationResult result = new Microsoft.VisualStudio.Modeling.SerializationResult();
            Microsoft.VisualStudio.Modeling.Partition partition = tempStore.DefaultPartition;
            // LoadModel picks its serializer from this name's extension, so fileType "abc" gives
            // "MemoryFile.abc" and the "abc" serializer.
            string fileName = ("MemoryFile." + fileType);
            Microsoft.VisualStudio.Modeling.ISchemaResolver mref = new Microsoft.VisualStudio.Modeling.Shell.ModelingSchemaResolver(LannoTo.ORDesigner.Services.ServiceProvider);
            // No validation controller is passed, so no model validation runs while loading.
            Microsoft.VisualStudio.Modeling.Validation.ValidationController mref1 = null;
            stream.Position = 0;
            // Store changes need an open transaction. It is committed even when loading failed, so
            // any partial elements stay in the store.
            using (Microsoft.VisualStudio.Modeling.Transaction t = tempStore.TransactionManager.BeginTransaction("Loading", true))
            {
                modelRoot = ORDesignerSerializationHelper.Instance.LoadModel(result, partition, stream, fileName, mref, mref1);
                t.Commit();
            }
            // On failure the serialization messages are copied into errors. The store is disposed
            // only when no root came back; a returned root keeps its store alive, and the caller
            // owns it through root.Store.
            if (result.Failed)
            {
                LannoTo.ORDesigner.Extensibility.MessageConverter.SerializationMessageToMessage(errors, result);
                if ((modelRoot == null))
                {
                    tempStore.Dispose();
                }
            }
            return modelRoot;
        }

        /// <summary>
        /// Each call returns a new Store owned by the caller. It is created with no domain models,
        /// and then the core design-surface model and the OR designer model are loaded into it.
        /// </summary>
        private static Microsoft.VisualStudio.Modeling.Store MakeFakeStore()
        {
            Microsoft.VisualStudio.Modeling.Store store = new Microsoft.VisualStudio.Modeling.Store(LannoTo.ORDesigner.Services.ServiceProvider, new System.Type[0]);
            System.Type[] modelTypeList = new System.Type[] {
                    typeof(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel),
                    typeof(LannoTo.ORDesigner.ORDesignerDomainModel)};
            store.LoadDomainModels(modelTypeList);
            return store;
        }

        /// <summary>
        /// Passes a null provider, so the code provider is resolved from the item's project.
        /// </summary>
        internal static LannoTo.ORDesigner.DataContext LoadObjectModelFromProjectItem(LannoTo.ORDesigner.Common.VSProjectItem item, System.Collections.Generic.List<LannoTo.ORDesigner.Extensibility.Message> errors, out bool loadedFromFile)
        {
            return ORDesignerSerializationHelper.LoadObjectModelFromProjectItem(item, errors, null, out loadedFromFile);
        }

        /// <summary>
        /// The open designer is tried first, with loadedFromFile false; only when none is active is
        /// the file loaded. Even if that file load returns null the provider is still resolved, but
        /// nothing is attached to a null model. The code provider and code-file helper are set only
        /// when the model lacks them. loadedFromFile becomes true only when a model came from the
        /// file.
        /// </summary>
        internal static LannoTo.ORDesigner.DataContext LoadObjectModelFromProjectItem(LannoTo.ORDesigner.Common.VSProjectItem item, System.Collections.Generic.List<LannoTo.ORDesigner.Extensibility.Message> errors, System.CodeDom.Compiler.CodeDomProvider provider, out bool loadedFromFile)
        {
            LannoTo.ORDesigner.DataContext model = null;
            try
            {
                model = ORDesignerSerializationHelper.GetLoadedObjectModel(item.ProjectItem);
                loadedFromFile = false;
                if ((model != null))
                {
                    return model;
                }
                model = ORDesignerSerializationHelper.LoadObjectModelFromFile(LannoTo.ORDesigner.VSDesignerWrap.VSProjectUtil.GetProjectItemFilename(item.ProjectItem), errors);
                if ((provider == null))
                {
                    provider = LannoTo.ORDesigner.VSDesignerWrap.DesignUtil.GetCodeDomProvider(LannoTo.ORDesigner.Services.ServiceProvider, item.Project);
                }
                if ((model == null))
                {
                    return model;
                }
                if ((model._codeDomProvider == null))
                {
                    model._codeDomProvider = provider;
                }
                if ((model._codeFileHelper == null))
                {
                    model._codeFileHelper = LannoTo.ORDesigner.Common.CodeFileManager.GetCodeFile(item.Hierarchy, item.ItemId, model);
                }
                loadedFromFile = true;
            }
            catch (System.Exception ex)
            {
                LannoTo.ORDesigner.DiagramUtils.LogError(ex);
                throw;
            }
            return model;
        }

        /// <summary>
        /// Flags every diagram this helper creates for automatic layout once loading completes.
        /// </summary>
        internal override LannoTo.ORDesigner.ORDesignerDiagram CreateDiagramHelper(Microsoft.VisualStudio.Modeling.Partition diagramPartition, Microsoft.VisualStudio.Modeling.ModelElement modelRoot)
        {
            LannoTo.ORDesigner.ORDesignerDiagram diagram = base.CreateDiagramHelper(diagramPartition, modelRoot);
            diagram._AutoLayoutAfterLoad = true;
            return diagram;
        }

        /// <summary>
        /// Wraps the EnvDTE item and defers to the VSProjectItem overload.
        /// </summary>
        internal static bool ValidateProjectItem(EnvDTE.ProjectItem item, System.Collections.Generic.List<LannoTo.ORDesigner.Extensibility.Message> errors)
        {
            return ORDesignerSerializationHelper.ValidateProjectItem(new LannoTo.ORDesigner.Common.VSProjectItem(item), errors);
        }

        /// <summary>
        /// Returns false at once for an empty item, and false when no model could be loaded;
        /// otherwise it returns the outcome of ValidateModel. When the designer service also
        /// implements IValidationCache, the outcome is recorded there for the item.
        /// </summary>
        internal static bool ValidateProjectItem(LannoTo.ORDesigner.Common.VSProjectItem item, System.Collections.Generic.List<LannoTo.ORDesigner.Extensibility.Message> errors)
        {
            bool result;
            bool  loadedFromFile= false;
            DataContext model = null;
            if (item.IsEmpty)
                return false;
            try
            {
                model = ORDesignerSerializationHelper.LoadObjectModelFromProjectItem(item, errors, out loadedFromFile);
                bool ret = false;
                if ((model != null))
                {
                    ret = LannoTo.ORDesigner.Common.Validation.ValidateModel(model, item.ProjectItem.Name, errors);
                }
                LannoTo.ORDesigner.Extensibility.IValidationCache validationCache = (LannoTo.ORDesigner.Services.IDataClassDesigners as LannoTo.ORDesigner.Extensibility.IValidationCache);
                if ((validationCache != null))
                {
                    validationCache.SetLastValidationResult(item.ProjectItem, ret);
                }
                result = ret;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Only a model loaded from file is torn down, store first and then model. A model
                // borrowed from an open designer is left untouched.
                if ((model != null))
                {
                    if (loadedFromFile)
                    {
                        model.Store.Dispose();
                        model.Dispose();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// When no serializer matches the extension, this returns null without marking
        /// serializationResult as failed. Otherwise the DataContext root is created from the first
        /// element and its contents are read into the partition. A null root sets Failed, and parse
        /// exceptions are logged and rethrown.
        /// </summary>
        internal override DataContext LoadModel(Microsoft.VisualStudio.Modeling.SerializationResult serializationResult, Microsoft.VisualStudio.Modeling.Partition partition, System.IO.Stream stream, string fileName, Microsoft.VisualStudio.Modeling.ISchemaResolver schemaResolver, Microsoft.VisualStudio.Modeling.Validation.ValidationController validationController)
        {
            LannoTo.ORDesigner.DataContext root = null;
            System.Collections.Generic.List<LannoTo.ORDesigner.Extensibility.Message> errors = new System.Collections.Generic.List<LannoTo.ORDesigner.Extensibility.Message>();
            LannoTo.ORDesigner.Extensibility.IORDesignerSerializer ser = LannoTo.ORDesigner.Extensibility.GlobalExtensibility.GetSerializer(LannoTo.ORDesigner.Common.MyProjectUtil.GetExtension(fileName));
            if (ser == null)
                return null;
            try
            {
                Microsoft.VisualStudio.Modeling.SerializationContext serializationContext = new Microsoft.VisualStudio.Modeling.SerializationContext(this.Directory, fileName, serializationResult);

                this.SetupMonikerResolver(serializationContext, partition.Store);
          
                DataContextSerializer serializer = new DataContextSerializer();
                // Any XML declaration, whitespace or comments before the first element are
                // skipped, so TryCreateInstance sees the root element.
                System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(stream);
                xmlReader.MoveToContent();
                root = (LannoTo.ORDesigner.DataContext)serializer.TryCreateInstance(serializationContext,
                    xmlReader, partition);
                if (root != null)
                { 
                    // The serializer is looked up by the created root's domain class id, so a root
                    // of a derived class is read by that class's serializer.
                    Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer rootSerializer = this.Directory.GetSerializer(((Microsoft.VisualStudio.Modeling.DomainObjectInfo)(root.GetDomainClass())).Id);
                    rootSerializer.ReadRootElement(serializationContext, ((Microsoft.VisualStudio.Modeling.ModelElement)(root)), xmlReader, schemaResolver);
                }

            }
            catch (System.Exception ex)
            {
                LannoTo.ORDesigner.DiagramUtils.LogError(ex);
                throw;
            }
            LannoTo.ORDesigner.Extensibility.MessageConverter.MessageToSerializationMessage(serializationResult, errors);
            if ((root == null))
            {
                serializationResult.Failed = true;
            }

            return root;
        }

        public override LannoTo.ORDesigner.Extensibility.IDataContext LoadModel(Microsoft.VisualStudio.Modeling.SerializationResult serializationResult, Microsoft.VisualStudio.Modeling.Store store, string fileName, Microsoft.VisualStudio.Modeling.ISchemaResolver schemaResolver, Microsoft.VisualStudio.Modeling.Validation.ValidationController validationController)
        {
            return base.LoadModel(serializationResult, store, fileName, schemaResolver, validationController);
        }

        public LannoTo.CodeGenerator.Linq.IDatabase LoadCSModel(Microsoft.VisualStudio.Modeling.SerializationResult serializationResult, Microsoft.VisualStudio.Modeling.Store store, string fileName, Microsoft.VisualStudio.Modeling.ISchemaResolver schemaResolver, Microsoft.VisualStudio.Modeling.Validation.ValidationController validationController, EnvDTE.ProjectItem projectItem)
        {
            // Casts the base result and returns null when the load gives no root.
            LannoTo.ORDesigner.DataContext root = (LannoTo.ORDesigner.DataContext)this.LoadModel(serializationResult, store, fileName, schemaResolver, validationController);
            // A failed load returns null before any code provider or project item is attached.
            if ((root == null))
            {
                return null;
            }
            // Models loaded through this entry always generate C# code and are tied to the given
            // project item.
            root.codeDomProvider = new LannoTo.CodeGenerator.Generator.CSharpCodeProvider();
            root.ProjectItem = projectItem;
            
            return root;
        }
        public LannoTo.CodeGenerator.Linq.IDatabase  LoadVBModel(Microsoft.VisualStudio.Modeling.SerializationResult serializationResult, Microsoft.VisualStudio.Modeling.Store store, string fileName, Microsoft.VisualStudio.Modeling.ISchemaResolver schemaResolver, Microsoft.VisualStudio.Modeling.Validation.ValidationController validationController, EnvDTE.ProjectItem projectItem)
        {

            LannoTo.ORDesigner.DataContext root = (LannoTo.ORDesigner.DataContext)this.LoadModel(serializationResult, store, fileName, schemaResolver, validationController);
            if ((root == null))
            {
                return null;
            }
            // Same as LoadCSModel, except the attached provider generates Visual Basic code.
            root.codeDomProvider = new LannoTo.CodeGenerator.Generator.VBCodeProvider();
            root.ProjectItem = projectItem;
   
            return root;
        }
        /// <summary>
        /// Loads through the base helper and then, when a current project exists, binds the root to
        /// the current project item.
        /// </summary>
        internal override LannoTo.ORDesigner.DataContext LoadModelAndDiagram(Microsoft.VisualStudio.Modeling.SerializationResult serializationResult, Microsoft.VisualStudio.Modeling.Store store, string modelFileName, string diagramFileName, Microsoft.VisualStudio.Modeling.ISchemaResolver schemaResolver, Microsoft.VisualStudio.Modeling.Validation.ValidationController validationController)
        {
            LannoTo.ORDesigner.DataContext root = base.LoadModelAndDiagram(serializationResult, store, modelFileName, diagramFileName, schemaResolver, validationController);

            // The root is required too; a failed load is returned as null without touching the
            // project item.
            if ((LannoTo.ORDesigner.VSDesignerWrap.VSProjectUtil.CurrentProject != null) 
                        && (root != null))
            {
                root.ProjectItem = LannoTo.ORDesigner.VSDesignerWrap.VSProjectUtil.CurrentProjectItem.ProjectItem;
            }
            return root;
        }
    }
}
