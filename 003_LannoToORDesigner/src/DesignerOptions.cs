/*
 * Exposes the O/R designer's user options as static properties that read and write through
 * whatever IDesignerOptions object is assigned to GeneralSettingsPage, so that property must be
 * set before most of them are used. DefaultUpdateCheck and EnablePluralization supply their own
 * defaults, UpdateCheck.Always and true, when no page is set. GridSize alone keeps local state: it
 * converts between the page's device-unit size and diagram world units and caches the world value.
 */
namespace LannoTo.ORDesigner {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using LannoTo.CodeGenerator;
    using System.Windows.Forms;
    using System.Drawing;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    internal class DesignerOptions {
        public static bool UseShortTableName {
            get {
                return GeneralSettingsPage.ShortTableName;
            }
        }
        public static UpdateCheck DefaultUpdateCheck {
            get {
                return GeneralSettingsPage == null ? UpdateCheck.Always : GeneralSettingsPage.DefaultUpdateCheck;
            }
        }
        public static bool GenerateValidation {
            get {
                return GeneralSettingsPage.GenerateValidation;
            }
        }
        public static bool EnableCamelName {
            get {
                return GeneralSettingsPage.EnableCamelName;
            }
        }

        public static bool DisplayAssociationDecoratorText {
            get {
                return GeneralSettingsPage.DisplayAssociationDecoratorText;
            }
        }
        private const string OPTIONS_CATEGORY = "Database Tools"; // VS category
        private const string OPTIONS_PAGENAME = "ORDesigner";

    #region property reflectors
        static PropertyDescriptorCollection _properties;

        #region EnablePluralization

        internal static bool EnablePluralization {
            get {
                return GeneralSettingsPage == null ? true : GeneralSettingsPage.EnablePluralization;
            }
        }

        #endregion

        #region MethodsPaneVisible

        internal static bool MethodsPaneVisible {
            get {
                return GeneralSettingsPage.MethodsPaneVisible;
            }
            set {
                GeneralSettingsPage.MethodsPaneVisible = value;
            }
        }

        #endregion

        #region MethodsPaneWidth

        internal static int MethodsPaneWidth {
            get {
                return GeneralSettingsPage.MethodsPaneWidth;
            }
            set {
                GeneralSettingsPage.MethodsPaneWidth = value;
            }
        }
        #endregion

        #region ShowGrid

        /// <summary>
        /// Cached grid size in diagram world units; 0 means not yet computed, so the GridSize
        /// getter derives it from the settings page on the next read.
        /// </summary>
        private static double gridSize = 0d;

        internal static bool ShowGrid {
            get {
                return GeneralSettingsPage.ShowGrid;
            }
            set {
                GeneralSettingsPage.ShowGrid = value;
            }
        }

        #endregion

        #region GridColor

        internal static Color GridColor {
            get {
                return GeneralSettingsPage.GridColor;
            }
            set {
                GeneralSettingsPage.GridColor = value;
            }
        }

        #endregion

        #region GridSize

        /// <summary>
        /// The settings page stores the size in device units. The getter rounds that value to an
        /// int, builds a square Size from it and takes the world width from a fresh
        /// DiagramClientView. The setter caches the world value and writes back its device width. A
        /// cached value that is itself 0 is recomputed on every read.
        /// </summary>
        internal static double GridSize {
            get {
                if (gridSize == 0d) {
                    DiagramClientView dv = new DiagramClientView();
                    Size sz = new Size(Convert.ToInt32(GeneralSettingsPage.GridSize), Convert.ToInt32(GeneralSettingsPage.GridSize));
                    gridSize = dv.DeviceToWorld(sz).Width;
                }
                return gridSize;
            }
            set {
                gridSize = value;
                DiagramClientView dv = new DiagramClientView();
                SizeD sz = new SizeD(value, value);
                GeneralSettingsPage.GridSize= dv.WorldToDevice(sz).Width;
            }
        }

        /// <summary>
        /// Every option except DisableStoreProcedure reads from this page; only DefaultUpdateCheck
        /// and EnablePluralization check it for null first.
        /// </summary>
        internal static IDesignerOptions GeneralSettingsPage {
            get;set;
        }
        #endregion
        #region DisableStoreProcedure

        /// <summary>
        /// A plain mutable static field that starts as true and is not backed by the settings page.
        /// </summary>
        internal static bool DisableStoreProcedure = true;

        #endregion

    #endregion	
	}

    
}
