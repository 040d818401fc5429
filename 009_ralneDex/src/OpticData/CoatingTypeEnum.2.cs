namespace OpticData
{
    /// <summary>
    /// Defines the types of surface coatings that can be applied to optical components.
    /// </summary>
    public enum CoatingTypeEnum
    {
        /// <summary>
        /// Simple and advanced are the only coating kinds a component can take.
        /// </summary>
        SimpleCoating,

        AdvancedCoating
    }
}
