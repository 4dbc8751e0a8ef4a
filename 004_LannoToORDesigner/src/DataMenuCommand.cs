/*
 * A menu command whose status comes from one shared static OnStatus callback handed to the base
 * class. That callback reads the owning command set's current designer view and selected area,
 * plus three optional per-command handlers. Visible, Enabled and Checked are worked out in that
 * order, each requiring the one before it.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling.Shell;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// A designer command shown only while the selection lies in one of its diagram areas; its
    /// handlers then decide whether it is visible, enabled and checked.
    /// </summary>
    internal class DataMenuCommand : DynamicStatusMenuCommand
    {
        private readonly ORDesignerCommandSet commandSet;
        /// <summary>
        /// A null handler means the default: visible and enabled count as true, and checked counts
        /// as false.
        /// </summary>
        private readonly Func<DataMenuCommand, bool> enabledStatusHandler;
        private readonly Func<DataMenuCommand, bool> checkedStatusHandler;
        private readonly Func<DataMenuCommand, bool> visibleStatusHandler;
        private readonly DiagramArea area;

        public DataMenuCommand(ORDesignerCommandSet commandSet, EventHandler handler, Func<DataMenuCommand, bool> enabledStatusHandler, Func<DataMenuCommand, bool> checkedStatusHandler, Func<DataMenuCommand, bool> visibleStatusHandler, DiagramArea area, CommandID command)
            : base(OnStatus, handler, command)
        {
            this.commandSet = commandSet;
            this.enabledStatusHandler = enabledStatusHandler;
            this.checkedStatusHandler = checkedStatusHandler;
            this.visibleStatusHandler = visibleStatusHandler;
            this.area = area;
        }

        public DataMenuCommand(ORDesignerCommandSet commandSet, EventHandler handler, Func<DataMenuCommand, bool> enabledStatusHandler, Func<DataMenuCommand, bool> checkedStatusHandler, Func<DataMenuCommand, bool> visibleStatusHandler, DiagramArea area, CommandID command, string text)
            : this(commandSet, handler, enabledStatusHandler, checkedStatusHandler, visibleStatusHandler, area, command)
        {
            // Same as the first constructor, and also sets the displayed text.
            Text = text;
        }

        private static void OnStatus(object sender, EventArgs e)
        {
            DataMenuCommand command = (DataMenuCommand)sender;
            // The areas are tested as bit flags: for a command with area A|B and a selection in B,
            // the AND is nonzero, so it counts as in area. Without an active designer view the
            // command is hidden.
            bool inArea = command.commandSet.CurrentORDesignerDocView != null && (command.commandSet.SelectedArea & command.area) != 0;
            command.Visible = inArea && (command.visibleStatusHandler == null || command.visibleStatusHandler(command));
            // Short-circuiting means a hidden command is disabled and unchecked without its
            // enabled or checked handler ever being called.
            command.Enabled = command.Visible && (command.enabledStatusHandler == null || command.enabledStatusHandler(command));
            command.Checked = command.Enabled && command.checkedStatusHandler != null && command.checkedStatusHandler(command);
        }
    }
}
