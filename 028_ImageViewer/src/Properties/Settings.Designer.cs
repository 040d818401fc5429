namespace ImageViewer.Properties {
    
    
    /// <summary>
    ///   The viewer's user settings: last folder, window layout and whether the codec note was shown.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string lastFileLocation {
            get { return ((string)(this["lastFileLocation"])); }
            set { this["lastFileLocation"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool firstStart {
            get { return ((bool)(this["firstStart"])); }
            set { this["firstStart"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point formPosition {
            get { return ((global::System.Drawing.Point)(this["formPosition"])); }
            set { this["formPosition"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1302, 995")]
        public global::System.Drawing.Size formSize {
            get { return ((global::System.Drawing.Size)(this["formSize"])); }
            set { this["formSize"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("798")]
        public int splitterPosition {
            get { return ((int)(this["splitterPosition"])); }
            set { this["splitterPosition"] = value; }
        }
    }
}
