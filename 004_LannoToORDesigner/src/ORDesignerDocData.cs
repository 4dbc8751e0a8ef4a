using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// The document of a model file: its store holds the model read from the file, the diagram
    /// read from the "FILE.diagram" companion and the sub-views of the views file; saving writes
    /// the model and the diagram back.
    /// </summary>
    internal class ORDesignerDocData : ModelingDocData
    {
        private const string DiagramExtension = ".diagram";

        public ORDesignerDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
            : base(serviceProvider, editorFactoryId)
        {
        }

        /// <summary>True once the model and its diagram are in the store.</summary>
        internal bool IsModelDiagramLoaded { get; private set; }

        /// <summary>The views file beside the model: "Orders.deco" gives "Orders.designer.view".</summary>
        internal string ViewsFilePath
        {
            get { return Path.ChangeExtension(FileName, ".designer.view"); }
        }

        internal ORDesignerDiagram MainDiagram
        {
            get { return RootElement == null ? null : PresentationViewsSubject.GetPresentation(RootElement).OfType<ORDesignerDiagram>().FirstOrDefault(); }
        }

        protected override IList<Type> GetDomainModels()
        {
            return new Type[] { typeof(CoreDesignSurfaceDomainModel), typeof(ORDesignerDomainModel) };
        }

        /// <summary>
        /// Reads the model and its diagram; a file that does not load throws with the first error
        /// the serializers reported.
        /// </summary>
        protected override void Load(string fileName, bool isReload)
        {
            IsModelDiagramLoaded = false;
            // The package's document is the one DslUtility takes the model's framework from.
            ((ORDesignerPackage)ServiceProvider).DocData = this;
            SerializationResult serializationResult = new SerializationResult();
            ISchemaResolver schemaResolver = new ModelingSchemaResolver(ServiceProvider);
            // Shapes follow the model: fixup and compartment rules are on for the diagram's data.
            ORDesignerDomainModel.EnableDiagramRules(Store);
            DataContext modelRoot = ORDesignerSerializationHelper.Instance.LoadModelAndDiagram(serializationResult, Store, fileName, fileName + DiagramExtension, schemaResolver, null);
            if (serializationResult.Failed || modelRoot == null)
            {
                SerializationMessage error = serializationResult.FirstOrDefault(m => m.Kind == SerializationMessageKind.Error);
                throw new InvalidOperationException(error != null ? error.Message : ORDesignerDomainModel.SingletonResourceManager.GetString("CannotOpenDocument"));
            }
            SetRootElement(modelRoot);
            // A model of the project gets the project's code provider and the helper of its code
            // file, as a model loaded from its project item does.
            EnvDTE.ProjectItem projectItem = Services.DTE == null ? null : Services.DTE.Solution.FindProjectItem(fileName);
            if (projectItem != null)
            {
                LannoTo.ORDesigner.Common.VSProjectItem item = new LannoTo.ORDesigner.Common.VSProjectItem(projectItem);
                modelRoot._codeDomProvider = LannoTo.ORDesigner.VSDesignerWrap.DesignUtil.GetCodeDomProvider(Services.ServiceProvider, item.Project);
                modelRoot._codeFileHelper = LannoTo.ORDesigner.Common.CodeFileManager.GetCodeFile(item.Hierarchy, item.ItemId, modelRoot);
            }
            // The diagram's sub-views come from the views file beside the model.
            MainDiagram.ViewDiagrams = ViewDiagrams.CreateInstance(Path.ChangeExtension(fileName, ".designer.view"), modelRoot);
            // The diagram's compartments follow added and deleted associations (navigation properties).
            MainDiagram.SubscribeCompartmentItemsEvents();
            IsModelDiagramLoaded = true;
        }

        protected override void Save(string fileName)
        {
            SerializationResult serializationResult = new SerializationResult();
            DataContext modelRoot = (DataContext)RootElement;
            ORDesignerDiagram diagram = MainDiagram;
            if (diagram != null)
            {
                ORDesignerSerializationHelper.Instance.SaveModelAndDiagram(serializationResult, modelRoot, fileName, diagram, fileName + DiagramExtension);
            }
            else
            {
                ORDesignerSerializationHelper.Instance.SaveModel(serializationResult, modelRoot, fileName);
            }
            if (serializationResult.Failed)
            {
                throw new InvalidOperationException(ORDesignerDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
            }
            // The sub-views shown in this document's active view go to the views file.
            ORDesignerDocView view = Utility.CurrentDocView;
            if (view != null && view.DocData == this)
            {
                view.SaveDiagrams(fileName);
            }
        }
    }
}
