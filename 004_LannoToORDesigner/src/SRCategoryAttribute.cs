/*
 * Provides a property-grid category attribute whose text comes from the designer's resource
 * strings, with the constructor argument used as the resource key.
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
    internal sealed class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category) : base(category)
        {
        }

        /// <summary>
        /// The base attribute calls this to localize the key; a null result leaves the key itself
        /// as the category.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return ResourceStrings.ResourceManager.GetString(value);
        }
    }
}
