/*
 * Interpolates a Color between From and To whenever the timeline updates, writing into one Value
 * object that is changed in place. The Fade extension animates only the alpha of an existing Color
 * through an IntegerAnimation, so the caller's own Color object is the one that changes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.ViewModels;
using WelneLio.Timeline;
using BrateVo.Bcl;

namespace BrateVo.Drama.Player
{
    internal class ColorAnimation : AnimationTimeline
    {
        public Color From { get; set; } = new Color();

        public Color To { get; set; } = new Color();

        public Color Value { get; } = new Color();

        public override void Update()
        {
            base.Update();
            // Each channel is From plus the difference times Progress, truncated to a byte; for
            // example, A going from 0 to 255 at Progress 0.5 gives 127.5, which is stored as 127.
            Value.A = (byte)(From.A + (To.A - From.A) * Progress);
            Value.R = (byte)(From.R + (To.R - From.R) * Progress);
            Value.G = (byte)(From.G + (To.G - From.G) * Progress);
            Value.B = (byte)(From.B + (To.B - From.B) * Progress);
        }
    }

    internal static class ColorExtensions
    {
        public static Task Fade(this Color color, byte alpha, WelneLio.Timeline.Duration duration, CancellationToken ct)
        {
            var fade = new IntegerAnimation()
            { From = color.A, To = alpha, Duration = duration };
            return fade.StartAsync(() => color.A = (byte)fade.Value, ct);

        }
    }
}
