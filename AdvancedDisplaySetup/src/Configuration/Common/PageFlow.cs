/*
 * Base class for a wizard that steps through an array of page models keyed by PageType.
 * CurrentPage picks the active model; its setter hooks the new model's enable events, raises
 * CurrentPageChanged and logs the move. Moving forward asks the current model to close and can be
 * refused, while moving back skips closing; both then run the new page through RunCurrentPage.
 * Navigation compares PageType values with < and >, so the array must be in ascending PageType
 * order.
 */
using System;
using System.Globalization;
using Tobii.Common.Logging;

namespace Tobii.EyeX.Configuration.Common
{
    public abstract class PageFlow : PropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Holds the enum's default value until RunStartPage sets the first page.
        /// </summary>
        private PageType _currentPage;
        private bool _isNextEnabled;
        private bool _isBackEnabled;
        private IPageModel[] _pageModels;
        #endregion

        #region Constructor
        /// <summary>
        /// A null array throws InvalidOperationException. An empty array is accepted, and StartPage
        /// and EndPage then fall back to Loading and Finished.
        /// </summary>
        protected PageFlow(IPageModel[] pageModels)
        {
            if (pageModels == null)
            {
                throw new InvalidOperationException("pageModels");
            }
            _pageModels = pageModels;
        }
        #endregion

        #region Events

        public event EventHandler CurrentPageChanged;

        #endregion

        #region Properties

        #region Read-Only
        
        public IPageModel CurrentPageModel
        {
			// Looked up on every access, so it is null whenever no model has the current PageType.
			get { return Array.Find(_pageModels, x => x.PageType.Equals(CurrentPage)); }
        }

        /// <summary>
        /// Position of the current page in the array. When no model matches, it returns the array
        /// length, e.g. 3 for three pages.
        /// </summary>
        public int CurrentPageIndex
        {
            get
            {
                var index = 0;
                foreach (var pageModel in _pageModels)
                {
                    if (pageModel.PageType != CurrentPage)
                    {
                        index++;
                    }
                    else
                    {
                        return index;
                    }
                }
                return index;
            }
        }
        #endregion

        public PageType CurrentPage
        {
            get { return _currentPage; }
            // Setting the same page does nothing. For a new page, the handlers are attached to its
            // model before listeners hear of the change. With no matching model the value still
            // changes, but nothing is raised or logged.
            protected set
            {
                if (_currentPage != value)
                {
                    var oldPage = _currentPage;
                    _currentPage = value;
                    if (CurrentPageModel != null)
                    {
						CurrentPageModel.IsNextEnabledChanged += OnIsNextEnabledChanged;
						CurrentPageModel.IsBackEnabledChanged += OnIsBackEnabledChanged;
                        RaiseCurrentPageChanged();
                        NotifyPropertyChanged(() => IsBackVisible);
                        this.LogInfo(string.Format(CultureInfo.InvariantCulture, "PageFlow: Move from {0} to page {1}. ", oldPage, _currentPage));
                    }
                }
            }
        }

        public bool HasErrorOccurred
        {
            get { return !string.IsNullOrEmpty(ErrorMessage); }
        }

        public PageType StartPage
        {
            get
            {
                if (_pageModels == null || _pageModels.Length == 0)
                {
                    return PageType.Loading;
                }
                return _pageModels[0].PageType;
            }
        }

        public PageType EndPage
        {
            get
            {
                if (_pageModels == null || _pageModels.Length == 0)
                {
                    return PageType.Finished;
                }
                return _pageModels[_pageModels.Length - 1].PageType;
            }
        }

        public bool IsBackVisible
        {
            // Back is shown only strictly between the first and last page types, so with three
            // pages only the middle one shows it.
            get { return CurrentPage > StartPage && CurrentPage < EndPage; }
        }

        /// <summary>
        /// Set from the page models through OnIsNextEnabledChanged. Each set notifies bindings,
        /// even when the value is unchanged.
        /// </summary>
        public bool IsNextEnabled
        {
            get { return _isNextEnabled; }
            set
            {
                _isNextEnabled = value;
                NotifyPropertyChanged(() => IsNextEnabled);
            }
        }

        public bool IsBackEnabled
        {
            get { return _isBackEnabled; }
            set
            {
                _isBackEnabled = value;
                NotifyPropertyChanged(() => IsBackEnabled);
            }
        }

        public bool IsCancelable { get; protected set; }

        protected string ErrorMessage { get; set; }

        #endregion

        #region Methods

        #region Public


        public virtual void Run()
        {
            RunStartPage();
        }

