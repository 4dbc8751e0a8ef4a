using System;

using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.CodeDom.Compiler;

using EnvDTE;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using IServiceProvider = System.IServiceProvider;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using LannoTo.VSDesigner.Data.Schema;
using LannoTo.VSDesigner.Data.VS;
using Microsoft.VisualStudio.Shell.Design.Serialization;
using Microsoft.VisualStudio.Shell.Design;
using Microsoft;
using Microsoft.VSDesigner;
namespace LannoTo.VSDesigner
{
    internal class VSDMessageBox
    {
        private const string TypeName = "Microsoft.VSDesigner.VSDMessageBox";        

        private static readonly Type SourceType = Assemblies.VSDesigner.GetType("Microsoft.VSDesigner.VSDMessageBox");

        internal static DialogResult Show(IServiceProvider sp, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            BindingFlags flags = BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic;
            object o = SourceType.InvokeMember("Show",
                      flags,
                      null,
                      null,
                      new object[] { sp, message, caption, buttons, icon }
                      );

            return (DialogResult)o;
        }

        internal static DialogResult Show(IServiceProvider sp, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string helpLink)
        {
            BindingFlags flags = BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic;
            object o = SourceType.InvokeMember("Show",
                      flags,
                      null,
                      null,
                      new object[] { sp, message, caption, buttons, icon, helpLink }
                      );

            return (DialogResult)o;
        }

        internal static DialogResult Show(IServiceProvider sp, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            BindingFlags flags = BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic;
            object o = SourceType.InvokeMember("Show",
                      flags,
                      null,
                      null,
                      new object[] { sp, message, caption, buttons, icon, defaultButton }
                      );

            return (DialogResult)o;
        }

        internal static DialogResult Show(IServiceProvider sp, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string helpLink)
        {
            BindingFlags flags = BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic;
            object o = SourceType.InvokeMember("Show",
                      flags,
                      null,
                      null,
                      new object[] { sp, message, caption, buttons, icon, defaultButton, helpLink }
                      );

            return (DialogResult)o;
        }

    }
}

namespace LannoTo.VSDesigner.Data
{
    public class DSRefType
    {
        private const string TypeName = "Microsoft.VSDesigner.Data.VS.DSRefType";

        public static bool IsDatabase(int type)
        {
            return ((DSRefType.Database & type) != 0);
        }

        public static bool IsDataSourceRoot(int type)
        {
            return ((DSRefType.DataSourceRoot & type) != 0);
        }

        public static bool IsExtended(int type)
        {
            return ((DSRefType.Extended & type) != 0);
        }

        public static bool IsField(int type)
        {
            return ((DSRefType.Field & type) != 0);
        }

        public static bool IsFunction(int type)
        {
            return ((DSRefType.Function & type) != 0);
        }

        public static bool IsPackage(int type)
        {
            return ((DSRefType.Package & type) != 0);
        }

        public static bool IsPackageBody(int type)
        {
            return ((DSRefType.PackageBody & type) != 0);
        }

        public static bool IsQuery(int type)
        {
            return ((DSRefType.Query & type) != 0);
        }

        public static bool IsRelationship(int type)
        {
            return ((DSRefType.Relationship & type) != 0);
        }

        public static bool IsSchemaDiagram(int type)
        {
            return ((DSRefType.SchemaDiagram & type) != 0);
        }

        public static bool IsStoredProcedure(int type)
        {
            return ((DSRefType.StoredProcedure & type) != 0);
        }

        public static bool IsSynonym(int type)
        {
            return ((DSRefType.Synonym & type) != 0);
        }

        public static bool IsTable(int type)
        {
            return ((DSRefType.Table & type) != 0);
        }

        public static bool IsTrigger(int type)
        {
            return ((DSRefType.Trigger & type) != 0);
        }

        public static bool IsView(int type)
        {
            return ((DSRefType.View & type) != 0);
        }

