namespace LannoTo.ORDesigner
{
    using global::Extensibility;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Shell.Interop;
    using System;
    using System.ComponentModel;
    using System.Net;
    using System.Text;
    using System.Windows.Forms;
    using System.Resources;
    using Microsoft.VisualStudio.Data;

#if OLDER_BRAND_CONST // the built copy is 003_LannoToORDesigner/src/Const.cs
    public static class Const
    {
        public const string Company = "LannoTo Team";
        public const string Copyright = "Copyright @ LannoTo Team";
        public const string ProductName = "ORDesigner";
        public const string DesignerFileExtension = "admf";
        public const string L2SDesignerFileExtension = "l2s";
        public const string NHDesignerFileExtension = "nhib";
        public const string LannoToDesignerFileExtension = "admf";
        public const string ProductFullName = "ORDesigner for VS 2010";
        public const string ProductVersion = "2.4.1.10";
        public static string ProductCheckUpdateUrl = "http://www.updates.example/user/lastestversion.ashx";
    }
#endif
 
    public class ORDesignerLoader : IDTExtensibility2
    {
        public ORDesignerLoader()
        {
        }

        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
        {
            // The update check is started before the host objects are cast. If the cast or the
            // package load fails, the check keeps running.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(bw_DoWork);
            worker.RunWorkerAsync();

            _applicationObject = (EnvDTE80.DTE2)application;
            _addInInstance = (EnvDTE.AddIn)addInInst;
            CodeGenerator.ServiceProvider pro = new CodeGenerator.ServiceProvider((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)application);

            IVsShell shellService = pro.GetService(typeof(SVsShell)) as IVsShell;

            if (shellService == null)
                return;

            IVsPackage package;
            Guid packGuid = typeof(ORDesignerPackage).GUID;
            // The package is loaded explicitly by its type GUID so the designer is available as
            // soon as the add-in connects. When no shell service is returned, loading is skipped.
            shellService.LoadPackage(ref packGuid, out package);
        }

        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DateTime lastDate = DateTime.MinValue;
                string date = StringStorage.Read("LastestVisitTime");
                if (!string.IsNullOrEmpty(date))
                    lastDate = DateTime.Parse(date);

                string oldBuild = StringStorage.Read("LastestBuild");
                if (string.IsNullOrEmpty(oldBuild))
                    oldBuild = ApplicationInfo.ProductBuild;

                WebClient webClient = new WebClient();
                // Parse failures, network errors and dialog errors all land in the empty catch
                // below, so nothing here ever reaches the host. A date that no longer parses
                // aborts the whole check, including the counter hit at the end.
                if ((DateTime.Now - lastDate).Days >= 1)
                {
                    byte[] data = webClient.DownloadData(ApplicationInfo.ProductCheckUpdateUrl);
                    string build = Encoding.Default.GetString(data);
                    if (string.Compare(build, oldBuild) > 0)
                    {
                        string message = string.Format(Properties.UIStrings.CheckForUpdateDialogMessage, ApplicationInfo.ProductName, build);
                        var result = Common.DesignUtils.ShowMessageBox(message,
                            Properties.UIStrings.CheckForUpdateDialogTitle, MessageBoxIcon.Information);
                        // The new build is stored only when the user confirms with OK, so
                        // dismissing the dialog any other way shows the same notice again on a
                        // later day.
                        if (result == DialogResult.OK)
                            StringStorage.Write("LastestBuild", build);
                    }
                    // The visit time is written whether or not a newer build was found, which
                    // keeps the server check to at most once a day. It is saved as a
                    // culture-dependent short date without a time, and DateTime.Parse reads it
                    // back using the current culture.
                    StringStorage.Write("LastestVisitTime", DateTime.Now.ToShortDateString());
                }

                // The counter hit runs on every connection, outside the once-a-day check, and is
                // skipped if any earlier step throws.
                webClient.DownloadData(new Uri("http://img.tongji.linezing.com/YOUR_SITE_ID/tongji.gif"));
            }
            catch (Exception)
            {

            }
        }

        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref System.Array custom)
        { 
          
        }

        public void OnAddInsUpdate(ref System.Array custom)
        {
        }

        public void OnStartupComplete(ref System.Array custom)
        {
        }

        public void OnBeginShutdown(ref System.Array custom)
        {

        }

        private EnvDTE80.DTE2 _applicationObject;
        private EnvDTE.AddIn _addInInstance;
     }
}



#if LOCAL_INTEROP_COPY // served by the Microsoft.VisualStudio.Interop package
namespace Extensibility
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744"), TypeIdentifier]
    public interface IDTExtensibility2
    {
        [DispId(1)]
        void OnConnection([MarshalAs(UnmanagedType.IDispatch), In] object Application, [In] ext_ConnectMode ConnectMode, [MarshalAs(UnmanagedType.IDispatch), In] object AddInInst, [In] ref Array custom);
        [DispId(2)]
        void OnDisconnection([In] ext_DisconnectMode RemoveMode, [In] ref Array custom);
        [DispId(3)]
        void OnAddInsUpdate([In] ref Array custom);
        [DispId(4)]
        void OnStartupComplete([In] ref Array custom);
        [DispId(5)]
        void OnBeginShutdown([In] ref Array custom);
    }

    [Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4"), TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_ConnectMode")]
    public enum ext_ConnectMode
    {
        ext_cm_AfterStartup = 0,
        ext_cm_CommandLine = 3,
        ext_cm_External = 2,
        ext_cm_Solution = 4,
        ext_cm_Startup = 1,
        ext_cm_UISetup = 5
    }

    [Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4"), TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_DisconnectMode")]
    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown = 0,
        ext_dm_SolutionClosed = 3,
        ext_dm_UISetupComplete = 2,
        ext_dm_UserClosed = 1
    }
}
#endif
