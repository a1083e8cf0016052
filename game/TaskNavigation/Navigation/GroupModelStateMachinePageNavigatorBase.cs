/*
 * Lets a state-machine navigator use one group model as the data context of every page it shows.
 * Each helper forwards to the StateMachinePageNavigatorBase overload that takes a data context and
 * passes GroupModel.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;
using TaskNavigation.Behaviours;
using TaskStateMachine;

namespace TaskNavigation.Navigation
{
    /// <summary>
    /// ステートをPageクラスにした場合用
    /// </summary>
    public abstract class GroupModelStateMachinePageNavigatorBase<TGroupModel> : StateMachinePageNavigatorBase
    {
        /// <summary>
        /// Set once in the constructor and reused as the data context for each page.
        /// </summary>
        protected TGroupModel GroupModel { get; }

        protected GroupModelStateMachinePageNavigatorBase(TGroupModel model)
        {
            GroupModel = model;
        }

        /// <summary>
        /// Passes a null state id, the same as the base overload that has no stateId parameter.
        /// </summary>
        protected Task<TransitionKey> RunAsync<TPage>(Func<TPage, Transition> transition, CancellationToken ct)
               where TPage : PageViewBase
            => RunAsync(GroupModel, stateId: null, transition: transition, ct: ct);

        protected Task<TransitionKey> RunInPageAsync<TPage>(AsyncFunc<TransitionKey> func, CancellationToken ct) 
            where TPage : PageViewBase
            => RunInPageAsync<TPage>(GroupModel, func, ct);

        protected Task<TransitionKey> RunInPageAsync<TPage>(Func<TPage, Transition> transition, CancellationToken ct)
            where TPage : PageViewBase
            => RunInPageAsync<TPage>(GroupModel, transition, ct);
    }
}
