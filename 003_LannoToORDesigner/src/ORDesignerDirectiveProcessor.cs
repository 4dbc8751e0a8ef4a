/*
 * Exposes a public, parameterless directive processor whose behaviour comes wholly from its base
 * class.
 */
namespace LannoTo.ORDesigner
{
	/// <summary>
	/// DirectiveProcessor class
	/// </summary>
	public sealed class ORDesignerDirectiveProcessor : ORDesignerDirectiveProcessorBase
	{
		public ORDesignerDirectiveProcessor()
		{
		}
	}
}
