/*
 * Summary and longer description text attached to a model node.
 */
namespace LannoTo.CodeGenerator.Linq
{
	// http://msdn2.microsoft.com/en-us/library/b2s063f7.aspx
	public interface IDocumentation
	{
		string Summary
		{
			get;
		}

		string LongDescription
		{
			get ;
		}
	}
}
