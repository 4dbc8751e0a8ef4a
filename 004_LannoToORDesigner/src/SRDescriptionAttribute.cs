/*
 * Provides a description attribute whose constructor argument is a resource key, replaced by the
 * matching resource string the first time Description is read.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = System.IServiceProvider;
using System.Text;
using System.ComponentModel;
using Microsoft.Win32;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.DslPackage;

namespace LannoTo.ORDesigner
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class SRDescriptionAttribute : DescriptionAttribute
    {
        private bool replaced;

        public SRDescriptionAttribute(string description) : base(description)
        {
        }

        public override string Description
        {
            get
            {
                // The replaced flag limits the lookup to one call, and later reads return the
                // stored text; a key with no resource gives a null description.
                if (!replaced)
                {
                    DescriptionValue = ResourceStrings.ResourceManager.GetString(base.Description);
                    replaced = true;
                }
                return base.Description;
            }
        }
    }
}
