using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Microsoft.Win32;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
namespace LannoTo.ORDesigner.UI.Explorer
{
    /// <summary>
    /// Empty placeholder type in its own namespace, separate from the explorer container in
    /// LannoTo.ORDesigner.UI.Explorer that has the same role.
    /// </summary>
    internal class MyModelExplorerTreeContainer
    {
    }
}
