namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
    /// <summary>
    /// Represents the mode used for mapping an eye tracker to a monitor.
    /// </summary>
    public enum MappingMode
    {
        /// <summary>
        /// The mapping mode is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The standard mapping mode.
        /// </summary>
        Standard = 1,

        /// <summary>
        /// The advanced mapping mode.
        /// </summary>
        Advanced = 2,

        /// <summary>
        /// The static mapping mode.
        /// </summary>
        Static = 3
    }
}
