using System;
using EnvDTE;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// A project item as a dictionary key: items are the same when their files are.
    /// </summary>
    internal struct ProjectItemIdentifier : IEquatable<ProjectItemIdentifier>
    {
        private readonly string fileName;

        public ProjectItemIdentifier(ProjectItem item)
        {
            fileName = item == null ? string.Empty : item.get_FileNames(0).ToUpperInvariant();
        }

        public bool Equals(ProjectItemIdentifier other)
        {
            return fileName == other.fileName;
        }

        public override bool Equals(object obj)
        {
            return obj is ProjectItemIdentifier && Equals((ProjectItemIdentifier)obj);
        }

        public override int GetHashCode()
        {
            return fileName == null ? 0 : fileName.GetHashCode();
        }
    }
}
