/*
 * Drives page navigation for one group. NavigateAsync disposes the current page, cancels the
 * previous navigation's token, chains after any navigation still running, and shows the page
 * through MainScene on the stored SynchronizationContext, raising async events at each stage.
 * RunAsync wraps a subclass's RunAsyncInternal so that, however it ends, the last page is disposed
 * and every handler list, the error subject and the last token source are torn down. That last
 * token source is also what GetPageNavigationToken hands to pages.
 */
using WelneLio;
using WelneLio.UI.Controls;
using System;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using SystemAsync;
using TaskNavigation.Behaviours;
using TaskNavigation.GroupNavigation;
using TaskStateMachine;

namespace TaskNavigation.Navigation
{
    public abstract class PageNavigatorBase : IPageNavigatorBase, IPageNavigationTokenGetter
    {
        private AsyncHandlerList<NavigationEventArgs> _navigatedFrom
            = new AsyncHandlerList<NavigationEventArgs>();

        private AsyncHandlerList<NavigationEventArgs> _dataContextChanged
            = new AsyncHandlerList<NavigationEventArgs>();

        private AsyncHandlerList<NavigationEventArgs> _loaded
            = new AsyncHandlerList<NavigationEventArgs>();

        private AsyncHandlerList<NavigationEventArgs> _disposing
            = new AsyncHandlerList<NavigationEventArgs>();

        private AsyncHandlerList<NavigationEventArgs> _navigatingTo
            = new AsyncHandlerList<NavigationEventArgs>();

        private AsyncHandlerList<NavigationEventArgs> _destroying
            = new AsyncHandlerList<NavigationEventArgs>();

        private Subject<NavigationErrorArg> _error = new Subject<NavigationErrorArg>();

        /// <summary>
        /// Token source of the latest navigation; each NavigateAsync cancels the old one and
        /// replaces it.
        /// </summary>
        private CancellationTokenSource _lastCts;
        
        /// <summary>
        /// Tail of the navigation chain; each new navigation waits for it before it starts.
        /// </summary>
        private Task _lastNavigation;

        /// <summary>
        /// Must be set before navigating, because NavigateAsyncInternal throws
        /// NavigationUnrecoverableException when it is null.
        /// </summary>
        protected internal MainSceneBase MainScene { get; set; }

        protected internal SynchronizationContext SynchronizationContext { get; set; }

        protected abstract Task<GroupTransition> RunAsyncInternal(
            System.Collections.Generic.IEnumerable<int> stateStack, 
            CancellationToken ct);

        public System.Collections.Generic.IEnumerable<int> StateStack { get; protected set; }

        public async Task<GroupTransition> RunAsync(System.Collections.Generic.IEnumerable<int> stateStack, CancellationToken ct)
        {
            GroupTransition result = null;
            try
            {
                result = await RunAsyncInternal(stateStack, ct);
            }
            finally
            {
                var lastPage = CurrentPage;
                if (lastPage != null)
                {
                    // A faulted or canceled run leaves result null, so the page is then disposed
                    // with a null group key.
                    var newGroupKey = result?.Key;
                    await DisposePageAsync(CurrentPage, newGroupKey);
                }
                
                // Runs after the page disposal even when the run failed, disposing every handler
                // list and the error subject and canceling the last token source.
                Dispose();
            }

            return result;
        }

        private async Task DisposePageAsync(PageViewBase page, string newGroupKey = null)
        {
            var args = new NavigationEventArgs(page, page.DataContext, newGroupKey);
            // The order is fixed: Disposing handlers first, then the page's own Dispose and
            // DisposeAsync, then NavigatingTo handlers.
            await _disposing.InvokeAsync(this, args);
            try
            {
                if (page is IDisposable d) d.Dispose();
                if (page is IAsyncDisposable ad) await ad.DisposeAsync();

            }
            catch (Exception ex)
            {
                // A disposal exception is published on Error with the current group key and is not
                // rethrown, so the NavigatingTo handlers still run.
                _error.OnNext(new NavigationErrorArg(
                    ex,
                    MainScene.GroupNavigator.CurrentGroupKey,
                    null));
            }
            await _navigatingTo.InvokeAsync(this, args);
        }
        
