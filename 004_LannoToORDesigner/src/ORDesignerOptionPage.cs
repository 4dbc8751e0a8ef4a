/*
 * Holds the designer's user options as a Visual Studio options page: DialogPage supplies the
 * property-grid UI and the settings persistence. The class also implements IDesignerOptions, so
 * other code can read the same values. The constructor fills in the starting values. The
 * attributes on each property group it, take its label from resources, and either mark its default
 * or hide it from the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using LannoTo.CodeGenerator;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Shell;

namespace LannoTo.ORDesigner
{
    [Guid("623F99EA-2CA6-437F-9E03-CF618459FFD2")]
    public class ORDesignerOptionPage : DialogPage, IDesignerOptions
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the 25 below is replaced by the
        /// constructor's 180; the pane starts visible because the constructor leaves this true.
        /// </summary>
        private bool _methodsPaneVisible = true;
        private int _methodsPaneWidth = 25;

        public ORDesignerOptionPage()
        {
            // Pluralization is on only when the UI culture's parent is English. For en-US the
            // parent is en, so it is true. For de-DE the parent is de, so it is false. For the
            // neutral culture en itself the parent is the invariant culture, whose name is not en,
            // so it is false too.
            EnablePluralization = Thread.CurrentThread.CurrentUICulture.Parent.Name.Equals("en",
                                                                                            StringComparison.
                                                                                                OrdinalIgnoreCase);
            EnableCamelName = true;
            ShowGrid = true;
            // 239 is 0xEF in each channel, which matches the #EFEFEF text in GridColor's
            // DefaultValue.
            GridColor = Color.FromArgb(239, 239, 239);
            GridSize = 8;
            MethodsPaneWidth = 180;
            DefaultUpdateCheck = UpdateCheck.Never;
            ShortTableName = true;
        }

        #region IDesignerOptions Members

        /// <summary>
        /// Category groups the entry in the options grid, and DisplayNameResource looks up the
        /// shown label by key in the named resource set. DefaultValue tells the grid when a value
        /// differs from its default, which the grid shows in bold and lets the user reset.
        /// </summary>
        [Category("Generation")]
        [DefaultValue(true)]
        [DisplayNameResource("DesignerOptions_EnablePluralization",
            typeof (ORDesignerOptionPage), "LannoTo.ORDesigner.Properties.Resources")]
        public bool EnablePluralization { get; set; }

        [DefaultValue(true)]
        [DisplayNameResource("DesignerOptions_RemoveUnderscoresrscores",
            typeof (ORDesignerOptionPage), "LannoTo.ORDesigner.Properties.Resources")]
        [Category("Generation")]
        public bool EnableCamelName { get; set; }

        [DisplayNameResource("DesignerOptions_ShowGrid",
            typeof (ORDesignerOptionPage), "LannoTo.ORDesigner.Properties.Resources")]
        [Category("Grid")]
        [DefaultValue(true)]
        public bool ShowGrid { get; set; }

        [Category("Grid")]
        [DefaultValue("#EFEFEF")]
        [DisplayNameResource("DesignerOptions_GridColor",
            typeof (ORDesignerOptionPage), "LannoTo.ORDesigner.Properties.Resources")]
        public Color GridColor { get; set; }

        [DisplayNameResource("DesignerOptions_GridSize",
            typeof (ORDesignerOptionPage), "LannoTo.ORDesigner.Properties.Resources")]
        [Category("Grid")]
        [TypeConverter(typeof (Int32Converter))]
        [DefaultValue(8)]
        public int GridSize { get; set; }

        [DefaultValue(false)]
        [Browsable(false)]
        public bool MethodsPaneVisible
        {
            get { return _methodsPaneVisible; }
            set { _methodsPaneVisible = value; }
        }

        /// <summary>
        /// Hidden from the grid; its starting value comes from the constructor's 180, not from the
        /// field initializer.
        /// </summary>
        [DefaultValue(180)]
        [Browsable(false)]
        public int MethodsPaneWidth
        {
            get { return _methodsPaneWidth; }
            set { _methodsPaneWidth = value; }
        }

        [Category("Generation")]
        [DefaultValue(true)]
        [DisplayNameResource("DesignerOptions_ShortTableName",
            typeof (ORDesignerOptionPage), "LannoTo.ORDesigner.Properties.Resources")]
        [Browsable(true)]
        public bool ShortTableName { get; set; }

        [Category("Generation")]
        [DefaultValue(UpdateCheck.Never)]
        [DisplayNameResource(
            "DesignerOptions_DefaultUpdateCheck", typeof (ORDesignerOptionPage),
            "LannoTo.ORDesigner.Properties.Resources")]
        public UpdateCheck DefaultUpdateCheck { get; set; }

        [Category("Generation")]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool GenerateValidation { get; set; }

        /// <summary>
        /// Explicit interface member: through IDesignerOptions it reads and writes Key, so both
        /// names share one value, and it is not a public property of the page.
        /// </summary>
        string IDesignerOptions.LicenseKey
        {
            get { return Key; }
            set { Key = value; }
        }

        [DefaultValue(false)]
        [DisplayNameResource(
            "DesignerOptions_EnableAssociationDecoratorText", typeof (ORDesignerOptionPage),
            "LannoTo.ORDesigner.Properties.Resources")]
        public bool DisplayAssociationDecoratorText { get; set; }

        [DefaultValue(0)]
        [Browsable(false)]
        public double ListItemIndent { get; set; }

        /// <summary>
        /// Browsable(false) keeps Key and Current out of the options grid, while they stay public
        /// properties.
        /// </summary>
        [Browsable(false)]
        public string Key { get; set; }

        [Browsable(false)]
        public string Current { get; set; }

        [Category("Generation")]
        [DefaultValue(true)]
        [Browsable(false)]
        public bool DefaultServerType { get; set; }

        #endregion
    }
}
