/*
 * Collects the identifiers the designer uses to register with its host: file extensions, product
 * strings, package and window GUIDs, and menu command IDs. Every CommandID except the view-code
 * one pairs guidCmdSet, or an equal GUID parsed from the same string, with a numeric id. Static
 * field initializers run first, in textual order, and then the static constructor builds the zoom
 * commands from ZoomIds. All fields are therefore ready once the class is first used.
 */
using System;
using System.ComponentModel.Design;

namespace LannoTo.ORDesigner
{
    public static class Constants
    {
        /// <summary>
        /// Extensions are stored without a leading dot. DesignerFileExtension and
        /// LannoToDesignerFileExtension hold the same value, so either one names the same files.
        /// </summary>
        public const string DesignerFileExtension = "deco";
        public const string L2SDesignerFileExtension = "l2s";
        public const string NHDesignerFileExtension = "nhib";
        public const string LannoToDesignerFileExtension = "deco";

        public const string ProductName = "Visual Entity";
        public const string ProductVersion = "1.0.0.0";
        public const string CompanyName = "LannoTo Team";

        /// <summary>
        /// These GUID strings carry no braces, while the command-set string below does; both forms
        /// parse as a Guid.
        /// </summary>
        public const string ORDesignerPackageId = "3D8B4BCA-4F50-4205-B410-DB5B48B5DE11";
        public const string ORDesignerEditorFactoryId = "9A47FF4E-4EB3-4153-B932-7DA0605B9220";
        public const string ORDesignerModelExplorerToolWindowId = "78948238-9011-4174-A2E6-BD1150262C7F";
        public const string ORDesignerCommandSetId = "{65A1AA03-A2C3-480E-A90F-AB7442B6F019}";
        public const string OptionPageId = "623F99EA-2CA6-437F-9E03-CF618459FFD2";

        /// <summary>
        /// Parsed once from the braced command-set string. Commands built on it share one group, so
        /// two of them are equal only if their numeric ids match.
        /// </summary>
        internal static readonly Guid guidCmdSet = new Guid(ORDesignerCommandSetId);
        // Context menu command
        public static readonly CommandID CommandAddClass = new CommandID(guidCmdSet, (int)0x1501);
        public static readonly CommandID CommandAddAssociation = new CommandID(guidCmdSet, (int)0x1502);
        public static readonly CommandID CommandAddInheritance = new CommandID(guidCmdSet, (int)0x1503);
        public static readonly CommandID CommandAddProperty = new CommandID(guidCmdSet, (int)0x1504);
        public static readonly CommandID CommandConvertToAssociation = new CommandID(guidCmdSet, (int)0x1505);
        public static readonly CommandID CommandLayoutDiagram2 = new CommandID(guidCmdSet, (int)0x1403);
        public static readonly CommandID CommandAbout = new CommandID(guidCmdSet, (int)0x2020);
        public static CommandID CommandToggleMethodsPane = new CommandID(guidCmdSet, (int)0x1401);
        /// <summary>
        /// Taken from the standard designer command set, so it carries that set's GUID rather than
        /// guidCmdSet.
        /// </summary>
        public static CommandID CommandViewCode = StandardCommands.ViewCode;
        public static CommandID CommandZoomGroup = new CommandID(guidCmdSet, (int)0x1402);
        public static CommandID CommandZoomFit = new CommandID(guidCmdSet, (int)0x1417);

        /// <summary>
        /// Zoom percentages, largest first; entry i pairs with ZoomIds[i] and CommandZoomLevels[i].
        /// </summary>
        public static readonly int[] ZoomLevels = new int[] { 400, 300, 200, 150, 125, 100, 75, 66, 50, 33, 25, 10 };
        /// <summary>
        /// Sized from ZoomLevels, which its initializer can read because that field is declared
        /// above it. The slots stay null until the static constructor runs.
        /// </summary>
        public static CommandID[] CommandZoomLevels = new CommandID[ZoomLevels.Length];
        public static readonly int[] ZoomIds = new int[]
	    {
		    0x1405,
		    0x1406,
		    0x1407,
		    0x1408,
		    0x1409,

		    0x1410,
		    0x1411,
		    0x1412,
		    0x1413,
		    0x1414,

		    0x1415,
		    0x1416
	    };

