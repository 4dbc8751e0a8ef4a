namespace LannoTo.ORDesigner.Common {
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// This class is used to provide a general property change rule that
	/// passes property changes on to elements implementing
	/// INotifyElementPropertyChanged and then validates the changed property.
	/// </summary>
	internal class PropertyChangeNotificationUtil {
		/// <summary>
		/// This method is called by the PropertyChangedRule to notify the
		/// changed element and validate the changed property.
		/// </summary>
		internal static void OnPropertyChanged(ElementPropertyChangedEventArgs args) {
			ModelElement element = args.ModelElement;
			// Changes made while a model is being serialized are neither forwarded nor validated.
			if (DesignUtils.IsSerializingTransaction(element))
				return;

			// Elements that implement INotifyElementPropertyChanged hear of every change,
			// including undo, redo and rollback.
			var ane = element as INotifyElementPropertyChanged;
			if (ane != null)
				ane.ElementPropertyChanged(element, new ValueChangedEventArgs(args.DomainProperty.Name, args.DomainProperty.Id, args.OldValue, args.NewValue));

			// Validation is skipped during undo, redo or rollback, so the user is not prompted
			// when a change is only being reverted.
			if (DesignUtils.IsInUndoRedoRollback(element))
				return;

			Validation.ValidateElementPropertyAndPrompt(element, args.DomainProperty.Id, ValidationMode.ValidateConsistency);
		}

		/// <summary>
		/// Fires at local commit for every ModelElement, so this code runs on each property change
		/// in the store.
		/// </summary>
		[RuleOn(typeof(ModelElement), FireTime = TimeToFire.LocalCommit)]
		internal class PropertyChangedRule : ChangeRule {
			public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e) {
				OnPropertyChanged(e);
			}
		}
	}
}
