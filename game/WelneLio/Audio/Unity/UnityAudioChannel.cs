using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using UnityEngine;

namespace WelneLio.Audio.Unity
{
    /// <summary>
    /// A channel on one AudioSource. The source's volume is the channel's volume times the track's,
    /// the category's and the engine's. A track with a loop count plays its clip that many times,
    /// an infinite one loops until stopped.
    /// </summary>
    public class UnityAudioChannel : AudioChannel
    {
        int _playCount;
        int _loopsLeft;

        public AudioSource AudioSource { get; }

        public UnityAudioChannel(UnityAudioEngine engine, AudioCategory category, AudioSource audioSource)
            : base(engine, category)
        {
            AudioSource = audioSource;
            AudioSource.playOnAwake = false;
            Disposables.Add(engine.VolumeChanged.Subscribe(_ => ApplyVolume()));
            Disposables.Add(category.VolumeChanged.Subscribe(_ => ApplyVolume()));
        }

        public override void SetTime(float seconds) => AudioSource.time = seconds;
        public override float GetTime() => AudioSource.time;

        public override Task Play(AudioData data, TimeSpan interval, CancellationToken ct)
        {
            var loopCount = data.Track.LoopCount;
            AudioSource.clip = ((UnityAudioData)data).Clip;
            AudioSource.loop = loopCount.IsInfinity;
            _loopsLeft = loopCount.Count;
            AudioSource.Play();
            var task = base.Play(data, interval, ct);
            ApplyVolume();
            // Checked once a frame until this play ends; a later play on the channel ends the check.
            var playCount = ++_playCount;
            TaskHelper.WaitUntil(_ => playCount != _playCount || IsPlayEnded(), null, ct).AsTask().FireAndForget();
            return EndLater(task);
        }

        /// <summary>
        /// The end of a play is passed on from the frame loop, so a Stop never ends the sequencer
        /// while its caller still goes through the engine's sequencers.
        /// </summary>
        static async Task EndLater(Task play)
        {
            await play;
            await Task.Yield();
        }

        bool IsPlayEnded()
        {
            if (!IsPlaying) return true;
            if (AudioSource.isPlaying) return false;
            if (--_loopsLeft > 0)
            {
                AudioSource.Play();
                return false;
            }
            Stop();
            return true;
        }

        public override void Stop()
        {
            if (AudioSource != null) AudioSource.Stop();
            base.Stop();
        }

        protected override void OnVolumeChanged()
        {
            base.OnVolumeChanged();
            ApplyVolume();
        }

        void ApplyVolume()
        {
            if (AudioSource == null) return;
            AudioSource.volume = Volume * Category.Volume * AudioEngine.Volume * (AudioData?.Track.Volume ?? 1f);
        }

        public override void Dispose()
        {
            base.Dispose();
            UnityEngine.Object.Destroy(AudioSource);
        }
    }
}
