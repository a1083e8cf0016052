using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;

namespace TaskStateMachine
{
    /// <summary>
    /// Runs a stack of int states. The top state's function returns a key that pushes another
    /// state, pops the top (PageBack) or leaves for another group. The run ends when the close
    /// state is reached or the stack is empty.
    /// </summary>
    public class StateMachine
    {
        public delegate Task<TransitionKey> TransitionFunc(CancellationToken ct);

        private readonly Dictionary<int, TransitionFunc> _states = new Dictionary<int, TransitionFunc>();

        private int? _firstState;

        private readonly Subject<IEnumerable<int>> _stateChanged = new Subject<IEnumerable<int>>();

        /// <summary>
        /// The stack, bottom first, each time a state starts. It can be handed to a later run.
        /// </summary>
        public IObservable<IEnumerable<int>> StateChanged => _stateChanged;

        public void Add(int stateId, TransitionFunc transition)
        {
            _states.Add(stateId, transition);
            _firstState ??= stateId;
        }

        /// <summary>
        /// Without an initial stack the run starts at the first state added. State functions run on
        /// context (directly if it is null or current). Returns null when the run closes.
        /// </summary>
        public async Task<GroupTransition> RunAsync(CancellationToken ct, IEnumerable<int> initialStack, int closeState, SynchronizationContext context)
        {
            var stack = initialStack?.ToList() ?? new List<int>();
            if (stack.Count == 0) stack.Add(_firstState ?? closeState);

            while (stack.Count > 0 && stack[stack.Count - 1] != closeState)
            {
                ct.ThrowIfCancellationRequested();
                _stateChanged.OnNext(stack.ToArray());
                var state = _states[stack[stack.Count - 1]];
                var key = await context.PostIfNotCurrentAsync(() => state(ct));
                ct.ThrowIfCancellationRequested();

                if (key.IsGroup) return new GroupTransition(key.GroupKey);
                if (key == TransitionKey.PageBack) stack.RemoveAt(stack.Count - 1);
                else if (key.IsState) stack.Add(key.StateId);
            }

            return null;
        }
    }
}
