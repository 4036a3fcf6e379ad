using System;

namespace Tobii.EyeX.Configuration.Common
{
    /// <summary>
    /// Represents possible pages that can be displayed in advanced display setup.
    /// </summary>
    public enum PageType
    {
        /// <summary>
        ///  Loading page model.
        /// </summary>
        Loading = 0,

        /// <summary>
        ///  Monitor selection page model.
        /// </summary>
        MonitorSelection = 1,

        /// <summary>
        ///  Eye tracker to monitor mapping page model.
        /// </summary>
        EyeTrackerToMonitorMapping = 2,

        /// <summary>
        ///  Save configuraiton page model.
        /// </summary>
        SaveConfiguration = 3,

        /// <summary>
        ///  Finished page model.
        /// </summary>
        Finished = 4
    }

    /// <summary>
    /// Defines page in wizard. Page is responsible of handling prerequisites, configuration and logic behind wizard step
    /// that page represents.
    /// </summary>
    public interface IPageModel
    {
        /// <summary>
        /// Occurs when IsNextEnabled is changed.
        /// </summary>
        event EventHandler<GenericEventArgs<bool>> IsNextEnabledChanged;

        /// <summary>
        /// Occurs when IsBackEnabled is changed.
        /// </summary>
        event EventHandler<GenericEventArgs<bool>> IsBackEnabledChanged;

        /// <summary>
        /// Gets value indicating the type of page model.
        /// </summary>
        PageType PageType { get; }

        /// <summary>
        /// Run method - this method will be executed when page is displayed.
        /// Page should handle all prerequisites and initializations in Run method.
        /// </summary>
        void Run();

        /// <summary>
        /// Method is called when user moves from page to next page
        /// (Back or Next button is clicked.
        /// </summary>
        /// <returns>Returns <see langword="true"/> if user can continue (page is valid, no unsaved data),
        /// otherwise <see langword="false"/></returns>
        bool Close();
    }
}
