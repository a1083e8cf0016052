/*
 * Describes audio categories. Each has a name, a channel limit and a volume that pushes every
 * assignment to VolumeChanged subscribers. Four shared instances are kept as static fields so that
 * code can pass them around by reference.
 */
using System;
using System.Reactive.Subjects;

namespace WelneLio.Audio
{
    public class AudioCategory
    {
        float _volume;

        public string Name { get; }
        public int Channels { get; }
        public float Volume
        {
            get => _volume;
            set
            {
                _volume = value;
                // Emits on every assignment, even when the value is unchanged. Subject keeps no
                // history, so only current subscribers see it.
                _volumeChanged.OnNext(_volume);
            }
        }

        private Subject<float> _volumeChanged = new Subject<float>();
        public IObservable<float> VolumeChanged => _volumeChanged;

        public AudioCategory(string name, int channels)
        {
            Name = name;
            Channels = channels;
            // The subject's field initializer has already run at this point, so this first push
            // succeeds, though nobody can be subscribed yet.
            Volume = 1.0f;
        }
    }

    public static class AudioCategories
    {
        const string _DEFAULT = "";
        const string _SE = "se";
        const string _BGM = "bgm";
        const string _VOICE = "voice";

        public static readonly AudioCategory Default = new AudioCategory(_DEFAULT, 4);
        public static readonly AudioCategory SoundEffect = new AudioCategory(_SE, 16);
        public static readonly AudioCategory Bgm = new AudioCategory(_BGM, 4);
        public static readonly AudioCategory Voice = new AudioCategory(_VOICE, 2);
    }
}
