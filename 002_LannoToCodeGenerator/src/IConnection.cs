/*
 * Connection settings: connection string, provider, mode, and the names of a settings object and
 * property.
 */
namespace LannoTo.CodeGenerator.Linq {
	public interface IConnection : INode{
        string ConnectionString
		{
			get;
		}

		string Provider
		{
			get;
		}

		ConnectionMode Mode
		{
			get;
		}

        string SettingsObjectName
		{
			get;
		}

		string SettingsPropertyName
		{
			get;
		}
	}
}
