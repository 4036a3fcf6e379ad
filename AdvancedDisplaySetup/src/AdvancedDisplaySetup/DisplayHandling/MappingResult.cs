namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
    /// <summary>
    /// Represents the outcome of a mapping.
    /// </summary>
    public enum MappingResult
    {
        /// <summary>
        /// The mapping succeeded.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The mapping was aborted.
        /// </summary>
        Aborted = 1,

        /// <summary>
        /// The mapping failed.
        /// </summary>
        Error = 2,

        /// <summary>
        /// The mapping failed with a fatal error.
        /// </summary>
        FatalError = 3
    }
}
