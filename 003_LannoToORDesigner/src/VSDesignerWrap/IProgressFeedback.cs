/*
 * Declares a callback through which long operations report progress as an integer percent.
 */
namespace LannoTo.ORDesigner.VSDesignerWrap
{
	internal interface IProgressFeedback
	{
		#region Methods 

		void SetProgress(int Percent);

		#endregion
	}
}
