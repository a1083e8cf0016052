using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;

namespace TaskStateMachine
{
    /// <summary>
    /// The ways out of a state. Transit runs them all and the first key returned wins; the others
    /// are cancelled.
    /// </summary>
    public class Transition
    {
        private readonly List<StateMachine.TransitionFunc> _items = new List<StateMachine.TransitionFunc>();

        public void Add(StateMachine.TransitionFunc item) => _items.Add(item);

        public static StateMachine.TransitionFunc Item(StateMachine.TransitionFunc func) => func;

        public Task<TransitionKey> Transit(CancellationToken ct)
            => AsyncExtensions.First(CancellationTokenSource.CreateLinkedTokenSource(ct),
                _items.Select(x => new AsyncFunc<TransitionKey>(x)).ToArray());
    }
}
