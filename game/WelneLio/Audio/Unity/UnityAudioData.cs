using System;
using UnityEngine;

namespace WelneLio.Audio.Unity
{
    /// <summary>
    /// A track's AudioClip, ready as soon as it is made.
    /// </summary>
    public class UnityAudioData : AudioData
    {
        public AudioClip Clip { get; }

        public UnityAudioData(ITrack track, AudioClip clip)
            : base(track)
        {
            Clip = clip;
            OnInitialized();
        }

        public override TimeSpan Length => TimeSpan.FromSeconds(Clip.length);
        public override int Channels => Clip.channels;
        public override int Samples => Clip.samples;
    }
}
