/*
 * Adds extension methods that choose how awaiting an instruction reports failure. NoThrow and
 * NoThrowOnCancel wrap the instruction in awaiter structs that return a result value instead of
 * throwing. FireAndForget awaits an instruction with no caller waiting on it and sends any fault
 * to the application's unhandled-exception handler.
 */
using GeneratedCommon.ApplicationModel;

namespace WelneLio.Updatables
{
    public static class AwaitableInstructionExtensions
    {
        /// <summary>
        /// awaitable と紐付く待機オブジェクトを生成し、操作のキャンセル時に例外をスローしないように指定します。
        /// </summary>
        public static NoThrowOnCancelAwaitableInstructionAwaiter NoThrowOnCancel(this AwaitableInstruction source)
        {
            return new NoThrowOnCancelAwaitableInstructionAwaiter(source);
        }

        /// <summary>
        /// awaitable と紐付く待機オブジェクトを生成し、操作の失敗時に例外をスローしないように指定します。
        /// </summary>
        public static NoThrowAwaitableInstructionAwaiter<T> NoThrow<T>(this AwaitableInstruction<T> source)
        {
            return new NoThrowAwaitableInstructionAwaiter<T>(source);
        }

        /// <summary>
        /// awaitable と紐付く待機オブジェクトを生成し、操作の失敗時に例外をスローしないように指定します。
        /// </summary>
        public static NoThrowAwaitableInstructionAwaiter NoThrow(this AwaitableInstruction source)
        {
            return new NoThrowAwaitableInstructionAwaiter(source);
        }

        /// <summary>
        /// awaitable と紐付く待機オブジェクトを生成し、操作のキャンセル時に例外をスローしないように指定します。
        /// </summary>
        public static NoThrowOnCancelAwaitableInstructionAwaiter<T> NoThrowOnCancel<T>(this AwaitableInstruction<T> source)
        {
            return new NoThrowOnCancelAwaitableInstructionAwaiter<T>(source);
        }

        /// <summary>
        /// async void, so the caller gets nothing to await. NoThrow keeps both faults and
        /// cancellation from throwing here, so a fault is reported and a cancellation ends
        /// silently. This method never calls Update, so the instruction finishes only if something
        /// else drives it.
        /// </summary>
        public static async void FireAndForget(this AwaitableInstruction awaitable)
        {
            if (awaitable == null) return;

            await awaitable.NoThrow();
            if (awaitable.Exception is { })
                Application.Current.ReportUnhandledException(awaitable.Exception);
        }

        public static async void FireAndForget<T>(this AwaitableInstruction<T> awaitable)
        {
            if (awaitable == null) return;

            await awaitable.NoThrow();
            if (awaitable.Exception is { })
                Application.Current.ReportUnhandledException(awaitable.Exception);
        }
    }
}
