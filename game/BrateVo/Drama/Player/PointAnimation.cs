/*
 * Linearly interpolates a Point from From to To by Progress on each Update, writing into one Value
 * object; for example, X going from 0 to 100 at Progress 0.25 gives 25.
 */
using System;
using BrateVo.Drama.ViewModels;
using WelneLio.Timeline;
using BrateVo.Bcl;

namespace BrateVo.Drama.Player
{
    internal class PointAnimation : AnimationTimeline
    {
        public Point From { get; set; } = new Point();

        public Point To { get; set; } = new Point();

        public Point Value { get; } = new Point();

        public override void Update()
        {
            base.Update();
            Value.X = From.X + (To.X - From.X) * Progress;
            Value.Y = From.Y + (To.Y - From.Y) * Progress;
        }
    }

}
