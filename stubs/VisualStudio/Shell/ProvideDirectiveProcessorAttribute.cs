// Stand-in for Visual Studio's text templating host (Microsoft.VisualStudio.TextTemplating.VSHost):
// the registration attribute of a directive processor, built on the managed package framework's
// RegistrationAttribute. The host finds the processor named in a template's directive through it.
using System;
using Microsoft.VisualStudio.Shell;

namespace Microsoft.VisualStudio.TextTemplating.VSHost
{
    public sealed class ProvideDirectiveProcessorAttribute : RegistrationAttribute
    {
        public ProvideDirectiveProcessorAttribute(Type type, string processorName, string description)
        {
            ProcessorType = type;
            ProcessorName = processorName;
            Description = description;
        }

        public Type ProcessorType { get; private set; }

        public string ProcessorName { get; private set; }

        public string Description { get; private set; }
    }
}
