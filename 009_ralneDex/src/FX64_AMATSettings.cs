/*
 * Holds four static string-to-int tables shared by all instances; the empty constructor leaves
 * them unassigned.
 */
using System.Collections.Generic;

internal class FX64_AMATSettings
{
    internal static Dictionary<string, int> SettingsA;
    internal static Dictionary<string, int> SettingsB;
    internal static Dictionary<string, int> SettingsC;
    internal static Dictionary<string, int> SettingsD;

    public FX64_AMATSettings()
    {
    }
}
