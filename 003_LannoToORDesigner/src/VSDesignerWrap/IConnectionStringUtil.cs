/*
 * Declares connection-string helpers keyed by provider name. They convert between runtime and
 * design-time forms, inspect strings for sensitive content or missing passwords, compare two
 * strings for equivalence, classify providers, and derive display and settings names.
 */
namespace LannoTo.ORDesigner.VSDesignerWrap
{
	using System.Text;

	internal interface IConnectionStringUtil
	{
		#region Methods 

		string ConvertLocalConnection(string ProviderName, string RuntimeConnectionString);
		bool HasSensitiveInfo(string ProviderName, string ConnectionString);
		/// <summary>
		/// Each connection string is paired with its own provider name, so the two strings may come
		/// from different providers.
		/// </summary>
		bool IsEquivalentConnectionStrings(string providerNameA, string connectionStringA, string providerNameB, string connectionStringB);
		bool IsMissingPassword(string ProviderName, string ConnectionString);
		bool IsProviderSqlServer(string ProviderName);
		bool IsValidProvider(string ProviderName);
		/// <summary>
		/// ToDesigntime and ToRuntime convert in opposite directions.
		/// </summary>
		string ToDesigntime(string ProviderName, string RuntimeConnectionString);
		string ToRuntime(string ProviderName, string DesigntimeConnectionString);
		string ToSafeName(string ProviderName, string RuntimeConnectionString);
		/// <summary>
		/// These two name builders return a StringBuilder, so callers can extend the name further.
		/// </summary>
		StringBuilder ToSettingsName(string ProviderName, string RuntimeConnectionString);
		StringBuilder ToSimpleName(string ProviderName, string RuntimeConnectionString);

		#endregion
	}
}
