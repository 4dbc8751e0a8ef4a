/*
 * Supplies the NHibernate cascade choices for an association property, as two parallel arrays in
 * which the same index pairs a display name with the value written out (for example
 * "AllDeleteOrphan" with "all-delete-orphan"). GetNames and GetValues pick their arrays by the
 * same rules, so a name and a value chosen by one index always match. The full six-entry list is
 * used for the collection side of one-to-many and for many-to-many. A shorter four-entry list
 * without the orphan options is used for one-to-one and the single side of one-to-many.
 */
namespace LannoTo.ORDesigner.UI {
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using LannoTo.ORDesigner.Properties;

	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Are original.")]
	internal class NHCascadeConverter : LanguageDependentConverter {
		private const string All = "All";
		private const string AllDeleteOrphan = "AllDeleteOrphan";
		private const string DeleteOrphan = "DeleteOrphan";
		private const string Delete = "Delete";
		private const string SaveUpdate = "SaveUpdate";

		private static readonly string[] allNames = new string[] { All, AllDeleteOrphan, Delete, DeleteOrphan, Properties.UIStrings.None, SaveUpdate };
		private static readonly string[] allValues = new string[] { "all", "all-delete-orphan", "delete", "delete-orphan", "none", "save-update" };

		/// <summary>
		/// Refers to the same array as allNames, so changing an entry here also changes it for
		/// every other case that uses allNames.
		/// </summary>
		private readonly string[] oneToManyNames = allNames;

		private readonly string[] oneToManyValues = allValues;

		private static readonly string[] oneToOneNames = new string[] { All, Delete, Properties.UIStrings.None, SaveUpdate };

		private static readonly string[] oneToOneValues = new string[] { "all", "delete", "none", "save-update" };

		private string[] manyToManyNames = allNames;

		private string[] manyToManyValues = allValues;

		public string[] manyToOneNames = oneToOneNames;
		public string[] manyToOneValues = oneToOneValues;

		protected override string[] GetNames(ITypeDescriptorContext context) {
			if (context.Instance is AssociationProperty) {
				AssociationProperty property = (AssociationProperty)context.Instance;
				// The reverse association wins when both are set, so a property with a reverse
				// link is judged by that link's cardinality.
				Association association = property.ReverseAssociation ?? property.ForwardAssociation;
				if (association.Cardinality == CardinalityEnum.OneToMany) {
					// With a one-to-many reverse link the property gets all six options; if only a
					// forward one-to-many link is found, it gets the four options with no orphan
					// delete.
					if (association == property.ReverseAssociation)
						return oneToManyNames;
					return manyToOneNames;
				}
				if (association.Cardinality == CardinalityEnum.OneToOne)
					return oneToOneNames;
			}

			return allNames;
		}

		/// <summary>
		/// True limits the property to the listed values, so free text cannot be typed in.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			return true;
		}

		protected override object[] GetValues(ITypeDescriptorContext context) {
			if (context.Instance is AssociationProperty) {
				AssociationProperty property = (AssociationProperty)context.Instance;
				Association association = property.ReverseAssociation ?? property.ForwardAssociation;
				if (association.Cardinality == CardinalityEnum.OneToMany) {
					if (association == property.ReverseAssociation)
						return oneToManyValues;
					return manyToOneValues;
				}
				if (association.Cardinality == CardinalityEnum.OneToOne)
					return oneToOneValues;
			}

			return allValues;
		}
	}
}
