using System.Threading.Tasks;
using UnityEngine;
using WelneLio.Resource;

namespace WelneLio.Audio.Unity
{
    public class UnityAudioSequencer : AudioSequencer
    {
        public UnityAudioSequencer(UnityAudioEngine engine, IPlayList playList)
            : base(engine, playList)
        {
        }

        /// <summary>
        /// A track the provider does not have fails with ResourceLoaderException.
        /// </summary>
        protected override async Task<AudioData> LoadData(ITrack track)
        {
            var provider = ((UnityAudioEngine)AudioEngine).ResourceProvider;
            var clip = await ResourceProviderExtensions.LoadAsync(track.Name, provider.LoadAsync<AudioClip>);
            return new UnityAudioData(track, clip);
        }
    }
}
