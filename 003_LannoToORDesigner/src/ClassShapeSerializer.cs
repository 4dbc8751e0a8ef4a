using System.Diagnostics;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Serializer for ClassShape: the shape of a data class, with its bounds and subject, in the .diagram file.
	/// </summary>
	internal class ClassShapeSerializer : CompartmentShapeSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "classShape";
			}
		}
	}

	/// <summary>
	/// Serializer for AssociationConnector: the connector of an association, with its two end shapes.
	/// </summary>
	internal class AssociationConnectorSerializer : BinaryLinkShapeSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "associationConnector";
			}
		}
	}
}
