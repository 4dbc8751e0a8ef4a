namespace LannoTo.ORDesigner.Common
{
    using System.Data.Linq.SqlClient;
    using Microsoft.VisualStudio.Modeling;

    interface IChangedValues
    {
        object NewValue { get; }
        object OldValue { get; }
    }

    /// <summary>
    /// The typed NewValue and OldValue hide the object-typed ones, so an implementation supplies
    /// both pairs.
    /// </summary>
    interface IChangedValues<T> : IChangedValues
    {
        new T NewValue { get; }
        new T OldValue { get; }
    }

    interface INotifyElementPropertyChanged
    {
        void ElementPropertyChanged(ModelElement element, ValueChangedEventArgs args);
    }

#if DUPLICATE_COPY // the built copy is Common/ITracking.cs
    interface ITracking
    {
        bool Tracking { get; set; }
    }
#endif

    /// <summary>
    /// Validate checks this element. ValidateChildren does the same for ChildElements with the same
    /// mode.
    /// </summary>
    interface IValidate
    {
        void Validate(ValidationMode validationMode);
        void ValidateChildren(ValidationMode validationMode);

        System.Collections.Generic.IEnumerable<Microsoft.VisualStudio.Modeling.ModelElement> ChildElements { get; }
    }
}
