/*
 * Extension helpers for a CanvasGroup: FadeAsync animates its alpha toward a target over a
 * duration given in seconds, and SetVisible switches it fully on or off.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.Timeline;
using System.Threading;
using GeneratedCommon.Tasks;

namespace WelneLio
{
    public static class CanvasGroupExtension
    {
        // Timelineの提供するイージング GeneratedCommonにほぼ同じものがあるが...
        public static Task FadeAsync(this CanvasGroup canvasGroup, float alpha, float duration,
            EasingFunction easingFunction = null)
        {
            return FadeAsync(canvasGroup, alpha, duration, CancellationToken.None, easingFunction);
        }

        public static Task FadeAsync(this CanvasGroup canvasGroup, float alpha, float duration, CancellationToken ct,
            EasingFunction easingFunction = null)
        {
            // Unity's overloaded == also treats a destroyed CanvasGroup as null, which yields a
            // faulted task instead of an exception here.
            if (canvasGroup == null) return Task.FromException(new TaskCanceledException());

            // A zero duration sets the alpha at once without building an animation.
            if (duration == 0)
            {
                if (canvasGroup != null)
                {
                    canvasGroup.alpha = alpha;
                }
                return Task.CompletedTask;
            }
            var anim = new FloatAnimation {
                Duration = new Duration((int)(duration * 1000)),
                From = canvasGroup.alpha,
                To = alpha,
                EasingFunction = easingFunction
            };
            // The animation runs on this source's token, so cancelling it stops the fade.
            var cts = ct.ToCancellationTokenSourceOneWay();
            anim.ProgressChanged.Subscribe(_ =>
            {
                if (canvasGroup != null)
                {
                    canvasGroup.alpha = anim.Value;
                }
                else
                {
                    // The group was destroyed during the fade, so the animation is cancelled
                    // rather than writing to it.
                    cts.Cancel();
                }
            });
            var result = anim.StartAsync(cts.Token);
            // Once the animation task completes in any way, the source is cancelled; the
            // continuation is not awaited.
            result.ContinueWith(
                _ => cts.Cancel(), TaskContinuationOptions.ExecuteSynchronously)
                .FireAndForget();
            return result;
        }

        public static void SetVisible(this CanvasGroup canvasGroup, bool isVisible)
        {
            // Visible maps to alpha 1 and hidden to alpha 0, with raycast blocking following the
            // same flag.
            var intVisible = isVisible ? 1 : 0;
            if(canvasGroup.alpha != intVisible) canvasGroup.alpha = intVisible;
            if(canvasGroup.blocksRaycasts != isVisible) canvasGroup.blocksRaycasts = isVisible;
        }
    }
}
