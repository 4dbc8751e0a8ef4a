namespace LannoTo.ORDesigner.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 400")]
        public global::System.Drawing.Point ValidatorEditorDialog_Location {
            get {
                return ((global::System.Drawing.Point)(this["ValidatorEditorDialog_Location"]));
            }
            set {
                this["ValidatorEditorDialog_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400, 200")]
        public global::System.Drawing.Point UpdateModelDialogLocation {
            get {
                return ((global::System.Drawing.Point)(this["UpdateModelDialogLocation"]));
            }
            set {
                this["UpdateModelDialogLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400, 200")]
        public global::System.Drawing.Point UpdateModelDialog_Location {
            get {
                return ((global::System.Drawing.Point)(this["UpdateModelDialog_Location"]));
            }
            set {
                this["UpdateModelDialog_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("550, 380")]
        public global::System.Drawing.Size UpdateModelDialog_Size {
            get {
                return ((global::System.Drawing.Size)(this["UpdateModelDialog_Size"]));
            }
            set {
                this["UpdateModelDialog_Size"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UpdateModelDialog_DotNotShow {
            get {
                return ((bool)(this["UpdateModelDialog_DotNotShow"]));
            }
            set {
                this["UpdateModelDialog_DotNotShow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 400")]
        public global::System.Drawing.Point ClrAttributesForm_Location {
            get {
                return ((global::System.Drawing.Point)(this["ClrAttributesForm_Location"]));
            }
            set {
                this["ClrAttributesForm_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("432, 226")]
        public global::System.Drawing.Size ClrAttributesForm_Size {
            get {
                return ((global::System.Drawing.Size)(this["ClrAttributesForm_Size"]));
            }
            set {
                this["ClrAttributesForm_Size"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point RelatedMethodForm_Location {
            get {
                return ((global::System.Drawing.Point)(this["RelatedMethodForm_Location"]));
            }
            set {
                this["RelatedMethodForm_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200, 300")]
        public global::System.Drawing.Point CreateDiagramViewLocation {
            get {
                return ((global::System.Drawing.Point)(this["CreateDiagramViewLocation"]));
            }
            set {
                this["CreateDiagramViewLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point AppendDataClassedViewFormLocation {
            get {
                return ((global::System.Drawing.Point)(this["AppendDataClassedViewFormLocation"]));
            }
            set {
                this["AppendDataClassedViewFormLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("450, 400")]
        public global::System.Drawing.Size ValidatorEditorDialog_Size {
            get {
                return ((global::System.Drawing.Size)(this["ValidatorEditorDialog_Size"]));
            }
            set {
                this["ValidatorEditorDialog_Size"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10, 110")]
        public global::System.Drawing.Point ValidatorEditorDialog_Spliter_Location {
            get {
                return ((global::System.Drawing.Point)(this["ValidatorEditorDialog_Spliter_Location"]));
            }
            set {
                this["ValidatorEditorDialog_Spliter_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("212, 100")]
        public global::System.Drawing.Size ValidatorEditorDialog_lvValidator_Size {
            get {
                return ((global::System.Drawing.Size)(this["ValidatorEditorDialog_lvValidator_Size"]));
            }
            set {
                this["ValidatorEditorDialog_lvValidator_Size"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("211, 100")]
        public global::System.Drawing.Size ValidatorEditorDialog_panRightTop_Size {
            get {
                return ((global::System.Drawing.Size)(this["ValidatorEditorDialog_panRightTop_Size"]));
            }
            set {
                this["ValidatorEditorDialog_panRightTop_Size"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400, 300")]
        public global::System.Drawing.Point NewTemplate_Location {
            get {
                return ((global::System.Drawing.Point)(this["NewTemplate_Location"]));
            }
            set {
                this["NewTemplate_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200, 200")]
        public global::System.Drawing.Point AttributeCustomizeForm_Location {
            get {
                return ((global::System.Drawing.Point)(this["AttributeCustomizeForm_Location"]));
            }
            set {
                this["AttributeCustomizeForm_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("392, 326")]
        public global::System.Drawing.Size AttributeCustomizeForm_ClientSize {
            get {
                return ((global::System.Drawing.Size)(this["AttributeCustomizeForm_ClientSize"]));
            }
            set {
                this["AttributeCustomizeForm_ClientSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point UpdateModelForm_Location {
            get {
                return ((global::System.Drawing.Point)(this["UpdateModelForm_Location"]));
            }
            set {
                this["UpdateModelForm_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("419, 343")]
        public global::System.Drawing.Size UpdateModelForm_ClientSize {
            get {
                return ((global::System.Drawing.Size)(this["UpdateModelForm_ClientSize"]));
            }
            set {
                this["UpdateModelForm_ClientSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("364, 226")]
        public global::System.Drawing.Size TargetProjectsForm_ClientSize {
            get {
                return ((global::System.Drawing.Size)(this["TargetProjectsForm_ClientSize"]));
            }
            set {
                this["TargetProjectsForm_ClientSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point TargetProjectsForm_Location {
            get {
                return ((global::System.Drawing.Point)(this["TargetProjectsForm_Location"]));
            }
            set {
                this["TargetProjectsForm_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point NHAssociationEditorDialog_Location {
            get {
                return ((global::System.Drawing.Point)(this["NHAssociationEditorDialog_Location"]));
            }
            set {
                this["NHAssociationEditorDialog_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200, 200")]
        public global::System.Drawing.Point NHAssociationTableColumnsEditor_Location {
            get {
                return ((global::System.Drawing.Point)(this["NHAssociationTableColumnsEditor_Location"]));
            }
            set {
                this["NHAssociationTableColumnsEditor_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("445, 326")]
        public global::System.Drawing.Size NHAssociationTableColumnsEditor_ClientSize {
            get {
                return ((global::System.Drawing.Size)(this["NHAssociationTableColumnsEditor_ClientSize"]));
            }
            set {
                this["NHAssociationTableColumnsEditor_ClientSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point NHSelectTableForm_Location {
            get {
                return ((global::System.Drawing.Point)(this["NHSelectTableForm_Location"]));
            }
            set {
                this["NHSelectTableForm_Location"] = value;
            }
        }
    }
}
