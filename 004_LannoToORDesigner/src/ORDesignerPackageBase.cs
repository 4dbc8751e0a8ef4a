/*
 * Registers a Visual Studio modeling package that supplies a designer editor factory, a command
 * set, an explorer tool window and toolbox items. Because the class is abstract, a derived package
 * is what Visual Studio creates. It then calls Initialize, which wires the editor, the commands
 * and the tool window onto the package. Toolbox items are produced on request by a helper built
 * around this package instance.
 */
namespace LannoTo.ORDesigner
{
    using LannoTo.ORDesigner.Properties;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Shell;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// The attributes register the package by code base, mark the editor factory as trusted, and
    /// dock one tabbed explorer window on the right beside the window with the given identifier.
    /// </summary>
    [DefaultRegistryRoot(@"Software\Microsoft\VisualStudio\10.0"), PackageRegistration(RegisterUsing=RegistrationMethod.CodeBase, UseManagedResourcesOnly=true), ProvideEditorFactory(typeof(ORDesignerEditorFactory), 0x6a, TrustLevel=__VSEDITORTRUSTLEVEL.ETL_AlwaysTrusted), ProvideToolWindow(typeof(ORDesignerExplorerToolWindow), MultiInstances=false, Style=VsDockStyle.Tabbed, Orientation=ToolWindowOrientation.Right, Window="{3AE79031-E1BC-11D0-8F78-00A0C9110057}"), ProvideToolWindowVisibility(typeof(ORDesignerExplorerToolWindow), "9A47FF4E-4EB3-4153-B932-7DA0605B9220"), ComVisible(true)]
    public abstract class ORDesignerPackageBase : ModelingPackage
    {
        protected ORDesignerPackageBase()
        {
        }

        protected override System.Collections.Generic.IList<ModelingToolboxItem> CreateToolboxItems()
        {
            ORDesignerToolboxHelper helper = new ORDesignerToolboxHelper(this);
            try
            {
                return helper.CreateToolboxItems();
            }
            catch (System.Exception)
            {

                // A bare throw rethrows the helper's exception with its original stack trace.
                throw;
            }
            
        }

        protected override void Initialize()
        {
            // Base initialization runs first so the package is set up before its factory, commands
            // and tool window are registered.
            base.Initialize();
            base.RegisterEditorFactory(new ORDesignerEditorFactory(this));
            new ORDesignerCommandSet(this).Initialize();
            base.AddToolWindow(typeof(ORDesignerExplorerToolWindow));
        }
    }
}
