/*
 * Runs a Timeline as an awaitable instruction. The timeline reads a private clock, which this
 * instruction advances by each frame's DeltaTime before calling Timeline.Update. The instruction
 * completes when the timeline's Completed stream emits.
 */
using WelneLio.Timeline;
using System;
using TimeSpan = System.TimeSpan;

namespace WelneLio.Updatables
{
    public class TimelineInstruction : AwaitableInstruction
    {
        private class InstructionClock : IClock
        {
            public TimeSpan CurrentTime { get; set; }
        }

        public Timeline.Timeline Timeline { get; }

        private readonly InstructionClock Clock = new InstructionClock();

        private IDisposable _unsubscriber;

        public TimelineInstruction(Timeline.Timeline timeline)
        {
            Timeline = timeline ?? throw new ArgumentNullException(nameof(timeline));
            Timeline.Clock = Clock;

            Timeline.Start();

            _unsubscriber = Timeline.Completed.Subscribe(x => Complete());
        }

        public override void Update(in UpdateTime time)
        {
            if (!Timeline.IsDisposed)
            {
                Clock.CurrentTime += time.DeltaTime;
                Timeline.Update();
            }

            base.Update(time);
        }

        public override void Dispose()
        {
            // The subscription is released first, then the Timeline is disposed, and finally
            // base.Dispose marks the instruction and runs the awaiting continuations.
            _unsubscriber.Dispose();
            Timeline.Dispose();

            base.Dispose();
        }
    }
}
