using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;
using TaskStateMachine;

namespace TaskNavigation.GroupNavigation
{
    /// <summary>
    /// The navigator of one page group, as the PageGroupNavigator runs it.
    /// </summary>
    public interface IPageNavigatorBase
    {
        object CurrentPage { get; }

        IAsyncEvent<NavigationEventArgs> NavigatedFrom { get; }
        IAsyncEvent<NavigationEventArgs> DataContextChanged { get; }
        IAsyncEvent<NavigationEventArgs> Loaded { get; }
        IAsyncEvent<NavigationEventArgs> Disposing { get; }
        IAsyncEvent<NavigationEventArgs> NavigatingTo { get; }
        IAsyncEvent<NavigationEventArgs> Destroying { get; }

        IObservable<NavigationErrorArg> Error { get; }

        /// <summary>
        /// Runs the group from stateStack (null: its first state). The result names the next
        /// group, or is null when the group closed.
        /// </summary>
        Task<GroupTransition> RunAsync(IEnumerable<int> stateStack, CancellationToken ct);

        IEnumerable<int> StateStack { get; }
    }
}
