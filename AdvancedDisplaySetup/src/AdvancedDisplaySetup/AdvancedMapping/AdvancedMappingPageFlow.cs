/*
 * Runs a three-page wizard on the PageFlow base: pick a monitor, map the eye tracker to it, then
 * save the configuration. Callers build it with Create, set EyeTrackerData, then call Run. State
 * moves between pages through two values, the eye tracker data and the monitor id taken from the
 * selection page when it closes, and each is pushed into a page model when that page is entered.
 * The mapping page's Done advances the flow, and the save page's Done closes that page and raises
 * this flow's Done. With a single display device, Run skips the selection page and removes it from
 * the page list.
 */
using System;
using System.Globalization;
using System.Linq;

using Tobii.Common.Logging;
using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Config;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping
{
    public class AdvancedMappingPageFlow : PageFlow
    {
        /// <summary>
        /// Raised only from SaveConfigurationsDone, after the save page has been closed.
        /// </summary>
        public event EventHandler Done;

        private readonly IVirtualScreen _virtualScreen;
        /// <summary>
        /// Filled from the selection page model when that page closes, then handed to the mapping
        /// and save page models when they are entered; it keeps its default value until the
        /// selection page has been left.
        /// </summary>
        private PhysicalMonitorInstanceId _selectedPhysicalMonitorInstanceId;

        private AdvancedMappingPageFlow(IVirtualScreen virtualScreen, IPageModel[] pageModels)
            : base(pageModels)
        {
            _virtualScreen = virtualScreen;
        }

        /// <summary>
        /// Must be set before Run, which throws otherwise; it is read each time a page is entered.
        /// </summary>
        public CachedEyeTrackerData EyeTrackerData { get; set; }

        /// <summary>
        /// Searches the current page list by PageType on every access. The as-cast gives null when
        /// no model of that type is present, which is the case for the selection page after Run has
        /// removed it.
        /// </summary>
        private SelectMonitorPageModel SelectMonitorPageModel
        {
            get { return Array.Find(GetPageModels(), x => x.PageType == PageType.MonitorSelection) as SelectMonitorPageModel; }
        }

        private AdvancedMappingPageModel AdvancedMappingPageModel
        {
            get { return Array.Find(GetPageModels(), x => x.PageType == PageType.EyeTrackerToMonitorMapping) as AdvancedMappingPageModel; }
        }

        private SaveConfigurationPageModel SaveConfigurationPageModel
        {
            get { return Array.Find(GetPageModels(), x => x.PageType == PageType.SaveConfiguration) as SaveConfigurationPageModel; }
        }

        /// <summary>
        /// Null when no eye tracker data is set, so the selection page can be given a null address.
        /// </summary>
        private Uri EyeTrackerUri
        {
            get { return EyeTrackerData == null ? null : EyeTrackerData.EyeTrackerUrl; }
        }

        public static AdvancedMappingPageFlow Create(IVirtualScreen virtualScreen, AdvancedMappingPageModel mappingPageModel, SelectMonitorPageModel selectMonitorPageModel, SaveConfigurationPageModel saveConfigurationPageModel)
        {
            if (mappingPageModel == null)
                throw new ArgumentNullException("mappingPageModel");

            if (selectMonitorPageModel == null)
                throw new ArgumentNullException("selectMonitorPageModel");

            if (saveConfigurationPageModel == null)
                throw new ArgumentNullException("saveConfigurationPageModel");

            // Listed in the order the pages run; Run skips the first entry when it is the only
            // choice.
            var pageModels = new IPageModel[]
            {
                selectMonitorPageModel,
                mappingPageModel,
                saveConfigurationPageModel
            };
            
            return new AdvancedMappingPageFlow(virtualScreen, pageModels) { IsCancelable = true };
        }

        public override void Run()
        {
            if (EyeTrackerData == null)
                throw new InvalidOperationException("cachedEyeTrackerData");
            
            CurrentPage = StartPage;
            RunStartPage();

            // With exactly one display device there is nothing to choose, so the flow moves past
            // the selection page right away.
            if (_virtualScreen.DisplayDevicesCount == 1)
            {
                var movedToNextPage = GoToNextPage();  // First page is the SelectMonitorPage. When going to the next page, we finish our work in the current SelectMonitorPage.

                // If the flow cannot advance, it stays on the selection page and all three page
                // models are kept.
                if (!movedToNextPage)
                {
                    this.LogInfo("SetupDisplayPageFlow: Failed skipping monitor selection page");
                    return;
                }

                // When monitor selection page is skipped, we should not show it again (Back).
                SetPageModels(GetPageModels().Where(x => x.PageType > PageType.MonitorSelection).ToArray());
            }
        }

        protected override void Dispose(bool disposeManaged)
        {
        }

        /// <summary>
        /// Copies the flow's state into the model of the page named by CurrentPage.
        /// </summary>
        protected override void PerformPageInitializationActions()
        {
            switch (CurrentPage)
            {
                case PageType.MonitorSelection:
                    this.LogInfo(String.Format(CultureInfo.CurrentCulture, "PageFlow: Entering the Monitor Selection page."));
                    SelectMonitorPageModel.EyeTrackerUri = EyeTrackerUri;
                    break;

                case PageType.EyeTrackerToMonitorMapping:
                    this.LogInfo(String.Format(CultureInfo.CurrentCulture, "PageFlow: Entering the Monitor Mapping page."));
                    var mappingPageModel = AdvancedMappingPageModel;
                    // This handler is removed again in PerformPageClosingActions. Without that
                    // removal, entering the page a second time would add a second MappingDone, and
                    // one Done would then try to advance twice.
                    mappingPageModel.Done += MappingDone;
                    mappingPageModel.PhysicalMonitorInstanceId = _selectedPhysicalMonitorInstanceId;
                    mappingPageModel.CachedEyeTrackerData = EyeTrackerData;
                    break;

                case PageType.SaveConfiguration:
                    this.LogInfo(String.Format(CultureInfo.CurrentCulture, "PageFlow: Entering the save configuration page."));

                    var saveConfigPageModel = SaveConfigurationPageModel;
                    saveConfigPageModel.PhysicalMonitorInstanceId = _selectedPhysicalMonitorInstanceId;
                    saveConfigPageModel.EyeTrackerData = EyeTrackerData;
                    // The mapping is read from the mapping page model at this moment, so the save
                    // model gets whatever that model holds when the save page is entered.
                    saveConfigPageModel.EyeTrackerToMonitorMapping = AdvancedMappingPageModel.Mapping;
                    saveConfigPageModel.Done += SaveConfigurationsDone;
                    break;
                }
        }

        protected override void PerformPageClosingActions()
        {
            switch (CurrentPage)
            {
                case PageType.MonitorSelection:
                    // This is the only place the selected monitor id is captured, so the two later
                    // pages depend on the selection page having been closed first.
                    _selectedPhysicalMonitorInstanceId = SelectMonitorPageModel.SelectedPhysicalMonitorInstanceId;
                    this.LogInfo(String.Format(CultureInfo.CurrentCulture, "PageFlow: Leaving the monitor selection page. Selected monitor instance id: " + SelectMonitorPageModel.SelectedPhysicalMonitorInstanceId));
                    break;

                case PageType.EyeTrackerToMonitorMapping:
                    this.LogInfo(String.Format(CultureInfo.CurrentCulture, "PageFlow: Leaving the monitor mapping page."));
                    AdvancedMappingPageModel.Done -= MappingDone;
                    break;

                case PageType.SaveConfiguration:
                    this.LogInfo(String.Format(CultureInfo.CurrentCulture, "PageFlow: Leaving the save configuration page."));
                    SaveConfigurationPageModel.Done -= SaveConfigurationsDone;
                    break;
            }
        }

        private void MappingDone(object sender, EventArgs eventArgs)
        {
            // Completing the mapping page is what moves the flow on to the save page.
            GoToNextPage();
        }

        private void SaveConfigurationsDone(object sender, EventArgs eventArgs)
        {
            // The page is closed before Done is raised, so listeners see the flow with the save
            // page already closed.
            CloseCurrentPage();
            RaiseDone();
        }

        private void RaiseDone()
        {
            // Copying to a local means a subscriber removed between the null check and the call
            // cannot cause a null invocation.
            var handler = Done;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
