// Stand-in for the pieces of Visual Studio's data designer package (Microsoft.VSDesigner) that the
// designer compiles against or reaches by reflection through its LannoTo.VSDesigner wrappers.
using System;
using System.CodeDom;
using System.Collections.Generic;
using EnvDTE;

namespace Microsoft.VSDesigner
{
    /// <summary>Marks the assembly that carries the data designer's types.</summary>
    public static class DesignerUtil
    {
    }

    /// <summary>The designer's view of the target framework of a project.</summary>
    public class MultiTargetService
    {
    }
}

namespace Microsoft.VSDesigner.VSDesignerPackage
{
    [Flags]
    public enum ConnectionLocation
    {
        None = 0,
        DesignTime = 1,
        AppConfig = 2,
        SettingsFile = 4,
        Unknown = 8
    }

    /// <summary>A connection known to the project (settings, app.config) or to Server Explorer.</summary>
    public class DataConnection
    {
        public DataConnection(string name, string providerName, string designTimeConnectionString, string runTimeConnectionString)
            : this(name, null, providerName, designTimeConnectionString, runTimeConnectionString, null, ConnectionLocation.Unknown)
        {
        }

        public DataConnection(string name, string objectName, string providerName, string designTimeConnectionString,
            string runTimeConnectionString, CodePropertyReferenceExpression propertyReference, ConnectionLocation location)
        {
            Name = name;
            ObjectName = objectName;
            ProviderName = providerName;
            DesignTimeConnectionString = designTimeConnectionString;
            RunTimeConnectionString = runTimeConnectionString;
            PropertyReference = propertyReference;
            Location = location;
        }

        public string Name { get; set; }
        public string ObjectName { get; set; }
        public string ProviderName { get; set; }
        public string DesignTimeConnectionString { get; set; }
        public string RunTimeConnectionString { get; set; }
        public CodePropertyReferenceExpression PropertyReference { get; set; }
        public ConnectionLocation Location { get; set; }
    }

    /// <summary>The connections of a project and of Server Explorer.</summary>
    [System.Runtime.InteropServices.Guid("620bfac9-f393-4681-bdd4-5b077d92ec5b")]
    public interface IGlobalConnectionService
    {
        DataConnection[] GetConnections(IServiceProvider serviceProvider, Project project);
        void AddConnectionToAppSettings(IServiceProvider serviceProvider, Project project, DataConnection connection);
        void UpdateConnectionInAppSettings(IServiceProvider serviceProvider, Project project, DataConnection oldConnection, DataConnection newConnection);
        void AddConnectionToServerExplorer(IServiceProvider serviceProvider, DataConnection connection);
        bool IsValidPropertyName(IServiceProvider serviceProvider, Project project, string propertyName);
    }

    /// <summary>The package's service provider, set by the host when the package is sited.</summary>
    public static class VSDesignerPackage
    {
        public static IServiceProvider ServiceProvider { get; set; }
    }

    internal static class AppSettingsHelper
    {
        /// <summary>Renames the root namespace in a settings property reference (OldNs.Properties.Settings.Default).</summary>
        internal static bool ReplaceRootNamespace(CodePropertyReferenceExpression reference, string oldNamespace, string newNamespace)
        {
            var target = reference.TargetObject as CodePropertyReferenceExpression;
            var type = (target != null ? target.TargetObject : reference.TargetObject) as CodeTypeReferenceExpression;
            if (type == null || string.IsNullOrEmpty(oldNamespace) || !type.Type.BaseType.StartsWith(oldNamespace + "."))
                return false;
            type.Type = new CodeTypeReference(newNamespace + type.Type.BaseType.Substring(oldNamespace.Length), type.Type.Options);
            return true;
        }
    }
}

namespace Microsoft.VSDesigner.Data
{
    using System.CodeDom.Compiler;

    internal static class DesignUtil
    {
        private const string VBProjectKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";

        /// <summary>The code provider of the project's language: Visual Basic for a VB project, C# otherwise.</summary>
        internal static CodeDomProvider GetCodeDomProvider(IServiceProvider provider, Project project)
        {
            bool vb = project != null && string.Equals(project.Kind, VBProjectKind, StringComparison.OrdinalIgnoreCase);
            return CodeDomProvider.CreateProvider(vb ? "VisualBasic" : "CSharp");
        }

        /// <summary>The host serves every project from its one service provider.</summary>
        internal static IServiceProvider GetServiceProviderForProject(IServiceProvider provider, Project project)
        {
            return provider;
        }
    }

    public static class DataDesignUtil
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        /// <summary>Whether an operation begun at start has run past the designer's time limit.</summary>
        public static bool IsTimeout(DateTime start)
        {
            return DateTime.Now - start >= Timeout;
        }
    }
}

namespace Microsoft.VSDesigner.Interop
{
    /// <summary>The help service the designer's dialogs ask to show a topic.</summary>
    public interface IVsHelp
    {
        void DisplayTopicFromF1Keyword(string keyword);
    }
}

namespace Microsoft.VSDesigner.Common
{
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>Shows the data designer's errors: through the host's IUIService, or a message box without one.</summary>
    internal static class ErrorReport
    {
        private const string Caption = "Microsoft Visual Studio";

        internal static bool IsUserCanelException(Exception er)
        {
            var checkout = er as CheckoutException;
            return er is OperationCanceledException || (checkout != null && checkout.ErrorCode == CheckoutException.Canceled.ErrorCode);
        }

        internal static void ShowError(IServiceProvider serviceProvider, string errorMsg, string errorTitleSRId, string helpId, Exception er)
        {
            ShowError2(serviceProvider, errorMsg, Caption, helpId, er);
        }

        internal static void ShowError2(IServiceProvider serviceProvider, string errorMsg, string errorTitle, string helpId, Exception er)
        {
            if (IsUserCanelException(er))
                return;
            var ui = serviceProvider == null ? null : serviceProvider.GetService(typeof(IUIService)) as IUIService;
            if (ui != null)
                ui.ShowMessage(errorMsg, errorTitle, MessageBoxButtons.OK);
            else
                MessageBox.Show(errorMsg, errorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal static void ShowInternalException(IServiceProvider serviceProvider, Exception er)
        {
            ShowError2(serviceProvider, er.Message, Caption, null, er);
        }
    }
}
