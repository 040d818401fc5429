namespace System.Runtime.Versioning
{
    /// <summary>Records the operating system (and minimum version) that supports an API. Multiple attributes can be applied to indicate support on multiple operating systems.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    internal sealed class SupportedOSPlatformAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="SupportedOSPlatformAttribute" /> class with the specified platform name.</summary>
        /// <param name="platformName">The platform name and an optional version. If a version is not specified, a version of 0.0 is assumed, and the attribute indicates that the API is supported (or was introduced) on all versions of the platform.</param>
        public SupportedOSPlatformAttribute(string platformName)
        {
            // The name is stored exactly as passed, with no parsing or validation, so a malformed
            // platform string or null is kept and surfaces only where something reads
            // PlatformName.
            PlatformName = platformName;
        }

        /// <summary>Gets the name of the platform to which the <see cref="SupportedOSPlatformAttribute" /> applies.</summary>
        /// <returns>The name of the platform.</returns>
        public string PlatformName { get; }
    }
}
