/*
 * Blends two quaternion rotations with Quaternion.Lerp by Progress on each Update and stores the
 * result in one Value. From and To start null, so both must be set before Update runs.
 */
using System;
using BrateVo.Drama.ViewModels;
using WelneLio.Timeline;
using BrateVo.Bcl;

namespace BrateVo.Drama.Player
{
    internal class RotationAnimation : AnimationTimeline
    {
        public RotationQuaternion From { get; set; }

        public RotationQuaternion To { get; set; }

        public RotationQuaternion Value { get; } = new RotationQuaternion();

        public override void Update()
        {
            base.Update();
            Value.Value = Quaternion.Lerp(From.Value, To.Value, Progress);
        }
    }
}
