using System;

#nullable enable

namespace GeneratedCommon.Api
{
    /// <summary>
    /// An interval that grows by step on each Increment up to max, and goes back to the initial
    /// value on Reset.
    /// </summary>
    public class AdaptiveInterval
    {
        private readonly TimeSpan _initial;
        private readonly TimeSpan _step;
        private readonly TimeSpan _max;

        public AdaptiveInterval(TimeSpan initial, TimeSpan step, TimeSpan max)
        {
            _initial = initial;
            _step = step;
            _max = max;
            Current = initial;
        }

        public TimeSpan Current { get; private set; }

        public void Reset() => Current = _initial;

        public void Increment()
        {
            var next = Current + _step;
            Current = next < _max ? next : _max;
        }
    }
}
