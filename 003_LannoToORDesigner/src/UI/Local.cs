/*
 * Types used by the attribute designer's grid: a checkbox state, flags for the interactions a cell
 * supports, a choice for handling a key, and interfaces for branches, the column host and branch
 * initialization.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using LannoTo.ORDesigner.CodeGenerator;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.VirtualTreeGrid;
using AutoSync = System.Data.Linq.Mapping.AutoSync;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Extensibility;

namespace LannoTo.ORDesigner.UI
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Imaging;
    using System.Windows.Forms.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Shell;

    enum CheckBoxState : int
    {
        Unsupported = -1,
        Unchecked = 0,
        Inactive = 2,
        Checked = 3,
        CheckedDisabled = 5,
        Indeterminate = 6,
        /// <summary>
        /// UncheckedDisabled has the same value as Inactive, 2, so the two cannot be told apart at
        /// run time.
        /// </summary>
        UncheckedDisabled = 2
    }
    
    /// <summary>
    /// ClrAttributeDesignerValueSupportedStates
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [Flags]
    enum ClrAttributeDesignerValueSupportedStates
    {
        /// <summary>
        /// Default and NotSupported are both 0, and DisplayReadOnly and Unsupported are both 1, so
        /// each pair names a single value.
        /// </summary>
        Default = 0x00000000,
        NotSupported = 0x00000000,
        DisplayReadOnly = 0x00000001,
        Unsupported = 0x00000001,
        SupportsInPlaceEdit = 0x00000002,
        SupportsKeyboardNavigation = 0x00000004,
        /// <summary>
        /// Supported is 6, the OR of SupportsInPlaceEdit (2) and SupportsKeyboardNavigation (4).
        /// </summary>
        Supported = 0x00000006
    }

    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification = "We have no need for larger data.")]
    enum KeyAction : int
    {
        /// <summary>
        /// Values are implicit: Handle is 0, Discard is 1 and Process is 2.
        /// </summary>
        Handle,
        Discard,
        Process
    }

    interface IClrAttributeDesignerBranch
    {
        void EndInsert(int row);
        CommandID GetDefaultAction(int index);
        ClrAttributeDesignerValueSupportedStates GetValueSupported(int row, int column);
        void InsertCreatorNode(int index, int creatorNodeIndex);
        ProcessKeyResult ProcessKeyDown(int row, int column, KeyEventArgs e);
        ProcessKeyResult ProcessKeyPress(int row, int column, char key, Keys modifiers);
        bool ReadOnly { get; set; }
    }


    /// <summary>
    /// The host is also an IServiceProvider, so branches can ask it for services as well as for its
    /// Store and label-edit state.
    /// </summary>
    interface IClrAttributeDesignerColumnHost : IServiceProvider
    {
        void Refresh(object tracking);
        bool InLabelEdit { get; }
        Store Store { get; }
    }


    interface IClrAttributeDesignerInitializeBranch
    {
        bool Initialize(object selection, ColumnDescriptor[] columns);
    }
}
