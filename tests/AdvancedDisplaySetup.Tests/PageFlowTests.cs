/*
 * Drives a minimal PageFlow subclass over three recording pages. It checks the order of Run and
 * Close calls, that a page refusing to close keeps the flow where it is, when Back is allowed, and
 * that Next follows the current page's event. Each test gets a new instance of this class. The
 * constructor builds pages that share one log and runs the flow, so every log starts with "Run
 * MonitorSelection".
 */
using System;
using System.Collections.Generic;
using Tobii.EyeX.Configuration.Common;
using Xunit;

public class PageFlowTests
{
    /// <summary>
    /// Shared by all three pages, so it records the order of calls across pages, not just within
    /// one page.
    /// </summary>
    private readonly List<string> _log = new List<string>();
    private readonly Page _selection;
    private readonly Page _mapping;
    private readonly Page _saving;
    private readonly Flow _flow;

    public PageFlowTests()
    {
        _selection = new Page(PageType.MonitorSelection, _log);
        _mapping = new Page(PageType.EyeTrackerToMonitorMapping, _log);
        _saving = new Page(PageType.SaveConfiguration, _log);
        _flow = new Flow(new IPageModel[] { _selection, _mapping, _saving });
        // Runs the first page before any test body, and before the tests subscribe to
        // CurrentPageChanged.
        _flow.Run();
    }

    [Fact]
    public void NextClosesTheCurrentPageAndRunsTheFollowingOne()
    {
        var changes = 0;
        // Subscribed after Run, so only the two forward moves are counted, not the opening of the
        // first page.
        _flow.CurrentPageChanged += (s, e) => changes++;

        Assert.True(_flow.GoToNextPage());
        Assert.True(_flow.GoToNextPage());
        // From the last page there is no next page. The log shows SaveConfiguration is neither
        // closed nor run again.
        Assert.False(_flow.GoToNextPage());

        Assert.Equal(PageType.SaveConfiguration, _flow.CurrentPage);
        Assert.Equal(2, _flow.CurrentPageIndex);
        Assert.Equal(2, changes);
        Assert.Equal(new[] { "Run MonitorSelection", "Close MonitorSelection", "Run EyeTrackerToMonitorMapping",
            "Close EyeTrackerToMonitorMapping", "Run SaveConfiguration" }, _log);
    }

    [Fact]
    public void PageThatRefusesToCloseIsKept()
    {
        // Close is still called and logged, but it returns false.
        _selection.CanClose = false;

        // The refused Close means the next page is never run, as the log below shows.
        Assert.False(_flow.GoToNextPage());

        Assert.Equal(PageType.MonitorSelection, _flow.CurrentPage);
        Assert.Equal(new[] { "Run MonitorSelection", "Close MonitorSelection" }, _log);
    }

    [Fact]
    public void BackIsOnlyTakenBetweenTheFirstAndTheLastPage()
    {
        // On the first page Back changes nothing.
        _flow.GoToPreviousPage();
        Assert.Equal(PageType.MonitorSelection, _flow.CurrentPage);

        _flow.GoToNextPage();
        Assert.True(_flow.IsBackVisible);
        _flow.GoToPreviousPage();
        Assert.Equal(PageType.MonitorSelection, _flow.CurrentPage);

        _flow.GoToNextPage();
        _flow.GoToNextPage();
        // On the last page Back is hidden, and the call below is ignored.
        Assert.False(_flow.IsBackVisible);
        _flow.GoToPreviousPage();
        Assert.Equal(PageType.SaveConfiguration, _flow.CurrentPage);
    }

    [Fact]
    public void NextIsEnabledAsTheCurrentPageSays()
    {
        // The flow takes Next's state from the current page's IsNextEnabledChanged event.
        _selection.RaiseNextEnabled(false);
        Assert.False(_flow.IsNextEnabled);

        _flow.GoToNextPage();
        // Moving to the mapping page does not switch Next on by itself. Only that page's own event
        // does.
        Assert.False(_flow.IsNextEnabled);
        _mapping.RaiseNextEnabled(true);
        Assert.True(_flow.IsNextEnabled);
    }

    /// <summary>
    /// Only passes the pages to PageFlow's constructor.
    /// </summary>
    private sealed class Flow : PageFlow
    {
        public Flow(IPageModel[] pageModels)
            : base(pageModels)
        {
        }
    }

    private sealed class Page : IPageModel
    {
        private readonly List<string> _log;

        public Page(PageType pageType, List<string> log)
        {
            PageType = pageType;
            _log = log;
            CanClose = true;
        }

        public event EventHandler<GenericEventArgs<bool>> IsNextEnabledChanged;

        /// <summary>
        /// The accessors drop every handler, so these pages never change Back. IsBackVisible
        /// depends only on the page's position in the flow.
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> IsBackEnabledChanged
        {
            add { }
            remove { }
        }

        public PageType PageType { get; private set; }

        public bool CanClose { get; set; }

        public void Run()
        {
            _log.Add("Run " + PageType);
        }

        /// <summary>
        /// Logs before returning, so a refused close still shows in the log.
        /// </summary>
        public bool Close()
        {
            _log.Add("Close " + PageType);
            return CanClose;
        }

        public void RaiseNextEnabled(bool enabled)
        {
            // Does nothing when no handler is attached.
            IsNextEnabledChanged?.Invoke(this, new GenericEventArgs<bool>(enabled));
        }
    }
}