        public const int Database = 2048;
        public const int DataSourceRoot = 0x0010;
        public const int Extended = 0x4000;
        public const int Field = 0x0100;
        public const int Function = 0x1000000;
        public const int Package = 0x2000000;
        public const int PackageBody = 0x4000000;
        public const int Query = 0x0400;
        public const int Relationship = 0x8000000;
        public const int RootAll = 0x4007;
        public const int RootCollection = 0x0001;
        public const int RootMixed = 0x0004;
        public const int RootMultiple = 0x0002;
        public const int RootNull = 0x0000;
        public const int SchemaDiagram = 0x8000;
        public const int StoredProcedure = 0x2000;
        public const int Synonym = 0x800000;
        public const int Table = 0x0200;
        public const int Trigger = 0x1000;
        public const int View = 0x100000;
    }

    internal class DSRef : ReflectObject
    {
        private const string TypeName = "Microsoft.VSDesigner.Data.VS.DSRef";

        internal DSRef(object source)
            : base(source)
        {
        }

        public void Dispose()
        {
            InvokePublicMethod("Dispose", null);
        }

        public DSRefNode GetRootNode()
        {            
            object obj = InvokePublicMethod("GetRootNode", null);
            return new DSRefNode(obj);
        }
    }

    internal class DesignUtil : ReflectObject
    {
        private const string TypeName = "Microsoft.VSDesigner.Data.DesignUtil";

        private static readonly Type SourceType = Assemblies.VSDesigner.GetType("Microsoft.VSDesigner.Data.DesignUtil");

        internal DesignUtil(object sourceObject)
            : base(sourceObject)
        {
        }

        internal static void ReportError(IServiceProvider sp, string errorMessage, Exception er)
        {
           SourceType.InvokeMember("ReportError",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { sp, errorMessage, er }
                      );
        }
        
        internal static void ReportError(IServiceProvider sp, string errorMessage, string helpLink, Exception er)
        {
            SourceType.InvokeMember("ReportError",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { sp, errorMessage, helpLink, er }
                      );
        }

        internal static void ReportErrorFromResources(IServiceProvider sp, string resString, string helpId, Exception er, params object[] resStringArgs)
        {
            SourceType.InvokeMember("ReportErrorFromResources",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { sp, resString, helpId, er, resStringArgs }
                      );
        }                

        public static void SetFontStyles(VsDesignerDialog dialog)
        {
            SourceType.InvokeMember("SetFontStyles",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { dialog }
                      );
        }               

        internal static DialogResult ShowMessage(IServiceProvider sp, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return (DialogResult)SourceType.InvokeMember("ShowMessage",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { sp, message, caption, buttons, icon }
                      );
        }

        internal static DialogResult ShowMessage(IServiceProvider sp, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string helpKeyword)
        {
            return (DialogResult)SourceType.InvokeMember("ShowMessage",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { sp, message, caption, buttons, icon, helpKeyword }
                      );
        }

        internal static DialogResult ShowMessage(IServiceProvider iServiceProvider, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return (DialogResult)SourceType.InvokeMember("ShowMessage",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { iServiceProvider, message, caption, buttons, icon, defaultButton }
                    );
        }

        internal static IServiceProvider GetServiceProviderForProject(IServiceProvider provider, EnvDTE.Project project)
        {
            return (IServiceProvider) SourceType.InvokeMember("GetServiceProviderForProject",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { provider, project }
                      );
        }

        internal static CodeDomProvider GetCodeDomProvider(IServiceProvider provider, EnvDTE.Project project)
        {
            return (CodeDomProvider)SourceType.InvokeMember("GetCodeDomProvider",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { provider, project }
                      );
        }

        internal static bool CheckAgainstList(string s, string[] list)
        {
            return (bool)SourceType.InvokeMember("CheckAgainstList",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { s, list }
                      );
        }

        public static bool NotEmptyAfterTrim(string owner)
        {
           return (bool) SourceType.InvokeMember("NotEmptyAfterTrim",
                       BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public,
                       null,
                       null,
                       new object[] { owner }
                       );
        }

