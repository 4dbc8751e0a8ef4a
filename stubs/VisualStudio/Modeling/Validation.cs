// Stand-in for the DSL Tools validation framework (Microsoft.VisualStudio.Modeling.Validation: ValidationController
// running the [ValidationMethod]s of the elements, ValidationContext, messages and observers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling.Validation
{
    [Flags]
    public enum ValidationCategories { None = 0, Open = 1, Save = 2, Menu = 4, Custom = 8, Load = 16 }
    public enum ValidationState { Inherited, Enabled, Disabled }
    public enum ViolationType { Error, Warning, Message }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ValidationStateAttribute : Attribute
    {
        public ValidationStateAttribute(ValidationState state) { ValidationState = state; }
        public ValidationState ValidationState { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ValidationMethodAttribute : Attribute
    {
        public ValidationMethodAttribute(ValidationCategories categories) { Categories = categories; }
        public ValidationCategories Categories { get; }
    }

    public class ValidationMessage
    {
        internal ValidationMessage(ViolationType type, string description, string code, IList<ModelElement> elements)
        {
            Type = type; Description = description; Code = code; ReferencedModelElements = elements.ToList().AsReadOnly();
        }
        public ViolationType Type { get; }
        public string Description { get; }
        public string Code { get; }
        public IList<ModelElement> ReferencedModelElements { get; }
        public string File { get; set; }
        public int Line { get; set; }
        public int Column { get; set; }
        public override string ToString() => Type + " " + Code + ": " + Description;
    }

    public class ValidationContext
    {
        private readonly ValidationController controller;

        internal ValidationContext(ValidationController controller, ValidationCategories categories) { this.controller = controller; Categories = categories; }

        public ValidationCategories Categories { get; }

        public void LogViolation(ViolationType type, string description, string code, params ModelElement[] elements)
        {
            controller.Notify(new ValidationMessage(type, description, code, elements ?? new ModelElement[0]));
        }

        public void LogError(string description, string code, params ModelElement[] elements) => LogViolation(ViolationType.Error, description, code, elements);
    }

    public class ValidationMessageObserver
    {
        protected virtual void OnValidationMessageAdded(ValidationMessage addedMessage) { }
        internal void Added(ValidationMessage m) => OnValidationMessageAdded(m);
    }

    /// <summary>Runs the validation methods of the categories asked for on the elements, and tells the observers.</summary>
    public class ValidationController
    {
        private readonly List<ValidationMessageObserver> observers = new List<ValidationMessageObserver>();
        private readonly List<ValidationMessage> messages = new List<ValidationMessage>();
        public IEnumerable<ValidationMessage> ValidationMessages => messages;


        public void AddObserver(ValidationMessageObserver observer) { if (!observers.Contains(observer)) observers.Add(observer); }
        public void RemoveObserver(ValidationMessageObserver observer) => observers.Remove(observer);

        internal void Notify(ValidationMessage m)
        {
            messages.Add(m);
            foreach (var o in observers.ToList()) o.Added(m);
        }

        public bool Validate(Partition partition, ValidationCategories categories) => Validate(partition.ElementDirectory.AllElements, categories);

        public bool Validate(Store store, ValidationCategories categories) => Validate(store.ElementDirectory.AllElements, categories);

        public bool Validate(ModelElement element, ValidationCategories categories) => Validate(new[] { element }, categories);

        public virtual bool Validate(IEnumerable<ModelElement> elements, ValidationCategories categories)
        {
            messages.Clear();
            var context = new ValidationContext(this, categories);
            foreach (var e in elements.ToList())
            {
                if (e.IsDeleted) continue;
                foreach (var m in MethodsOf(e.GetType(), categories)) m.Invoke(e, new object[] { context });
            }
            return !messages.Any(m => m.Type == ViolationType.Error);
        }

        private static IEnumerable<MethodInfo> MethodsOf(Type type, ValidationCategories categories)
        {
            // A type counts as enabled here only when the ValidationState attribute nearest to it
            // says Enabled, because the attribute allows one instance, so the most derived one
            // hides the rest. A class marked Inherited over an Enabled base therefore has none of
            // its methods run in this stub, whereas the DSL framework takes Inherited to mean the
            // base class's state.
            if (!type.GetCustomAttributes<ValidationStateAttribute>(true).Any(a => a.ValidationState == ValidationState.Enabled)) yield break;
            for (var t = type; t != null && t != typeof(ModelElement); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var a = m.GetCustomAttribute<ValidationMethodAttribute>();
                    if (a != null && (a.Categories & categories) != 0 && m.GetParameters().Length == 1) yield return m;
                }
            }
        }
    }
}
