using System.Configuration;

namespace BrisaRo.Properties
{
    /// <summary>User settings of the settings editor: which tab opens first, the last opened tab.</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool bShowServerSettings
        {
            get { return (bool)this["bShowServerSettings"]; }
            set { this["bShowServerSettings"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string sLastOpenedTab
        {
            get { return (string)this["sLastOpenedTab"]; }
            set { this["sLastOpenedTab"] = value; }
        }
    }
}
