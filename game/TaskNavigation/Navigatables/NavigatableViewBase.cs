/*
 * Provides the base view for navigated pages. On Awake it hides the foreground when a fade-in is
 * due and looks up the scene's MainSceneBase. Each data context change first runs initialization
 * under the page's NavigationToken, then shows the foreground through an Animator trigger, a
 * CanvasGroup fade, or both in turn. ForegroundFadedIn reports when the view has become visible.
 * CompositeExtensions gives composites the current navigation token and group navigator through
 * their data bag.
 */
using System;
using System.Collections;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using UniRx.Triggers;
using UnityEngine;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Behaviours;
using TaskNavigation.GroupNavigation;
using TaskNavigation.Navigation;

namespace TaskNavigation.Navigatables
{
    public class NavigatableViewBase
        : AsyncFrameworkElement
    {
        private Animator _animator;

        /// <summary>
        /// Looked up once and then cached; when no Animator is present, UseAnimatorFade turns off.
        /// </summary>
        protected Animator Animator => _animator ?? (_animator = gameObject?.GetComponent<Animator>());

        private CanvasGroup _canvasGroup;

        protected CanvasGroup ForegroundCanvasGroup => _canvasGroup ?? (_canvasGroup = gameObject?.GetComponent<CanvasGroup>());

        public virtual bool HasFadeIn => true;

        protected virtual bool UseAnimatorFade => Animator != null;

        protected virtual bool UseCanvasFade => ForegroundCanvasGroup != null;

        public CancellationToken NavigationToken { get; internal set; }

        public bool IsNavigationCanceled => NavigationToken.IsCancellationRequested;

        protected MainSceneBase MainSceneBase { get; private set; }

        protected bool IsLoadCompleted { get; private set; }

        /// <summary>
        /// Emits once per data context change: after a successful fade-in, or at once when there is
        /// no fade-in.
        /// </summary>
        private Subject<Null> _foregroundFadedIn = new Subject<Null>();
        
        protected IObservable<Null> ForegroundFadedIn => _foregroundFadedIn;

        protected override void AwakeInternal()
        {
            // Counts live instances per concrete type; OnDestroyInternal lowers the count again.
            AddReferenceCount();

            // Alpha starts at 0, so the content stays hidden until FadeForegroundAsync(true)
            // raises it to 1.
            if (HasFadeIn && UseCanvasFade)
                ForegroundCanvasGroup.alpha = 0;

            var obj = FindObjectOfType<MainSceneBase>();
            if (obj != null)
            {
                MainSceneBase = obj;
                // IsLoadCompleted is true only when a MainSceneBase already existed at Awake.
                IsLoadCompleted = true;
            }
        }

        protected override void OnDestroyInternal()
        {
            base.OnDestroyInternal();
            SubstractReferenceCount();
        }

        private void AddReferenceCount()
        {
            GC.Collect();

            var key = GetType().ToString();
            if (_refCount.ContainsKey(key))
                _refCount[key] += 1;
            else
                _refCount[key] = 1;

            // Warns from the third live instance on: with two alive, a new one brings the count to
            // 3 and logs it.
            if (_refCount[key] > 2)
                Debug.LogWarning($"{key}が同時に{_refCount[key]}個作られています!");
        }

        private void SubstractReferenceCount()
        {
            var key = GetType().ToString();
            if (_refCount.ContainsKey(key))
                _refCount[key] -= 1;
        }

        protected override async Task OnDataContextChangedAsync(CancellationToken ct)
        {
            await base.OnDataContextChangedAsync(ct);

            // Initialization uses NavigationToken, which the navigator sets before the data
            // context, and not the ct passed to this method.
            await InitializeAsync(NavigationToken);
            
            if (HasFadeIn)
            {
                // The fade is not awaited, so the data context change completes while the
                // foreground is still fading in.
                FadeForegroundAsync(true)
                    .OnSuccess(() => _foregroundFadedIn.OnNext())
                    .FireAndForget();
            }
            else
            {
                // With no fade-in, the Active animation starts without being awaited and the
                // faded-in signal goes out at once.
                if (UseAnimatorFade)
                    FireAndForget(AnimationAsync("Active"));
                
                _foregroundFadedIn.OnNext();
            }
            
        }
        
        protected async Task FadeForegroundAsync(bool fadeIn)
        {
            // When both an Animator and a CanvasGroup are present, the two fades run one after the
            // other, not in parallel.
            if (UseAnimatorFade)
            {
                var triggerName = fadeIn ? "ForegroundFadeIn" : "ForegroundFadeOut";
                await AnimationAsync(triggerName);
            }

            if (UseCanvasFade)
            {
                var to = fadeIn ? 1f : 0f;
                var duration = fadeIn ? 0.2f : 0.2f;
                await ForegroundCanvasGroup.FadeAsync(to, duration);

                // Fading out waits a further 200 ms after the 0.2 s canvas fade finishes.
                if (!fadeIn)
                    await Task.Delay(200);
            }
        }

        private async Task AnimationAsync(string triggerName)
        {
            Animator.SetTrigger(triggerName);
            // Needs an ObservableStateMachineTrigger on the animator. The wait ends when a state
            // whose name equals the trigger name exits, and it is tied to NavigationToken.
            var state = Animator.GetBehaviour<ObservableStateMachineTrigger>();
            
            await state.OnStateExitAsObservable()
                .Where(x=>x.StateInfo.IsName(triggerName))
                .ToFirstTask(NavigationToken, false);
        }

        protected virtual Task InitializeAsync(CancellationToken ct)
        {
            // By default InitializeIterator runs as a coroutine, so a subclass can override either
            // the task form or the iterator form.
            var t = TaskHelper.StartCoroutine(InitializeIterator(ct), null);
            return t;
        }

        protected virtual IEnumerator InitializeIterator(CancellationToken ct)
        {
            yield break;
        }

        /// <summary>
        /// Static, so all subclasses share these counts, keyed by full type name.
        /// </summary>
        private static Dictionary<string, int> _refCount = new Dictionary<string, int>();
    }

    public static class CompositeExtensions
    {
        public static CancellationToken GetNavigationToken(this IComposite x)
        {
            var getter = x.GetDataBagValue<IPageNavigationTokenGetter>();
            // With no token getter in the data bag, an already-canceled token comes back, so work
            // bound to it stops at once.
            if (getter == null) return new CancellationToken(true);
            return getter.GetPageNavigationToken();
        }

        public static PageGroupNavigator GetNavigator(this IComposite x)
        {
            // Falls back to the scene's GroupNavigator and stores it in the data bag, so later
            // calls skip the scene search.
            var navi = x.GetDataBagValue<PageGroupNavigator>();
            if(navi == null)
            {
                var mainScene = UnityEngine.Object.FindObjectOfType<MainSceneBase>();
                if (mainScene == null)
                    throw new Exception("MainSceneBase is not found.");
                
                navi = mainScene.GroupNavigator;
                x.SetDataBagValue(navi);
            }

            return navi;
        }
    }
}
