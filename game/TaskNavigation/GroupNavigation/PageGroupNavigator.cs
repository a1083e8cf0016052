using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;
using TaskNavigation.Navigation;

namespace TaskNavigation.GroupNavigation
{
    /// <summary>
    /// The registry of page groups, each a navigator keyed by a string and a view-model type. It
    /// runs the current group's navigator and, when the run ends on a GroupTransition, the group its
    /// Key names.
    /// </summary>
    public class PageGroupNavigator
    {
        public sealed class Item
        {
            public string Key { get; }
            public Type ViewModelType { get; }
            internal Func<IPageNavigatorBase> CreateNavigator { get; }

            internal Item(string key, Type viewModelType, Func<IPageNavigatorBase> createNavigator)
            {
                Key = key;
                ViewModelType = viewModelType;
                CreateNavigator = createNavigator;
            }
        }

        private readonly List<Item> _items = new List<Item>();

        private readonly Subject<IPageNavigatorBase> _pageNavigatorCreated = new Subject<IPageNavigatorBase>();

        private readonly Subject<NavigationErrorArg> _error = new Subject<NavigationErrorArg>();

        private SynchronizationContext _synchronizationContext;

        /// <summary>
        /// A new navigator, each time a group starts running.
        /// </summary>
        public IObservable<IPageNavigatorBase> PageNavigatorCreated => _pageNavigatorCreated;

        /// <summary>
        /// Errors of the groups' navigators and of their runs. Without observers they go to the
        /// Application.
        /// </summary>
        public IObservable<NavigationErrorArg> Error => _error;

        public string CurrentGroupKey { get; private set; }

        public void SetSynchronizationContext(SynchronizationContext context) => _synchronizationContext = context;

        /// <summary>
        /// Registers a group; createNavigator makes a fresh navigator for each run of it. The first
        /// group added is the one Start begins with.
        /// </summary>
        public Item Add(string key, Type viewModelType, Func<IPageNavigatorBase> createNavigator)
        {
            var item = new Item(key, viewModelType, createNavigator);
            _items.Add(item);
            return item;
        }

        public Item FindItem(Type viewModelType) => _items.FirstOrDefault(x => x.ViewModelType == viewModelType);

        public Task Start(CancellationToken ct) => Start(_items.FirstOrDefault(), null, ct);

        /// <summary>
        /// Runs item's group from pageStateId (null: its first state), then each group the runs
        /// lead to, until one closes, fails or ct is cancelled. The task never faults.
        /// </summary>
        public Task Start(Item item, int? pageStateId, CancellationToken ct)
            => _synchronizationContext.PostIfNotCurrentAsync(() => RunAsync(item, pageStateId.HasValue ? new[] {pageStateId.Value} : null, ct));

        private async Task<bool> RunAsync(Item item, IEnumerable<int> stateStack, CancellationToken ct)
        {
            IPageNavigatorBase navigator = null;
            try
            {
                for (; item != null; stateStack = null)
                {
                    CurrentGroupKey = item.Key;
                    navigator = item.CreateNavigator();
                    _pageNavigatorCreated.OnNext(navigator);
                    var next = default(TaskStateMachine.GroupTransition);
                    using (navigator.Error.Subscribe(_error.OnNext))
                        next = await navigator.RunAsync(stateStack, ct);
                    item = next == null
                        ? null
                        : _items.FirstOrDefault(x => x.Key == next.Key)
                          ?? throw new NavigationUnrecoverableException($"page group {next.Key} not found", null);
                }
                return true;
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                return false;
            }
            catch (Exception ex)
            {
                var arg = new NavigationErrorArg(ex, CurrentGroupKey, navigator?.StateStack);
                if (_error.HasObservers) _error.OnNext(arg);
                else GeneratedCommon.ApplicationModel.Application.Current?.ReportUnhandledException(ex);
                return false;
            }
        }
    }
}
