/*
 * Holds the master volume and the list of running sequencers. Play pairs a sequencer with a
 * reserved channel and starts it without awaiting. The sequencer stays in AudioSequencers until
 * its play task ends. Stop and StopAll ask the matching sequencers to stop.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;

namespace WelneLio.Audio
{
    public abstract class AudioEngine
    {
        float _volume = 1.0f;
        Subject<float> _volumeChanged = new Subject<float>();
        internal List<AudioSequencer> AudioSequencers { get; } = new List<AudioSequencer>();

        protected abstract AudioSequencer GetSequencer(IPlayList playList);
        protected abstract AudioChannel GetBlankChannel(AudioCategory category);

        public float Volume
        {
            get => _volume;
            set
            {
                _volume = value;
                OnVolumeChanged();
            }
        }

        public IObservable<float> VolumeChanged => _volumeChanged;

        internal AudioSequencer Play(IPlayList playList, CancellationToken ct)
        {
            var sequencer = GetSequencer(playList);
            var channel = GetBlankChannel(playList.Category);
            // Initialize marks the channel used and sets its volume to 1, so the buffer will not
            // hand it to another request before playback begins.
            channel.Initialize();
            sequencer.SetChannel(channel);
            // The async method adds the sequencer before its first await, so the list already
            // contains it when this returns.
            PlayAsyncInternal(sequencer, ct).FireAndForget();
            return sequencer;
        }

        internal virtual void Stop(AudioCategory category)
        {
            foreach(var seq in AudioSequencers)
            {
                // Categories are compared by reference here, whereas AudioPlayer.FadeOut compares
                // them by name.
                if(seq.PlayList.Category == category && seq.IsPlaying) seq.Stop();
            }
        }

        internal virtual void StopAll()
        {
            foreach(var seq in AudioSequencers)
            {
                if(seq.IsPlaying) seq.Stop();
            }
            // Clearing drops the stopped sequencers at once. Their own finally blocks later find
            // nothing to remove.
            AudioSequencers.Clear();
        }

        private async Task PlayAsyncInternal(AudioSequencer sequencer, CancellationToken ct)
        {
            AudioSequencers.Add(sequencer);
            try
            {
                await sequencer.Play(ct);
            }
            finally
            {
                AudioSequencers.Remove(sequencer);
            }
        }

        protected virtual void OnVolumeChanged()
        {
            _volumeChanged.OnNext(Volume);
        }
    }
}
