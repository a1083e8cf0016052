/*
 * Base views for navigable pages. A page asks to leave by calling NavigateTo with a transition
 * key, and AwaitNavigatedTo delivers that key whether it was raised before or after waiting began.
 * The load and state-change hooks are optional coroutines run as tasks. The generic variant
 * exposes the main scene with its concrete type. When such a page is opened without having been
 * loaded through navigation, it spawns DebugNavigateBehaviour to reroute into the main scene.
 */
using System;
using System.Collections;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using TaskNavigation.Navigatables;
using TaskStateMachine;
using UnityEngine;

namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// 画面データバインディング用のViewModelが必要ない場合用の基底クラス
    /// </summary>
    public class PageViewBase : NavigatableViewBase
    {
        /// <summary>
        /// ページ遷移イベント
        /// </summary>
        private Subject<TransitionKey> _navigatedTo = new Subject<TransitionKey>();

        /// <summary>
        /// Holds a key raised while nobody was subscribed; only the latest such key is kept.
        /// </summary>
        private TransitionKey _transitionKey = TransitionKey.None;

        /// <summary>
        /// ページ読み込み完了イベント
        /// </summary>
        internal Task LoadedAsync() => LoadedIterator != null ? TaskHelper.StartCoroutine(LoadedIterator) : Task.CompletedTask;

        /// <summary>
        /// ページが読み込まれた際のイベント処理
        /// </summary>
        protected virtual IEnumerator LoadedIterator => null;

        /// <summary>
        /// ページ状態遷移
        /// </summary>
        internal Task ChangeStateAsync(int? stateId)
        {
            var iterator = ChangeStateIterator(stateId);
            // A null iterator gives an already completed task, so subclasses override the hook
            // only when they need it.
            return iterator != null ? TaskHelper.StartCoroutine(iterator) : Task.CompletedTask;
        }

        /// <summary>
        /// ページ状態遷移
        /// </summary>
        protected virtual IEnumerator ChangeStateIterator(int? stateId) => null;

        /// <summary>
        /// ページ遷移を受信できるようにするストリーム
        /// </summary>
        public IObservable<TransitionKey> NavigatedTo => _navigatedTo;

        /// <summary>
        /// ページ遷移を要求します
        /// </summary>
        /// <param name="key"></param>
        protected void NavigateTo(TransitionKey key)
        {
            // With a subscriber the key is pushed at once; otherwise it is stored. For example,
            // NavigateTo(k) before any AwaitNavigatedTo call makes the next call return k
            // immediately.
            if (_navigatedTo.HasObservers)
                _navigatedTo.OnNext(key);
            else _transitionKey = key;
        }

        /// <summary>
        /// ページ遷移を非同期(Coroutine)で待ちます
        /// </summary>
        /// <param name="ct"></param>
        public Task<TransitionKey> AwaitNavigatedTo(CancellationToken ct)
        {
            // A stored key is returned once and reset to None, so it is not delivered twice.
            if (_transitionKey != TransitionKey.None)
            {
                var r = _transitionKey;
                _transitionKey = TransitionKey.None;
                return Task.FromResult(r);
            }
            // None keys are ignored, and the first other key completes the task unless ct cancels
            // it first.
            return _navigatedTo.Where(x=>x != TransitionKey.None).ToFirstTask(ct);
        }
    }
    /// <summary>
    /// 画面でMainSceneプロパティを使う場合用の基底クラス
    /// </summary>
    public class PageViewBase<TMainScene> : PageViewBase where TMainScene : MainSceneBase
    {
        /// <summary>
        /// Mainシーンで生成した共通部分
        /// </summary>
        public TMainScene MainScene => (TMainScene)MainSceneBase;

        protected override void AwakeInternal()
        {
            base.AwakeInternal();

            // IsLoadCompleted being false is taken to mean the page was opened directly instead of
            // through navigation.
            if (IsLoadCompleted == false)
            {
                //直接このページを開いた(デバッグナビゲーション状態)
                var tmp = new GameObject("DebugNavigateObject");
                var navigator = tmp.AddComponent<DebugNavigateBehaviour>();
                // The whole root is passed in because the behaviour destroys it before loading the
                // main scene.
                var root = transform.root.gameObject;
                navigator.StartNavigate(root, ViewModelType, PageStateId);
            }
        }

        /// <summary>
        /// デバッグ用に推移を行う場合の開始ステートID
        /// </summary>
        protected virtual int? PageStateId => null;

        /// <summary>
        /// デバッグ用に遷移を行う場合のViewModelのタイプ
        /// </summary>
        protected virtual Type ViewModelType => null;
    }
}
