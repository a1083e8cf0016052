/*
 * Awaiter structs that also serve as their own awaitables, letting code await an instruction and
 * receive a result value instead of an exception. The NoThrow pair turns a fault into a
 * ResultOrException built from an AggregateException that wraps it. The NoThrowOnCancel pair still
 * rethrows faults but returns a canceled ResultOrCancel for a cancellation. All four queue
 * continuations through SetContinutionForAwait and read the instruction's flags only in GetResult.
 */
using SystemAsync;
using System;
using System.Runtime.CompilerServices;

namespace WelneLio.Updatables
{
    public readonly struct NoThrowAwaitableInstructionAwaiter : INotifyCompletion
    {
        private readonly AwaitableInstruction _instruction;

        internal NoThrowAwaitableInstructionAwaiter(AwaitableInstruction instruction)
        {
            _instruction = instruction;
        }

        public bool IsCompleted => _instruction.IsCompleted;

        public void OnCompleted(Action continuation)
        {
            _instruction.SetContinutionForAwait(continuation);
        }

        public ResultOrException GetResult()
        {
            // The fault is wrapped in a new AggregateException. A canceled instruction is not told
            // apart from success here; it falls through to the plain result.
            if (_instruction.IsFaulted)
                return ResultOrException.FromException(new AggregateException(_instruction.Exception));
            return ResultOrException.GetResult();
        }

        /// <summary>
        /// Returning this lets await instruction.NoThrow() compile, because the compiler asks the
        /// awaited value for GetAwaiter.
        /// </summary>
        public NoThrowAwaitableInstructionAwaiter GetAwaiter() => this;
    }

    public readonly struct NoThrowAwaitableInstructionAwaiter<TResult> : INotifyCompletion
    {
        private readonly AwaitableInstruction<TResult> _instruction;

        internal NoThrowAwaitableInstructionAwaiter(AwaitableInstruction<TResult> instruction)
        {
            _instruction = instruction;
        }

        public bool IsCompleted => _instruction.IsCompleted;

        public ResultOrException<TResult> GetResult()
        {
            if (_instruction.IsFaulted)
                return ResultOrException<TResult>.FromException(new AggregateException(_instruction.Exception));
            // Reached for success and for cancellation alike. A canceled instruction supplies its
            // Result, which stays at its default unless Complete(T) stored a value.
            return ResultOrException.GetResult(_instruction.Result);
        }

        public void OnCompleted(Action continuation)
        {
            _instruction.SetContinutionForAwait(continuation);
        }

        public NoThrowAwaitableInstructionAwaiter<TResult> GetAwaiter() => this;
    }

    public readonly struct NoThrowOnCancelAwaitableInstructionAwaiter : INotifyCompletion
    {
        private readonly AwaitableInstruction _instruction;

        internal NoThrowOnCancelAwaitableInstructionAwaiter(AwaitableInstruction instruction)
        {
            _instruction = instruction;
        }

        public bool IsCompleted => _instruction.IsCompleted;

        public void OnCompleted(Action continuation)
        {
            _instruction.SetContinutionForAwait(continuation);
        }

        public ResultOrCancel GetResult()
        {
            if (_instruction.IsFaulted)
            {
                // Only cancellation is absorbed here; a fault is rethrown with its original stack
                // trace.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(_instruction.Exception).Throw();
            }

            if (_instruction.IsCanceled) return ResultOrCancel.Canceled;
            return ResultOrCancel.GetResult();
        }

        public NoThrowOnCancelAwaitableInstructionAwaiter GetAwaiter() => this;
    }

    public readonly struct NoThrowOnCancelAwaitableInstructionAwaiter<TResult> : INotifyCompletion
    {
        private readonly AwaitableInstruction<TResult> _instruction;

        internal NoThrowOnCancelAwaitableInstructionAwaiter(AwaitableInstruction<TResult> instruction)
        {
            _instruction = instruction;
        }

        public bool IsCompleted => _instruction.IsCompleted;

        public ResultOrCancel<TResult> GetResult()
        {
            if (_instruction.IsFaulted)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(_instruction.Exception).Throw();
            }

            // A cancellation returns the canceled value, and only otherwise is Result wrapped.
            if (_instruction.IsCanceled) return ResultOrCancel<TResult>.Canceled;
            return ResultOrCancel.GetResult(_instruction.Result);
        }

        public void OnCompleted(Action continuation)
        {
            _instruction.SetContinutionForAwait(continuation);
        }

        public NoThrowOnCancelAwaitableInstructionAwaiter<TResult> GetAwaiter() => this;
    }
}
