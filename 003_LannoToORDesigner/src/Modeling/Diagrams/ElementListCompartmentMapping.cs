using System;
using System.Collections;
using System.Reflection;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner.Modeling.Diagrams
{
	/// <summary>
	/// <para>Represents a mapping between an instance of <see cref="ElementListCompartment"/> and the contents of an <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> enumeration.</para>
	/// </summary>
	public class ElementListCompartmentMapping : CompartmentMapping
	{
		private System.Guid defaultDomainClassId;
		private global::Microsoft.VisualStudio.Modeling.Diagrams.ElementListGetter elementListGetter;
		private global::Microsoft.VisualStudio.Modeling.Diagrams.DisplayImageGetter imageGetter;
		private global::Microsoft.VisualStudio.Modeling.Diagrams.PropertyElementGetter propertyElementGetter;
		private System.Guid propertyId;
		private global::Microsoft.VisualStudio.Modeling.Diagrams.DisplayStringGetter stringGetter;

		/// <summary>
		/// <para>Initializes an instance of <see cref="ElementListCompartmentMapping"/>.</para>
		/// </summary>
		/// <param name="compartmentId">The ID of the <see cref="ElementListCompartment"/>.</param>
		/// <param name="domainClassId">The <see cref="Guid"/> of the default <see cref="Microsoft.VisualStudio.Modeling.DomainClassInfo"/> used to create new instances in the original enumeration</param>
		/// <param name="elementListGetter">A callback used to retrieve the enumeration of items to place in the <see cref="ElementListCompartment"/>.</param>
		/// <param name="stringGetter">The callback used to generate the display string for items in the enumeration.</param>
		/// <param name="imageGetter">The callback used to generate the display image for items in the enumeration.</param>
		public ElementListCompartmentMapping(string compartmentId, Guid domainClassId, ElementListGetter elementListGetter, global::Microsoft.VisualStudio.Modeling.Diagrams.DisplayStringGetter stringGetter, DisplayImageGetter imageGetter)
			: base(compartmentId)
		{
			// This overload leaves propertyId as Guid.Empty and propertyElementGetter as null, and
			// both are applied to the compartment that way.
			this.defaultDomainClassId = domainClassId;
			this.elementListGetter = elementListGetter;
			this.imageGetter = imageGetter;
			this.stringGetter = stringGetter;
		}

		/// <summary>
		/// Initializes an instance of <see cref="ElementListCompartmentMapping"/>.
		/// </summary>
		/// <param name="compartmentId">The ID of the compartment.</param>
		/// <param name="propertyId">The ID of the property which identifies the property for which the compartment is displayed.</param>
		/// <param name="domainClassId">The <see cref="Guid"/> of the default <see cref="Microsoft.VisualStudio.Modeling.DomainClassInfo"/> used to create new instances in the original enumeration</param>
		/// <param name="elementListGetter">The callback used to retrieve the enumeration of items to place in the <see cref="ElementListCompartment"/>.</param>
		/// <param name="propertyElementGetter">The callback used to retrieve the <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement "/> to which a specific property applies.</param>
		/// <param name="stringGetter">The callback used to generate the display string for items in the enumeration.</param>
		/// <param name="imageGetter">The callback used to generate the display image for items in the enumeration.</param>
		public ElementListCompartmentMapping(string compartmentId, Guid propertyId, Guid domainClassId, global::Microsoft.VisualStudio.Modeling.Diagrams.ElementListGetter elementListGetter, global::Microsoft.VisualStudio.Modeling.Diagrams.PropertyElementGetter propertyElementGetter, global::Microsoft.VisualStudio.Modeling.Diagrams.DisplayStringGetter stringGetter, DisplayImageGetter imageGetter)
			: base(compartmentId)
		{
			this.propertyId = propertyId;
			this.defaultDomainClassId = domainClassId;
			this.elementListGetter = elementListGetter;
			this.propertyElementGetter = propertyElementGetter;
			this.imageGetter = imageGetter;
			this.stringGetter = stringGetter;
		}

		/// <inheritdoc />
		protected override void InitializeCompartment(Compartment compartment)
		{
			// Nothing happens unless the compartment sits in a CompartmentShape and is an
			// ElementListCompartment.
			CompartmentShape compartmentShape = compartment.ParentShape as CompartmentShape;
			if (null != compartmentShape)
			{
				ElementListCompartment elementListCompartment = compartment as ElementListCompartment;
				if (null != elementListCompartment)
				{
					elementListCompartment.DisplayPropertyId = this.PropertyId;
					elementListCompartment.ItemDisplayNameGetter = this.stringGetter;
					elementListCompartment.PropertyElementGetter = this.propertyElementGetter;
					elementListCompartment.ItemDisplayImageGetter = this.imageGetter;
					// The default creation class is looked up in the store each time this runs, so
					// the id must be registered in that store's domain data.
					elementListCompartment.DefaultCreationDomainClass = elementListCompartment.Store.DomainDataDirectory.FindDomainClass(this.DefaultDomainClassId);
					// The item list comes from the model element behind the parent shape, not from
					// the compartment itself. A null getter throws here.
					IList items = this.elementListGetter(((global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement)compartmentShape).ModelElement);
					// Items is set through reflection because the compartment offers no public way
					// to assign it here.
					PropertyInfo propertyInfo = typeof(ElementListCompartment).GetProperty("Items");
					propertyInfo.SetValue(elementListCompartment, items, null);
					// The size is updated before redrawing so the shape resizes to the new item
					// count.
					elementListCompartment.UpdateSize();
					elementListCompartment.Invalidate();
				}
			}
		}

		/// <summary>
		/// The ID of a <see cref="Microsoft.VisualStudio.Modeling.DomainClassInfo"/> used to create new instances in the original enumeration.
		/// </summary>
		public System.Guid DefaultDomainClassId
		{
			get
			{
				return this.defaultDomainClassId;
			}
		}

		/// <summary>
		/// <para>Gets or sets the callback used to retrieve the enumeration of items to place in the <see cref="ElementListCompartment"/>.</para>
		/// </summary>
		public global::Microsoft.VisualStudio.Modeling.Diagrams.ElementListGetter ElementListGetter
		{
			get
			{
				return this.elementListGetter;
			}
			set
			{
				this.elementListGetter = value;
			}
		}

		/// <summary>
		/// <para>Gets or sets the callback used to generate the display image for items in the enumeration.</para>
		/// </summary>
		public global::Microsoft.VisualStudio.Modeling.Diagrams.DisplayImageGetter ImageGetter
		{
			get
			{
				return this.imageGetter;
			}
			set
			{
				this.imageGetter = value;
			}
		}

		/// <summary>
		/// <para>Gets or sets the callback used to retrieve the <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> to which a specific property applies.</para>
		/// </summary>
		public global::Microsoft.VisualStudio.Modeling.Diagrams.PropertyElementGetter PropertyElementGetter
		{
			get
			{
				return this.propertyElementGetter;
			}
			set
			{
				this.propertyElementGetter = value;
			}
		}

		/// <summary>
		/// The ID of a property which identifies the property for which the compartment is displayed.
		/// </summary>
		public global::System.Guid PropertyId
		{
			get
			{
				return this.propertyId;
			}
		}

		/// <summary>
		/// <para>Gets or sets the callback used to generate the display string for items in the enumeration.</para>
		/// </summary>
		public global::Microsoft.VisualStudio.Modeling.Diagrams.DisplayStringGetter StringGetter
		{
			get
			{
				return this.stringGetter;
			}
			set
			{
				this.stringGetter = value;
			}
		}
	}
}