        /// <summary>
        /// Throws when no page is current. Picks the first model whose PageType is above the
        /// current one. Returns false at the end of the flow or when the current model refuses to
        /// close; otherwise it switches to the new page and runs it.
        /// </summary>
        public bool GoToNextPage()
        {

            if (CurrentPageModel == null) throw new InvalidOperationException("PageFlow: Can not move to next page as we have no current page!");
            var newPage = Array.Find(_pageModels, x => x.PageType > CurrentPage);
            if (newPage == null)
            {
                this.LogInfo(string.Format(CultureInfo.InvariantCulture, "PageFlow: Can not move to next page as we reached end of flow "));
                return false;
            }

            if (!CloseCurrentPage())
            {
                return false;
            }
            CurrentPage = newPage.PageType;
            RunCurrentPage();
            return true;
        }

        /// <summary>
        /// Does nothing unless Back is visible. The old model is unhooked here because, unlike
        /// going forward, it is not closed first.
        /// </summary>
        public void GoToPreviousPage()
        {
            if (CurrentPageModel == null) throw new InvalidOperationException("PageFlow: Can not move to previous page as we have no current page!");
            if (IsBackVisible)
            {
                var previousPage = Array.FindLast(_pageModels, x => x.PageType < CurrentPage);
                if (previousPage == null)
                {
                    this.LogInfo(string.Format(CultureInfo.InvariantCulture, "PageFlow: Can not move to previous page as we reached end of flow "));
                    return;
                }

                CurrentPageModel.IsNextEnabledChanged -= OnIsNextEnabledChanged;
                CurrentPageModel.IsBackEnabledChanged -= OnIsBackEnabledChanged;
                CurrentPage = previousPage.PageType;
                RunCurrentPage();
            }
        }

        /// <summary>
        /// Null or empty messages are ignored, so an existing error can't be cleared through this
        /// method.
        /// </summary>
        public void SetError(string errorMessage)
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                ErrorMessage = errorMessage;
            }
        }

        #endregion

        #region Protected
        protected IPageModel[] GetPageModels()
        {
            return _pageModels;
        }

        /// <summary>
        /// Replaces the models without touching CurrentPage or any event hooks.
        /// </summary>
        protected void SetPageModels(IPageModel[] pageModels)
        {
            _pageModels = pageModels;
        }

        /// <summary>
        /// Detaches the flow's handlers from the current model, if there is one.
        /// </summary>
        protected override void Dispose(bool disposeManaged)
        {
            if (disposeManaged)
            {
                if (CurrentPageModel != null)
                {
					CurrentPageModel.IsNextEnabledChanged -= OnIsNextEnabledChanged;
					CurrentPageModel.IsBackEnabledChanged -= OnIsBackEnabledChanged;
                }
            }
        }

        /// <summary>
        /// The CurrentPage setter has already attached the handlers. Removing them first keeps each
        /// handler attached once, so a single event doesn't set IsNextEnabled or IsBackEnabled
        /// twice.
        /// </summary>
        protected void RunCurrentPage()
        {
            PerformPageInitializationActions();
			CurrentPageModel.IsNextEnabledChanged -= OnIsNextEnabledChanged;
			CurrentPageModel.IsBackEnabledChanged -= OnIsBackEnabledChanged;
			CurrentPageModel.IsNextEnabledChanged += OnIsNextEnabledChanged;
			CurrentPageModel.IsBackEnabledChanged += OnIsBackEnabledChanged;
            CurrentPageModel.Run();
        }

        /// <summary>
        /// The model's Close decides. On refusal nothing changes and the page stays hooked.
        /// </summary>
        protected bool CloseCurrentPage()
        {
            if (!CurrentPageModel.Close())
            {
                return false;
            }
            
            PerformPageClosingActions();
			CurrentPageModel.IsNextEnabledChanged -= OnIsNextEnabledChanged;
			CurrentPageModel.IsBackEnabledChanged -= OnIsBackEnabledChanged;
            return true;
        }

        protected virtual void PerformPageInitializationActions()
        {
        }

        protected virtual void PerformPageClosingActions()
        {
        }

        #endregion

        #region Private
        /// <summary>
        /// Enables both buttons and clears the error before jumping to the first page, so calling
        /// it again restarts the flow.
        /// </summary>
        protected void RunStartPage()
        {
            IsBackEnabled = true;
            IsNextEnabled = true;
            ErrorMessage = string.Empty;
            CurrentPage = StartPage;
            RunCurrentPage();
        }

        #endregion

        #endregion

        #region EventHandlers
        private void RaiseCurrentPageChanged()
        {
            var handler = CurrentPageChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

		/// <summary>
		/// Mirrors the current model's flag into the flow's bindable property.
		/// </summary>
		private void OnIsNextEnabledChanged(object sender, GenericEventArgs<bool> e)
		{
			IsNextEnabled = e.Argument;
		}

		private void OnIsBackEnabledChanged(object sender, GenericEventArgs<bool> e)
		{
			IsBackEnabled = e.Argument;
		}

		
        #endregion
    }
}
