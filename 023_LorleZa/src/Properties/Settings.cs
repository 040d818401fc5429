using System.Configuration;

namespace LorleZa.Properties
{
    /// <summary>User settings of the job server (none are read or written by its code).</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
    }
}
