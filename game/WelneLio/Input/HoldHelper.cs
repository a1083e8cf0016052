/*
 * Turns press and release calls into events: each press starts an async judgement that races the
 * release against a 300 ms delay, emitting Hold or ShortClick for whichever comes first, then
 * Click once released. A new press or Cancel cancels the pending judgement through the stored
 * CancellationTokenSource.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using UnityEngine;

namespace WelneLio.Input
{
    /// <summary>
    /// 長押し用の判定とイベント通知
    /// </summary>
    public struct HoldHelper
    {
        /// <summary>
        /// 長押しと判定する閾値。何文字スクロールする間押し続けるかで指定したいところ。今のところ約10文字送りの時間を指定。
        /// </summary>
        private const int HoldThresholdmilliSec = 300;

        /// <summary>
        /// 押している状態や、押している間経った時間を表現するイベント
        /// </summary>
        Subject<EventType> _onEvent;
        public enum EventType
        {
            Click,
            ShortClick,
            Hold
        }

        /// <summary>
        /// ボタンを押しているとき、押している間の挙動を ShortClick／Click／Hold に分岐させるイベントを通知する Observable
        /// </summary>
        public IObservable<EventType> OnEvent => _onEvent ?? (_onEvent = new Subject<EventType>());

        /// <summary>
        /// ボタンを押した／離したとき
        /// </summary>
        public void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                // Cancels the previous judgement before its token source is replaced.
                _cts?.Cancel();
                _cts = new CancellationTokenSource();
                _press = new TaskCompletionSource<object>();
                JudgeAsync(_press, _onEvent, _cts).FireAndForget();
            }
            else
            {
                // Completing the press task ends JudgeAsync's race or its final wait.
                _press?.TrySetResult(null);
                _press = null;
            }
        }

        public void Cancel()
        {
            _cts?.Cancel();
            _press = null;
        }

        TaskCompletionSource<object> _press;
        CancellationTokenSource _cts;

        /// <summary>
        /// Static, so each judgement keeps its own press's objects after the fields are replaced.
        /// Example: a release at 200 ms gives ShortClick then Click, while a 500 ms hold gives Hold
        /// at 300 ms and Click on release.
        /// </summary>
        static async Task JudgeAsync(TaskCompletionSource<object> press, IObserver<EventType> onEvent, CancellationTokenSource cts)
        {
            using (cts.Token.Register(press))
            {
                var t1 = press.Task;
                var t2 = Task.Delay(HoldThresholdmilliSec, cts.Token);
                var first = await Task.WhenAny(t1, t2); //先に成立したほうのタスクを返す
                // A cancelled winner ends the judgement with no event.
                if (first.IsCanceled) return; //キャンセルされている
                if (first == t2)
                {
                    onEvent.OnNext(EventType.Hold);
                }
                else
                {
                    onEvent.OnNext(EventType.ShortClick);
                }
                await t1;
                onEvent.OnNext(EventType.Click);
            }
        }
    }
}
