/*
 * A tree-grid branch that shows and edits a caller-supplied list of StagedParameter objects and
 * changes that list in place. Its single creator row appends a positional parameter from the typed
 * text. Delete removes the parameter on the current row, and both changes are announced to the
 * grid through DoBranchModification. NameColumn and NamePropertyColumn read and write each
 * parameter's value and named property. BranchStrings holds the texts these classes use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.VirtualTreeGrid;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// The parameters of one attribute, below its row: a value and, for a named argument, the property it sets.
    /// </summary>
    internal sealed class ParameterBranch : ClrAttributeDesignerBranch
    {
        /// <summary>
        /// This is the caller's own list, so additions and removals made here are seen by whoever
        /// else holds it.
        /// </summary>
        private readonly List<StagedParameter> parameters;

        public ParameterBranch(List<StagedParameter> parameters, ColumnDescriptor[] columns)
            : base(columns)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            this.parameters = parameters;
        }

        public override int CreatorNodeCount
        {
            get { return 1; }
        }

        public override int ElementCount
        {
            get { return parameters.Count; }
        }

        public override object GetElement(int index)
        {
            return parameters[index];
        }

        public override int GetIndexForElement(ModelElement element)
        {
            // Every model element gives -1, because the rows are staged parameters rather than
            // store elements.
            return -1;
        }

        protected override string GetCreatorNodeText(int index)
        {
            return BranchStrings.AddParameter;
        }

        protected override LabelEditResult OnCreatorNodeEditCommitted(int index, object value, int insertIndex)
        {
            string parameterValue = value as string;
            // A value that is not a string throws, while an empty string cancels the edit without
            // adding a row.
            if (parameterValue == null)
            {
                throw new ArgumentException(BranchStrings.ArgumentNotString, "value");
            }
            if (parameterValue.Length == 0)
            {
                return LabelEditResult.CancelEdit;
            }
            // The new parameter is positional, because its named property is null, and it is
            // appended at the end. With two parameters already present, the insert notification
            // reports index 2.
            parameters.Add(new StagedParameter(parameterValue, null));
            DoBranchModification(BranchModificationEventArgs.InsertItems(this, parameters.Count - 1, 1));
            return LabelEditResult.AcceptEdit;
        }

        /// <summary>Delete removes a parameter row outside label editing.</summary>
        protected override ProcessKeyResult ProcessKeyDown(int row, int column, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete || InLabelEdit)
            {
                return base.ProcessKeyDown(row, column, e);
            }
            // Rows at or beyond the parameter count, such as the creator row, remove nothing, but
            // the key is still swallowed.
            if (row < parameters.Count)
            {
                // The grid is told of the deletion while the parameter is still in the list, and
                // only then is it removed.
                DoBranchModification(BranchModificationEventArgs.DeleteItems(this, row, 1));
                parameters.RemoveAt(row);
            }
            // Discard keeps Delete from reaching the base handling once this branch has dealt with
            // it.
            return new ProcessKeyResult(KeyAction.Discard);
        }
    }

    /// <summary>The first column: an attribute's name, or a parameter's value.</summary>
    internal sealed class NameColumn : ColumnDescriptor
    {
        public NameColumn()
            : base("Name")
        {
        }

        public override object GetValue(object component)
        {
            StagedParameter parameter = component as StagedParameter;
            // On an attribute row the component itself is shown if it is a string; any other
            // component gives null.
            return parameter != null ? parameter.ParameterValue : component as string;
        }

        public override void SetValue(object component, object value)
        {
            StagedParameter parameter = component as StagedParameter;
            if (parameter != null)
            {
                // A non-string value stores null; components that are not parameters are left
                // untouched.
                parameter.ParameterValue = value as string;
            }
        }
    }

    /// <summary>The second column: the property a named argument sets; empty for a positional one.</summary>
    internal sealed class NamePropertyColumn : ColumnDescriptor
    {
        public NamePropertyColumn()
            : base("Named Property")
        {
        }

        public override object GetValue(object component)
        {
            StagedParameter parameter = component as StagedParameter;
            return parameter != null ? parameter.NamedPropertyName : null;
        }

        public override void SetValue(object component, object value)
        {
            StagedParameter parameter = component as StagedParameter;
            if (parameter != null)
            {
                string name = value as string;
                // Null or empty input makes the argument positional again; anything else is
                // trimmed, so " Size " becomes "Size", and all spaces become an empty string.
                parameter.NamedPropertyName = string.IsNullOrEmpty(name) ? null : name.Trim();
            }
        }
    }

    internal static class BranchStrings
    {
        internal const string AddAttribute = "<Add Attribute>";
        internal const string AddParameter = "<Add Parameter>";
        internal const string ArgumentNotString = "The value must be a string.";
        internal const string UpdateAttribute = "Update Attributes";
        /// <summary>
        /// {0} takes the attribute and {1} the named argument that precedes a positional one.
        /// </summary>
        internal const string NamedArgumentShouldBeAtTheEndError = "Attribute '{0}': positional arguments must come before the named argument '{1}'.";
    }
}
