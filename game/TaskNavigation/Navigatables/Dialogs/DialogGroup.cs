/*
 * Creates the dialogs of one page and runs each one from showing to teardown. A show call builds
 * the dialog from its data context, whose type name, minus a model postfix and plus "Dialog",
 * names the prefab; a CommonDialog is used when that yields none. ShowAsyncInternal then tracks
 * the dialog in _shownDialogs and relays its lifecycle as DialogShowing,
 * DialogDataContextChanging, DialogLoaded, DialogClosing and DialogClosed, which DialogManager and
 * the extension methods listen to. When the dialog's ShowAsync ends, however it ends, the dialog
 * is destroyed, untracked and announced as closed. Generic shows read the result while the dialog
 * is closing, before that teardown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Tasks;
using WelneLio.Resource;
using SystemAsync;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    /// <summary>
    /// ダイアログ群。
    /// オブジェクトはそれぞれMainView・Pageになる。
    /// PageObjectにはPageのCancellationTokenが渡されるが、PageやMainView同様に別のオブジェクトで制御したい場合もあるだろうから。
    /// </summary>
    public class DialogGroup
    {
        /// <summary>
        /// Parent used only when the options set IsMainModal to true.
        /// </summary>
        private GameObject _mainObject;
        /// <summary>
        /// Default parent when the options give no Parent and IsMainModal is not true.
        /// </summary>
        private GameObject _pageObject;
        private IResourceProvider _resourceProvider;
        /// <summary>
        /// Page-wide token that every show combines with the caller's immediate token to build the
        /// token passed to the dialog's ShowAsync.
        /// </summary>
        private CancellationToken _pageCt;

        /// <summary>
        /// Strips each matching postfix in ModelPostfixes order, then appends "Dialog". For
        /// example, "ConfirmViewModel" ends with "ViewModel", becomes "Confirm" and yields
        /// "ConfirmDialog"; a name with no postfix just gets the suffix, so "Foo" gives
        /// "FooDialog".
        /// </summary>
        protected virtual string FilterName(string typeName)
        {
            foreach (var x in ModelPostfixes)
                if (typeName.EndsWith(x))
                    typeName = typeName.Replace(x, "");

            return typeName + "Dialog";
        }

        /// <summary>
        /// Per dialog, Showing fires before tracking starts. DataContextChanging, Loaded and
        /// Closing fire as the dialog raises them during its show, and Closed fires after teardown.
        /// </summary>
        private Subject<DialogEventArgs> _dialogShowing = new Subject<DialogEventArgs>();
        private Subject<DialogEventArgs> _dialogDataContextChanging = new Subject<DialogEventArgs>();
        private Subject<DialogEventArgs> _dialogLoaded = new Subject<DialogEventArgs>();
        private Subject<DialogEventArgs> _dialogClosing = new Subject<DialogEventArgs>();
        private Subject<DialogEventArgs> _dialogClosed = new Subject<DialogEventArgs>();

        internal DialogGroup(GameObject mainObject, GameObject pageObject, IResourceProvider provider, CancellationToken pageCt)
        {
            _mainObject = mainObject;
            _pageObject = pageObject;
            _pageCt = pageCt;
            _resourceProvider = provider;
        }

        /// <summary>
        /// dataContext must be non-null, since its runtime type picks the prefab. The defaults are:
        /// parent chosen by IsMainModal, closable externally, no dialog name and animation pattern
        /// 0.
        /// </summary>
        private Task<DialogBase> CreateAsync(object dataContext, DialogCreationOptions? options = null)
        {
            var t = dataContext.GetType();

            var parent = options?.Parent ?? GetParentObject(options?.IsMainModal);
            var prefabName = FilterName(t.Name);
            var canCloseExternally = options?.CanCloseExternally ?? true;
            var dialogName = options?.DialogName;
            var patternId = options?.AnimationPatternId ?? 0;
            return CreateAsyncInternal(parent, prefabName, canCloseExternally, dialogName, patternId);
        }

        /// <summary>
        /// Override point for creation. When DialogBase.CreateAsync returns null for the prefab
        /// name, a CommonDialog is created under the same parent instead.
        /// </summary>
        protected virtual async Task<DialogBase> CreateAsyncInternal(
            GameObject parent, string prefabName, bool canCloseExternally, string dialogName, int patternId)
        {
            var d = await DialogBase.CreateAsync<DialogBase>(parent, prefabName, canCloseExternally, _resourceProvider, dialogName, patternId);
            if (d == null)
                d = await CommonDialog.CreateAsync(parent, canCloseExternally, _resourceProvider);
            return d;
        }

        /// <summary>
        /// ?? binds tighter than ?:, so null and false both pick the page object and only true
        /// picks the main object.
        /// </summary>
        private GameObject GetParentObject(bool? mainModal) => mainModal ?? false ? _mainObject : _pageObject;

        public IObservable<DialogEventArgs> DialogShowing => _dialogShowing;
        public IObservable<DialogEventArgs> DialogDataContextChanging => _dialogDataContextChanging;
        public IObservable<DialogEventArgs> DialogLoaded => _dialogLoaded;
        public IObservable<DialogEventArgs> DialogClosing => _dialogClosing;
        public IObservable<DialogEventArgs> DialogClosed => _dialogClosed;

        /// <summary>
        /// Holds dialogs from DialogShowing until teardown. Access locks the list itself, because
        /// CloseAll and show completions both change it.
        /// </summary>
        private List<DialogBase> _shownDialogs = new List<DialogBase>();
        internal IEnumerable<DialogBase> ShownDialogs => _shownDialogs;

        /// <summary>
        /// 全ダイアログを削除する。
        /// 警告：「閉じる」ではない。呼び出し後ダイアログはLoadedがFalseになる。
        /// </summary>
        public void CloseAll()
        {
            DialogBase[] ds;

            // Snapshot and clear under the lock, then close outside it. Each dialog's own teardown
            // Remove then finds nothing and never changes a list being walked.
            lock (_shownDialogs)
            {
                ds = _shownDialogs.ToArray();

                _shownDialogs.Clear();
            }

            // Closes are started, not awaited; each dialog's teardown still runs in its pending
            // ShowAsyncInternal.
            foreach (var x in ds)
                x.CloseAsync().FireAndForget();
        }

        /// <summary>
        /// Returns once d.ShowAsync completes. The finally block runs even when it throws or is
        /// cancelled.
        /// </summary>
        private async Task ShowAsyncInternal(DialogBase d, object dataContext, CancellationToken immediateCt)
        {
            // Group points back to this group for the whole show and is reset to null as the last
            // teardown step.
            d.Group = this;

            _dialogShowing.OnNext(new DialogEventArgs(d, dataContext));

            lock (_shownDialogs)
            {
                _shownDialogs.Add(d);
            }
            // Built from the caller's immediate token and the page token, and cancelled in finally
            // once the show is over.
            var cts = new[] {immediateCt, _pageCt}.ToCancellationTokenSourceOneWay();

            try
            {
                // The three relays live only while d.ShowAsync runs. Each event carries the
                // original dataContext, which the extension methods match by reference.
                using (d.DataContextChanging.Subscribe(_ => _dialogDataContextChanging.OnNext(new DialogEventArgs(d, dataContext))))
                using (d.Loaded.Subscribe(_ => _dialogLoaded.OnNext(new DialogEventArgs(d, dataContext))))
                using (d.Closing.Subscribe(_ => _dialogClosing.OnNext(new DialogEventArgs(d, dataContext))))
                {
                    await d.ShowAsync(dataContext, cts.Token);
                }
            }
            finally
            {
                // Teardown order: destroy via OnCloseDialog, cancel the combined token, untrack,
                // raise DialogClosed, then detach Group. DialogClosed handlers therefore see a
                // dialog that is already untracked.
                if (d != null)
                {
                    OnCloseDialog(d);
                }

                cts.Cancel();

                lock (_shownDialogs)
                {
                    _shownDialogs.Remove(d);
                }

                _dialogClosed.OnNext(new DialogEventArgs(d, dataContext));

                d.Group = null;
            }
        }

        /// <summary>
        /// The default teardown destroys the dialog's GameObject; an override replaces that step
        /// entirely.
        /// </summary>
        protected virtual void OnCloseDialog(DialogBase dialog)
        {
            GameObject.Destroy(dialog.gameObject);
        }

        /// <summary>
        /// Listens on this group's own DialogClosing for this exact instance and reads the result
        /// there, before the finally destroys the dialog. If Closing fires more than once, the last
        /// read wins; if it never fires, default(T) is returned.
        /// </summary>
        private async Task<T> ShowAsyncInternal<T>(DialogBase d, object dataContext, CancellationToken immediateCt)
        {
            var res = default(T);

            using (DialogClosing.Subscribe(x =>
            {
                // closing中の結果を記録する。
                if (x.Dialog == d)
                {
                    res = d.GetResult<T>();
                }
            }))
            {
                await ShowAsyncInternal(d, dataContext, immediateCt);
            }

            return res;
        }

        /// <summary>
        /// Overloads without a token pass CancellationToken.None, which also means no easing
        /// registration is made.
        /// </summary>
        internal Task ShowAsync(object dataContext, DialogCreationOptions? options = null)
            => ShowAsync(dataContext, CancellationToken.None, options);

        internal Task ShowAsync(object dataContext, CancellationToken immediateCt, DialogCreationOptions? options = null)
            => ShowAsync(dataContext, immediateCt, CancellationToken.None, options);

        internal async Task ShowAsync(object dataContext, CancellationToken immediateCt, CancellationToken easingCt, DialogCreationOptions? options = null)
        {
            // Creation finishes before Register. An easingCt that was already cancelled still
            // closes the dialog, because Register runs the callback at once for a cancelled token.
            var d = await CreateAsync(dataContext, options);
            using (Register(easingCt, d))
            {
                await ShowAsyncInternal(d, dataContext, immediateCt);
            }
        }

        /// <summary>
        /// Splits the bundle into its Immediate and Easing tokens.
        /// </summary>
        internal Task ShowAsync(object dataContext, CancellationTokenBundle<DialogCloseMode> ct, DialogCreationOptions? options = null)
            => ShowAsync(dataContext, ct[DialogCloseMode.Immediate], ct[DialogCloseMode.Easing], options);

        internal Task<bool> ShowAsync(string title, string description,
                                      CommonDialogMode mode = CommonDialogMode.Ok,
                                      DialogCreationOptions? options = null,
                                      IEnumerable<string> buttonLabels = null,
                                      TextAlignment alignment = TextAlignment.Left)
            => ShowAsync(title, description, CancellationToken.None, mode, options, buttonLabels, alignment);

        internal Task<bool> ShowAsync(string title, string description,
                              CancellationToken immediateCt,
                              CommonDialogMode mode = CommonDialogMode.Ok,
                              DialogCreationOptions? options = null,
                              IEnumerable<string> buttonLabels = null,
                              TextAlignment alignment = TextAlignment.Left)
        {
            // Builds a CommonDialog model from the texts. Its type name then goes through
            // FilterName like any data context, and the bool result is read on closing.
            var d = CommonDialog.CreateCommonDialogModel(title, description, mode, buttonLabels, alignment);

            return ShowAsync<bool>(d, immediateCt, options);
        }

        internal Task<T> ShowAsync<T>(object dataContext, DialogCreationOptions? options = null)
            => ShowAsync<T>(dataContext, CancellationToken.None, options);

        internal Task<T> ShowAsync<T>(object dataContext, CancellationToken immediateCt, DialogCreationOptions? options = null)
            => ShowAsync<T>(dataContext, immediateCt, CancellationToken.None, options);

        internal async Task<T> ShowAsync<T>(object dataContext, CancellationToken immediateCt, CancellationToken easingCt, DialogCreationOptions? options = null)
        {
            var d = await CreateAsync(dataContext, options);
            using (Register(easingCt, d))
            {
                return await ShowAsyncInternal<T>(d, dataContext, immediateCt);
            }
        }

        /// <summary>
        /// With None, nothing is registered. Otherwise, cancelling easingCt starts d.CloseAsync
        /// without awaiting it, whereas immediateCt goes into the dialog's ShowAsync token.
        /// Disposing the registration after the show stops later cancellations from reaching a
        /// finished dialog.
        /// </summary>
        private static IDisposable Register(CancellationToken easingCt, DialogBase d) => easingCt == CancellationToken.None
                                                                                              ? (IDisposable) Disposable.Empty
                                                                                              : easingCt.Register(() => d.CloseAsync().FireAndForget());

        internal Task<T> ShowAsync<T>(object dataContext, CancellationTokenBundle<DialogCloseMode> ct, DialogCreationOptions? options = null)
            => ShowAsync<T>(dataContext, ct[DialogCloseMode.Immediate], ct[DialogCloseMode.Easing], options);

        /// <summary>
        /// Checked in this order, so a name is tested for "DialogModel" before "ViewModel".
        /// </summary>
        private static readonly string[] ModelPostfixes = {"DialogModel", "ContentModel", "ViewModel"};
    }
}
