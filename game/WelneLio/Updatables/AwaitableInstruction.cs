/*
 * Provides awaitable instructions that the update loop drives, where finishing an instruction and
 * disposing it are the same step. Complete, Cancel and SetException each set the outcome and then
 * call Dispose. For an instruction not yet completed, Dispose marks it completed, and also
 * canceled unless an exception was set; it then runs the stored continuations once. Awaiters read
 * IsCompleted, pass continuations to SetContinutionForAwait, and in GetResult rethrow the stored
 * exception or throw OperationCanceledException. Nested classes build instructions that are
 * already finished, that combine several children, or that watch a Task, which Update polls each
 * tick.
 */
using SystemAsync;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace WelneLio.Updatables
{
    /// <summary>
    /// 待機可能な更新可能オブジェクトを表します。
    /// </summary>
    public abstract class AwaitableInstruction : ContinualInstruction
    {
        #region Static Members

        /// <summary>
        /// 完了した待機可能インストラクションを表します。
        /// </summary>
        public static readonly AwaitableInstruction CompletedInstruction = new EmptyAwaitableInstruction();

        /// <summary>
        /// 結果を持つ完了した <see cref="AwaitableInstruction{T}"/> インスタンスを生成します。
        /// </summary>
        public static AwaitableInstruction<T> FromResult<T>(T result)
            => new EmptyAwaitableInstruction<T>(result);

        /// <summary>
        /// 指定された例外オブジェクトを持つ <see cref="AwaitableInstruction"/> インスタンスを生成します。
        /// </summary>
        public static AwaitableInstruction FromException(Exception exception)
            => new FaultedAwaitableInstruction(exception);

        /// <summary>
        /// 指定された例外オブジェクトを持つ <see cref="AwaitableInstruction{T}"/> インスタンスを生成します。
        /// </summary>
        public static AwaitableInstruction<T> FromException<T>(Exception exception)
            => new FaultedAwaitableInstruction<T>(exception);

        /// <summary>
        /// 全ての指定した <see cref="AwaitableInstruction"/> が実行を完了するまで待機する <see cref="AwaitableInstruction"/> インスタンスを生成します。
        /// </summary>
        public static AwaitableInstruction WhenAll(params AwaitableInstruction[] instructions)
            => new WhenAllInstructions(instructions);

        /// <summary>
        /// 指定した <see cref="AwaitableInstruction"/> のうち、いずれかが実行を完了するまで待機する <see cref="AwaitableInstruction"/> インスタンスを生成します。
        /// </summary>
        public static AwaitableInstruction WhenAny(params AwaitableInstruction[] instructions)
            => new WhenAnyInstructions(instructions);

        /// <summary>
        /// 指定された <see cref="Task"/> インスタンスからオブジェクトを生成します。
        /// </summary>
        public static AwaitableInstruction FromTask(Task task, CancellationToken ct = default)
            => new TaskWaitInstruction(task, ct);

        /// <summary>
        /// 特定の型を伴った指定された <see cref="Task{T}"/> インスタンスからオブジェクトを生成します。
        /// </summary>
        public static AwaitableInstruction<T> FromTask<T>(Task<T> task, CancellationToken ct = default)
            => new TaskWaitInstruction<T>(task, ct);

        #endregion

        #region EmptyAwaitableInstruction

        /// <summary>
        /// Backs CompletedInstruction: the constructor completes it at once, so the shared instance
        /// is already completed and disposed, and awaiting it resumes immediately.
        /// </summary>
        private class EmptyAwaitableInstruction : AwaitableInstruction
        {
            public EmptyAwaitableInstruction()
                => Complete();
        }

        #endregion

        #region EmptyAwaitableInstruction<T>

        /// <summary>
        /// Complete(result) stores the value before finishing, so awaiting FromResult(5) resumes at
        /// once and GetResult returns 5.
        /// </summary>
        private class EmptyAwaitableInstruction<T> : AwaitableInstruction<T>
        {
            public EmptyAwaitableInstruction(T result)
                => Complete(result);
        }

        #endregion

        #region FaultedAwaitableInstruction

        private class FaultedAwaitableInstruction : AwaitableInstruction
        {
            public FaultedAwaitableInstruction(Exception exception)
                => SetException(exception);
        }

        #endregion

        #region FaultedAwaitableInstruction<T>

        /// <summary>
        /// Result stays at default(T), and GetResult never returns it because the fault check comes
        /// first and rethrows.
        /// </summary>
        private class FaultedAwaitableInstruction<T> : AwaitableInstruction<T>
        {
            public FaultedAwaitableInstruction(Exception exception)
                => SetException(exception);
        }

        #endregion

        #region WhenAllInstructions

        /// <summary>
        /// Finishes only after every child has finished, and re-checks the whole array each time
        /// any child completes.
        /// </summary>
        private class WhenAllInstructions : AwaitableInstruction
        {
            private AwaitableInstruction[] _instructions;

            public ReadOnlySpan<AwaitableInstruction> Instructions => _instructions;

            public WhenAllInstructions(AwaitableInstruction[] instructions)
            {
                _instructions = instructions ?? throw new ArgumentNullException(nameof(instructions));

                // An empty array registers no callbacks, so nothing could ever finish it later; it
                // succeeds immediately.
                if (instructions.Length == 0)
                {
                    Complete();
                }
                else
                {
                    foreach (var instruction in instructions)
                    {
                        // For a child that has already finished, OnCompleted runs
                        // CheckAllCompleted right away, even during construction. For any other
                        // child it runs when that child is disposed.
                        instruction.GetAwaiter().OnCompleted(CheckAllCompleted);
                    }
                }
            }

            private void CheckAllCompleted()
            {
                // Complete and Cancel throw ObjectDisposedException on an instruction that has
                // already finished, so later child callbacks must stop here.
                if (IsCompleted || IsDisposed) return;
                // Example: children A, B and C, where A and B succeed and C faults with X. The
                // checks run as A and B finish find C still pending and do nothing. When C
                // finishes, the set ends faulted with X.
                if (_instructions.All(x => x.IsCompleted))
                {
                    // One faulted child fails the whole set with its exception, and one canceled
                    // child cancels it, even if the others succeeded.
                    var faulted = _instructions.FirstOrDefault(x => x.IsFaulted);
                    if (faulted != null)
                    {
                        SetException(faulted.Exception);
                    }
                    else if (_instructions.Any(x => x.IsCanceled))
                    {
                        Cancel();
                    }
                    else
                    {
                        Complete();
                    }
                }
            }

            /// <summary>
            /// Advances this set first, so a signalled token cancels it, and that disposes the
            /// children, before the loop runs. The loop then skips any child already disposed.
            /// </summary>
            public override void Update(in UpdateTime time)
            {
                base.Update(time);

                foreach (var item in Instructions)
                {
                    if (!item.IsDisposed) item.Update(time);
                }
            }

            /// <summary>
            /// Children are disposed first, and each pending child ends canceled and fires
            /// CheckAllCompleted. A set disposed while it still waits can therefore settle through
            /// that check, as faulted if a child faulted and otherwise as canceled.
            /// </summary>
            public override void Dispose()
            {
                foreach (var item in Instructions)
                {
                    if (!item.IsDisposed) item.Dispose();
                }

                base.Dispose();
            }
        }

        #endregion

        #region WhenAnyInstructions

        /// <summary>
        /// Finishes once any child has finished, but looks at all children at that moment to choose
        /// the outcome.
        /// </summary>
        private class WhenAnyInstructions : AwaitableInstruction
        {
            private AwaitableInstruction[] _instructions;

            public ReadOnlySpan<AwaitableInstruction> Instructions => _instructions;

            public WhenAnyInstructions(AwaitableInstruction[] instructions)
            {
                _instructions = instructions ?? throw new ArgumentNullException(nameof(instructions));

                if (instructions.Length == 0)
                {
                    // With no children nothing can finish first, so an empty set is canceled at
                    // once and awaiting it throws OperationCanceledException.
                    Cancel();
                }
                else
                {
                    foreach (var instruction in instructions)
                    {
                        // A child that has already finished calls CheckAnyCompleted immediately,
                        // possibly during construction.
                        instruction.GetAwaiter().OnCompleted(CheckAnyCompleted);
                    }
                }
            }

            private void CheckAnyCompleted()
            {
                if (IsCompleted || IsDisposed) return;
                // Example: A succeeds while B is still pending, so B is neither faulted nor
                // canceled and the set completes. If B had been canceled first, the set would have
                // ended canceled, and the later check from A returns at the guard.
                if (_instructions.Any(x => x.IsCompleted))
                {
                    // If any child has faulted or been canceled by then, the result is that fault
                    // or a cancellation and not a success.
                    var faulted = _instructions.FirstOrDefault(x => x.IsFaulted);
                    if (faulted != null)
                    {
                        SetException(faulted.Exception);
                    }
                    else if (_instructions.Any(x => x.IsCanceled))
                    {
                        Cancel();
                    }
                    else
                    {
                        Complete();
                    }
                }
            }

            public override void Update(in UpdateTime time)
            {
                // Runs the token check before any child is updated; a cancellation here disposes
                // the children, so the loop below skips them.
                base.Update(time);

                foreach (var item in Instructions)
                {
                    if (!item.IsDisposed) item.Update(time);
                }
            }

            /// <summary>
            /// Disposing the children first sends their continuations into CheckAnyCompleted, so
            /// the set can settle from those before base.Dispose runs.
            /// </summary>
            public override void Dispose()
            {
                foreach (var item in Instructions)
                {
                    if (!item.IsDisposed) item.Dispose();
                }

                base.Dispose();
            }
        }

        #endregion

        #region Model

        /// <summary>
        /// Watches a Task that has no link to the update loop: its completion is seen by polling in
        /// Update, or earlier when the token's registration fires.
        /// </summary>
        private class TaskWaitInstruction : AwaitableInstruction
        {
            private CancellationTokenRegistration _ctr;

            public Task Task { get; }

            public TaskWaitInstruction(Task task, CancellationToken ct)
            {
                // Task is assigned before Register because Register runs OnCompleted at once when
                // the token is already canceled, and OnCompleted reads Task.
                Task = task ?? throw new ArgumentNullException(nameof(task));
                _ctr = ct.Register(OnCompleted);
            }

            public override void Update(in UpdateTime time)
            {
                base.Update(time);
                // Polled every tick, so a task that finishes between ticks is picked up on the
                // next Update.
                if (!IsCompleted && !IsDisposed && Task.IsCompleted)
                {
                    OnCompleted();
                }
            }

            /// <summary>
            /// Shared by the token callback and Update. Reached from the token while the task is
            /// still running, it cancels; for a finished task it picks canceled, faulted or
            /// success.
            /// </summary>
            private void OnCompleted()
            {
                if (IsCompleted || IsDisposed) return;

                // Checked before IsFaulted, so whenever IsCanceledRecursively reports true the
                // outcome is a cancellation even if the task also faulted.
                if (!Task.IsCompleted || Task.IsCanceledRecursively())
                {
                    Cancel();
                }
                else if (Task.IsFaulted)
                {
                    // Task.Exception is an AggregateException, and only its first inner exception
                    // is stored, so awaiting rethrows that exception rather than the aggregate.
                    SetException(Task.Exception.InnerException);
                }
                else
                {
                    Complete();
                }
            }

            public override void Dispose()
            {
                // base.Dispose settles the outcome and runs the continuations first. Releasing the
                // registration afterwards stops a later token cancellation from calling
                // OnCompleted.
                base.Dispose();
                _ctr.Dispose();
            }
        }

        /// <summary>
        /// Generic form of TaskWaitInstruction that passes Task.Result to Complete(T) on success.
        /// Result is read only after the task has completed, so reading it does not block.
        /// </summary>
        private class TaskWaitInstruction<T> : AwaitableInstruction<T>
        {
            private CancellationTokenRegistration _ctr;

            public Task<T> Task { get; }

            public TaskWaitInstruction(Task<T> task, CancellationToken ct)
            {
                Task = task ?? throw new ArgumentNullException(nameof(task));
                _ctr = ct.Register(OnCompleted);
            }

            public override void Update(in UpdateTime time)
            {
                base.Update(time);
                if (!IsCompleted && !IsDisposed && Task.IsCompleted)
                {
                    OnCompleted();
                }
            }

            private void OnCompleted()
            {
                if (IsCompleted || IsDisposed) return;

                if (!Task.IsCompleted || Task.IsCanceledRecursively())
                {
                    Cancel();
                }
                else if (Task.IsFaulted)
                {
                    SetException(Task.Exception.InnerException);
                }
                else
                {
                    Complete(Task.Result);
                }
            }

            public override void Dispose()
            {
                base.Dispose();
                _ctr.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Checked only in Update, so a cancellation request takes effect on the next tick, not
        /// when the token is signalled.
        /// </summary>
        private CancellationToken _ct;
        /// <summary>
        /// Holds the continuations from awaits made before it finishes. They run once in Dispose and
        /// are then cleared.
        /// </summary>
        private Action _continuation;

        /// <summary>
        /// この更新可能オブジェクトが終了したかどうかを取得します。
        /// </summary>
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// 待機されていた操作が取りやめられたかどうかを取得します。
        /// </summary>
        public bool IsCanceled { get; private set; }

        /// <summary>
        /// 待機された操作で例外が発生したかどうかを取得します。
        /// </summary>
        public bool IsFaulted => Exception != null;

        /// <summary>
        /// 最後の例外を取得します。
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// <see cref="AwaitableInstruction"/>の新しいインスタンスに初期化します。
        /// </summary>
        public AwaitableInstruction(CancellationToken ct = default)
            => _ct = ct;

        /// <summary>
        /// この <see cref="AwaitableInstruction"/> を待機するためのアウェイターを返します。
        /// </summary>
        public AwaitableInstructionAwaiter GetAwaiter()
            => new AwaitableInstructionAwaiter(this);

        /// <summary>
        /// この <see cref="AwaitableInstruction"/> を実行するオブジェクトによるアウェイターが、待機を開始するときに呼ばれるメソッドを設定します。
        /// </summary>
        internal void SetContinutionForAwait(Action continuation)
        {
            if (continuation == null)
            {
                throw new ArgumentNullException(nameof(continuation));
            }

            // 既に終了しているなら即時 continuation を実行 (IsCompleted をユーザーが呼べばチェックされる)
            if (IsCompleted || IsDisposed)
            {
                // Runs on the caller's stack, so an await whose IsCompleted check saw an
                // unfinished instruction still resumes if the instruction finished before this
                // call.
                continuation.Invoke();
                return;
            }

            // Delegates combine, so several awaiters on one instruction all resume, in
            // registration order, when Dispose runs.
            _continuation += continuation;
        }

        /// <summary>
        /// 現在の操作を取りやめます。
        /// </summary>
        public void Cancel()
        {
            // Canceling an instruction that has already finished throws. Otherwise the flag is set
            // before Dispose, so Dispose keeps it and continuations see IsCanceled.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }

            IsCanceled = true;
            Dispose();
        }

        /// <summary>
        /// この操作で起きた問題を例外オブジェクトとして登録します。
        /// </summary>
        public void SetException(Exception exception)
        {
            // Exception is set before Dispose, so Dispose sees IsFaulted and leaves IsCanceled
            // false; awaiting then rethrows this exception.
            Exception = exception;
            Dispose();
        }

        /// <summary>
        /// 操作の成功を通知します。
        /// </summary>
        protected virtual void Complete()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }

            // IsCompleted is set before Dispose, so Dispose skips its cancel branch and the
            // instruction ends as a success.
            IsCompleted = true;
            Dispose();
        }

        /// <summary>
        /// このインストラクションの実行を開始するか、経過を更新します。
        /// </summary>
        public override void Update(in UpdateTime time)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }

            // The subclasses here call base.Update first, so this token check can cancel them
            // before they do their own work.
            if (_ct.IsCancellationRequested)
            {
                Cancel();
            }
        }

        /// <summary>
        /// ある操作のためのリソースを解放します。
        /// </summary>
        public override void Dispose()
        {
            // Returns early on repeat calls, so the first finish fixes the outcome and the
            // continuations run only once.
            if (IsDisposed) return;
            base.Dispose();

            // Reached when the instruction is disposed without Complete: by Cancel, by
            // SetException, or by an owner disposing it while it runs. Cancel leaves IsCanceled
            // true; after SetException, IsFaulted is true, so IsCanceled becomes false.
            if (!IsCompleted)
            {
                IsCompleted = true;
                IsCanceled = !IsFaulted;
            }

            // Continuations run after the flags are final, so a GetResult called from them sees
            // the outcome. Clearing the field drops the references so they cannot run twice.
            _continuation?.Invoke();
            _continuation = null;
        }
    }

    /// <summary>
    /// 待機可能な更新可能オブジェクトを表します。
    /// </summary>
    public abstract class AwaitableInstruction<T> : AwaitableInstruction
    {
        /// <summary>
        /// Hides the base GetAwaiter so that awaiting an expression typed
        /// AwaitableInstruction&lt;T&gt; yields Result. Through a reference typed as the base
        /// class, the non-generic awaiter is used and no value is returned.
        /// </summary>
        public new AwaitableInstructionAwaiter<T> GetAwaiter()
            => new AwaitableInstructionAwaiter<T>(this);

        /// <summary>
        /// この操作で得た結果を取得します。
        /// </summary>
        public T Result { get; private set; }

        /// <summary>
        /// 操作の成功と、その結果を通知します。
        /// </summary>
        protected void Complete(T result)
        {
            // Result is stored before Complete because Complete disposes and runs the
            // continuations at once, and they read Result through GetResult.
            Result = result;
            Complete();
        }
    }

    /// <summary>
    /// Holds only a reference to the instruction, so all completion state is read from the
    /// instruction itself.
    /// </summary>
    public readonly struct AwaitableInstructionAwaiter : INotifyCompletion
    {
        private readonly AwaitableInstruction _instruction;

        internal AwaitableInstructionAwaiter(AwaitableInstruction instruction)
        {
            _instruction = instruction;
        }

        public bool IsCompleted => _instruction.IsCompleted;

        public void OnCompleted(Action continuation)
        {
            _instruction.SetContinutionForAwait(continuation);
        }

        public void GetResult()
        {
            // Does not wait. The fault check comes first, and ExceptionDispatchInfo rethrows the
            // stored exception with its original stack trace; with neither flag set the call
            // returns normally.
            if (_instruction.IsFaulted)
            {
                ExceptionDispatchInfo.Capture(_instruction.Exception).Throw();
            }
            else if (_instruction.IsCanceled) throw new OperationCanceledException();
        }
    }

    public readonly struct AwaitableInstructionAwaiter<T> : INotifyCompletion
    {
        private readonly AwaitableInstruction<T> _instruction;

        internal AwaitableInstructionAwaiter(AwaitableInstruction<T> instruction)
        {
            _instruction = instruction;
        }

        public bool IsCompleted => _instruction.IsCompleted;

        /// <summary>
        /// Same checks as the non-generic GetResult. Called before completion, it returns whatever
        /// Result holds, which is default(T) until Complete(T) runs.
        /// </summary>
        public T GetResult()
        {
            if (_instruction.IsFaulted)
            {
                ExceptionDispatchInfo.Capture(_instruction.Exception).Throw();
            }
            else if (_instruction.IsCanceled) throw new OperationCanceledException();

            return _instruction.Result;
        }

        public void OnCompleted(Action continuation)
        {
            _instruction.SetContinutionForAwait(continuation);
        }
    }
}
