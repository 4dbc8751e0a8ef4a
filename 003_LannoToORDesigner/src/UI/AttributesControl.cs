namespace LannoTo.ORDesigner.UI
{
	using System.Windows.Forms;

	using LannoTo.VSDesigner.Data;
	using LannoTo.VSDesigner.Data.Schema;

	using LannoTo.ORDesigner.Common;

	using VisualStudio = Microsoft.VisualStudio.VirtualTreeGrid;
	using System.ComponentModel.Design;

	/// <summary>
	/// Three outcomes so callers can tell an ignored key from one that was consumed and also
	/// changed state.
	/// </summary>
	internal enum ProcessKeyReturn { NotHandled, KeyHandledNoAction, KeyHandledActionOccurred }

#if DUPLICATE_COPY // the built copy is UI/AttributeBranch.cs
	internal delegate void NewAttributeCreatedEvent();
#endif

	internal enum NavigationDirection
	{
		None,
		Up,
		Down,
		Left,
		Right
	}
}
