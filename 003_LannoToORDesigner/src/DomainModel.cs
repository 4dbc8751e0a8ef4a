namespace LannoTo.ORDesigner
{
	/// <summary>
	/// DomainObject DataClassHasProperties, Id=97d6cc40-db31-42c4-b021-21be52f2cd89.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DataClassHasProperties.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("97d6cc40-db31-42c4-b021-21be52f2cd89")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DataClassHasProperties.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding = true)]
	internal class DataClassHasProperties : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain role player properties
		
		/// <summary>
		/// DataClassHasProperties domain relationship constructor.
		/// </summary>
		internal DataClassHasProperties(global::LannoTo.ORDesigner.DataClass source, global::LannoTo.ORDesigner.MemberProperty target)
			: 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(DataClassHasProperties.DataClassDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(DataClassHasProperties.MemberPropertyDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// DataClassHasProperties domain relationship constructor.
		/// </summary>
		/// <param name="store">Store in which to create the instance.</param>
		/// <param name="roleAssignments">Explicit role assignments.</param>
		public DataClassHasProperties(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base((store != null) ? store.DefaultPartition : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// DataClassHasProperties domain relationship constructor.
		/// </summary>
		/// <param name="store">Store in which to create the instance.</param>
		/// <param name="roleAssignments">Explicit role assignments.</param>
		/// <param name="propertyAssignments">Explicit domain property values.</param>
		public DataClassHasProperties(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base((store != null) ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// DataClassHasProperties domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where instance should be created.</param>
		/// <param name="roleAssignments">Explicit role assignments.</param>
		public DataClassHasProperties(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// DataClassHasProperties domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where instance should be created.</param>
		/// <param name="roleAssignments">Explicit role assignments.</param>
		/// <param name="propertyAssignments">Explicit domain property values.</param>
		public DataClassHasProperties(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Returns the role played by DataClass in a DataClassHasProperties link.
		/// </summary>
		/// <remarks>
		/// DomainRole DataClass, Id=29a2079c-16d9-48c5-9622-08d0c4fb4522
		/// </remarks>
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="MemberProperty", PropertyDisplayNameKey="LannoTo.ORDesigner.DataClassHasProperties/DataClass.PropertyDisplayName", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("29a2079c-16d9-48c5-9622-08d0c4fb4522")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DataClassHasProperties/DataClass.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DataClassHasProperties/DataClass.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.DataClass DataClass
		{
			// The role ids used by these accessors must match the DomainRole attributes on the
			// properties, or lookups will find nothing.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cast assumes that the role player is a DataClass. A player of another type
				// would make this throw InvalidCastException instead of returning null.
				return ((global::LannoTo.ORDesigner.DataClass)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, DataClassHasProperties.DataClassDomainRoleId)));
			}
			// The setter passes through to the store, so it must run inside a store transaction
			// like any other model change.
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Changing the source reattaches this link, and the property moves to another
				// DataClass while the link itself survives.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, DataClassHasProperties.DataClassDomainRoleId, value);
			}
		}
		#endregion

		#region Domain specific role helpers: DataClass
		/// <summary>
		/// Returns the DataClass linked to the specified target element.
		/// </summary>
		/// <param name="element">Source linked element.</param>
		/// <returns>DataClass, or null if the link is not set.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.DataClass GetDataClass(global::LannoTo.ORDesigner.MemberProperty element)
		{
			// The lookup starts from the MemberProperty end and walks to the opposite role. The
			// "as" cast turns both "no link" and "player of another type" into null, so callers
			// must check for null.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, DataClassHasProperties.MemberPropertyDomainRoleId) as global::LannoTo.ORDesigner.DataClass;
		}

		/// <summary>
		/// Links the target element to a new DataClass instance.
		/// </summary>
		/// <param name="element">Source element.</param>
		/// <param name="newDataClass">Element to be linked as DataClass. Can be null.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static void SetDataClass(global::LannoTo.ORDesigner.MemberProperty element, global::LannoTo.ORDesigner.DataClass newDataClass)
		{
			// Because the MemberProperty role has Multiplicity One, setting a new DataClass
			// replaces the existing link rather than adding a second one. Passing null removes the
			// link. The relationship is embedding, and MemberProperty propagates delete, so
			// removing the link that embeds it can take the property out of the model.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, DataClassHasProperties.MemberPropertyDomainRoleId, newDataClass);
		}
		#endregion
		#region Domain specific role helpers: MemberProperty
		/// <summary>
		/// Returns the role played by MemberProperty in a DataClassHasProperties link.
		/// </summary>
		/// <remarks>
		/// DomainRole MemberProperty, Id=3a6ee55b-e9c7-4602-a357-1c98cd90b568
		/// </remarks>
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="DataClass", PropertyDisplayNameKey="LannoTo.ORDesigner.DataClassHasProperties/MemberProperty.PropertyDisplayName", PropagatesDelete=true, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("3a6ee55b-e9c7-4602-a357-1c98cd90b568")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DataClassHasProperties/MemberProperty.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DataClassHasProperties/MemberProperty.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.MemberProperty MemberProperty
		{
			// The accessors key on MemberPropertyDomainRoleId. That field and the attribute id
			// must be changed together.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This is a direct cast, so a player of the wrong type throws instead of yielding
				// null.
				return ((global::LannoTo.ORDesigner.MemberProperty)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, DataClassHasProperties.MemberPropertyDomainRoleId)));
			}
			// Like every role change, this must run inside an open store transaction.
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Reassigning the target moves this embedding link onto another MemberProperty.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, DataClassHasProperties.MemberPropertyDomainRoleId, value);
			}
		}
		#endregion
		
		#region Domain specific role helpers: MemberProperty
		/// <summary>
		/// Returns the collection of MemberProperty linked to a specified DataClass instance.
		/// </summary>
		/// <param name="element">Source linked element.</param>
		/// <returns>Linked MemberProperty</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.MemberProperty> GetMemberProperty(global::LannoTo.ORDesigner.DataClass element)
		{
			// The collection is a live view bound to the element and the DataClass role, not a
			// snapshot. Adding to it creates DataClassHasProperties links, and removing from it
			// deletes them, which under this embedding can delete the MemberProperty as well.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.MemberProperty>(element, DataClassHasProperties.DataClassDomainRoleId);
		}

		/// <summary>
		/// Returns a collection of DataClassHasProperties objects that are playing the MemberProperty role.
		/// </summary>
		/// <param name="dataClassInstance">User's domain model element playing the DataClass role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.DataClassHasProperties> GetLinksToMemberProperty(global::LannoTo.ORDesigner.DataClass dataClassInstance)
		{
			// The result is read-only and reflects the links at the time of the call. Deleting
			// links while iterating it does not change this collection.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataClassHasProperties>(dataClassInstance, DataClassHasProperties.DataClassDomainRoleId);
		}

		/// <summary>
		/// Returns a single DataClassHasProperties instance that links to the specified domain model element playing the MemberProperty role.
		/// </summary>
		/// <param name="memberPropertyInstance">User's domain model element playing the MemberProperty role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.DataClassHasProperties GetLinkToDataClass(global::LannoTo.ORDesigner.MemberProperty memberPropertyInstance)
		{
			// The links are read from the MemberProperty end, where at most one is permitted.
			global::System.Collections.Generic.IList<LannoTo.ORDesigner.DataClassHasProperties> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataClassHasProperties>(memberPropertyInstance, DataClassHasProperties.MemberPropertyDomainRoleId);
			// A MemberProperty that is not yet embedded in a DataClass has no link, and the caller
			// gets null rather than an exception.
			if (links.Count == 0)
			{
				// Null here means the property is not owned by any DataClass.
				return null;
			}
			else
			{
				// The MemberProperty role is declared with Multiplicity One, so at most one link
				// is expected here. If the store ever holds more, the first in store order is
				// returned and the rest are not reported.
				return links[0];
			}
		}
		#endregion
		
		#region DomainRelationship link helper: DataClassHasProperties
		/// <summary>
		/// Returns links of type 'DataClassHasProperties' between the two indicated domain elements.
		/// </summary>
		/// <param name="source">An element playing the DataClass role.</param>
		/// <param name="target">An element playing the MemberProperty role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.DataClassHasProperties> GetLinks(global::LannoTo.ORDesigner.DataClass source, global::LannoTo.ORDesigner.MemberProperty target)
		{
			// The result is copied into a new list so that callers get a stable read-only
			// collection, unaffected by later link changes.
			global::System.Collections.Generic.List<global::LannoTo.ORDesigner.DataClassHasProperties> retVal = new global::System.Collections.Generic.List<global::LannoTo.ORDesigner.DataClassHasProperties>();
			// Only links leaving the DataClass end are scanned, so the cost grows with the number
			// of properties on the source.
			global::System.Collections.Generic.IList<LannoTo.ORDesigner.DataClassHasProperties> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataClassHasProperties>(source, DataClassHasProperties.DataClassDomainRoleId);
			// Each link's MemberProperty is read through the role accessor during the scan.
			foreach (LannoTo.ORDesigner.DataClassHasProperties link in links)
			{
				// The target is the receiver of Equals, so it must not be null or this call
				// throws. Links whose MemberProperty is null are simply skipped, since
				// Equals(null) is false.
				if (target.Equals(link.MemberProperty))
				{
					// Matches are kept in the same order as the store's links.
					retVal.Add(link);
				}
			}
			// An empty collection, never null, is returned when nothing matches.
			return retVal.AsReadOnly();
		}

		/// <summary>
		/// Returns link of type 'DataClassHasProperties' between the two indicated domain elements.
		/// </summary>
		/// <param name="source">An element playing the DataClass role.</param>
		/// <param name="target">An element playing the MemberProperty role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.DataClassHasProperties GetLink(global::LannoTo.ORDesigner.DataClass source, global::LannoTo.ORDesigner.MemberProperty target)
		{
			// Links are enumerated from the DataClass end, so the scan is linear in that class's
			// property count.
			global::System.Collections.Generic.IList<LannoTo.ORDesigner.DataClassHasProperties> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataClassHasProperties>(source, DataClassHasProperties.DataClassDomainRoleId);
			// The scan stops at the first match.
			foreach (LannoTo.ORDesigner.DataClassHasProperties link in links)
			{
				// The target must not be null, because Equals is called on it. The first matching
				// link in the store's order wins, and any further duplicates between the same pair
				// are ignored.
				if (target.Equals(link.MemberProperty))
				{
					// Returning early skips the remaining links.
					return link;
				}
			}
			// Null means the two elements are not linked by this relationship.
			return null;
		}
		#endregion
		#region Domain model reflection
		/// <summary>
		/// Reflection information for domain model element DataClassHasProperties, Id=97d6cc40-db31-42c4-b021-21be52f2cd89.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x97d6cc40, 0xdb31, 0x42c4, 0xb0, 0x21, 0x21, 0xbe, 0x52, 0xf2, 0xcd, 0x89);
		/// <summary>
		/// Reflection information for domain role DataClass, Id=29a2079c-16d9-48c5-9622-08d0c4fb4522 in domain model element DataClassHasProperties.
		/// </summary>
		public static readonly global::System.Guid DataClassDomainRoleId = new global::System.Guid(0x29a2079c, 0x16d9, 0x48c5, 0x96, 0x22, 0x08, 0xd0, 0xc4, 0xfb, 0x45, 0x22);
		/// <summary>
		/// Reflection information for domain role MemberProperty, Id=3a6ee55b-e9c7-4602-a357-1c98cd90b568 in domain model element DataClassHasProperties.
		/// </summary>
		public static readonly global::System.Guid MemberPropertyDomainRoleId = new global::System.Guid(0x3a6ee55b, 0xe9c7, 0x4602, 0xa3, 0x57, 0x1c, 0x98, 0xcd, 0x90, 0xb5, 0x68);
		#endregion
	}

	/// <summary>
	/// DomainObject DataContextHasRelatedMethods, Id=ef421c37-3b2e-45cb-80e8-8a851219b8ee.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DataContextHasRelatedMethods.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("ef421c37-3b2e-45cb-80e8-8a851219b8ee")]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DataContextHasRelatedMethods.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	internal class DataContextHasRelatedMethods : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain role player properties
		
		/// <summary>
		/// DataContextHasRelatedMethods domain relationship constructor.
		/// </summary>
		internal DataContextHasRelatedMethods(global::LannoTo.ORDesigner.DataContext source, global::LannoTo.ORDesigner.RelatedMethod target)
			: 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(DataContextHasRelatedMethods.DataContextDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(DataContextHasRelatedMethods.RelatedMethodDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// DataContextHasRelatedMethods domain relationship constructor.
		/// </summary>
		/// <param name="store">Store in which to create the instance.</param>
		/// <param name="roleAssignments">Explicit role assignments.</param>
		public DataContextHasRelatedMethods(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base((store != null) ? store.DefaultPartition : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// DataContextHasRelatedMethods domain relationship constructor.
		/// </summary>
		/// <param name="store">Store in which to create the instance.</param>
		/// <param name="roleAssignments">Explicit role assignments.</param>
		/// <param name="propertyAssignments">Explicit domain property values.</param>
		public DataContextHasRelatedMethods(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base((store != null) ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// DataContextHasRelatedMethods domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where instance should be created.</param>
		/// <param name="roleAssignments">Explicit role assignments.</param>
		public DataContextHasRelatedMethods(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// DataContextHasRelatedMethods domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where instance should be created.</param>
		/// <param name="roleAssignments">Explicit role assignments.</param>
		/// <param name="propertyAssignments">Explicit domain property values.</param>
		public DataContextHasRelatedMethods(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Returns the role played by DataContext in a DataContextHasRelatedMethods link.
		/// </summary>
		/// <remarks>
		/// DomainRole DataContext, Id=d25cf5ff-642e-4680-9afe-9d982058feb9
		/// </remarks>
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="RelatedMethod", PropertyDisplayNameKey="LannoTo.ORDesigner.DataContextHasRelatedMethods/DataContext.PropertyDisplayName", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("d25cf5ff-642e-4680-9afe-9d982058feb9")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DataContextHasRelatedMethods/DataContext.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DataContextHasRelatedMethods/DataContext.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.DataContext DataContext
		{
			// The accessors key on DataContextDomainRoleId, which must stay identical to the id in
			// the DomainObjectId attribute above.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This direct cast fails loudly if the DataContext role is held by another element
				// type.
				return ((global::LannoTo.ORDesigner.DataContext)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, DataContextHasRelatedMethods.DataContextDomainRoleId)));
			}
			// This change must be made inside a store transaction.
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting this moves the link to a different DataContext without creating a new
				// link.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, DataContextHasRelatedMethods.DataContextDomainRoleId, value);
			}
		}
		#endregion

		#region Domain specific role helpers: DataContext
		/// <summary>
		/// Returns the DataContext linked to the specified target element.
		/// </summary>
		/// <param name="element">Source linked element.</param>
		/// <returns>DataContext, or null if the link is not set.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.DataContext GetDataContext(global::LannoTo.ORDesigner.RelatedMethod element)
		{
			// The lookup starts from the RelatedMethod end. A missing link, or a role player that
			// is not a DataContext, comes back as null.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, DataContextHasRelatedMethods.RelatedMethodDomainRoleId) as global::LannoTo.ORDesigner.DataContext;
		}

		/// <summary>
		/// Links the target element to a new DataContext instance.
		/// </summary>
		/// <param name="element">Source element.</param>
		/// <param name="newDataContext">Element to be linked as DataContext. Can be null.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static void SetDataContext(global::LannoTo.ORDesigner.RelatedMethod element, global::LannoTo.ORDesigner.DataContext newDataContext)
		{
			// The RelatedMethod side allows one link, so this replaces any existing DataContext
			// link. Passing null unlinks the method. This relationship is not embedding and does
			// not propagate delete, so the RelatedMethod survives the unlink.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, DataContextHasRelatedMethods.RelatedMethodDomainRoleId, newDataContext);
		}
		#endregion
		#region Domain specific role helpers: RelatedMethod
		/// <summary>
		/// Returns the role played by RelatedMethod in a DataContextHasRelatedMethods link.
		/// </summary>
		/// <remarks>
		/// DomainRole RelatedMethod, Id=1d6ea37b-e7a9-4ed9-83ef-61a7b992d92a
		/// </remarks>
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="DataContext", PropertyDisplayNameKey="LannoTo.ORDesigner.DataContextHasRelatedMethods/RelatedMethod.PropertyDisplayName", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1d6ea37b-e7a9-4ed9-83ef-61a7b992d92a")]
		[global::System.ComponentModel.Browsable(false)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DataContextHasRelatedMethods/RelatedMethod.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DataContextHasRelatedMethods/RelatedMethod.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		internal virtual global::LannoTo.ORDesigner.RelatedMethod RelatedMethod
		{
			// The accessors key on RelatedMethodDomainRoleId. That field and the DomainObjectId
			// attribute must be kept in step.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A direct cast is used here, which throws on an unexpected player type.
				return ((global::LannoTo.ORDesigner.RelatedMethod)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, DataContextHasRelatedMethods.RelatedMethodDomainRoleId)));
			}
			// This change must be made inside a store transaction.
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Changing the RelatedMethod reuses this link for another method.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, DataContextHasRelatedMethods.RelatedMethodDomainRoleId, value);
			}
		}
		#endregion
		
		#region Domain specific role helpers: RelatedMethod
		/// <summary>
		/// Returns the collection of RelatedMethod linked to a specified DataContext instance.
		/// </summary>
		/// <param name="element">Source linked element.</param>
		/// <returns>Linked RelatedMethod</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.RelatedMethod> GetRelatedMethod(global::LannoTo.ORDesigner.DataContext element)
		{
			// This is a live view over DataContextHasRelatedMethods links from the given
			// DataContext. Adding or removing entries creates or deletes links, and removing them
			// leaves the RelatedMethod elements in place.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.RelatedMethod>(element, DataContextHasRelatedMethods.DataContextDomainRoleId);
		}

		/// <summary>
		/// Returns a collection of DataContextHasRelatedMethods objects that are playing the RelatedMethod role.
		/// </summary>
		/// <param name="dataContextInstance">User's domain model element playing the DataContext role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.DataContextHasRelatedMethods> GetLinksToRelatedMethod(global::LannoTo.ORDesigner.DataContext dataContextInstance)
		{
			// This is a read-only snapshot of the links, so the caller may delete links while
			// iterating it without disturbing the iteration.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataContextHasRelatedMethods>(dataContextInstance, DataContextHasRelatedMethods.DataContextDomainRoleId);
		}

		/// <summary>
		/// Returns a single DataContextHasRelatedMethods instance that links to the specified domain model element playing the RelatedMethod role.
		/// </summary>
		/// <param name="relatedMethodInstance">User's domain model element playing the RelatedMethod role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.DataContextHasRelatedMethods GetLinkToDataContext(global::LannoTo.ORDesigner.RelatedMethod relatedMethodInstance)
		{
			// The links are read from the RelatedMethod end, which allows a single DataContext.
			global::System.Collections.Generic.IList<LannoTo.ORDesigner.DataContextHasRelatedMethods> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataContextHasRelatedMethods>(relatedMethodInstance, DataContextHasRelatedMethods.RelatedMethodDomainRoleId);
			// A RelatedMethod not yet attached to a DataContext yields null here instead of
			// throwing.
			if (links.Count == 0)
			{
				// Null here means the method is not attached to any DataContext.
				return null;
			}
			else
			{
				// The RelatedMethod role is declared with Multiplicity One, so index 0 is the only
				// expected link. Extra links, if present, are silently ignored.
				return links[0];
			}
		}
		#endregion
		
		#region DomainRelationship link helper: DataContextHasRelatedMethods
		/// <summary>
		/// Returns links of type 'DataContextHasRelatedMethods' between the two indicated domain elements.
		/// </summary>
		/// <param name="source">An element playing the DataContext role.</param>
		/// <param name="target">An element playing the RelatedMethod role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.DataContextHasRelatedMethods> GetLinks(global::LannoTo.ORDesigner.DataContext source, global::LannoTo.ORDesigner.RelatedMethod target)
		{
			// The matches are collected into a fresh list, and an empty read-only collection is
			// returned when no link joins the pair.
			global::System.Collections.Generic.List<global::LannoTo.ORDesigner.DataContextHasRelatedMethods> retVal = new global::System.Collections.Generic.List<global::LannoTo.ORDesigner.DataContextHasRelatedMethods>();
			// The scan runs from the DataContext end and is linear in its number of related-method
			// links.
			global::System.Collections.Generic.IList<LannoTo.ORDesigner.DataContextHasRelatedMethods> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataContextHasRelatedMethods>(source, DataContextHasRelatedMethods.DataContextDomainRoleId);
			// Every link is visited, so duplicate links between the same pair are all returned.
			foreach (LannoTo.ORDesigner.DataContextHasRelatedMethods link in links)
			{
				// The target must not be null, because Equals is called on it. Links whose
				// RelatedMethod is null compare unequal and are left out of the result.
				if (target.Equals(link.RelatedMethod))
				{
					// Matches are kept in the same order as the store's links.
					retVal.Add(link);
				}
			}
			// Callers can rely on a non-null result even when there are no matches.
			return retVal.AsReadOnly();
		}

		/// <summary>
		/// Returns link of type 'DataContextHasRelatedMethods' between the two indicated domain elements.
		/// </summary>
		/// <param name="source">An element playing the DataContext role.</param>
		/// <param name="target">An element playing the RelatedMethod role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		internal static global::LannoTo.ORDesigner.DataContextHasRelatedMethods GetLink(global::LannoTo.ORDesigner.DataContext source, global::LannoTo.ORDesigner.RelatedMethod target)
		{
			// The search is a linear scan over the DataContext's links.
			global::System.Collections.Generic.IList<LannoTo.ORDesigner.DataContextHasRelatedMethods> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.DataContextHasRelatedMethods>(source, DataContextHasRelatedMethods.DataContextDomainRoleId);
			// The scan stops at the first match.
			foreach (LannoTo.ORDesigner.DataContextHasRelatedMethods link in links)
			{
				// The target must not be null. Only the first matching link is returned, even if
				// the store holds several links between the same DataContext and RelatedMethod.
				if (target.Equals(link.RelatedMethod))
				{
					// Returning early skips the remaining links.
					return link;
				}
			}
			// Null here means no DataContextHasRelatedMethods link exists between the pair.
			return null;
		}
		#endregion
		#region Domain model reflection
		/// <summary>
		/// Reflection information for domain model element DataContextHasRelatedMethods, Id=ef421c37-3b2e-45cb-80e8-8a851219b8ee.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xef421c37, 0x3b2e, 0x45cb, 0x80, 0xe8, 0x8a, 0x85, 0x12, 0x19, 0xb8, 0xee);
		/// <summary>
		/// Reflection information for domain role DataContext, Id=d25cf5ff-642e-4680-9afe-9d982058feb9 in domain model element DataContextHasRelatedMethods.
		/// </summary>
		public static readonly global::System.Guid DataContextDomainRoleId = new global::System.Guid(0xd25cf5ff, 0x642e, 0x4680, 0x9a, 0xfe, 0x9d, 0x98, 0x20, 0x58, 0xfe, 0xb9);
		/// <summary>
		/// Reflection information for domain role RelatedMethod, Id=1d6ea37b-e7a9-4ed9-83ef-61a7b992d92a in domain model element DataContextHasRelatedMethods.
		/// </summary>
		public static readonly global::System.Guid RelatedMethodDomainRoleId = new global::System.Guid(0x1d6ea37b, 0xe7a9, 0x4ed9, 0x83, 0xef, 0x61, 0xa7, 0xb9, 0x92, 0xd9, 0x2a);
		#endregion
	}
}
