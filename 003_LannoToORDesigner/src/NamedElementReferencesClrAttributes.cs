namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Class that describes the source and target roles of a NamedElementReferencesClrAttributes link.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute()]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("8fef0592-c108-4a86-92d4-2b2a84a76ba8")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	public class NamedElementReferencesClrAttributes : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain class and domain relationship Ids
		
		/// <summary>
		/// NamedElementReferencesClrAttributes domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x8fef0592, 0xc108, 0x4a86, 0x92, 0xd4, 0x2b, 0x2a, 0x84, 0xa7, 0x6b, 0xa8);
		
		/// <summary>
		/// NamedElement domain role id.
		/// </summary>
		public static readonly global::System.Guid NamedElementDomainRoleId = new global::System.Guid(0xd78d2780, 0x77d5, 0x41ad, 0xb9, 0x21, 0x27, 0x19, 0x27, 0x81, 0x40, 0x07);
		
		/// <summary>
		/// ClrAttribute domain role id.
		/// </summary>
		public static readonly global::System.Guid ClrAttributeDomainRoleId = new global::System.Guid(0xe2cb3483, 0xa3b6, 0x4421, 0x97, 0xe7, 0x21, 0x20, 0xe0, 0x26, 0xaa, 0x0e);
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesClrAttributes"/>.
		/// </summary>
		/// <param name="source">NamedElement that plays the source role.</param>
		/// <param name="target">ClrAttribute that plays the target role.</param>
		internal NamedElementReferencesClrAttributes(global::LannoTo.ORDesigner.NamedElement source, global::LannoTo.ORDesigner.ClrAttribute target) : 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] {
						new global::Microsoft.VisualStudio.Modeling.RoleAssignment(NamedElementReferencesClrAttributes.NamedElementDomainRoleId, source),
						new global::Microsoft.VisualStudio.Modeling.RoleAssignment(NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId, target)}, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesClrAttributes"/>.
		/// </summary>
		/// <remarks>If the values are not provided for roles or properties that have a multiplicity of at least one, you won't be able to modify the Partition property until you do provide legal values.</remarks>
		/// <param name="store">Store where the NamedElementReferencesClrAttributes is to be created.</param>
		/// <param name="roleAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.RoleAssignment"/> that describes the relationship of the new instance with existing instances.</param>
		public NamedElementReferencesClrAttributes(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesClrAttributes"/>.
		/// </summary>
		/// <remarks>If the values are not provided for roles or properties that have a multiplicity of at least one, you won't be able to modify the Partition property until you do provide legal values.</remarks>
		/// <param name="store">Store where the NamedElementReferencesClrAttributes is to be created.</param>
		/// <param name="roleAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.RoleAssignment"/> that describes the relationship of the new instance with existing instances.</param>
		/// <param name="propertyAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.PropertyAssignment"/> that specifies the initial values for properties of the new element. Properties not included have their default values assigned.</param>
		public NamedElementReferencesClrAttributes(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				this((store != null ? store.DefaultPartition : null), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesClrAttributes"/>.
		/// </summary>
		/// <remarks>If the values are not provided for roles or properties that have a multiplicity of at least one, you won't be able to modify the Partition property until you do provide legal values.</remarks>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> where the NamedElementReferencesClrAttributes is to be created.</param>
		/// <param name="roleAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.RoleAssignment"/> that describes the relationship of the new instance with existing instances.</param>
		public NamedElementReferencesClrAttributes(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				this(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="NamedElementReferencesClrAttributes"/>.
		/// </summary>
		/// <remarks>If the values are not provided for roles or properties that have a multiplicity of at least one, you won't be able to modify the Partition property until you do provide legal values.</remarks>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> where the NamedElementReferencesClrAttributes is to be created.</param>
		/// <param name="roleAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.RoleAssignment"/> that describes the relationship of the new instance with existing instances.</param>
		/// <param name="propertyAssignments">A list of <see cref="global::Microsoft.VisualStudio.Modeling.PropertyAssignment"/> that specifies the initial values for properties of the new element. Properties not included have their default values assigned.</param>
		public NamedElementReferencesClrAttributes(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Role NamedElement
		
		/// <summary>
		/// Getter and setter for the NamedElement role property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes/NamedElement.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes/NamedElement.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="ClrAttributes", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany, PropertyDisplayNameKey="LannoTo.ORDesigner.NamedElementReferencesClrAttributes/NamedElement.PropertyDisplayName")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("d78d2780-77d5-41ad-b921-271927814007")]
		internal virtual global::LannoTo.ORDesigner.NamedElement NamedElement
		{
			// The player is read from the store on each access.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The cast assumes the source end holds a NamedElement; the role id selects that
				// end.
				return ((global::LannoTo.ORDesigner.NamedElement)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.NamedElementDomainRoleId)));
			}
			// Assigning a new player moves this link to another NamedElement; the ClrAttribute end
			// is unchanged.
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Only the NamedElement end is replaced, because this role id is passed.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.NamedElementDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the NamedElement instances targeted by all the NamedElementReferencesClrAttributes targeting the given ClrAttribute.
		/// </summary>
		/// <param name="element">Specified ClrAttribute.</param>
		/// <returns>List of NamedElement instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.NamedElement> GetNamedElements(global::LannoTo.ORDesigner.ClrAttribute element)
		{
			// Builds a new collection over the ClrAttribute's role on each call. The role is
			// ZeroMany, so the result may be empty but is never null.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.NamedElement>(element, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId);
		}
		#endregion
		#region Role ClrAttribute
		
		/// <summary>
		/// Getter and setter for the ClrAttribute role property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes/ClrAttribute.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes/ClrAttribute.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("LannoTo.ORDesigner.NamedElementReferencesClrAttributes/ClrAttribute.Category", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="NamedElements", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany, PropertyDisplayNameKey="LannoTo.ORDesigner.NamedElementReferencesClrAttributes/ClrAttribute.PropertyDisplayName")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("e2cb3483-a3b6-4421-97e7-2120e026aa0e")]
		internal virtual global::LannoTo.ORDesigner.ClrAttribute ClrAttribute
		{
			// The player is read from the store on each access.
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The cast assumes the target end holds a ClrAttribute; the role id selects that
				// end.
				return ((global::LannoTo.ORDesigner.ClrAttribute)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId)));
			}
			// Assigning a new player moves this link to another ClrAttribute; the NamedElement end
			// is unchanged.
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Only the ClrAttribute end is replaced, because this role id is passed.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the ClrAttribute instances targeted by all the NamedElementReferencesClrAttributes targeting the given NamedElement.
		/// </summary>
		/// <param name="element">Specified NamedElement.</param>
		/// <returns>List of ClrAttribute instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.ClrAttribute> GetClrAttributes(global::LannoTo.ORDesigner.NamedElement element)
		{
			// Builds a new collection over the NamedElement's role on each call. Passing the
			// NamedElement role id gives its ClrAttributes, not other NamedElements.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::LannoTo.ORDesigner.ClrAttribute>(element, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.NamedElementDomainRoleId);
		}
		#endregion
		#region GetLink methods
		
		/// <summary>
		/// Gets the NamedElementReferencesClrAttributes relationships with the given NamedElement instance.
		/// </summary>
		/// <param name="namedElementInstance">NamedElement instance that relates ClrAttribute.</param>
		/// <returns>Read-only collection of NamedElementReferencesClrAttributes instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes> GetLinksToClrAttributes(global::LannoTo.ORDesigner.NamedElement namedElementInstance)
		{
			// Both ends are ZeroMany, so every link is returned as is and an element with no
			// attributes gives an empty collection.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes>(namedElementInstance, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.NamedElementDomainRoleId);
		}
		
		/// <summary>
		/// Gets the NamedElementReferencesClrAttributes relationships with the given ClrAttribute instance.
		/// </summary>
		/// <param name="clrAttributeInstance">ClrAttribute instance that relates NamedElement.</param>
		/// <returns>Read-only collection of NamedElementReferencesClrAttributes instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes> GetLinksToNamedElements(global::LannoTo.ORDesigner.ClrAttribute clrAttributeInstance)
		{
			// Returns all links where the ClrAttribute plays the target role; the result is empty
			// when none exist.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes>(clrAttributeInstance, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId);
		}
		#endregion
		#region GetLinks methods
		
		/// <summary>
		/// Gets the NamedElementReferencesClrAttributes relationship between a given NamedElement and a given ClrAttribute.
		/// </summary>
		/// <param name="source">NamedElement that plays the role of the source in the relationship.</param>
		/// <param name="target">ClrAttribute that plays the role of the target in the relationship.</param>
		/// <returns>Read-only collection of NamedElementReferencesClrAttributes instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::System.Collections.ObjectModel.ReadOnlyCollection<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes> GetLinks(global::LannoTo.ORDesigner.NamedElement source, global::LannoTo.ORDesigner.ClrAttribute target)
		{
			// Matches go into a fresh list, so the result is a snapshot of the store at the time
			// of the call.
			global::System.Collections.Generic.List<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes> returnCollection = new global::System.Collections.Generic.List<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes>();
			// Only the source's links are scanned; the target's own links are never queried.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes> linksList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes>(source, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.NamedElementDomainRoleId);
			// For example, if the source has three links and two of them point at target, both of
			// those two are returned.
			foreach (global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes linkElement in linksList)
			{
				// target must not be null, because Equals is called on it.
				if (target.Equals(linkElement.ClrAttribute))
				{
					returnCollection.Add(linkElement);
				}
			}
			// The list is wrapped read-only so callers cannot change the result.
			return returnCollection.AsReadOnly();
		}
		
		/// <summary>
		/// Gets the NamedElementReferencesClrAttributes relationship between a given NamedElement and a given ClrAttribute.
		/// </summary>
		/// <param name="source">NamedElement that plays the role of the source in the relationship.</param>
		/// <param name="target">ClrAttribute that plays the role of the target in the relationship.</param>
		/// <returns>NamedElementReferencesClrAttributes instance.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		internal static global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes GetLink(global::LannoTo.ORDesigner.NamedElement source, global::LannoTo.ORDesigner.ClrAttribute target)
		{
			// Same scan as GetLinks, but it stops at the first match.
			global::System.Collections.Generic.IList<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes> linksList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes>(source, global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes.NamedElementDomainRoleId);
			foreach (global::LannoTo.ORDesigner.NamedElementReferencesClrAttributes linkElement in linksList)
			{
				// target must not be null, because Equals is called on it.
				if (target.Equals(linkElement.ClrAttribute))
				{
					// Returns the first match in store order; further links between the same pair
					// are not reported.
					return linkElement;
				}
			}
			// null means no link joins this NamedElement to this ClrAttribute.
			return null;
		}
		#endregion
	}
}
