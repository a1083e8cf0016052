using System;
using UnityEngine;
using WelneLio.Resource;

namespace WelneLio.Audio.Unity
{
    /// <summary>
    /// The audio engine on Unity: each channel is an AudioSource on the engine's GameObject, at
    /// most the category's channel count per category, and tracks are AudioClips named by the
    /// track and loaded through the resource provider.
    /// </summary>
    public class UnityAudioEngine : AudioEngine, IDisposable
    {
        readonly AudioChannelBuffer<UnityAudioChannel> _channels;

        public IResourceProvider ResourceProvider { get; }
        public GameObject GameObject { get; }

        public UnityAudioEngine(IResourceProvider resourceProvider, GameObject gameObject)
        {
            ResourceProvider = resourceProvider;
            GameObject = gameObject;
            _channels = new AudioChannelBuffer<UnityAudioChannel>(
                category => new UnityAudioChannel(this, category, GameObject.AddComponent<AudioSource>()));
        }

        protected override AudioSequencer GetSequencer(IPlayList playList) => new UnityAudioSequencer(this, playList);

        protected override AudioChannel GetBlankChannel(AudioCategory category) => _channels.GetBlankChannel(category);

        public void Dispose() => _channels.Dispose();
    }
}
