/*
 * Immutable event record of the sending view and pointer data, as emitted by IView's Click,
 * ShortClick and Hold.
 */
using UnityEngine.EventSystems;

namespace WelneLio.UI.Controls
{
    public readonly struct ViewEventPattern
    {
        public IView Sender { get; }
        public PointerEventData EventInfo { get; }

        public ViewEventPattern(IView sender, PointerEventData eventInfo)
        {
            Sender = sender;
            EventInfo = eventInfo;
        }
    }
}
