/*
 * Interpolates Width and Height linearly by Progress after calling base.Update, reusing one Value
 * object; for example, Width going from 200 to 100 at Progress 0.5 gives 150.
 */
using System;
using BrateVo.Drama.ViewModels;
using WelneLio.Timeline;
using BrateVo.Bcl;

namespace BrateVo.Drama.Player
{
    internal class SizeAnimation : AnimationTimeline
    {
        public Size From { get; set; } = new Size();

        public Size To { get; set; } = new Size();

        public Size Value { get; } = new Size();

        public override void Update()
        {
            base.Update();
            Value.Width = From.Width + (To.Width - From.Width) * Progress;
            Value.Height = From.Height + (To.Height - From.Height) * Progress;
        }
    }
}
