/*
 * Declares a serializer class whose only member is a public parameterless constructor.
 */
using System.Xml.Schema;

namespace LannoTo.VSDesigner.DataSource
{
	internal class DataSourceXmlSerializer
	{
		public DataSourceXmlSerializer() { }
	}
}