        internal static bool IsWow64()
        {
            return (bool) SourceType.InvokeMember("IsWow64",
                       BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                       null,
                       null,
                       new object[] { }
                       );
        }

        internal static MultiTargetService GetMultiTargetService(EnvDTE.Project targetProject, bool isGlobalDTAR)
        {
            return (MultiTargetService)SourceType.InvokeMember("GetMultiTargetService",
                      BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic,
                      null,
                      null,
                      new object[] { targetProject, isGlobalDTAR }
                      );
        }
    }
}

namespace LannoTo.VSDesigner.Data.Local
{
    internal class LocalDataConnectionManager : ReflectObject
    {
        private const string TypeName = "Microsoft.VSDesigner.Data.Local.LocalDataConnectionManager";

        private static Type SourceType = Assemblies.VSDesigner.GetType("Microsoft.VSDesigner.Data.Local.LocalDataConnectionManager");

        public LocalDataConnectionManager(object sourceObject)
            : base(sourceObject)
        {
        }

        internal void OnLocalDataFileRemoved(EnvDTE.Project project, string filePath)
        {
            InvokeNonePublicMethod("OnLocalDataFileRemoved", new object[] { project, filePath });
        }
    }

    #region extending Vs designer messages

    /// <summary>
    /// The listener class for the Local DB functions.
    /// </summary>
    internal class LocalDataListener : ReflectObject
    {
        /// <summary>
        /// the full defined name of this class on the Designer side .
        /// </summary>
        private const string TypeName = "Microsoft.VSDesigner.Data.Local.LocalDataListener";

        private static readonly Type SourceType = Assemblies.VSDesigner.GetType("Microsoft.VSDesigner.Data.Local.LocalDataListener");

        public LocalDataListener(object sourceObject)
            : base(sourceObject)
        {
        }

        /// <summary>
        /// The last entry point into the local data Configuration dialog to be show by the listener.
        /// </summary>
        public static LocalDataEntryPoint LastEntryPoint
        {
            get
            {
                int retValue = (int)SourceType.InvokeMember("LastEntryPoint",
                    BindingFlags.GetProperty | BindingFlags.Static | BindingFlags.NonPublic,
                    null, null, null);
                return (LocalDataEntryPoint)retValue;
            }
            set
            {
                Type enumType = Assemblies.VSDesigner.GetType("Microsoft.VSDesigner.Data.Local.LocalDataEntryPoint");
                SourceType.InvokeMember("LastEntryPoint",
                    BindingFlags.SetProperty | BindingFlags.Static | BindingFlags.NonPublic,
                    null, null, new object[] { Enum.Parse(enumType, value.ToString()) });
            }
        }

        /// <summary>
        /// Should we create a new dataset for this setting
        /// </summary>
        public bool CreateNewDataset
        {
            get
            {
                return (bool)GetPublicProperty("CreateNewDataset");
            }
            set
            {
                SetPulicProperty("CreateNewDataset", value);
            }
        }

        /// <summary>
        /// Should we add a connection to the server explorer for this setting
        /// </summary>
        public bool AddConnectionToServerExplorer
        {
            get
            {
                return (bool)GetPublicProperty("AddConnectionToServerExplorer");
            }
            set
            {
                SetPulicProperty("AddConnectionToServerExplorer", value);
            }
        }

        /// <summary>
        /// Logs the database file path as a Data Source for a project in the VSDesigner
        /// </summary>
        internal static void LogDataFileInfo(IServiceProvider serviceProvider, EnvDTE.Project project, LocalDataEntryPoint entryPoint, string filePath, bool bringIntoProject)
        {
            BindingFlags flags = BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic;
            object[] PropData = new object[] { serviceProvider, project, (int)entryPoint, filePath, bringIntoProject };
            SourceType.InvokeMember("LogDataFileInfo", flags, null, null, PropData);
        }
    }
    #endregion
}
