/*
 * Completes on the first Update whose CurrentTime has reached TargetTime, comparing ticks. It
 * waits for an absolute point in time, so a target that has already passed completes on the first
 * Update.
 */
using WelneLio.Times;

namespace WelneLio.Updatables
{
    public class UntilElapsedTimeInstruction : AwaitableInstruction
    {
        public ElapsedTime TargetTime { get; }

        public UntilElapsedTimeInstruction(ElapsedTime targetTime) => TargetTime = targetTime;

        public override void Update(in UpdateTime data)
        {
            base.Update(data);

            if (TargetTime.Ticks <= data.CurrentTime.Ticks)
            {
                Complete();
            }
        }
    }
}
