using System;
using Microsoft.VisualStudio.Modeling.Shell;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// The designer's command set: the modeling commands and the designer's own document view.
    /// </summary>
    internal abstract class ORDesignerCommandSetBase : CommandSetLibrary
    {
        protected ORDesignerCommandSetBase(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        /// <summary>The active designer view, or null when the active document is not a model.</summary>
        internal ORDesignerDocView CurrentORDesignerDocView
        {
            get { return CurrentDocView as ORDesignerDocView; }
        }
    }

    /// <summary>
    /// A command set whose single selection its commands can read.
    /// </summary>
    internal abstract class CommandSetLibrary : CommandSet
    {
        protected CommandSetLibrary(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        internal new object SingleSelection
        {
            get { return base.SingleSelection; }
        }
    }
}
