/*
 * Lists the places from which local-database handling can be entered, from the wizards and Server
 * Explorer drag-and-drop to new items, with Other for anything else.
 */
using System.ComponentModel.Design;
using System.Data.Common;
using System.Drawing.Design;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;

namespace LannoTo.VSDesigner.Data.Local
{
    internal enum LocalDataEntryPoint
    {
        NewDatabaseWizard,
        DataSourceWizard,
        ServerExplorerDragAndDrop,
        TableAdapterWizard,
        QueryWizard,
        DataAdapterWizard,
        NewItem,
        EnableLocalDatabaseCaching,
        Other
    }
}
