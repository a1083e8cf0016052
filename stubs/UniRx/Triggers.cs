// A small replacement of the UniRx members the game's scripts call, built on System.Reactive (not UniRx itself):
// the trigger components (UniRx.Triggers) that turn Unity messages into observables.
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        static T GetOrAddComponent<T>(GameObject gameObject) where T : Component
        {
            var c = gameObject.GetComponent<T>();
            return c != null ? c : gameObject.AddComponent<T>();
        }

        /// <summary>Emits once and completes when the object is destroyed (at once if it already is).</summary>
        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return Observable.Return(Unit.Default);
            return GetOrAddComponent<ObservableDestroyTrigger>(gameObject).OnDestroyAsObservable();
        }
        public static IObservable<Unit> OnDestroyAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return Observable.Return(Unit.Default);
            return component.gameObject.OnDestroyAsObservable();
        }

        public static IObservable<PointerEventData> OnPointerDownAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return Observable.Empty<PointerEventData>();
            return GetOrAddComponent<ObservablePointerDownTrigger>(component.gameObject).OnPointerDownAsObservable();
        }
        public static IObservable<PointerEventData> OnPointerUpAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return Observable.Empty<PointerEventData>();
            return GetOrAddComponent<ObservablePointerUpTrigger>(component.gameObject).OnPointerUpAsObservable();
        }

        public static IObservable<Unit> OnRectTransformDimensionsChangeAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return Observable.Empty<Unit>();
            return GetOrAddComponent<ObservableRectTransformTrigger>(component.gameObject).OnRectTransformDimensionsChangeAsObservable();
        }
    }

    public abstract class ObservableTriggerBase : MonoBehaviour
    {
        protected virtual void OnDestroy() => RaiseOnCompletedOnDestroy();
        protected abstract void RaiseOnCompletedOnDestroy();
    }

    [DisallowMultipleComponent]
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        bool _called;
        Subject<Unit> _onDestroy;

        void OnDestroy()
        {
            if (_called) return;
            _called = true;
            _onDestroy?.OnNext(Unit.Default);
            _onDestroy?.OnCompleted();
        }

        public IObservable<Unit> OnDestroyAsObservable()
        {
            if (this == null || _called) return Observable.Return(Unit.Default);
            return _onDestroy ??= new Subject<Unit>();
        }
    }

    [DisallowMultipleComponent]
    public class ObservablePointerDownTrigger : ObservableTriggerBase, IPointerDownHandler
    {
        Subject<PointerEventData> _onPointerDown;
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) => _onPointerDown?.OnNext(eventData);
        public IObservable<PointerEventData> OnPointerDownAsObservable() => _onPointerDown ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => _onPointerDown?.OnCompleted();
    }

    [DisallowMultipleComponent]
    public class ObservablePointerUpTrigger : ObservableTriggerBase, IPointerUpHandler
    {
        Subject<PointerEventData> _onPointerUp;
        void IPointerUpHandler.OnPointerUp(PointerEventData eventData) => _onPointerUp?.OnNext(eventData);
        public IObservable<PointerEventData> OnPointerUpAsObservable() => _onPointerUp ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => _onPointerUp?.OnCompleted();
    }

    [DisallowMultipleComponent]
    public class ObservableRectTransformTrigger : ObservableTriggerBase
    {
        Subject<Unit> _onChange;
        void OnRectTransformDimensionsChange() => _onChange?.OnNext(Unit.Default);
        public IObservable<Unit> OnRectTransformDimensionsChangeAsObservable() => _onChange ??= new Subject<Unit>();
        protected override void RaiseOnCompletedOnDestroy() => _onChange?.OnCompleted();
    }

    /// <summary>Put on an Animator's states (here: Animator.GetBehaviour makes it); reports state enter and exit.</summary>
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        public class OnStateInfo
        {
            public Animator Animator { get; private set; }
            public AnimatorStateInfo StateInfo { get; private set; }
            public int LayerIndex { get; private set; }
            public OnStateInfo(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { Animator = animator; StateInfo = stateInfo; LayerIndex = layerIndex; }
        }

        Subject<OnStateInfo> _onStateEnter, _onStateExit, _onStateUpdate;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => _onStateEnter?.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => _onStateUpdate?.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => _onStateExit?.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));

        public IObservable<OnStateInfo> OnStateEnterAsObservable() => _onStateEnter ??= new Subject<OnStateInfo>();
        public IObservable<OnStateInfo> OnStateExitAsObservable() => _onStateExit ??= new Subject<OnStateInfo>();
    }
}
