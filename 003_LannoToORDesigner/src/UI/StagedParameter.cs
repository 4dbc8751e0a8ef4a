namespace LannoTo.ORDesigner.UI
{
	using System;

	/// <summary>
	/// Provides a handle to a staged parameter, that is, a
	/// parameter that has not been committed yet. This class
	/// is essentially just a holder for the value and property
	/// name used to match the property on the model.
	/// </summary>
	internal class StagedParameter
	{
		/// <summary>
		/// The name of the property on the model to which
		/// this parameter is associated to.
		/// </summary>
		internal System.String NamedPropertyName;

		/// <summary>
		/// The value of the parameter.
		/// </summary>
		internal System.String ParameterValue;

		/// <summary>
		/// Creates a staged parameter for the given value and model property.
		/// </summary>
		/// <param name="value">The value of the parameter.</param>
		/// <param name="namedProperty">The name of the property on the model.</param>
		public StagedParameter(System.String value, System.String namedProperty)
		{
			// Both values are kept as given, including null; nothing checks that the named
			// property exists on the model until the parameter is committed.
			this.ParameterValue = value;
			this.NamedPropertyName = namedProperty;
		}
	}
}
