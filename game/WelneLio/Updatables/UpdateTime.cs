/*
 * Tracks frame timing. The constructor sets DeltaTime to the whole start span, and each Update
 * counts a frame and sets DeltaTime to the gap since the previous time, such as 16 ms from 1.000 s
 * to 1.016 s.
 */
using WelneLio.Times;
using System;

namespace WelneLio.Updatables
{
    public struct UpdateTime
    {
        public ElapsedTime CurrentTime;
        ElapsedTime _prevTime;
        public TimeSpan DeltaTime;
        public long Count;

        public UpdateTime(ElapsedTime now)
        {
            this = default;
            CurrentTime = now;
            DeltaTime = (TimeSpan)now;
        }

        public void Update(ElapsedTime now)
        {
            Count++;
            _prevTime = CurrentTime;
            CurrentTime = now;
            DeltaTime = CurrentTime - _prevTime;
        }

    }
}
