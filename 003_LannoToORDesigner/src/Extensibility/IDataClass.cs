/*
 * Contracts for the model and the designer. A data class has a base class, associations, derived
 * classes, methods and properties. A designer service creates, opens and finds designer project
 * items and builds models, and a document can be saved or closed.
 */
using System.Data.Linq.SqlClient;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using EnvDTE;

namespace LannoTo.ORDesigner.Extensibility
{
    public interface IDataClass:IObject
    {
        IDataClass BaseClass { get; }
        /// <summary>
        /// ChildClasses and ParentClasses are read-only views, while Methods and Properties also
        /// allow creating members.
        /// </summary>
        IReadOnlyObjectCollection<IAssociation> ChildClasses { get; }
        IReadOnlyObjectCollection<IInheritance> DerivedClasses { get; }
        IObjectCollection<IMethod> Methods { get; }
        IReadOnlyObjectCollection<IAssociation> ParentClasses { get; }
        IObjectCollection<IMemberProperty> Properties { get; }
    }

    [CLSCompliant(false)]
    [Guid("AF698F4D-B848-4013-A240-893C8054CFC4")]
    public interface IDataClassDesigners
    {
        ProjectItem CreateNewDesignerProjectItem(ProjectItems parentRoot, string name);

        IModelBuilder OpenModel(ProjectItem designerId);

        bool IsDesignerActive(ProjectItem designerId);
        IEnumerable<ProjectItem> FindSolutionDesigners();

        IModelBuilder CreateModel(Microsoft.VisualStudio.Modeling.Partition partition);
    }

    public interface IDocument
    {
        EnvDTE.ProjectItem ProjectItem { get; }
        void Close();
        void Save();
    }
}
