// Stand-in for the DSL Tools' text transformation base (Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation):
// the base class of templates run with a modeling directive processor; the T4 engine itself is Mono.TextTemplating.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.VisualStudio.TextTemplating.VSHost
{
    public abstract partial class ModelingTextTransformation : TextTransformation
    {
        private readonly List<Type> domainModels = new List<Type>();

        /// <summary>Adds a domain model to the ones the template's store is built with (called by the directive processor's code).</summary>
        protected void AddDomainModel(Type domainModelType)
        {
            if (!domainModels.Contains(domainModelType))
                domainModels.Add(domainModelType);
        }

        /// <summary>A path relative to the model file, made relative to the template file.</summary>
        public static string ConvertModelRelativePathToTemplateRelativePath(string modelPath, string templatePath, string path)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path))
                return path;
            string full = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(modelPath)), path));
            var templateFolder = new Uri(Path.GetDirectoryName(Path.GetFullPath(templatePath)) + Path.DirectorySeparatorChar);
            return Uri.UnescapeDataString(templateFolder.MakeRelativeUri(new Uri(full)).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
