/*
 * Republishes Unity's begin-drag, drag and end-drag callbacks as observable streams, so other code
 * can react to a drag without implementing the event-system interfaces.
 */
namespace WelneLio.UI.Controls
{
    using System;
    using System.Reactive.Subjects;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class DragBehaviour : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        public IObservable<PointerEventData> OnBeginDrag => _OnBeginDrag;
        /// <summary>
        /// These protected properties let subclasses push their own events into the same streams.
        /// </summary>
        protected Subject<PointerEventData> _OnBeginDrag => _onBeginDrag;
        private Subject<PointerEventData> _onBeginDrag = new Subject<PointerEventData>();

        public IObservable<PointerEventData> OnDrag => _OnDrag;
        protected Subject<PointerEventData> _OnDrag => _onDrag;
        private Subject<PointerEventData> _onDrag = new Subject<PointerEventData>();

        public IObservable<PointerEventData> OnEndDrag => _OnEndDrag;
        protected Subject<PointerEventData> _OnEndDrag => _onEndDrag;
        private Subject<PointerEventData> _onEndDrag = new Subject<PointerEventData>();

        /// <summary>
        /// Implemented explicitly because the public observable properties already use the
        /// interface method names.
        /// </summary>
        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            _OnBeginDrag.OnNext(eventData);
        }
        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            _OnEndDrag.OnNext(eventData);
        }
        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            _OnDrag.OnNext(eventData);
        }
    }
}
