/*
 * Holds at most one awaiting continuation for a value task that never faults. Before CompleteTask,
 * the continuation is stored and a second registration throws; CompleteTask runs it and marks
 * completion, after which new registrations run at once. Being a struct, a copy would not see
 * completion.
 */
using System;

namespace WelneLio.Updatables
{
    //エラー行わないValueTask向け
    internal struct NoErrorValueTaskSourceLogic
    {
        static readonly object _completedState = new object();
        Action<object> _continuation;
        object _state;

        public void OnCompleted(Action<object> continuation, object state)
        {
            if (_state == _completedState)
            {
                continuation(state);
            }
            else if (_continuation != null)
            {
                throw new InvalidOperationException();
            }
            else
            {
                _continuation = continuation;
                _state = state;
            }
        }

        public void CompleteTask()
        {
            _continuation?.Invoke(_state);
            _continuation = null;
            _state = _completedState;
        }
    }
}
