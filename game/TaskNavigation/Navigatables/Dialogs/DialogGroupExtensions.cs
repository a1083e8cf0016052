/*
 * Extension entry points over DialogGroup's internal show methods, plus helpers built on its
 * events. Each overload in the ShowAsync region turns a null group into a task faulted with
 * TaskCanceledException, so an awaiting caller gets that exception instead of a
 * NullReferenceException. ShowDialogAsync wraps a show with callbacks keyed to the data context.
 * The delay-taking ShowAsync waits for the group's DialogClosing event rather than the show task,
 * then optionally pauses. GetResult reads a dialog's typed result for all of these.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using SystemAsync;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    public static class DialogGroupExtensions
    {
        /// <summary>
        /// Returns default(T) when the dialog does not implement IDialogResult&lt;T&gt; for T; for
        /// example, a ResultDialogBase&lt;int&gt; asked for long gives 0.
        /// </summary>
        public static T GetResult<T>(this DialogBase d)
        {
            if (!(d is IDialogResult<T> dr)) return default;
            return dr.Result;
        }

        #region ShowAsync

        public static Task ShowAsync(this DialogGroup group, object dataContext, DialogCreationOptions? options = null)
        {
            if (group == null) return Task.FromException(new TaskCanceledException());
            return group.ShowAsync(dataContext, options);
        }

        public static Task ShowAsync(this DialogGroup group, object dataContext, CancellationToken immediateCt, DialogCreationOptions? options = null)
        {
            if (group == null) return Task.FromException(new TaskCanceledException());
            return group.ShowAsync(dataContext, immediateCt, options);
        }

        public static Task ShowAsync(this DialogGroup group, object dataContext, CancellationToken immediateCt, CancellationToken easingCt, DialogCreationOptions? options = null)
        {
            if (group == null) return Task.FromException(new TaskCanceledException());
            return group.ShowAsync(dataContext, immediateCt, easingCt, options);
        }

        public static Task ShowAsync(this DialogGroup group, object dataContext, CancellationTokenBundle<DialogCloseMode> ct, DialogCreationOptions? options = null)
        {
            if (group == null) return Task.FromException(new TaskCanceledException());

            return group.ShowAsync(dataContext, ct, options);
        }

        /// <summary>
        /// Takes the mode explicitly. The text overloads below fill in Ok or an empty title and all
        /// reach DialogGroup's text ShowAsync.
        /// </summary>
        public static Task<bool> ShowAsync(this DialogGroup group, string title, string description,
                                           CommonDialogMode mode,
                                           DialogCreationOptions? options = null,
                                           IEnumerable<string> buttonLabels = null,
                                           TextAlignment alignment = TextAlignment.Left)
        {
            if (group == null) return Task.FromException<bool>(new TaskCanceledException());

            return group.ShowAsync(title, description, mode, options, buttonLabels, alignment);
        }

        /// <summary>
        /// Description-only form; the title is passed as an empty string.
        /// </summary>
        public static Task<bool> ShowAsync(this DialogGroup group, string description,
                                           CommonDialogMode mode,
                                           DialogCreationOptions? options = null,
                                           IEnumerable<string> buttonLabels = null,
                                           TextAlignment alignment = TextAlignment.Left)
        {
            if (group == null) return Task.FromException<bool>(new TaskCanceledException());

            return group.ShowAsync(string.Empty, description, mode, options, buttonLabels, alignment);
        }

        /// <summary>
        /// Without a mode, the dialog uses CommonDialogMode.Ok.
        /// </summary>
        public static Task<bool> ShowAsync(this DialogGroup group, string title, string description,
                                           DialogCreationOptions? options = null,
                                           IEnumerable<string> buttonLabels = null,
                                           TextAlignment alignment = TextAlignment.Left)
        {
            if (group == null) return Task.FromException<bool>(new TaskCanceledException());

            return group.ShowAsync(title, description, CommonDialogMode.Ok, options, buttonLabels, alignment);
        }

        public static Task<bool> ShowAsync(this DialogGroup group, string description,
                                           DialogCreationOptions? options = null,
                                           IEnumerable<string> buttonLabels = null,
                                           TextAlignment alignment = TextAlignment.Left)
        {
            if (group == null) return Task.FromException<bool>(new TaskCanceledException());

            return group.ShowAsync("", description, CommonDialogMode.Ok, options, buttonLabels, alignment);
        }

        public static Task<bool> ShowAsync(this DialogGroup group, string title, string description,
                                           CancellationToken immediateCt,
                                           CommonDialogMode mode = CommonDialogMode.Ok,
                                           DialogCreationOptions? options = null,
                                           IEnumerable<string> buttonLabels = null,
                                           TextAlignment alignment = TextAlignment.Left)
        {
            if (group == null) return Task.FromException<bool>(new TaskCanceledException());

            return group.ShowAsync(title, description, immediateCt, mode, options, buttonLabels, alignment);
        }

        public static Task<T> ShowAsync<T>(this DialogGroup group, object dataContext, DialogCreationOptions? options = null)
        {
            if (group == null) return Task.FromException<T>(new TaskCanceledException());
            return group.ShowAsync<T>(dataContext, options);
        }

        public static Task<T> ShowAsync<T>(this DialogGroup group, object dataContext, CancellationToken immediateCt, DialogCreationOptions? options = null)
        {
            if (group == null) return Task.FromException<T>(new TaskCanceledException());
            return group.ShowAsync<T>(dataContext, immediateCt, options);
        }

        public static Task<T> ShowAsync<T>(this DialogGroup group, object dataContext, CancellationToken immediateCt, CancellationToken easingCt, DialogCreationOptions? options = null)
        {
            if (group == null) return Task.FromException<T>(new TaskCanceledException());
            return group.ShowAsync<T>(dataContext, immediateCt, easingCt, options);
        }

        public static Task<T> ShowAsync<T>(this DialogGroup group, object dataContext, CancellationTokenBundle<DialogCloseMode> ct, DialogCreationOptions? options = null)
        {
            if (group == null) return Task.FromException<T>(new TaskCanceledException());

            return group.ShowAsync<T>(dataContext, ct, options);
        }

        #endregion

        /// <summary>
        /// ダイアログを開き、結果を返す。
        /// </summary>
        /// <typeparam name="T">返り値の型</typeparam>
        /// <param name="dg">ダイアロググループ、Pageのプロパティにある物。</param>
        /// <param name="vm">表示するダイアログのデータコンテキスト</param>
        /// <param name="onClosingDisposable">ダイアログ終了後、すぐに終了させる予定のDisposable</param>
        /// <param name="immediateCt">CancellationToken、immediateCt.Register(() => dialog.CloseAsync());と同一のため、
        ///     dataContextを基準にしたDialogClosingのSubscribe先でCancelをセットしてはいけない。</param>
        /// <param name="options">ダイアログ表示時のオプション</param>
        /// <returns>ダイアログの返り値</returns>
        public static Task<T> ShowDialogAsync<T>(this DialogGroup dg,
                                                 object vm,
                                                 IDisposable onClosingDisposable,
                                                 CancellationToken immediateCt,
                                                 DialogCreationOptions? options = null)
        {
            // Adapts to the callback overload with no data-context-changing action. The disposable
            // is disposed from the closing callback, while the dialog is closing and before the
            // result is returned.
            return dg.ShowDialogAsync<T>(vm,
                                         (Action) null,
                                         _ => onClosingDisposable.Dispose(),
                                         immediateCt,
                                         options);
        }

        /// <summary>
        /// ダイアログを開き、結果を返す。
        /// </summary>
        /// <typeparam name="T">返り値の型</typeparam>
        /// <param name="dg">ダイアロググループ、Pageのプロパティにある物。</param>
        /// <param name="vm">表示するダイアログのデータコンテキスト</param>
        /// <param name="onClosing">ダイアログ終了後、すぐに行いたい動作がある場合セットして下さい</param>
        /// <param name="immediateCt">CancellationToken</param>
        /// <param name="options">ダイアログ表示時のオプション</param>
        /// <returns>ダイアログの返り値</returns>
        public static async Task<T> ShowDialogAsync<T>(this DialogGroup dg,
                                                       object vm,
                                                       Action onDataContextChanging,
                                                       Action<T> onClosing,
                                                       CancellationToken immediateCt,
                                                       DialogCreationOptions? options = null)
        {
            // Both subscriptions cover the whole group and match vm by reference, so another
            // dialog in the same group showing the same object also triggers them. They are
            // removed once the show completes.
            using (dg.DialogDataContextChanging.Subscribe(x =>
            {
                if (onDataContextChanging != null
                    && x.DataContext == vm)
                    onDataContextChanging();
            }))
            using (dg.DialogClosing.Subscribe(x =>
            {
                // The result passed here is read at closing time, before teardown destroys the
                // dialog.
                if (onClosing != null
                    && x.DataContext == vm)
                    onClosing(x.Dialog.GetResult<T>());
            }))
            {
                // The returned value comes from DialogGroup's own closing capture, not from
                // onClosing.
                return await dg.ShowAsync<T>(vm, immediateCt, options);
            }
        }

        /// <summary>
        /// ダイアログが閉じるまで待機する。
        /// </summary>
        /// <param name="group">ダイアログ群</param>
        /// <param name="dataContext">ダイアログデータコンテキスト</param>
        /// <param name="millisecondsDelay">ダイアログ終了後の待ち時間（ミリ秒）</param>
        /// <param name="options">ダイアログ表示時のオプション</param>
        public static Task ShowAsync(this DialogGroup group,
                                     object dataContext,
                                     CancellationToken immediateCt,
                                     int millisecondsDelay,
                                     DialogCreationOptions? options = null)
        {
            // Runs the generic form with Null as the result type, and the returned task drops that
            // result.
            return group.ShowAsync<Null>(dataContext, immediateCt, millisecondsDelay, options);
        }

        /// <summary>
        /// ダイアログが閉じるまで待機する。
        /// </summary>
        /// <typeparam name="T">ダイアログの結果型</typeparam>
        /// <param name="group">ダイアログ群</param>
        /// <param name="dataContext">ダイアログデータコンテキスト</param>
        /// <param name="millisecondsDelay">ダイアログ終了後の待ち時間（ミリ秒）</param>
        /// <param name="options">ダイアログ表示時のオプション</param>
        public static async Task<T> ShowAsync<T>(this DialogGroup group,
                                                 object dataContext,
                                                 CancellationToken immediateCt,
                                                 int millisecondsDelay,
                                                 DialogCreationOptions? options = null)
        {
            // Inside an async method this throw faults the returned task instead of escaping
            // synchronously.
            if (group == null) throw new TaskCanceledException();

            // Subscribes for the first Closing of this data context before the show starts, so the
            // event cannot be missed. Matching is by reference on dataContext, and immediateCt is
            // handed to the wait as well.
            var closing = group.DialogClosing
                               .Where(x => x.DataContext == dataContext)
                               .ToFirstValueTask(immediateCt);

            // The show is not awaited and its failures are swallowed. This method relies on the
            // Closing event instead and checks the dialog itself below.
            group.ShowAsync<T>(dataContext, immediateCt, options)
                 .FireAndForgetNoThrow();

            var d = await closing;

            var dialog = d.Dialog;
            // A cancelled navigation token throws first, then any exception the dialog recorded is
            // raised, both before any delay or result.
            dialog.NavigationToken.ThrowIfCancellationRequested();
            dialog.ThrowIfException();

            // Zero or a negative value skips the pause. For example, 300 waits 300 ms after
            // closing began, and the wait can be cancelled by immediateCt.
            if (millisecondsDelay > 0)
                await Task.Delay(millisecondsDelay, immediateCt);

            // T must match the dialog's IDialogResult type, or default(T) comes back.
            return dialog.GetResult<T>();
        }

        /// <summary>
        /// async void lets callers drop the task. NoThrow yields a value carrying the exception, so
        /// nothing is rethrown here.
        /// </summary>
        private static async void FireAndForgetNoThrow<T>(this Task<T> task)
        {
            await task.NoThrow();
        }
    }
}
