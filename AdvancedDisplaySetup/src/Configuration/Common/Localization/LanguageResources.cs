/*
 * Fixed English message texts for display setup and save errors. Because they are constants, their
 * values are compiled into each caller.
 */
namespace Tobii.EyeX.Configuration.Common.Localization
{
    public static class LanguageResources
    {
        public const string StandardMapping_MessageHeading_ErrorDuplicatedDisplay = "Duplicated display";

        /// <summary>
        /// Ends with a question, so it suits a yes/no dialog.
        /// </summary>
        public const string StandardMapping_MessageBody_ErrorDuplicatedDisplay =
            "The selected display duplicates another display. The eye tracker can only be set up on a display that is not duplicated.\n\nDo you want to open the display settings?";

        public const string StandardMapping_MessageHeading_WarningNotRecommendedAspectRatio = "Display resolution";

        /// <summary>
        /// Like the duplicated display message, it ends with a yes/no question.
        /// </summary>
        public const string StandardMapping_MessageBody_WarningNotRecommendedAspectRatio =
            "The resolution of the selected display does not have the display's native aspect ratio, which lowers the eye tracking accuracy.\n\nDo you want to open the display settings?";

        public const string SaveConfiguration_MessageBody_ErrorInternalError = "Your display setup could not be saved because of an internal error.";

        public const string SaveConfiguration_MessageBody_ErrorEyeTrackerSetDisplayAreaException = "The display area could not be written to the eye tracker.";
    }
}
