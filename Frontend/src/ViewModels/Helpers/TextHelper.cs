/*
 * Supplies the localized strings shown by the installer pages and, for several of them, picks the
 * variant that matches the current install, uninstall, update or repair action. The constructor
 * fixes the action for each instance, while the product title is a static value shared by every
 * instance. Each getter reads a LanguageResources entry and, in most cases, passes it through
 * UpdateProductTitle, which replaces the [TITLE] placeholder with that shared title. Getters that
 * depend on the action throw NotSupportedException for an unhandled action, except the start page
 * getters, which return empty text instead.
 */
using System;
using Frontend.Domain;
using Tobii.Bundle.Frontend.UI.Common.Localization;

namespace Frontend.ViewModels.Helpers
{
    internal class TextHelper
    {
        /// <summary>
        /// Selects the variant in the action-dependent getters and never changes after
        /// construction.
        /// </summary>
        private InstallerGuideActions _currentAction;
        /// <summary>
        /// Static, so a value set once applies to every TextHelper; it must be assigned before a
        /// getter is called, because the replacement happens at call time. A null title simply
        /// removes the [TITLE] placeholder, since string.Replace treats a null replacement as
        /// empty.
        /// </summary>
        public static string ProductTitle { get; set; }

        public TextHelper(InstallerGuideActions currentAction)
        {
            _currentAction = currentAction;
        }

        /// <summary>
        /// Leaves _currentAction at the enum's default value; the fixed-text getters such as
        /// GetLicensePrimaryHeading never read it, but the action-dependent ones succeed only if
        /// that default is one of their handled cases.
        /// </summary>
        public TextHelper() { }

        public string GetPreparingHeader()
        {
            string text;
            // Each of the four handled actions maps to its own heading; any other value, for
            // example an integer cast outside the enum, throws rather than returning blank text.
            switch (_currentAction)
            {
                case InstallerGuideActions.Install:
                    text = LanguageResources.Installing_PrimaryHeading_PrepareInstallation;
                    break;
                case InstallerGuideActions.Uninstall:
                    text = LanguageResources.Installing_PrimaryHeading_PrepareUninstallation;
                    break;
                case InstallerGuideActions.Update:
                    text = LanguageResources.Installing_PrimaryHeading_PrepareUpdate;
                    break;
                case InstallerGuideActions.Repair:
                    text = LanguageResources.Installing_PrimaryHeading_PrepareRepair;
                    break;
                default:
                    throw new NotSupportedException(String.Format("'{0}' installation action is not supported.", _currentAction));
            }
            return UpdateProductTitle(text);
        }

        /// <summary>
        /// This getter and the fixed-text getters after it ignore the action and differ only in
        /// which resource entry they pass through the title substitution.
        /// </summary>
        internal string GetAlreadyInstalledPrimaryHeading()
        {
            return UpdateProductTitle(LanguageResources.AlreadyInstalled_PrimaryHeading_Installed);
        }

        internal string GetAlreadyInstalledBodyText()
        {
            return UpdateProductTitle(LanguageResources.AlreadyInstalled_Body_Installed);
        }

        internal string GetAlreadyInstalledCloseButton()
        {
            return UpdateProductTitle(LanguageResources.AlreadyInstalled_Button_Finish);
        }

        internal string GetConfirmUninstallPrimaryHeading()
        {
            return UpdateProductTitle(LanguageResources.ConfirmUninstall_PrimaryHeading_Confirm);
        }

        internal string GetConfirmUninstallBodyText()
        {
            return UpdateProductTitle(LanguageResources.ConfirmUninstall_Body_Confirm);
        }

        internal string GetConfirmUninstallCancelButton()
        {
            return UpdateProductTitle(LanguageResources.ConfirmUninstall_Button_Cancel);
        }

        internal string GetConfirmUninstallUninstallButton()
        {
            return UpdateProductTitle(LanguageResources.ConfirmUninstall_Button_Uninstall);
        }

