/*
 * Base for loaded audio tied to one track. It exposes the length, channel count and sample count,
 * and a signal that completes once initialisation finishes.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;

namespace WelneLio.Audio
{
    public abstract class AudioData
    {
        public ITrack Track { get; }

        public AudioData(ITrack track)
        {
            Track = track;
        }

        private Subject<Null> _initialized = new Subject<Null>();
        public IObservable<Null> Initialized => _initialized;

        protected virtual void OnInitialized()
        {
            // Completes without a value. An Rx subject that has completed sends OnCompleted to
            // later subscribers at once, so a late listener still learns of it.
            _initialized.OnCompleted();
        }

        public abstract TimeSpan Length { get; }
        public abstract int Channels { get; }
        public abstract int Samples { get; }
    }
}
