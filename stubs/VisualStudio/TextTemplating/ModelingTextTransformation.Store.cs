// Stand-in for the DSL Tools' text transformation base (Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation):
// the store the template's model is loaded into, and its validation into the template's errors.
using System;
using System.CodeDom.Compiler;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Microsoft.VisualStudio.TextTemplating.VSHost
{
    public abstract partial class ModelingTextTransformation
    {
        private Store store;

        /// <summary>The store built with the domain models the directive processor added.</summary>
        protected Store Store
        {
            get { return store ?? (store = new Store(null, domainModels.ToArray())); }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (store == null && domainModels.Count > 0)
                store = new Store(null, domainModels.ToArray());
        }

        /// <summary>Validates the store for the '|'-separated categories (open, load, save, menu, custom) and reports the messages as template errors.</summary>
        protected void ValidateStore(string categories, CompilerErrorCollection errors)
        {
            ValidationCategories wanted = ValidationCategories.None;
            foreach (string name in categories.Split(new[] { '|', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                wanted |= (ValidationCategories)Enum.Parse(typeof(ValidationCategories), name, true);
            var controller = new ValidationController();
            if (wanted == ValidationCategories.None || controller.Validate(Store, wanted))
                return;
            foreach (ValidationMessage message in controller.ValidationMessages.Where(m => m.Type != ViolationType.Message))
                errors.Add(new CompilerError(message.File, message.Line, message.Column, message.Code, message.Description) { IsWarning = message.Type == ViolationType.Warning });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && store != null)
            {
                store.Dispose();
                store = null;
            }
            base.Dispose(disposing);
        }
    }
}
