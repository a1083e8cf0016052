using System;

namespace WelneLio.Updatables
{
    /// <summary>
    /// 使用者が指定した条件で <see cref="AwaitableInstruction"/> を作成できるようにするメソッドを提供します。
    /// </summary>
    public class AwaitableInstructionCompletionSource
    {
        /// <summary>
        /// Complete is protected, so this subclass exists only to let the source expose it.
        /// </summary>
        private class AwaitableInstructionImpl : AwaitableInstruction
        {
            /// <summary>
            /// A second call throws ObjectDisposedException, because the first call disposes the
            /// instruction.
            /// </summary>
            public void SetResult() => Complete();
        }

        /// <summary>
        /// Every source owns exactly one instruction, so each source can finish only once.
        /// </summary>
        private readonly AwaitableInstructionImpl _awaitableInstructionImpl = new AwaitableInstructionImpl();

        /// <summary>
        /// 取得された <see cref="AwaitableInstruction"/> を取得します。
        /// </summary>
        public AwaitableInstruction AwaitableInstruction => _awaitableInstructionImpl;

        /// <summary>
        /// <see cref="AwaitableInstruction"/> の状態を <see cref="AwaitableInstruction.IsCompleted"/> に設定します。
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// <see cref="AwaitableInstruction"/> が既にキャンセルまたは例外などによって完了している。
        /// あるいは <see cref="AwaitableInstruction.Dispose"/> 呼び出し後。
        /// </exception>
        public void SetResult() => _awaitableInstructionImpl.SetResult();
    }

    /// <summary>
    /// 使用者が指定した結果を提供しうる <see cref="AwaitableInstruction"/> を作成できるようにするメソッドを提供ます。
    /// </summary>
    public class AwaitableInstructionCompletionSource<T>
    {
        private class AwaitableInstructionImpl : AwaitableInstruction<T>
        {
            /// <summary>
            /// The value is stored before completion, so awaiters resumed by the call can read
            /// Result.
            /// </summary>
            public void SetResult(T result) => Complete(result);
        }

        private readonly AwaitableInstructionImpl _awaitableInstructionImpl = new AwaitableInstructionImpl();

        /// <summary>
        /// 取得された <see cref="AwaitableInstruction"/> を取得します。
        /// </summary>
        public AwaitableInstruction<T> AwaitableInstruction => _awaitableInstructionImpl;

        /// <summary>
        /// <see cref="AwaitableInstruction{T}.Result"/> の値と、操作が正常に完了したかどうかを表す <see cref="AwaitableInstruction.IsCompleted"/> を成功に設定します。
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// <see cref="AwaitableInstruction"/> が既にキャンセルまたは例外などによって完了している。
        /// あるいは <see cref="AwaitableInstruction.Dispose"/> 呼び出し後。
        /// </exception>
        public void SetResult(T result) => _awaitableInstructionImpl.SetResult(result);
    }
}
