/*
 * Runs a group's pages as a TaskStateMachine. Subclasses register states with AddState inside
 * Initialize, and RunAsyncInternal starts the machine from the given stack and runs it until the
 * Close state. State functions call RunAsync or RunInPageAsync to show a page and wait for its
 * transition, which may be raced against a common one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;
using TaskNavigation.Behaviours;
using TaskNavigation.GroupNavigation;
using TaskStateMachine;

namespace TaskNavigation.Navigation
{
    public abstract class StateMachinePageNavigatorBase : PageNavigatorBase
    {
        // アプリケーションが閉じるときのステートのキー
        public const int Close = 0;

        /// <summary>
        /// Created with the navigator; states reach it only through AddState.
        /// </summary>
        private StateMachine _sm = new StateMachine();
        
        protected abstract void Initialize();

        protected override Task<GroupTransition> RunAsyncInternal(IEnumerable<int> stateStack, CancellationToken ct)
        {
            // Keeps StateStack equal to the latest stack the machine reports.
            _sm.StateChanged.Subscribe(stack => StateStack = stack);
            Initialize();
            // GetInitialState may replace the incoming stack before the machine starts, and
            // reaching Close ends the run.
            return _sm.RunAsync(ct, GetInitialState(stateStack), Close, SynchronizationContext);
        }
        
        protected virtual IEnumerable<int> GetInitialState(IEnumerable<int> stateStack) => stateStack;
        
        protected void AddState(int stateId, StateMachine.TransitionFunc transition)
        {
            _sm.Add(stateId, transition);
        }

        protected async Task<TransitionKey> RunAsync<TPage>(
            object dataContext,
            int? stateId,
            Func<TPage, Transition> transition,
            CancellationToken ct)
            where TPage : PageViewBase
        {
            PageViewBase currentPage = CurrentPage;
            // Reuses the current page when it is already a TPage, so states that share a page skip
            // navigation; dataContext is then ignored.
            var page = currentPage != null && currentPage is TPage p
                ? p
                : await NavigateAsync<TPage>(dataContext, ct);
            
            await page.ChangeStateAsync(stateId);
            var t = transition(page);
            // With a common transition, the page's Transit and the common Transit race on a token
            // derived from ct, and the first key returned wins.
            var common = GetCommonTransition(dataContext, this);
            var result = common != null
                ? await SystemAsync.AsyncExtensions.First(GeneratedCommon.Tasks.CancellationExtensions.ToCancellationTokenSourceOneWay(ct), new AsyncFunc<TransitionKey>[] {t.Transit, common.Transit})
                : await t.Transit(ct);
                
            return result;
        }

        protected virtual Transition GetCommonTransition(object dataContext, StateMachinePageNavigatorBase pageNavigator) => null;

        protected Task<TransitionKey> RunAsync<TPage>(
            object dataContext,
            Func<TPage, Transition> transition,
            CancellationToken ct)
            where TPage : PageViewBase
            => RunAsync(dataContext, stateId: null, transition: transition, ct: ct);

        protected Task<TransitionKey> RunInPageAsync<TPage>(object dataContext, AsyncFunc<TransitionKey> func, CancellationToken ct)
            where TPage : PageViewBase
        {
            var transition = new Transition();
            // A null key from func becomes TransitionKey.PageBack.
            transition.Add(Transition.Item(new StateMachine.TransitionFunc(
                async innerCt => await func(innerCt) ?? TransitionKey.PageBack)));

            // The same Transition is returned whatever page is passed in.
            return RunAsync<TPage>(dataContext, stateId: null, transition: page => transition, ct: ct);
        }

        protected Task<TransitionKey> RunInPageAsync<TPage>(
            object dataContext,
            Func<TPage, Transition> transition,
            CancellationToken ct)
            where TPage : PageViewBase
            => RunAsync<TPage>(dataContext, stateId: null, transition: transition, ct: ct);
    }
}
