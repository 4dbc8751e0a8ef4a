/*
 * Adds a validation rule to DataContextProperty that logs an error when the property has no linked
 * DataClass.
 */
namespace LannoTo.ORDesigner
{
    using LannoTo.CodeGenerator.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Validation;

    internal partial class DataContextProperty : IDataContextProperty
    {
        /// <summary>
        /// Runs on menu-triggered validation, on open and on save, and logs code DSL0001 against
        /// this element with a resource message formatted from the class name, the property name
        /// and the missing role name.
        /// </summary>
        [ValidationMethod(ValidationCategories.Menu | ValidationCategories.Open | ValidationCategories.Save)]
        private void ValidateDataContextPropertyMultiplicity(ValidationContext context)
        {
            if (DataClass == null)
            {
                context.LogError(
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"),
                                  "DataContextProperty", Name, "DataClass"),
                    "DSL0001", this);
            }
        }
    }
}
