/*
 * Immutable press event record pairing the sending view and pointer data with a Pressed flag;
 * IView exposes a stream of these.
 */
using UnityEngine.EventSystems;

namespace WelneLio.UI.Controls
{
    public readonly struct PressEventPattern
    {
        public IView Sender { get; }
        public PointerEventData EventInfo { get; }
        public bool Pressed { get; }

        public PressEventPattern(IView sender, PointerEventData eventInfo, bool pressed)
        {
            Sender = sender;
            EventInfo = eventInfo;
            Pressed = pressed;
        }
    }
}
