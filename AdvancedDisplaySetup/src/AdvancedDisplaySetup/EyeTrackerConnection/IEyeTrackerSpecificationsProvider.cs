namespace Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection
{
    /// <summary>
    /// Represents possible protocols for tracker connection.
    /// </summary>
    public enum Protocol
    {
        /// <summary>
        /// The network protocol.
        /// </summary>
        TcpIP = 0,

        /// <summary>
        /// The USB protocol.
        /// </summary>
        Usb = 1
    }

    /// <summary>
    /// Represents the number of guides for sitting guide.
    /// </summary>
    public enum NumberOfGuides
    {
        /// <summary>
        /// The no guides.
        /// </summary>
        NoGuides = 0,

        /// <summary>
        /// The one guide.
        /// </summary>
        OneGuide = 1,

        /// <summary>
        /// The two guides.
        /// </summary>
        TwoGuides = 2
    }

    /// <summary>
    /// Defines a provider for eye tracker specifications.
    /// </summary>
    public interface IEyeTrackerSpecificationsProvider
    {
        /// <summary>
        /// Gets the specifications of the connected tracker.
        /// </summary>
        /// <param name="eyeTrackerModelHint">The tracker model hint.</param>
        /// <returns>Returns the specifications of the connected eye tracker.</returns>
        EyeTrackerSpecifications GetSpecifications(string eyeTrackerModelHint);
    }
}
