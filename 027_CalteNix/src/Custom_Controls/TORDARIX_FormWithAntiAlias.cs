namespace CalteNix.Custom_Controls
{
    /// <summary>
    /// The suite's base form (020 GalraNo, in ElnoNo) under the name the add-in's forms use: it
    /// applies the language and the saved settings of forms implementing TORDARIX_ILocalizable and
    /// TORDARIX_IFormWithSettings.
    /// </summary>
    public class TORDARIX_FormWithAntiAlias : GalraNo.TORDARIX_FormWithAntiAlias
    {
    }
}
