// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell): the
// registration attributes a package carries. The package and the host read them in place of the
// registry entries they would write.
using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
    public enum RegistrationMethod
    {
        Default,
        Assembly,
        CodeBase
    }

    public enum VsDockStyle
    {
        none,
        MDI,
        Float,
        Linked,
        Tabbed,
        AlwaysFloat
    }

    public enum ToolWindowOrientation
    {
        none,
        Top,
        Left,
        Right,
        Bottom
    }

    /// <summary>
    /// The library's RegistrationAttribute is abstract, with Register and Unregister methods that
    /// write and remove the package's registry entries through a RegistrationContext; this stub's
    /// body is empty, so none of the attributes built on it writes or removes anything.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public abstract class RegistrationAttribute : Attribute
    {
    }

    /// <summary>The registry root the package's settings live under when the shell names none.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DefaultRegistryRootAttribute : Attribute
    {
        public DefaultRegistryRootAttribute(string root)
        {
            Root = root;
        }

        public string Root { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class PackageRegistrationAttribute : RegistrationAttribute
    {
        public RegistrationMethod RegisterUsing { get; set; }

        public bool UseManagedResourcesOnly { get; set; }
    }

    public sealed class ProvideEditorFactoryAttribute : RegistrationAttribute
    {
        public ProvideEditorFactoryAttribute(Type factoryType, short nameResourceID)
        {
            FactoryType = factoryType;
            NameResourceID = nameResourceID;
        }

        public Type FactoryType { get; private set; }

        public short NameResourceID { get; private set; }

        public __VSEDITORTRUSTLEVEL TrustLevel { get; set; }
    }

    /// <summary>Files with this extension open in the factory's editor.</summary>
    public sealed class ProvideEditorExtensionAttribute : RegistrationAttribute
    {
        public ProvideEditorExtensionAttribute(Type factoryType, string extension, int priority)
        {
            FactoryType = factoryType;
            Extension = extension;
            Priority = priority;
        }

        public Type FactoryType { get; private set; }

        public string Extension { get; private set; }

        public int Priority { get; private set; }
    }

    public sealed class ProvideToolWindowAttribute : RegistrationAttribute
    {
        public ProvideToolWindowAttribute(Type toolType)
        {
            ToolType = toolType;
        }

        public Type ToolType { get; private set; }

        public bool MultiInstances { get; set; }

        public VsDockStyle Style { get; set; }

        public ToolWindowOrientation Orientation { get; set; }

        public string Window { get; set; }
    }

    public sealed class ProvideToolWindowVisibilityAttribute : RegistrationAttribute
    {
        public ProvideToolWindowVisibilityAttribute(Type toolWindow, string commandUIGuid)
        {
            ToolWindow = toolWindow;
            CommandUIGuid = commandUIGuid;
        }

        public Type ToolWindow { get; private set; }

        public string CommandUIGuid { get; private set; }
    }

    /// <summary>An options page, found under "CategoryName.PageName" by the shell.</summary>
    public sealed class ProvideOptionPageAttribute : RegistrationAttribute
    {
        public ProvideOptionPageAttribute(Type pageType, string categoryName, string pageName, short categoryResourceID, short pageNameResourceID, bool supportsAutomation)
        {
            PageType = pageType;
            CategoryName = categoryName;
            PageName = pageName;
            CategoryResourceID = categoryResourceID;
            PageNameResourceID = pageNameResourceID;
            SupportsAutomation = supportsAutomation;
        }

        public Type PageType { get; private set; }

        public string CategoryName { get; private set; }

        public string PageName { get; private set; }

        public short CategoryResourceID { get; private set; }

        public short PageNameResourceID { get; private set; }

        public bool SupportsAutomation { get; private set; }
    }

    public sealed class ProvideMenuResourceAttribute : RegistrationAttribute
    {
        public ProvideMenuResourceAttribute(string resourceID, int version)
        {
            ResourceID = resourceID;
            Version = version;
        }

        public string ResourceID { get; private set; }

        public int Version { get; private set; }
    }

    public sealed class ProvideToolboxItemsAttribute : RegistrationAttribute
    {
        public ProvideToolboxItemsAttribute(int version)
        {
            Version = version;
        }

        public int Version { get; private set; }
    }

    public sealed class ProvideLoadKeyAttribute : RegistrationAttribute
    {
        public ProvideLoadKeyAttribute(string minimumEdition, string productVersion, string productName, string companyName, short resourceId)
        {
            MinimumEdition = minimumEdition;
            ProductVersion = productVersion;
            ProductName = productName;
            CompanyName = companyName;
            ResourceId = resourceId;
        }

        public string MinimumEdition { get; private set; }

        public string ProductVersion { get; private set; }

        public string ProductName { get; private set; }

        public string CompanyName { get; private set; }

        public short ResourceId { get; private set; }
    }
}