        public static CommandID CommandCreateDiagramView = new CommandID(guidCmdSet, (int)0x1418);
        public static CommandID CommandPreviousDiagramView = new CommandID(guidCmdSet, (int)0x1419);
        public static CommandID CommandNextDiagramView = new CommandID(guidCmdSet, (int)0x1420);
        public static CommandID CommandCloseDiagramView = new CommandID(guidCmdSet, (int)0x1421);
        public static CommandID CommandDeleteDiagramView = new CommandID(guidCmdSet, (int)0x1422);

        public static CommandID CommandUpdateModel = new CommandID(guidCmdSet, (int)0x1601);
        public static CommandID CommandUpdateDatabase = new CommandID(guidCmdSet, (int)0x1602);
        public static CommandID CommandUpdateDataClass = new CommandID(guidCmdSet, (int)0x1603);
        public static CommandID CommandUpdateTable = new CommandID(guidCmdSet, (int)0x1604);

        public static CommandID CommandMoveUp = new CommandID(guidCmdSet, (int)0x1801);
        public static CommandID CommandMoveDown = new CommandID(guidCmdSet, (int)0x1802);

        public static CommandID ExplorerConnectDatabase = new CommandID(guidCmdSet, (int)0x1901);
        public static CommandID ExplorerRefreshDatabase = new CommandID(guidCmdSet, (int)0x1902);
        public static CommandID ExplorerCloseDatabase = new CommandID(guidCmdSet, (int)0x1903);
        /// <summary>
        /// These reuse the ids 0x1418 and 0x1422 of CommandCreateDiagramView and
        /// CommandDeleteDiagramView. CommandID equality compares both GUID and id, so each pair is
        /// equal wherever it is used as a key.
        /// </summary>
        public static CommandID ExplorerCreateView = new CommandID(guidCmdSet, (int)0x1418);
        public static CommandID ExplorerDeleteView = new CommandID(guidCmdSet, (int)0x1422);

        public static CommandID CommandAppendDataClasses = new CommandID(guidCmdSet, (int)0x1423);

        public static CommandID CommandTest = new CommandID(guidCmdSet, (int)0x1430);

        #region tool bar

        public static CommandID CommandLannoToTemplate = new CommandID(guidCmdSet, (int)0x2100);
        public static CommandID CommandL2STemplate = new CommandID(guidCmdSet, (int)0x2400);
        public static CommandID CommandOpenTemplatesFolder = new CommandID(guidCmdSet, (int)0x2040);
        public static CommandID CommandSaveTemplate = new CommandID(guidCmdSet, (int)0x2300);

        public static readonly CommandID CommandRefreshAssociationTable = new CommandID(guidCmdSet, (int)0x2201);
        public static readonly CommandID CommandSelectAssociationTable = new CommandID(guidCmdSet, (int)0x2202);

        #endregion

        /// <summary>
        /// Builds its own Guid from the same string, so it is equal in value to guidCmdSet.
        /// </summary>
        public static readonly CommandID ORDesignerDiagramMenu = new CommandID(new Guid(ORDesignerCommandSetId), 0x10000);
        public static readonly CommandID ORDesignerExplorerMenu = new CommandID(new Guid(ORDesignerCommandSetId), 0x10001);
        public static readonly CommandID ViewORDesignerExplorerCommand = new CommandID(new Guid(ORDesignerCommandSetId), 0x0001);

        static Constants()
        {
            // Indexes ZoomIds with the ZoomLevels bound, so both arrays must keep the same length,
            // currently twelve. For example, i = 5 gives the 100 percent level id 0x1410, and i =
            // 11 gives the 10 percent level id 0x1416.
            for (int i = 0; i < ZoomLevels.Length; i++)
            {
                CommandZoomLevels[i] = new CommandID(guidCmdSet, ZoomIds[i]);
            }
        }
    }
}
