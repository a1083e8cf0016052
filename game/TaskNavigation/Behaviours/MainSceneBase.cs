/*
 * Base for the main scene's root element, which owns the page group navigator and the page factory
 * used for every page navigation. Awake creates the navigator. StartAsync binds it to the
 * synchronization context, creates the factory, links each newly created page navigator back to
 * this scene through the data bag, and lets the subclass register pages. It then starts navigation
 * unless a debug start is in progress. NavigateAsync announces the target type, creates the view
 * and schedules an unused-asset unload. A static debug path loads the first scene and hands the
 * initialized instance to a callback.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.GroupNavigation;
using TaskNavigation.Navigation;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// メインScene用の基底クラスです
    /// </summary>
    public abstract class MainSceneBase : WelneLio.UI.Controls.FrameworkRootElement
    {
        /// <summary>
        /// ページ移動イベント
        /// </summary>
        private Subject<Type> _navigating = new Subject<Type>();

        /// <summary>
        /// ページ生成工場
        /// </summary>
        private IPageFactory<PageViewBase> _pageFactory;

        /// <summary>
        /// ページ画面先を返します
        /// </summary>
        protected IObservable<Type> Navigating => _navigating;

        /// <summary>
        /// ページ遷移用に初期化
        /// </summary>
        /// <param name="navigator"></param>
        protected abstract Task InitializeNavigator(PageGroupNavigator navigator);

        /// <summary>
        /// ページ生成工場を返します
        /// </summary>
        /// <returns></returns>
        protected abstract IPageFactory<PageViewBase> CreatePageFactory();

        /// <summary>
        /// ページ移動クラスを返します
        /// </summary>
        public PageGroupNavigator GroupNavigator { get; private set; }

        /// <summary>
        /// デバッグ用画面遷移かどうかを調べます
        /// </summary>
        protected static bool IsDebugNavigation => DebugSceneName != null;

        /// <summary>
        /// デバッグ実行で開始するページ名
        /// </summary>
        protected static string DebugSceneName { get; private set; }

        /// <summary>
        /// 初期化が行われた直後の処理を書きます
        /// </summary>
        protected override void AwakeInternal()
        {
            // Created in Awake, so GroupNavigator is already set when StartAsync and the debug
            // path read it.
            GroupNavigator = new PageGroupNavigator();
        }

        /// <summary>
        /// 開始処理
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        protected override async Task StartAsync(CancellationToken ct)
        {
            GroupNavigator.SetSynchronizationContext(SynchronizationContext);

            // NavigateAsync depends on this factory, so it relies on StartAsync having reached
            // this point.
            _pageFactory = CreatePageFactory();

            Disposables.Add(GroupNavigator.PageNavigatorCreated.Subscribe(n =>
            {
                if (n is PageNavigatorBase pageNavigator)
                {
                    pageNavigator.MainScene = this;
                    pageNavigator.SynchronizationContext = SynchronizationContext;
                    this.SetDataBagValue<IPageNavigationTokenGetter>(pageNavigator);
                }
            }));
            this.SetDataBagValue(GroupNavigator);
            await InitializeNavigator(GroupNavigator);

            // During a debug start, Start is left to DebugNavigateBehaviour, which begins at the
            // page and state it was given.
            if (!IsDebugNavigation) GroupNavigator.Start(CancelOnDestroy);
        }

        /// <summary>
        /// ページを生成して遷移を開始します
        /// </summary>
        /// <typeparam name="TPage"></typeparam>
        /// <param name="onDestroying"></param>
        /// <returns></returns>
        public async Task<TPage> NavigateAsync<TPage>(Func<Task> onDestroying) where TPage : PageViewBase
        {
            var type = typeof(TPage);
            // Observers are notified before the page is created, not after.
            _navigating.OnNext(type);

            var pageView = await _pageFactory.CreateAsync<TPage>(onDestroying);

            OnNewSceneInitialized();

            return pageView;
        }

        /// <summary>
        /// デバッグ用の画面遷移を行います
        /// </summary>
        /// <param name="debugSceneName"></param>
        /// <param name="callback"></param>
        internal static System.Collections.IEnumerator NavigateToMainIterator(string debugSceneName, Action<MainSceneBase> callback)
        {
            DebugSceneName = debugSceneName;

            // DebugSceneName is set first so that StartAsync in the newly loaded main scene sees
            // IsDebugNavigation as true.
            yield return SceneManager.LoadSceneAsync(0);

            var sm = FindObjectOfType<MainSceneBase>();

            while (!sm.InitializedTask.IsCompleted) yield return null;

            // The callback runs only after the scene's InitializedTask has completed.
            callback(sm);

            // Cleared so any later start of a main scene behaves normally.
            DebugSceneName = null;
        }

        /// <summary>
        /// 新しいシーンの生成が完了したときに呼ばれます
        /// </summary>
        protected virtual async void OnNewSceneInitialized()
        {
            // Waiting a frame lets Unity's end-of-frame destruction of the old page finish, so its
            // assets can count as unused.
            await TaskHelper.DelayFrame(1);

            await Resources.UnloadUnusedAssets();
        }
    }
}
