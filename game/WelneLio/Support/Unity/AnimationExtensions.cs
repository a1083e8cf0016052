/*
 * Plays an Animation clip forward or backward and returns a Task that completes when playback
 * stops. Every overload funnels into the full method, which sets the clip's speed sign and start
 * time, samples, plays, and then starts a coroutine. The coroutine polls every frame until the
 * animation stops or its object is destroyed. Cancelling sets the clip to the end point for its
 * direction, samples that pose, and stops.
 */
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Support.Unity
{
    public static class AnimationExtensions
    {
        public static Task PlayAsync(this Animation anim) => anim.PlayAsync(CancellationToken.None);
        public static Task PlayAsync(this Animation anim, bool isForward) => anim.PlayAsync(isForward, CancellationToken.None);
        public static Task PlayAsync(this Animation anim, string clipName) => anim.PlayAsync(clipName, true, CancellationToken.None);
        public static Task PlayAsync(this Animation anim, string clipName, bool isForward) => anim.PlayAsync(clipName, isForward, CancellationToken.None);

        public static Task PlayAsync(this Animation anim, CancellationToken ct) => anim.PlayAsync(null, true, ct);
        public static Task PlayAsync(this Animation anim, string clipName, CancellationToken ct) => anim.PlayAsync(clipName, true, ct);
        public static Task PlayAsync(this Animation anim, bool isForward, CancellationToken ct) => anim.PlayAsync(null, isForward, ct);
        public static Task PlayAsync(this Animation anim, string clipName, bool isForward, CancellationToken ct)
        {
            // A null or empty name falls back to the default clip, so the Animation must have one
            // assigned.
            clipName = string.IsNullOrEmpty(clipName) ? anim.clip.name : clipName;

            var state = anim[clipName];
            var absSpeed = Mathf.Abs(state.speed);
            // Only the speed's sign is set, and its size is kept; a speed of -2 played forward
            // becomes 2.
            state.speed = isForward ? absSpeed : -absSpeed;

            // A backward play from time 0 or a forward play from the end would finish at once, so
            // the time jumps to the opposite end.
            if (!isForward && state.time == 0f)
                state.time = state.length;
            else if (isForward && state.time == state.length)
                state.time = 0f;

            // Sample applies the new time at once, so the first frame shows the start pose.
            anim.Sample();
            anim.Play(clipName);

            return TaskHelper.StartCoroutine(AwaitStopIterator(anim, clipName, isForward, ct), null);
        }

        static IEnumerator AwaitStopIterator(Animation anim, string clipName, bool isForward, CancellationToken ct)
        {
            // A destroyed Animation compares equal to null in Unity, so the loop and the task also
            // end when the object is gone.
            while (anim != null && anim.isPlaying)
            {
                if (ct.IsCancellationRequested)
                {
                    // On cancel the played clip is jumped to its end point for the direction and
                    // sampled, so the object is left in its final pose.
                    var state = anim[clipName];
                    state.time = isForward ? state.length : 0f;

                    anim.Sample();
                    anim.Stop();
                    yield break;
                }

                // Waits one frame before the next check.
                yield return null;
            }
        }
    }
}
