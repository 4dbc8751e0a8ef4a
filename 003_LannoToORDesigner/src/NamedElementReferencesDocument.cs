namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Class that describes the source and target roles of a NamedElementReferencesDocument link.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute()]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("6b6fff1f-b3f8-4e22-bcd8-7b249a1588ad")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	public class NamedElementReferencesDocument : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain class and domain relationship Ids
		
		/// <summary>
		/// NamedElementReferencesDocument domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x6b6fff1f, 0xb3f8, 0x4e22, 0xbc, 0xd8, 0x7b, 0x24, 0x9a, 0x15, 0x88, 0xad);
		
		/// <summary>
		/// NamedElement domain role id.
		/// </summary>
		public static readonly global::System.Guid NamedElementDomainRoleId = new global::System.Guid(0xbea474da, 0x64a0, 0x436d, 0x97, 0x34, 0x8d, 0x9b, 0x71, 0xae, 0xdc, 0x4c);
		
		/// <summary>
		/// Document domain role id.
		/// </summary>
		public static readonly global::System.Guid DocumentDomainRoleId = new global::System.Guid(0x147ec17b, 0x3333, 0x411f, 0xa7, 0xde, 0xbb, 0xd7, 0x7e, 0x78, 0xf1, 0x2e);
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesDocument"/>.
		/// </summary>
		/// <param name="source">NamedElement that plays the source role.</param>
		/// <param name="target">Document that plays the target role.</param>
		internal NamedElementReferencesDocument(global::LannoTo.ORDesigner.NamedElement source, global::LannoTo.ORDesigner.Document target) : 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] {
						new global::Microsoft.VisualStudio.Modeling.RoleAssignment(NamedElementReferencesDocument.NamedElementDomainRoleId, source),
						new global::Microsoft.VisualStudio.Modeling.RoleAssignment(NamedElementReferencesDocument.DocumentDomainRoleId, target)}, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesDocument"/>.
		/// </summary>
		/// <remarks>If the values are not provided for roles or properties that have a multiplicity of at least one, you won't be able to modify the Partition property until you do provide legal values.</remarks>
		/// <param name="store">Store where the NamedElementReferencesDocument is to be created.</param>
		/// <param name="roleAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.RoleAssignment"/> that describes the relationship of the new instance with existing instances.</param>
		public NamedElementReferencesDocument(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesDocument"/>.
		/// </summary>
		/// <remarks>If the values are not provided for roles or properties that have a multiplicity of at least one, you won't be able to modify the Partition property until you do provide legal values.</remarks>
		/// <param name="store">Store where the NamedElementReferencesDocument is to be created.</param>
		/// <param name="roleAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.RoleAssignment"/> that describes the relationship of the new instance with existing instances.</param>
		/// <param name="propertyAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.PropertyAssignment"/> that specifies the initial values for properties of the new element. Properties not included have their default values assigned.</param>
		public NamedElementReferencesDocument(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				this((store != null ? store.DefaultPartition : null), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesDocument"/>.
		/// </summary>
		/// <remarks>If the values are not provided for roles or properties that have a multiplicity of at least one, you won't be able to modify the Partition property until you do provide legal values.</remarks>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> where the NamedElementReferencesDocument is to be created.</param>
		/// <param name="roleAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.RoleAssignment"/> that describes the relationship of the new instance with existing instances.</param>
		public NamedElementReferencesDocument(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				this(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesDocument"/>.
		/// </summary>
		/// <remarks>If the values are not provided for roles or properties that have a multiplicity of at least one, you won't be able to modify the Partition property until you do provide legal values.</remarks>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> where the NamedElementReferencesDocument is to be created.</param>
		/// <param name="roleAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.RoleAssignment"/> that describes the relationship of the new instance with existing instances.</param>
		/// <param name="propertyAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.PropertyAssignment"/> that specifies the initial values for properties of the new element. Properties not included have their default values assigned.</param>
		public NamedElementReferencesDocument(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Role NamedElement
		
		/// <summary>
		/// Getter and setter for the NamedElement role property.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument/NamedElement.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument/NamedElement.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument/NamedElement.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="Document", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropertyDisplayNameKey="LannoTo.ORDesigner.NamedElementReferencesDocument/NamedElement.PropertyDisplayName")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("bea474da-64a0-436d-9734-8d9b71aedc4c")]
		internal virtual global::LannoTo.ORDesigner.NamedElement NamedElement
		{
			// Role players are read from the store each time rather than cached, so this always
			// reflects the current link state.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The cast assumes the player in this role is a NamedElement; the role id picks
				// the source end of the link.
				return ((global::LannoTo.ORDesigner.NamedElement)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::LannoTo.ORDesigner.NamedElementReferencesDocument.NamedElementDomainRoleId)));
			}
			// Assigning a new player moves this same link to another NamedElement instead of
			// creating a new link.
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Pass the NamedElement role id, not the Document one, or the wrong end of the
				// link would be replaced.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::LannoTo.ORDesigner.NamedElementReferencesDocument.NamedElementDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the NamedElement instance targeted by all the NamedElementReferencesDocument targeting the given Document.
		/// </summary>
		/// <param name="element">Role Player.</param>
		/// <returns>Role Carrier.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::LannoTo.ORDesigner.NamedElement GetNamedElement(global::LannoTo.ORDesigner.Document element)
		{
			// The lookup starts from the Document, so it passes the role the Document plays. It
			// returns null when the Document has no link or the linked element is not a
			// NamedElement.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::LannoTo.ORDesigner.NamedElementReferencesDocument.DocumentDomainRoleId) as global::LannoTo.ORDesigner.NamedElement;
		}
		
		/// <summary>
		/// Links the given Document to newNamedElement through the Document's own role. Both roles
		/// have multiplicity One, so the Document ends up with a single NamedElement.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static void SetNamedElement(global::LannoTo.ORDesigner.Document element, global::LannoTo.ORDesigner.NamedElement newNamedElement)
		{
			// The role id names the end that element plays; passing the NamedElement role id here
			// would treat a Document as a NamedElement.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::LannoTo.ORDesigner.NamedElementReferencesDocument.DocumentDomainRoleId, newNamedElement);
		}
		#endregion
		#region Role Document
		
		/// <summary>
		/// Getter and setter for the Document role property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument/Document.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument/Document.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesDocument/Document.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="NamedElement", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropertyDisplayNameKey="LannoTo.ORDesigner.NamedElementReferencesDocument/Document.PropertyDisplayName")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("147ec17b-3333-411f-a7de-bbd77e78f12e")]
		internal virtual global::LannoTo.ORDesigner.Document Document
		{
			// Reads the target end of the link from the store on each access.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The cast assumes the player in this role is a Document; the role id picks the
				// target end of the link.
				return ((global::LannoTo.ORDesigner.Document)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::LannoTo.ORDesigner.NamedElementReferencesDocument.DocumentDomainRoleId)));
			}
			// Assigning a new player moves this same link to another Document instead of creating
			// a new link.
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Pass the Document role id so that only the target end is replaced and the
				// NamedElement stays.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::LannoTo.ORDesigner.NamedElementReferencesDocument.DocumentDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the Document instance targeted by all the NamedElementReferencesDocument targeting the given NamedElement.
		/// </summary>
		/// <param name="element">Role Player.</param>
		/// <returns>Role Carrier.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::LannoTo.ORDesigner.Document GetDocument(global::LannoTo.ORDesigner.NamedElement element)
		{
			// The lookup starts from the NamedElement, so it passes the NamedElement role id. It
			// returns null when no Document is linked.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::LannoTo.ORDesigner.NamedElementReferencesDocument.NamedElementDomainRoleId) as global::LannoTo.ORDesigner.Document;
		}
		
		/// <summary>
		/// Links the given NamedElement to newDocument through the NamedElement's role. Both roles
		/// have multiplicity One, so the element ends up with a single Document.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static void SetDocument(global::LannoTo.ORDesigner.NamedElement element, global::LannoTo.ORDesigner.Document newDocument)
		{
			// The role id must match the role of the element argument, not the role of the new
			// value.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::LannoTo.ORDesigner.NamedElementReferencesDocument.NamedElementDomainRoleId, newDocument);
		}
		#endregion
		#region GetLink methods
		
		/// <summary>
		/// Gets the NamedElementReferencesDocument relationship with the given NamedElement.
		/// </summary>
		/// <param name="namedElementInstance">Element playing as NamedElement role.</param>
		/// <returns>NamedElementReferencesDocument instance where the role played by the given source matches the NamedElement role.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::LannoTo.ORDesigner.NamedElementReferencesDocument GetLinkToDocument(global::LannoTo.ORDesigner.NamedElement namedElementInstance)
		{
			// Collects the links in which this NamedElement plays the source role.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.NamedElementReferencesDocument> linksList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.NamedElementReferencesDocument>(namedElementInstance, global::LannoTo.ORDesigner.NamedElementReferencesDocument.NamedElementDomainRoleId);
			// An element with no Document yields an empty list, which is reported as null rather
			// than as an error.
			if ((linksList.Count == 0))
			{
				return null;
			}
			// Both roles have multiplicity One, so only the first link is returned; any further
			// link in the list is ignored.
			return linksList[0];
		}
		
		/// <summary>
		/// Gets the NamedElementReferencesDocument relationship with the given Document.
		/// </summary>
		/// <param name="documentInstance">Element playing as Document role.</param>
		/// <returns>NamedElementReferencesDocument instance where the role played by the given target matches the Document role.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::LannoTo.ORDesigner.NamedElementReferencesDocument GetLinkToNamedElement(global::LannoTo.ORDesigner.Document documentInstance)
		{
			// Collects the links in which this Document plays the target role.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.NamedElementReferencesDocument> linksList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.NamedElementReferencesDocument>(documentInstance, global::LannoTo.ORDesigner.NamedElementReferencesDocument.DocumentDomainRoleId);
			// A Document with no NamedElement yields an empty list, which is reported as null.
			if ((linksList.Count == 0))
			{
				return null;
			}
			// Only the first link is returned, in keeping with the One multiplicity on both ends.
			return linksList[0];
		}
		#endregion
		#region GetLinks methods
		
		/// <summary>
		/// Gets NamedElementReferencesDocument relationship between a NamedElement and target Document.
		/// </summary>
		/// <param name="source">NamedElement instance that plays the role of the source in the relationship.</param>
		/// <param name="target">Document instance that plays the role of the target in the relationship.</param>
		/// <returns>NamedElementReferencesDocument instance that relates the given source to the given target.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.NamedElementReferencesDocument> GetLinks(global::LannoTo.ORDesigner.NamedElement source, global::LannoTo.ORDesigner.Document target)
		{
			// Matches go into a fresh list, so the caller gets a snapshot and not a live view of
			// the store.
			global::System.Collections.Generic.List<global::LannoTo.ORDesigner.NamedElementReferencesDocument> returnCollection = new global::System.Collections.Generic.List<global::LannoTo.ORDesigner.NamedElementReferencesDocument>();
			// The search starts from the source side; target is only compared, never used to
			// query.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.NamedElementReferencesDocument> linksList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.NamedElementReferencesDocument>(source, global::LannoTo.ORDesigner.NamedElementReferencesDocument.NamedElementDomainRoleId);
			foreach (global::LannoTo.ORDesigner.NamedElementReferencesDocument linkElement in linksList)
			{
				// target must not be null, since Equals is called on it; a link whose Document is
				// null then simply fails to match.
				if (target.Equals(linkElement.Document))
				{
					// Every link to the same target is kept, so the result holds all links between
					// the pair, or is empty when none exist.
					returnCollection.Add(linkElement);
				}
			}
			// The list is wrapped read-only so callers cannot add or remove entries from the
			// result.
			return returnCollection.AsReadOnly();
		}
		
		/// <summary>
		/// Gets NamedElementReferencesDocument relationship between a NamedElement and target Document.
		/// </summary>
		/// <param name="source">NamedElement instance that plays the role of the source in the relationship.</param>
		/// <param name="target">Document instance that plays the role of the target in the relationship.</param>
		/// <returns>NamedElementReferencesDocument instance that relates the given source to the given target.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::LannoTo.ORDesigner.NamedElementReferencesDocument GetLink(global::LannoTo.ORDesigner.NamedElement source, global::LannoTo.ORDesigner.Document target)
		{
			// Same search as GetLinks, but it stops at the first match.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.NamedElementReferencesDocument> linksList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.NamedElementReferencesDocument>(source, global::LannoTo.ORDesigner.NamedElementReferencesDocument.NamedElementDomainRoleId);
			foreach (global::LannoTo.ORDesigner.NamedElementReferencesDocument linkElement in linksList)
			{
				// target must not be null, because Equals is called on it.
				if (target.Equals(linkElement.Document))
				{
					// Returns the first matching link in store order; any later link to the same
					// Document is not reported.
					return linkElement;
				}
			}
			// null means the two elements are not linked.
			return null;
		}
		#endregion
	}
}