        internal string GetErrorPrimaryHeading()
        {
            return UpdateProductTitle(LanguageResources.Error_PrimaryHeading_Error);
        }

        internal string GetErrorSupportButton()
        {
            return UpdateProductTitle(LanguageResources.Error_Button_Support);
        }

        internal string GetLicensePrimaryHeading()
        {
            return UpdateProductTitle(LanguageResources.License_PrimaryHeading_LicenseAgreement);
        }

        internal string GetLicenseAgreeText()
        {
            return UpdateProductTitle(LanguageResources.License_Button_Agree);
        }

        internal string GetLicenseMessageBodyText()
        {
            return UpdateProductTitle(LanguageResources.License_MessageBody_Description);
        }

        internal string GetLicenseTermsButtonText()
        {
            return UpdateProductTitle(LanguageResources.License_Button_ViewTerms);
        }

        internal string GetLicenseNextButtonText()
        {
            return UpdateProductTitle(LanguageResources.License_Button_Next);
        }

        internal string GetStartStartButtonText()
        {
            return UpdateProductTitle(LanguageResources.Start_Button_LetsGo);
        }

        /// <summary>
        /// Follows the same action-to-resource pattern as GetPreparingHeader, here for the failure
        /// body text on the error page.
        /// </summary>
        internal string GetErrorPageText()
        {
            string text;
            switch (_currentAction)
            {
                case InstallerGuideActions.Install:
                    text = LanguageResources.Error_Body_InstallationFailed;
                    break;
                case InstallerGuideActions.Uninstall:
                    text = LanguageResources.Error_Body_UninstallationFailed;
                    break;
                case InstallerGuideActions.Update:
                    text = LanguageResources.Error_Body_UpdateFailed;
                    break;
                case InstallerGuideActions.Repair:
                    text = LanguageResources.Error_Body_RepairFailed;
                    break;
                default:
                    throw new NotSupportedException(String.Format("'{0}' installation action is not supported.", _currentAction));
            }
            return UpdateProductTitle(text);
        }

        /// <summary>
        /// Picks the heading shown while the operation runs, chosen by action; unhandled actions
        /// throw, as in the other action-dependent getters.
        /// </summary>
        internal string GetInProgressHeader()
        {
            string text;
            switch (_currentAction)
            {
                case InstallerGuideActions.Install:
                    text = LanguageResources.Installing_PrimaryHeading_ProgressInstallation;
                    break;
                case InstallerGuideActions.Uninstall:
                    text = LanguageResources.Installing_PrimaryHeading_ProgressUninstallation;
                    break;
                case InstallerGuideActions.Update:
                    text = LanguageResources.Installing_PrimaryHeading_ProgressUpdate;
                    break;
                case InstallerGuideActions.Repair:
                    text = LanguageResources.Installing_PrimaryHeading_ProgressRepair;
                    break;
                default:
                    throw new NotSupportedException(String.Format("'{0}' installation action is not supported.", _currentAction));
            }

            return UpdateProductTitle(text);
        }

        /// <summary>
        /// Builds the status line from the percentage: 0 uses a fixed message, and any other value
        /// is formatted into the percentage template, followed by a space and at most one remark.
        /// </summary>
        internal string GetProgressStatusText(int percentage)
        {
            string text;
            if (percentage == 0)
            {
                text = LanguageResources.Installing_Body_ProgressZero;
            }
            else
            {
                text = String.Format(LanguageResources.Installing_Body_ProgressPercentage, percentage);
                text += " "; // add a blank space in between
                // Values below 20, negative ones included, add the starting remark; 41 to 59 add
                // the halfway remark; above 80, including above 100, add the almost-done remark.
                // Values 20 to 40 and 60 to 80 get no remark, so 30 yields the formatted
                // percentage plus a trailing space, while 50 yields it plus the halfway remark.
                if (20 > percentage) // less then 20%
                {
                    text += LanguageResources.Installing_Body_StartingRemark;
                }
                else if (40 < percentage && percentage < 60) // somewhere in the middle
                {
                    text += LanguageResources.Installing_Body_OneHalfRemark;
                }
                else if (80 < percentage) // more then 80%
                {
                    text += LanguageResources.Installing_Body_AlmostDoneRemark;
                }
                return text;
            }
            return UpdateProductTitle(text);
        }

