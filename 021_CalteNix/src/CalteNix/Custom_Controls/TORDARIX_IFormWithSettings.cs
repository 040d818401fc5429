using System.Web.UI.WebControls;
using System.Windows.Forms;

namespace CalteNix.Custom_Controls
{
    /// <summary>
    /// Contract for forms whose settings persist in the configuration file; LoadSettings reads what
    /// SaveSettings wrote.
    /// </summary>
    public interface TORDARIX_IFormWithSettings : GalraNo.TORDARIX_IFormWithSettings
    {
        /// <summary>
		/// Saves all form settings to configuration file.
		/// </summary>
        void SaveSettings();

        /// <summary>
        /// Loads all form settings from the configuration file.
        /// </summary>
        void LoadSettings();
    }
}
