/*
 * Extension helpers for uGUI: set up an InputField for integer entry or initial text, parse
 * integers while writing a fallback back into the control on failure, and animate a ScrollRect's
 * content toward a target. The scroll clears velocity, optionally waits, adds the offset, clips to
 * the range, then eases anchoredPosition with a quadratic ease-out until it finishes or is
 * cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio.Extensions;
using WelneLio.Timeline;
using WelneLio.Timeline.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.Support.Unity
{
    /// <summary>
    /// uGUI拡張メソッド群
    /// </summary>
    public static class uGUIExtensions
    {
        /// <summary>
        /// InputField を　整数入力に限定する
        /// </summary>
        public static void InitializeIngeterNumber(this InputField input, int digit)
        {
            // The limit counts every character, so a minus sign uses up one of the digits.
            input.characterLimit = digit;
            input.contentType = InputField.ContentType.IntegerNumber;
            input.characterValidation = InputField.CharacterValidation.Integer;
        }

        /// <summary>
        /// InputField 初期化
        /// </summary>
        public static void InitializeText(this InputField input, string text)
        {
            if (input.lineType == InputField.LineType.SingleLine)
                input.text = text;
            else //複数行型の場合は遅延(1F)させて設定する。
                TaskHelper.DelayFrame(1).Then(_ => input.text = text, input).FireAndForget();
        }

        /// <summary>
        /// 入力値を整数にして返す
        /// </summary>
        public static int ParseInt(this InputField input, int fallbackValue = 0)
        {
            // AllowThousands alone accepts "1,234" as 1234 under the current culture but rejects a
            // sign or surrounding spaces, so "-5" falls back.
            if (int.TryParse(input.text, System.Globalization.NumberStyles.AllowThousands, null, out var val))
            {
                return val;
            }
            else
            {
                input.text = fallbackValue.ToString();
                return fallbackValue;
            }
        }

        /// <summary>
        /// 入力値を整数にして返す
        /// </summary>
        public static int ParseInt(this Text text, int fallbackValue = 0)
        {
            // Uses the default integer style: signs and spaces pass but "1,234" fails, unlike the
            // InputField overload.
            if (int.TryParse(text.text, out var val))
            {
                return val;
            }
            else
            {
                text.text = fallbackValue.ToString();
                return fallbackValue;
            }
        }

        /// <summary>
        /// ScrollView をなめらかに動かす。中断する場合は CancellationToken を用いる。
        /// <see cref="ScrollRect.StopMovement"/>でも中断できるが、ゴムバンド的な挙動でスクロールが止まる
        /// </summary>
        public static Task ScrollAsync(this ScrollRect scroll, Vector2 to, int duration, Vector2? offset = null, Rect? range = null)
            => scroll.ScrollAsync(to, duration, CancellationToken.None, offset, range);

        ///<inheritdoc cref="ScrollAsync"/>
        public static async Task ScrollAsync(this ScrollRect scroll,
            Vector2 to,
            int duration,
            CancellationToken ct,
            Vector2? offset = null,
            Rect? range = null,
            int? delay = null)
        {
            scroll.velocity = Vector2.zero; //操作中の慣性力を含んだ inertia のとき、座標が操作結果に上書きされるので、対策
            // Cancellation during this delay surfaces as an exception from the await rather than
            // as the quiet return below.
            if (delay != null) await Task.Delay(delay.Value, ct);
            if (ct.IsCancellationRequested) return; //中断されていたら
            var currentPos = scroll.content.anchoredPosition;
            // The offset is added before Clip, so it is the shifted target that gets clipped.
            if (offset != null) to += offset.Value;
            if (range != null) to = range.Value.Clip(to);
            var anim = new Vector3Animation
            {
                From = currentPos,
                To = to,
                Duration = new Duration(duration),
                EasingFunction = new QuadraticEase { Mode = EasingMode.EaseOut },
            };
            // Each step rechecks content, so a destroyed content object stops the writes but not
            // the animation.
            await anim.StartAsync(() =>
            { if (scroll.content != null) scroll.content.anchoredPosition = anim.Value; }, ct); //非同期でなめらかに移動。
            // Cancellation noticed after the animation is reported by throwing, unlike the early
            // return above.
            ct.ThrowIfCancellationRequested();
        }
    }
}
