using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
	#region DataContextHasElements domain relationship class

	/// <summary>
	/// Embedding relationship between a DataContext and the DataClass elements it holds.
	/// </summary>
	[CLSCompliant(true)]
	[DisplayNameResource("LannoTo.ORDesigner.DataContextHasElements.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DescriptionResource("LannoTo.ORDesigner.DataContextHasElements.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[DomainObjectId("b97280df-262f-4666-bac8-ec8eb850ce03")]
	[DomainRelationship(IsEmbedding=true)]
	public class DataContextHasElements : ElementLink
	{
		#region Constructors, domain class Id
		/// <summary>
		/// DataContextHasElements domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid("b97280df-262f-4666-bac8-ec8eb850ce03");

        /// <summary>
        /// Initializes a new instance of the <see cref="DataContextHasElements"/> class by using supplied values.
        /// </summary> 
		internal DataContextHasElements(global::LannoTo.ORDesigner.DataContext source, global::LannoTo.ORDesigner.DataClass target) : 
				base((source != null ? source.Partition : null), new RoleAssignment[] {new RoleAssignment(DataContextDomainRoleId, source), new RoleAssignment(ElementDomainRoleId, target)}, null) { }
		
		/// <summary>
        /// Initializes a new instance of the <see cref="DataContextHasElements"/> class by using supplied values.
        /// </summary> 
        public DataContextHasElements(Store store, params RoleAssignment[] roleAssignments)
			: this((store == null ? null : store.DefaultPartition), roleAssignments, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataContextHasElements"/> class by using supplied values.
		/// </summary>
        public DataContextHasElements(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: this((store == null ? null : store.DefaultPartition), roleAssignments, propertyAssignments)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DataContextHasElements"/> class by using supplied values.
        /// </summary> 
        public DataContextHasElements(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataContextHasElements"/> class by using supplied values.
		/// </summary>
        public DataContextHasElements(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties
		#region DataContext domain property code
		/// <summary>
		/// DataContext domain role Id.
		/// </summary>
		public static readonly global::System.Guid DataContextDomainRoleId = new global::System.Guid("24cf7f00-a14f-4b73-be26-21dc53214d7e");

        /// <summary> 
		/// Gets or sets the DataContext of the DataContextHasElements link. 
		/// </summary> 
		[DescriptionResource("LannoTo.ORDesigner.DataContextHasElements/DataContext.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.DataContextHasElements/DataContext.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DomainObjectId("24cf7f00-a14f-4b73-be26-21dc53214d7e")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="Elements", PropertyDisplayNameKey="LannoTo.ORDesigner.DataContextHasElements/DataContext.PropertyDisplayName", Multiplicity=Multiplicity.ZeroMany)]
		internal virtual global::LannoTo.ORDesigner.DataContext DataContext
		{
			[DebuggerStepThrough]
			get
			{
				return (global::LannoTo.ORDesigner.DataContext)DomainRoleInfo.GetRolePlayer(this, DataContextDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetRolePlayer(this, DataContextDomainRoleId, value);
			}
		}
		#endregion //DataContext domain property code
		#region Element domain property code
		/// <summary>
		/// Element domain role Id.
		/// </summary>
		public static readonly global::System.Guid ElementDomainRoleId = new global::System.Guid("6bffe54b-9ec2-4b74-b6d3-50cd577938cd");

        /// <summary>
		/// Gets or sets the Element of the DataContextHasElements link. 
		/// </summary> 
		[DescriptionResource("LannoTo.ORDesigner.DataContextHasElements/Element.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("LannoTo.ORDesigner.DataContextHasElements/Element.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[DomainObjectId("6bffe54b-9ec2-4b74-b6d3-50cd577938cd")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="DataContext", PropertyDisplayNameKey="LannoTo.ORDesigner.DataContextHasElements/Element.PropertyDisplayName", PropagatesDelete=true, Multiplicity=Multiplicity.One)]
		internal virtual global::LannoTo.ORDesigner.DataClass Element
		{
			[DebuggerStepThrough]
			get
			{
				return (global::LannoTo.ORDesigner.DataClass)DomainRoleInfo.GetRolePlayer(this, ElementDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetRolePlayer(this, ElementDomainRoleId, value);
			}
		}
		#endregion //Element domain property code
		#endregion //Domain Properties
		#region Domain Role Helpers

		#region DataContext domain role helper methods

		/// <summary>
		/// Returns the collection of DataClass elements linked to the given DataContext
		/// across DataContextHasElements.
		/// </summary>
		[DebuggerStepThrough]
		internal static LinkedElementCollection<global::LannoTo.ORDesigner.DataClass> GetElements(global::LannoTo.ORDesigner.DataContext element)
		{
			return new LinkedElementCollection<global::LannoTo.ORDesigner.DataClass>(element, DataContextDomainRoleId);
		}
		/// <summary>
		/// Returns a collection of all links to DataContextHasElements instance where DataContext plays the role of DataContext.
		/// </summary>
		[DebuggerStepThrough]
		internal static ReadOnlyCollection<global::LannoTo.ORDesigner.DataContextHasElements> GetLinksToElements (global::LannoTo.ORDesigner.DataContext dataContextInstance)
		{
			return DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataContextHasElements>(dataContextInstance, DataContextDomainRoleId);
		}
		#endregion //DataContext domain role helper methods
		#region Element domain role helper methods

		/// <summary>
		/// Returns the DataContext that holds the given Element.
		/// </summary>
		[DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.DataContext GetDataContext(global::LannoTo.ORDesigner.DataClass element)
		{
			return DomainRoleInfo.GetLinkedElement(element, ElementDomainRoleId) as global::LannoTo.ORDesigner.DataContext;
		}
		/// <summary>
		/// Sets the DataContext that holds the given Element.
		/// </summary>
		[DebuggerStepThrough]
		internal static void SetDataContext(global::LannoTo.ORDesigner.DataClass element, global::LannoTo.ORDesigner.DataContext newDataContext)
		{
			DomainRoleInfo.SetLinkedElement(element, ElementDomainRoleId, newDataContext);
		}

		/// <summary>
		/// Returns the DataContextHasElements link where Element plays the role of Element, or null.
		/// </summary>
		[DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.DataContextHasElements GetLinkToDataContext(global::LannoTo.ORDesigner.DataClass elementInstance)
		{
			IList<global::LannoTo.ORDesigner.DataContextHasElements> links = DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataContextHasElements>(elementInstance, ElementDomainRoleId);
			if (links.Count == 0)
			{
				return null;
			}
			return links[0];
		}
		#endregion //Element domain role helper methods

		/// <summary>
		/// Returns a collection of all links between source and target that are instances of DataContextHasElements.
		/// </summary>
		[DebuggerStepThrough]
		internal static ReadOnlyCollection<global::LannoTo.ORDesigner.DataContextHasElements> GetLinks(global::LannoTo.ORDesigner.DataContext source, global::LannoTo.ORDesigner.DataClass target)
		{
			List<global::LannoTo.ORDesigner.DataContextHasElements> links = new List<global::LannoTo.ORDesigner.DataContextHasElements>();
			IList<global::LannoTo.ORDesigner.DataContextHasElements> sourceLinks = DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataContextHasElements>(source, DataContextDomainRoleId);
			foreach (global::LannoTo.ORDesigner.DataContextHasElements link in sourceLinks)
			{
				if (target.Equals(link.Element))
				{ 
					links.Add(link);
				}
			}
			return links.AsReadOnly();
		}

		/// <summary>
		/// Returns the linked instance of class DataContextHasElements where source is playing the role of DataContext
		/// and target is playing the role of Element otherwise null.
		/// </summary>
		[DebuggerStepThrough]
		internal static DataContextHasElements GetLink(global::LannoTo.ORDesigner.DataContext source, global::LannoTo.ORDesigner.DataClass target)
		{
			IList<global::LannoTo.ORDesigner.DataContextHasElements> links = DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataContextHasElements>(source, DataContextDomainRoleId);
			foreach (global::LannoTo.ORDesigner.DataContextHasElements link in links)
			{
				if (target.Equals(link.Element))
				{
					return link;
				}
			}
			return null;
		}
		#endregion
	}
	#endregion
}
