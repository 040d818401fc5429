// User settings of the translation log viewer (window, columns, status filters, last folder).
namespace GalneTra.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point Location {
            get {
                return ((global::System.Drawing.Point)(this["Location"]));
            }
            set {
                this["Location"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("900, 600")]
        public global::System.Drawing.Size Size {
            get {
                return ((global::System.Drawing.Size)(this["Size"]));
            }
            set {
                this["Size"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int SplitterPos {
            get {
                return ((int)(this["SplitterPos"]));
            }
            set {
                this["SplitterPos"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int Column0 {
            get {
                return ((int)(this["Column0"]));
            }
            set {
                this["Column0"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public int Column1 {
            get {
                return ((int)(this["Column1"]));
            }
            set {
                this["Column1"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public int Column2 {
            get {
                return ((int)(this["Column2"]));
            }
            set {
                this["Column2"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OfdStartFolder {
            get {
                return ((string)(this["OfdStartFolder"]));
            }
            set {
                this["OfdStartFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ChkFailed {
            get {
                return ((bool)(this["ChkFailed"]));
            }
            set {
                this["ChkFailed"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ChkMissing {
            get {
                return ((bool)(this["ChkMissing"]));
            }
            set {
                this["ChkMissing"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ChkNeutral {
            get {
                return ((bool)(this["ChkNeutral"]));
            }
            set {
                this["ChkNeutral"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ChkSuccess {
            get {
                return ((bool)(this["ChkSuccess"]));
            }
            set {
                this["ChkSuccess"] = value;
            }
        }
    }
}
