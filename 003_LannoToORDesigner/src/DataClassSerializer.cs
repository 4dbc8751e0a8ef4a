/*
 * A concrete subclass of DataClassSerializerBase that adds no members of its own, so all its
 * behavior comes from the base class.
 */
namespace LannoTo.ORDesigner
{

	internal class DataClassSerializer : DataClassSerializerBase
	{
		public DataClassSerializer() : base()
		{
		}
	}
}
