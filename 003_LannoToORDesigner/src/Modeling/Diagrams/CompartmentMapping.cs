using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner.Modeling.Diagrams
{
	/// <summary>
	/// <para>Represents a mapping between the compartments in a model element and the contents of the model element's related compartment shape.</para>
	/// </summary>
	public abstract class CompartmentMapping
	{
		private string compartmentId;

		/// <summary>
		/// Initializes an instance of <see cref="CompartmentMapping"/>.
		/// </summary>
		/// <param name="compartmentId">The ID of the compartment.</param>
		protected CompartmentMapping(string compartmentId)
		{
			this.compartmentId = compartmentId;
		}

		/// <summary>
		/// <para>Initializes a specified instance of <see cref="CompartmentShape"/> using the properties of the current <see cref="CompartmentMapping"/> instance.</para>
		/// </summary>
		/// <param name="compartmentShape">>An instance of <see cref="CompartmentShape"/> to be initialized.</param>
		public void InitializeCompartmentShape(CompartmentShape compartmentShape)
		{
			// A null shape, or a shape without a compartment of this id, is skipped without error.
			if (null != compartmentShape)
			{
				Compartment compartment = compartmentShape.FindCompartment(CompartmentId);
				if (null != compartment)
					InitializeCompartment(compartment);
			}
		}

		/// <summary>
		/// <para>Initializes a specified instance of <see cref="Compartment"/> using the various properties of the current <see cref="CompartmentMapping"/> instance.</para>
		/// </summary>
		/// <param name="compartment">The <see cref="Compartment"/> to be initialized.</param>
		protected abstract void InitializeCompartment(Compartment compartment);

		/// <summary>
		/// <para>Gets or sets the unique identifier of the <see cref="Compartment"/>.</para>
		/// </summary>
		public string CompartmentId
		{
			get
			{
				return this.compartmentId;
			}
			// Changing the id affects only later InitializeCompartmentShape calls; compartments
			// that were already set up keep their settings.
			set
			{
				this.compartmentId = value;
			}
		}
	}
}
