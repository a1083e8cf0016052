/*
 * Turns left-button pointer input on a view into press, click, short-click and hold notifications.
 * Down and up are fed to a HoldHelper, which classifies the gesture and reports it back through
 * OnEvent. Input and the resulting events are dropped while the view or any ancestor panel is
 * disabled.
 */
namespace WelneLio.UI.Controls
{
    using WelneLio.Input;
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class CommonTangibleView : CommonView,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
    {
        #region インスタンス

        private HoldHelper _holdHelper = new HoldHelper();
        protected override void AwakeInternal()
        {
            base.AwakeInternal();
            this.Disposables.Add(
                _holdHelper.OnEvent.Subscribe(OnEvent)
                );
        }

        private void OnEvent(HoldHelper.EventType type)
        {
            // The check runs again when the gesture completes, so disabling the view during a hold
            // suppresses the event.
            if (!CommonViewExtensions.IsAllParentsEnabled(this))
                return;

            switch (type)
            {
                case HoldHelper.EventType.Click:
                    _Click.OnNext(this);
                    break;
                case HoldHelper.EventType.ShortClick:
                    _ShortClick.OnNext(this);
                    break;
                case HoldHelper.EventType.Hold:
                    _Hold.OnNext(this);
                    break;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Other buttons are ignored, so right or middle clicks never start a gesture.
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!CommonViewExtensions.IsAllParentsEnabled(this))
                return;
            _Press.OnNext(this, true);
            _holdHelper.OnPress(true);
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!CommonViewExtensions.IsAllParentsEnabled(this))
                return;
            _Press.OnNext(this, false);

            //パン詳細中など,ドラッグ中（スライダー内のレイヤーなど)は専用のコンポーネント
            //の側でHoldEvnetを発行するので、このコンポーネント側では送出しないようにしている。
            if (eventData.dragging)
                _holdHelper.Cancel();
            else
                _holdHelper.OnPress(false);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!CommonViewExtensions.IsAllParentsEnabled(this))
                return;
            // Leaving the view cancels the pending gesture in the HoldHelper, as a drag does on
            // release.
            _holdHelper.Cancel();
        }
        #endregion
    }
}
