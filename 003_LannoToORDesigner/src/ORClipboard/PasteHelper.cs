using LannoTo.ORDesigner.Common;

using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.ORClipboard
{
	/// <summary>
	/// The <see cref="PasteHelper"/> is responsible for managing Copy/Paste
	/// operations
	/// </summary>
	sealed class PasteHelper : TypeAddTracker<Association>
	{
		/// <summary>
		/// Fires at top-level commit, so associations added during a paste are collected before
		/// TransactionCommit names them.
		/// </summary>
		[RuleOn(typeof (Association), FireTime = TimeToFire.TopLevelCommit)]
		internal sealed class AssociationAddRule : TypeAddTracker<Association>.Rule
		{
			/// <summary>
			/// Associations outside any data context are not tracked.
			/// </summary>
			protected override TypeAddTracker<Association> FindStorage(Association obj)
			{
				DataContext dataContext = DiagramUtils.GetDataContext(obj);
				if (dataContext == null)
					return null;
				return dataContext.PasteHelper;
			}
		}

		/// <summary>
		/// Indicate transaction is going to commit
		/// </summary>
		public void TransactionCommit()
		{
			// Outside tracking, nothing was pasted, so existing member names are left unchanged.
			if (Tracking)
			{
				foreach (var item in TrackedObjects)
				{
					item.SetDefaultMemberNames();
				}
			}
		}
		/// <summary>
		/// Getter method for Association between serializing and deserializing
		/// </summary>
		public bool InPaste
		{
			get { return Tracking; }
		}
	}
}
