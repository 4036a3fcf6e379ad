namespace Tobii.EyeX.AdvancedDisplaySetup
{
    public enum AngleUnit
    {
        /// <summary>
        /// Angle in degrees
        /// </summary>
        Degrees,

        /// <summary>
        /// Angle in radians
        /// </summary>
        Radians,
    }

    public enum LengthUnit
    {
        /// <summary>
        /// Length in meters
        /// </summary>
        Meters,

        /// <summary>
        /// Length in millimeters
        /// </summary>
        Millimeters,

        /// <summary>
        /// Length in inches
        /// </summary>
        Inches,

        /// <summary>
        /// Length in centimeters
        /// </summary>
        Centimeters
    }
}
