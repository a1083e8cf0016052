/*
 * Replays a given sequence of elapsed times, moving to the next value on each Update. Once the
 * sequence runs out, Elapsed stays at its last value.
 */
using WelneLio.Times;
using System;
using System.Collections.Generic;


namespace WelneLio.Updatables
{
    public class SpecifiedTimekeeper : ITimekeeper, IUpdatable, IDisposable
    {
        private readonly IEnumerator<ElapsedTime> _enumerator;

        public bool IsDisposed { get; private set; }

        public ElapsedTime Elapsed { get; private set; }

        public DateTimeOffset StartTime { get; }

        public SpecifiedTimekeeper(IEnumerable<ElapsedTime> specifiedTimes) : this(DateTimeOffset.Now, specifiedTimes) { }

        /// <summary>
        /// A null sequence reaches the private constructor as a null enumerator and throws
        /// ArgumentNullException there.
        /// </summary>
        public SpecifiedTimekeeper(DateTimeOffset startTime, IEnumerable<ElapsedTime> specifiedTimes) : this(startTime, specifiedTimes?.GetEnumerator()) { }

        private SpecifiedTimekeeper(DateTimeOffset startTime, IEnumerator<ElapsedTime> specifiedTimesEnumerator)
        {
            StartTime = startTime;
            _enumerator = specifiedTimesEnumerator ?? throw new ArgumentNullException(nameof(specifiedTimesEnumerator));
        }

        public void Update()
        {
            if (!IsDisposed && _enumerator.MoveNext())
            {
                var newTime = _enumerator.Current;
                // Times must not go backwards: a smaller value throws InvalidOperationException
                // and leaves Elapsed unchanged. The first value is compared against the default
                // value that Elapsed starts with.
                if (newTime < Elapsed)
                {
                    throw new InvalidOperationException();
                }

                Elapsed = newTime;
            }
        }

        public void Dispose()
        {
            IsDisposed = true;
            _enumerator.Dispose();
        }
    }
}
