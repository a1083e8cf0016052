/*
 * Interpolates the horizontal and vertical scale factors linearly by Progress after calling
 * base.Update, overwriting one Value object; for example, ScaleX going from 1 to 3 at Progress 0.5
 * gives 2.
 */
using System;
using BrateVo.Drama.ViewModels;
using WelneLio.Timeline;
using BrateVo.Bcl;

namespace BrateVo.Drama.Player
{
    internal class ScaleAnimation : AnimationTimeline
    {
        public Scale From { get; set; } = new Scale();

        public Scale To { get; set; } = new Scale();

        public Scale Value { get; } = new Scale();

        public override void Update()
        {
            base.Update();
            Value.ScaleX = From.ScaleX + (To.ScaleX - From.ScaleX) * Progress;
            Value.ScaleY = From.ScaleY + (To.ScaleY - From.ScaleY) * Progress;
        }
    }

}
