/*
 * A drop-down list that widens its open list to fit its longest item and can show the selected
 * item's text as a tooltip. The width is measured on each opening with the control's font. The
 * tooltip is refreshed when one is assigned and on each change of selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace LannoTo.ORDesigner.UI {
    [DesignerCategory("None")]
    internal class ORComboBox : ComboBox {
        private ToolTip toolTip;
        
        /// <summary>
        /// Write-only. Setting it applies the current selection's text straight away, so a tooltip
        /// given after an item is chosen still shows that item.
        /// </summary>
        public ToolTip ToolTip {
            set {
                toolTip = value;
                SetToolTipText();
            }
        }

        protected override void OnDropDown(EventArgs e) {
            Graphics graphics = null;
            try {
                graphics = this.CreateGraphics();
                if (graphics != null) {
                    int width = 0;
                    // Items that are not strings are measured by their ToString text. The widest
                    // item sets the width: with items 120 and 180 pixels wide, width is 180.
                    foreach (object o in Items) {
                        string itemString = o as string;
                        if (itemString == null) {
                            itemString = o.ToString();
                        }
                        if (itemString != null) {
                            SizeF size = graphics.MeasureString(itemString, Font);
                            width = Math.Max(width, (int)size.Width);
                        }
                    }
                    // With more items than MaxDropDownItems the list scrolls, so 15 pixels are
                    // added; for example 180 becomes 195.
                    if (Items.Count > this.MaxDropDownItems) {
                        width += 15;
                    }
                    // The list widens only past the control's own width; otherwise it is reset to
                    // that width, which undoes the widening from an earlier opening.
                    if (width > Width) {
                        // expand dropdown as necessary
                        DropDownWidth = width;
                    } else {
                        // restore the original width
                        DropDownWidth = Size.Width;
                    }
                }
            } catch (Exception) {
                // If measuring fails, the list falls back to the control's width.
                DropDownWidth = this.Width;
            }
            finally {
                if (graphics != null) {
                    graphics.Dispose();
                    graphics = null;
                }
            }
            // The base handler runs after DropDownWidth is set, so the list opens at the new
            // width.
            base.OnDropDown(e);
        }
        protected override void OnSelectedIndexChanged(EventArgs e) {
            SetToolTipText();
            base.OnSelectedIndexChanged(e);
        }

        private void SetToolTipText() {
            // Does nothing without an assigned tooltip or a selected item, so clearing the
            // selection leaves the previous tooltip text in place.
            if (toolTip != null && SelectedItem != null) {
                toolTip.SetToolTip(this, SelectedItem.ToString());
            }
        }
    }
}
