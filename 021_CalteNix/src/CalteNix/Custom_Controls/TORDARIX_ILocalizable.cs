namespace CalteNix.Custom_Controls
{
    /// <summary>
    /// Defines an objects contract to handle localization of it's internal components.
    /// </summary>
    public interface TORDARIX_ILocalizable : GalraNo.TORDARIX_ILocalizable
    {
        /// <summary>
        /// Called to apply the current interface language to the object's own components, and can
        /// be called again when the language changes.
        /// </summary>
        void InitializeLanguage();
    }
}
