using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Input field that reports a confirmed Return or Enter through Submitted and drops the doubled
    /// KeyDown events seen while IME composition is active.
    /// </summary>
    public class ValreRia : InputField
    {
        public IObservable<Null> Submitted => _submitted;
        
        List<Event> _eventsPool = new List<Event>();
        Subject<Null> _submitted = new Subject<Null>();
        
        /// <summary>
        /// The event is marked used even when nothing was consumed, so it does not reach other
        /// handlers while focused.
        /// </summary>
        public override void OnUpdateSelected(BaseEventData eventData)
        {
            if (!isFocused)
                return;

            bool consumedEvent = Handle();
            if (consumedEvent)
                UpdateLabel();

            eventData.Use();
        }

        /// <summary>
        /// Drains this frame's event queue into pooled Event objects, trims doubled key presses,
        /// and applies the rest. Returns true if any key or SelectAll command was handled.
        /// </summary>
        bool Handle()
        {
            bool consumedEvent = false;
            
            int eventCount = Event.GetEventCount();
            
            if (eventCount == 0)
                return consumedEvent;

            // The pool only grows, so Event objects are reused across frames; entries past
            // eventCount keep stale data from earlier frames.
            var eventsCount = _eventsPool.Count;
            if (eventsCount < eventCount)
            {
                for (int i = 0; i < eventCount - eventsCount; ++i)
                    _eventsPool.Add(new Event());
            }

            var imeCompositionModeUsed = false;
            var eventProcessedCount = 0;
            for (int i = 0; i < eventCount; ++i)
            {
                var current = _eventsPool[i];
                if (Event.PopEvent(current))
                {
                    // A MouseDown in the same batch is what marks IME composition as in use for
                    // this batch.
                    imeCompositionModeUsed |= current.rawType == EventType.MouseDown;
                    if (current.rawType == EventType.KeyDown)
                        eventProcessedCount++;
                }
            }

            // 영어입력시 이벤트 중복 처리 방지
            var startIndex = 0;
            var endIndex = eventCount;
            // Trimming applies only off Android and iOS, and only for an even KeyDown count of at
            // least two. Example: four KeyDowns after one MouseDown gives startIndex 1 and
            // endIndex 3, so the first two KeyDowns are processed.
            if (imeCompositionModeUsed &&
                Application.platform != RuntimePlatform.Android &&
                Application.platform != RuntimePlatform.IPhonePlayer
                && eventProcessedCount >= 2 &&
                eventProcessedCount % 2 == 0)
            {
                // Scans the whole pool, not just this frame's events, but the first KeyDown found
                // is always within this frame because all current events were just written to the
                // front.
                startIndex = _eventsPool.TakeWhile(x => x.rawType != EventType.KeyDown).Count();
                endIndex = startIndex + eventProcessedCount / 2;
            }
            
            // 영어 입력시 KeyDown이 두번 호출되어 이벤트 처리 하는데,
            // 첫 KeyDown만 제대로 된 id를 가진 이벤트이다.
            // 그래서 startEventIndex 부터만 이벤트 처리하여 IME KeyDown 이벤트를 무시한다
            // 하지만 startEventIndex에서 첫 KeyDown 자동완성 Insert리턴 인식하여 이벤트가 발생되지 않아 입력이 멈춘다.
            // 해결 방법으로 onValidateInput을 사용하는 방법도 있겠지만..
            // 한/영 입력 방식에 영향을 끼치지 않기 위해
            // Insert 리턴 인식을 제외 시킬 수도 있지만
            // InputField는 영향을 끼치지 않는다. 반영하지 않기로 결정.

            // 인식 시키는 방법은 이벤트 발생 횟수가 짝수인지 홀수인지 구분하여 startEventIndex로 결정하여 계산하는 방식으로 해결
            
            // Loop through received events
            
            for (int i = startIndex; i < endIndex; ++i)
            {
                var inputEvent = _eventsPool[i];
                if (inputEvent.rawType == EventType.KeyDown)
                {
                    consumedEvent = true;
                    var editState = KeyPressed(inputEvent);
                    // Finish stops processing the rest of the batch, so keys after a confirming
                    // key are dropped.
                    if (editState == InputField.EditState.Finish)
                    {
                        DeactivateInputField();
                        
                        // Submitted fires only for Return or KeypadEnter, not for other keys that
                        // finish editing, such as Escape.
                        if ( ( inputEvent.keyCode == KeyCode.Return || inputEvent.keyCode == KeyCode.KeypadEnter) )
                        {
                            // 입력내용 전달
                            var submitted = _submitted;
                            if (submitted.HasObservers)
                                submitted.OnNext(null);
                        }
                        
                        break;
                    }
                }
                
                // Commands are checked on every event in range, including KeyDowns already handled
                // above.
                switch (inputEvent.type)
                {
                    case EventType.ValidateCommand:
                    case EventType.ExecuteCommand:
                        switch (inputEvent.commandName)
                        {
                            case "SelectAll":
                                SelectAll();
                                consumedEvent = true;
                                break;
                        }

                        break;
                }
            }

            return consumedEvent;
        }
    }
}