        public async Task<TPage> NavigateAsync<TPage>(object dataContext, CancellationToken ct)
            where TPage : PageViewBase
        {
            var lastPage = CurrentPage;
            if (lastPage != null)
                await DisposePageAsync(lastPage);
            // Cleared before the new page exists, so CurrentPage stays null until
            // NavigatePageAsync sets it.
            CurrentPage = null;

            return await NavigateAsyncInternal<TPage>(lastPage, dataContext, ct);
        }

        public PageViewBase CurrentPage { get; private set; }

        object IPageNavigatorBase.CurrentPage => CurrentPage;

        private Task<TPage> NavigateAsyncInternal<TPage>(PageViewBase lastPage, object dataContext, CancellationToken ct)
            where TPage : PageViewBase
        {
            // Canceling the previous source lets a navigation still in progress stop before this
            // one waits on it; ct2 is the token this navigation and its page will carry.
            _lastCts?.Cancel();
            _lastCts = ct.ToCancellationTokenSourceOneWay();
            var ct2 = _lastCts.Token;

            // Chaining on _lastNavigation serializes navigations: a second call waits for the
            // first one to finish before doing anything.
            var t = NavigateAsyncInternal<TPage>(_lastNavigation, lastPage, dataContext, ct2);
            _lastNavigation = t;
            
            return t;
        }

        private async Task<TPage> NavigateAsyncInternal<TPage>(Task lastNavigation, PageViewBase lastPage, object dataContext, CancellationToken ct)
            where TPage : PageViewBase
        {
            // The previous navigation is waited for whatever its outcome: its fault or
            // cancellation is its own and does not fail this navigation.
            if (lastNavigation != null && !lastNavigation.IsCompleted)
            {
                await lastNavigation.NoThrow();
            }

            if (MainScene == null)
                throw new NavigationUnrecoverableException("main scene not found", null);

            // The page work is posted to the stored SynchronizationContext, so page creation and
            // its handlers run on that context.
            return await SynchronizationContext.PostAsync(async () => await NavigatePageAsync<TPage>(lastPage, dataContext, ct));
        }

        /// <summary>
        /// Events for each navigation run in this order: Destroying (inside
        /// MainScene.NavigateAsync), NavigatedFrom, DataContextChanged, Loaded.
        /// </summary>
        private async Task<TPage> NavigatePageAsync<TPage>(PageViewBase lastPage, object dataContext, CancellationToken ct)
            where TPage : PageViewBase
        {
            // Destroying handlers receive the outgoing page.
            var page = await MainScene.NavigateAsync<TPage>(
                () =>_destroying.InvokeAsync(this, new NavigationEventArgs(lastPage,
                    dataContext)));
            await _navigatedFrom.InvokeAsync(this, new NavigationEventArgs(page, dataContext));
            await page.InitializedTask;
            // Cancellation is checked after each long wait. A cancel that comes after CurrentPage
            // is set leaves the new page current but skips the later events.
            ct.ThrowIfCancellationRequested();

            CurrentPage = page;

            // Set before the data context, so the page's initialization sees this navigation's
            // token.
            page.NavigationToken = ct;
            await page.SetDataContextAsync(dataContext);
            ct.ThrowIfCancellationRequested();

            await _dataContextChanged.InvokeAsync(this, new NavigationEventArgs(page, dataContext));

            var t = page.LoadedAsync();
            if (!t.IsCompleted)
                await t;
            ct.ThrowIfCancellationRequested();

            await _loaded.InvokeAsync(this, new NavigationEventArgs(page, dataContext));

            return page;
        }

        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.NavigatedFrom => _navigatedFrom;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.DataContextChanged => _dataContextChanged;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.Loaded => _loaded;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.Disposing => _disposing;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.NavigatingTo => _navigatingTo;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.Destroying => _destroying;

        IObservable<NavigationErrorArg> IPageNavigatorBase.Error => _error;

        /// <summary>
        /// Before any navigation has run, an already-canceled token is returned.
        /// </summary>
        public CancellationToken GetPageNavigationToken() => _lastCts?.Token ?? new CancellationToken(true);
        
        protected virtual void Dispose()
        {
            _navigatedFrom.Dispose();
            _dataContextChanged.Dispose();
            _loaded.Dispose();
            _disposing.Dispose();
            _navigatingTo.Dispose();
            _destroying.Dispose();

            _error.Dispose();
            
            _lastNavigation = null;
            // Canceling here makes the last page's NavigationToken report cancellation.
            _lastCts?.Cancel();
        }
    }
}
