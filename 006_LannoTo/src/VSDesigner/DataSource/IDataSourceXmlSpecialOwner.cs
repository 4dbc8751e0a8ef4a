/*
 * Lets an owner read a named special property from an XmlNode and write it to an XmlWriter, using
 * the given serializer.
 */
using System.Xml;

namespace LannoTo.VSDesigner.DataSource
{
    internal interface IDataSourceXmlSpecialOwner
    {
        void ReadSpecialItem(string propertyName, XmlNode xmlNode, DataSourceXmlSerializer serializer);
        void WriteSpecialItem(string propertyName, XmlWriter writer, DataSourceXmlSerializer serializer);
    }
}