        /// <summary>
        /// Picks the success body text by action, with the same behaviour for unsupported actions.
        /// </summary>
        internal string GetSuccessMessageText()
        {
            string text;
            switch (_currentAction)
            {
                case InstallerGuideActions.Install:
                    text = LanguageResources.Success_Body_Installation;
                    break;
                case InstallerGuideActions.Uninstall:
                    text = LanguageResources.Success_Body_Uninstallation;
                    break;
                case InstallerGuideActions.Update:
                    text = LanguageResources.Success_Body_Update;
                    break;
                case InstallerGuideActions.Repair:
                    text = LanguageResources.Success_Body_Repair;
                    break;
                default:
                    throw new NotSupportedException(String.Format("'{0}' installation action is not supported.", _currentAction));
            }
            return UpdateProductTitle(text);
        }

        /// <summary>
        /// Picks the success heading by action, the companion to GetSuccessMessageText.
        /// </summary>
        internal string GetSuccessHeader()
        {
            string text;
            switch (_currentAction)
            {
                case InstallerGuideActions.Install:
                    text = LanguageResources.Success_PrimaryHeading_Installation;
                    break;
                case InstallerGuideActions.Uninstall:
                    text = LanguageResources.Success_PrimaryHeading_Uninstallation;
                    break;
                case InstallerGuideActions.Update:
                    text = LanguageResources.Success_PrimaryHeading_Update;
                    break;
                case InstallerGuideActions.Repair:
                    text = LanguageResources.Success_PrimaryHeading_Repair;
                    break;
                default:
                    throw new NotSupportedException(String.Format("'{0}' installation action is not supported.", _currentAction));
            }
            return UpdateProductTitle(text);
        }

        internal string GetStartPageText()
        {
            string text;
            // Only the Install action has start page text; every other action yields an empty
            // string rather than an exception, and the title substitution leaves that empty string
            // unchanged.
            switch (_currentAction)
            {
                case InstallerGuideActions.Install:
                    text = LanguageResources.Start_Body_Description;
                    break;
                default:
                    text = "";
                    break;
            }
            return UpdateProductTitle(text);
        }

        /// <summary>
        /// Mirrors GetStartPageText: the welcome heading for Install and empty text for every other
        /// action.
        /// </summary>
        internal string GetStartPageHeadline()
        {
            string text;
            switch (_currentAction)
            {
                case InstallerGuideActions.Install:
                    text = LanguageResources.Start_PrimaryHeading_Welcome;
                    break;
                default:
                    text = "";
                    break;
            }
            return UpdateProductTitle(text);
        }

        public string GetSuccessEndInstallationButtonText()
        {
            string text;
            // Install uses the Success_Button_Continue entry, while Uninstall, Update and Repair
            // share Success_Button_Finish; any other value throws.
            switch (_currentAction)
            {
                case InstallerGuideActions.Install:
                    text = LanguageResources.Success_Button_Continue;
                    break;
                case InstallerGuideActions.Uninstall:
                case InstallerGuideActions.Update:
                case InstallerGuideActions.Repair:
                    text = LanguageResources.Success_Button_Finish;
                    break;
                default:
                    throw new NotSupportedException(String.Format("'{0}' installation action is not supported.", _currentAction));
            }
            return UpdateProductTitle(text);
        }

        private string UpdateProductTitle(string str)
        {
            // Replaces every occurrence of the literal, case-sensitive [TITLE] with ProductTitle;
            // a null resource string throws here because Replace is called on it.
            return str.Replace("[TITLE]", ProductTitle);
        }
    }
}
