namespace ralneDex.SolarField
{
    /// <summary>Picks the German or the English wording of a text.</summary>
    public static class SolarText
    {
        public static string T(string german, string english)
        {
            if (!German)
                return english;
            return german;
        }

        /// <summary>
        /// Read on every call, so a switch affects only texts built afterwards.
        /// </summary>
        public static bool German = true;
    }
}
