// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell).
using System;
using System.ComponentModel.Design;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// A menu command with a text, a status event raised before each status query, and an
    /// optional match for a range of dynamic item ids.
    /// </summary>
    public class OleMenuCommand : MenuCommand
    {
        private string text;
        private readonly Predicate<int> dynamicItemMatch;

        public OleMenuCommand(EventHandler invokeHandler, CommandID id)
            : base(invokeHandler, id)
        {
        }

        public OleMenuCommand(EventHandler invokeHandler, CommandID id, string Text)
            : base(invokeHandler, id)
        {
            text = Text;
        }

        public OleMenuCommand(EventHandler invokeHandler, EventHandler changeHandler, EventHandler beforeQueryStatus, CommandID id)
            : base(invokeHandler, id)
        {
            if (changeHandler != null)
            {
                CommandChanged += changeHandler;
            }
            if (beforeQueryStatus != null)
            {
                BeforeQueryStatus += beforeQueryStatus;
            }
        }

        public OleMenuCommand(EventHandler invokeHandler, EventHandler changeHandler, EventHandler beforeQueryStatus, CommandID id, Predicate<int> dynamicItemMatch)
            : this(invokeHandler, changeHandler, beforeQueryStatus, id)
        {
            this.dynamicItemMatch = dynamicItemMatch;
        }

        public event EventHandler BeforeQueryStatus;

        public virtual string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    OnCommandChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>The dynamic item id last matched; 0 when none.</summary>
        public int MatchedCommandId { get; set; }

        /// <summary>True when cmdId is one of this command's dynamic items; records it as matched.</summary>
        public virtual bool DynamicItemMatch(int cmdId)
        {
            if (dynamicItemMatch != null && dynamicItemMatch(cmdId))
            {
                MatchedCommandId = cmdId;
                return true;
            }
            MatchedCommandId = 0;
            return false;
        }

        /// <summary>Raises BeforeQueryStatus so handlers can update the flags, then reports them.</summary>
        public override int OleStatus
        {
            get
            {
                EventHandler handler = BeforeQueryStatus;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
                return base.OleStatus;
            }
        }
    }
}
