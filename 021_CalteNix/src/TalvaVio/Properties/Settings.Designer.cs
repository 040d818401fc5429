// User settings of the translation database (database file) and its import dialog.
namespace TalvaVio.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DatabasePath {
            get {
                return ((string)(this["DatabasePath"]));
            }
            set {
                this["DatabasePath"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string frmImportLastSelected {
            get {
                return ((string)(this["frmImportLastSelected"]));
            }
            set {
                this["frmImportLastSelected"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point frmImportLocation {
            get {
                return ((global::System.Drawing.Point)(this["frmImportLocation"]));
            }
            set {
                this["frmImportLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Size frmImportSize {
            get {
                return ((global::System.Drawing.Size)(this["frmImportSize"]));
            }
            set {
                this["frmImportSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int frmImportOverwrite {
            get {
                return ((int)(this["frmImportOverwrite"]));
            }
            set {
                this["frmImportOverwrite"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int frmImportDelimiter {
            get {
                return ((int)(this["frmImportDelimiter"]));
            }
            set {
                this["frmImportDelimiter"] = value;
            }
        }
    }
}
