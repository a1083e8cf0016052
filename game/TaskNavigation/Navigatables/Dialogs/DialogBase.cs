/*
 * Base for dialog views that run their own lifecycle: creation, a show sequence and a close
 * sequence. CreateAsync gets an instance from a prefab or a cache, and InitializeDialog sets its
 * name, prefab name, external-close flag and animator pattern. ShowAsync stores the navigation
 * token, fades the background in, sets the data context and raises Loaded, then waits for Closed.
 * Close and CloseImmediately go through IsClosing and IsClosed, raising Closing and Closed at most
 * once each. OnReleasing clears these flags so a cached instance can be shown again.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Resource;
using WelneLio.Support.Unity;
using WelneLio.Timeline;
using WelneLio.UI.Cache;
using WelneLio.UI.Controls;
using UniRx.Triggers;
using UnityEngine;
using ObservableTriggerExtensions = UniRx.Triggers.ObservableTriggerExtensions;

namespace TaskNavigation.Navigatables.Dialogs
{
    public abstract class DialogBase : NavigatableViewBase
    {
        private CanvasGroup _backgroundCanvasGroup = null!;
        /// <summary>
        /// The background starts fully transparent but already blocks raycasts, so input behind the
        /// dialog is caught before the fade-in raises its alpha.
        /// </summary>
        protected override void AwakeInternal()
        {
            base.AwakeInternal();
            _backgroundCanvasGroup = GetComponent<CanvasGroup>();
            _backgroundCanvasGroup.blocksRaycasts = true;
            _backgroundCanvasGroup.alpha = 0;
        }

        public DialogGroup Group { get; internal set; }

        public string Name { get; private set; }
        public string PrefabName { get; private set; }

        public bool CanCloseExternally { get; protected set; }

        /// <summary>
        /// These subjects carry Null as a bare signal. DataContextChanging fires just before
        /// SetDataContextAsync, and Loaded fires once the show sequence finishes.
        /// </summary>
        private readonly Subject<Null> _dataContextChanging = new Subject<Null>();
        internal IObservable<Null> DataContextChanging => _dataContextChanging;

        private readonly Subject<Null> _loaded = new Subject<Null>();
        internal IObservable<Null> Loaded => _loaded;

        private readonly Subject<Null> _closing = new Subject<Null>();
        public IObservable<Null> Closing => _closing;

        private readonly Subject<Null> _closed = new Subject<Null>();
        public IObservable<Null> Closed => _closed;

        /// <summary>
        /// Holds a failure from the show sequence so ThrowIfException can rethrow it later with its
        /// original stack.
        /// </summary>
        private ExceptionDispatchInfo? _exceptionInfo;
        public void ThrowIfException()
        {
            _exceptionInfo?.Throw();
        }

        /// <summary>
        /// Turns off interaction, raises Closing, fades the background out, then raises Closed. The
        /// token is captured first, so a cancellation before or during the fade skips Closed here.
        /// In that case, ShowAsyncInternal's final wait calls CloseImmediately.
        /// </summary>
        protected void Close()
        {
            if (IsClosed || IsClosing)
                return;
            _backgroundCanvasGroup.interactable = false;
            StartClosing();
            var ct = NavigationToken;
            if (!ct.IsCancellationRequested)
                FadeBackgroundAsync(false)!
                    .Then(_ =>
                    {
                        if (!ct.IsCancellationRequested)
                            OnClosed();
                    })
                    .FireAndForget();
        }

        /// <summary>
        /// Skips the fade. Because StartClosing and OnClosed each check their own flags, calling
        /// this after Close still raises Closing and Closed at most once.
        /// </summary>
        protected void CloseImmediately()
        {
            StartClosing();
            OnClosed();
        }

        private void StartClosing()
        {
            if (IsClosed || IsClosing)
                return;
            IsClosing = true;
            _closing.OnNext(null);
        }

        private void OnClosed()
        {
            if (IsClosed)
                return;
            IsClosed = true;
            _closed.OnNext(null);
        }

        // このダイアログがロードが完了したか(データコンテキストが設定され、フェードインが完了したか)
        internal bool IsLoaded { get; set; }
        // 閉じている最中(フェードアウト中)
        private bool IsClosing { get; set; }
        // 閉じ終わったときtrue
        public bool IsClosed { get; private set; }

        /// <summary>
        /// Loads through the provider when one is given, otherwise from Resources under "Dialogs/".
        /// A provider that returns a null task counts as a missing prefab, and then null is
        /// returned, so callers must check the result.
        /// </summary>
        internal static async Task<TDialog> CreateAsync<TDialog>(GameObject parent, string prefabName, bool canCloseExternally, IResourceProvider provider, string? dialogName = null, int patternId = 0)
            where TDialog : DialogBase
        {
            GameObject prefab;
            if (provider is not null)
                prefab = await (provider.LoadAsync<GameObject>(prefabName) ?? Task.FromResult<GameObject>(null!));
            else
                prefab = Resources.Load<GameObject>("Dialogs/" + prefabName);

            if (prefab == null)
                return default!;

            var dialog = prefab!.Create<TDialog>(parent);
            InitializeDialog(prefabName, canCloseExternally, dialogName, patternId, dialog);
            return dialog;
        }

        /// <summary>
        /// Takes an instance from the cache map, and null is returned as-is. When the parent is the
        /// cache layer, the dialog is moved to the last sibling so it draws above the other
        /// children there.
        /// </summary>
        internal static async Task<TDialog> CreateAsync<TDialog>(GameObject parent, string prefabName, bool canCloseExternally, ContentCacheMap<string, DialogBase> contentCacheMap, string? dialogName = null, int patternId = 0)
            where TDialog : DialogBase
        {
            var dialog = (TDialog)await contentCacheMap.GetContentAsync(prefabName, parent, CancellationToken.None)!;
            if (dialog == null)
                return default!;

            if (parent.transform == contentCacheMap.CacheLayer)
                dialog.transform.SetAsLastSibling();

            InitializeDialog(prefabName, canCloseExternally, dialogName, patternId, dialog!);
            return dialog;
        }

        /// <summary>
        /// Resets state for reuse from the cache. Foreground alpha goes back to 0 only when a
        /// canvas fade-in is used, so the next fade-in starts from transparent.
        /// </summary>
        internal virtual void OnReleasing()
        {
            _backgroundCanvasGroup.interactable = true;
            if (HasFadeIn && UseCanvasFade)
                ForegroundCanvasGroup!.alpha = 0;
            IsLoaded = false;
            IsClosing = false;
            IsClosed = false;
        }

        private static void InitializeDialog<TDialog>(string prefabName, bool canCloseExternally, string? dialogName, int patternId, TDialog dialog)
            where TDialog : DialogBase
        {
            var rt = (RectTransform)dialog.transform;
            // A zero sizeDelta makes the RectTransform span exactly its anchors; with stretch
            // anchors, it fills the parent.
            rt.sizeDelta = Vector2.zero;
            // Without an explicit dialog name, the prefab name is used.
            dialog.Name = dialogName ?? prefabName;
            dialog.PrefabName = prefabName;
            dialog.CanCloseExternally = canCloseExternally;
            InitializeAnimator(patternId, dialog);
        }

        private static void InitializeAnimator<TDialog>(int patternId, TDialog dialog)
            where TDialog : DialogBase
        {
            var animator = dialog.GetComponent<Animator>();
            if (animator != null)
            {
                // PatternId is set only when the controller has a parameter whose name contains
                // "PatternId", so animators without one are left alone.
                var hasPatterId = animator.parameters.Where(x => x.name.Contains("PatternId")).Any();
                if (hasPatterId)
                    animator.SetInteger("PatternId", patternId);
            }
        }

        /// <summary>
        /// The token is stored before the show starts, so a later Close or fade uses the same
        /// cancellation.
        /// </summary>
        internal Task ShowAsync(object? dataContext, CancellationToken ct)
        {
            NavigationToken = ct;
            return ShowAsyncInternal(dataContext, ct);
        }

        private async Task ShowAsyncInternal(object? dataContext, CancellationToken ct)
        {
            try
            {
                // The loading indicator exists only when the dialog has a "Container/Loading"
                // child; otherwise it is null and deletion does nothing.
                var loading = CreateLoadingObject();

                // With HasFadeIn, steps run in order: background fade, data context, then a race
                // between Closed and ForegroundFadedIn. Without it, the fade and the data context
                // run together, raced against Closed.
                if (HasFadeIn)
                {
                    // フェードイン＋処理内容
                    await FadeBackgroundAsync(true);
                    _dataContextChanging.OnNext(null);
                    await SetDataContextAsync(dataContext);
                    DeleteLoadingObject(ct, loading);
                    // A dialog closed while its data loaded returns here without raising Loaded or
                    // waiting for Closed.
                    if (IsClosed || IsClosing) return;
                    var t = await Task.WhenAny(
                        Closed.ToFirstTask(ct, noThrowOnCanceled: false),
                        ForegroundFadedIn.ToFirstTask(ct, noThrowOnCanceled: false)
                        );
                    // WhenAny does not throw for the task that finished, so its exception (an
                    // AggregateException) is rethrown here to reach the catch.
                    if (t.Exception is not null) ExceptionDispatchInfo.Capture(t.Exception).Throw();
                }
                else
                {
                    // フェードイン＋処理内容
                    _dataContextChanging.OnNext(null);
                    var t = await Task.WhenAny(
                        Closed.ToFirstTask(ct, noThrowOnCanceled: false),
                        Task.WhenAll(
                            FadeBackgroundAsync(true),
                            SetDataContextAsync(dataContext, ct))
                        );
                    if (t.Exception is not null) ExceptionDispatchInfo.Capture(t.Exception).Throw();
                    DeleteLoadingObject(ct, loading);
                }

                // ReSharper disable ConstantNullCoalescingCondition ConditionIsAlwaysTrueOrFalse

                if (IsClosed || IsClosing) return;
                // Background interaction is turned on only here, after the content is set; Close
                // turns it off again.
                _backgroundCanvasGroup.interactable = true;
                IsLoaded = true;
                _loaded.OnNext(null);
            }
            catch (Exception oce)
            {
                // Any failure, cancellation included, is recorded, the dialog is closed without a
                // fade, and the exception is rethrown to ShowAsync's caller.
                _exceptionInfo = ExceptionDispatchInfo.Capture(oce);
                CloseImmediately();
                _exceptionInfo.Throw();
            }
            // ReSharper restore ConstantNullCoalescingCondition ConditionIsAlwaysTrueOrFalse

            _ = await Closed.ToFirstTask(ct, noThrowOnCanceled: true);
            // Once loaded, the method waits for Closed. On cancellation, that wait ends without
            // throwing, the dialog is closed at once so Closed fires, and
            // OperationCanceledException is then thrown.
            if (ct.IsCancellationRequested) CloseImmediately();
            ct.ThrowIfCancellationRequested();
        }

        internal Task CloseAsync()
        {
            // If the dialog is already closing, Close does nothing and this just waits for Closed
            // under the navigation token.
            if (IsClosed) return Task.CompletedTask;
            Close();
            return Closed.ToFirstTask(NavigationToken, noThrowOnCanceled: false);
        }

        private Animator? CreateLoadingObject()
        {
            var hierarchy = transform.Find("Container/Loading");
            if (hierarchy == null) return null;
            // The indicator prefab comes from Resources at "Controls/DialogLoading" and is created
            // under the Loading node.
            var prefab = Resources.Load<GameObject>("Controls/DialogLoading");
            var loading = prefab!.Create<Animator>(hierarchy.gameObject);
            return loading;
        }

        /// <summary>
        /// Sets the Hide trigger and destroys the indicator when the state machine leaves the state
        /// named Hide. The caller does not wait for this.
        /// </summary>
        private static void DeleteLoadingObject(CancellationToken ct, Animator? loading)
        {
            if (loading == null) return;
            var triggerName = "Hide";
            loading.SetTrigger(triggerName);
            var behaviour = loading.GetBehaviour<ObservableStateMachineTrigger>();
            behaviour.OnStateExitAsObservable().Where(x => x.StateInfo.IsName(triggerName))
                .ToFirstTask(ct, noThrowOnCanceled: false)
                .Fire(_1 =>
                {
                    if (loading != null) AsyncFrameworkElement.Destroy(loading.gameObject);
                });
        }

        /// <summary>
        /// With an Animator, the dialog sets the fade trigger, waits for that state to be entered,
        /// then waits for the state's length. The canvas alpha fade runs afterwards in every case.
        /// The enter task is created before SetTrigger so the enter event is not missed.
        /// </summary>
        private async Task FadeBackgroundAsync(bool fadeIn)
        {
            var ct = NavigationToken;
            var animator = Animator;
            if (animator != null)
            {
                var triggerName = fadeIn ? "BackgroundFadeIn" : "BackgroundFadeOut";
                var state = animator.GetBehaviour<ObservableStateMachineTrigger>();
                var tEnter = state.OnStateEnterAsObservable().Where(x => x.StateInfo.IsName(triggerName))
                    .ToFirstTask(ct, noThrowOnCanceled: false);
                animator.SetTrigger(triggerName);
                var info = await tEnter;
                await TaskHelper.Delay(info.StateInfo.length, this, ct);
            }

            await FadeBackgroundCanvasAsync(fadeIn, ct);
        }

        private Task FadeBackgroundCanvasAsync(bool fadeIn, CancellationToken ct)
        {
            // When navigation is already cancelled, there is no alpha fade, and the alpha stays
            // where it is.
            if (ct.IsCancellationRequested) return Task.CompletedTask;
            float from, to;
            float duration;
            if (fadeIn)
            {
                from = 0;
                to = 1;
                // Fade-in lasts 0.1 s and fade-out 0.08 s. Duration takes whole milliseconds by
                // truncation, so 0.1 becomes 100.
                duration = 0.1f;
            }
            else
            {
                from = 1;
                to = 0;
                duration = 0.08f;
            }

            var anim = new FloatAnimation
            {
                Duration = new Duration((int)(duration * 1000)),
                From = from,
                To = to
            };
            return anim.StartAsync(() =>
            {
                // Updates stop once the dialog is closed, so a late frame does not change alpha
                // after Closed.
                if (IsClosed) return;
                _backgroundCanvasGroup!.alpha = anim.Value;
            }, ct);
        }
    }
}
