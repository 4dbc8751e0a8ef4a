/*
 * Declares factories that create provider information and schema servers from a design-time
 * connection string and a provider name.
 */
namespace LannoTo.ORDesigner.VSDesignerWrap
{
	using LannoTo.VSDesigner.Data;
	using LannoTo.VSDesigner.Data.Schema;

	internal interface ISchemaServerUtil
	{
		#region Methods 

		IManagedProviderInfo CreateIManagedProviderInfo(string DesigntimeConnectionString, string Provider);
		IDBSchemaServer CreateMetadata(string DesigntimeConnectionString, string Provider);
		/// <summary>
		/// This overload takes a configuration context in place of a connection string.
		/// </summary>
		IDBSchemaServer CreateMetadata(ConfigurationContext c, string provider);

		#endregion
	}
}
