/*
 * Playback channels and their pooling. An AudioChannel marks itself used and playing in Play, then
 * waits until its replayed play status turns false, which Stop or a cancelled token causes. Fades
 * run through a single cancellation source, so starting a fade or calling SetVolume cancels the
 * one in progress, and FadeOut stops the channel once its fade completes. AudioChannelBuffer keeps
 * a list per category, capped by AudioCategory.Channels, and reuses idle channels before creating
 * or taking over one. The Fade extension drives a FloatAnimation that writes Volume at each step.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio.Timeline;

namespace WelneLio.Audio
{
    public abstract class AudioChannel : IDisposable
    {
        private Subject<float> _volumeChanged = new Subject<float>();
        /// <summary>
        /// A ReplaySubject of size one replays the latest status to new subscribers, so a waiter
        /// that subscribes after Stop still sees false at once.
        /// </summary>
        private ISubject<Box<bool>> _playStatusChanged = new ReplaySubject<Box<bool>>(1);

        float _volume;
        bool _isPlaying = false;
        CompositeDisposable _disposables;
        CancellationTokenSource _fadeCts;
        Task _fadeOutTask;

        /// <summary>
        /// Created lazily on first access. Dispose sets it back to null, so a later access makes a
        /// fresh one.
        /// </summary>
        protected CompositeDisposable Disposables => _disposables ?? (_disposables = new CompositeDisposable());
        
        public abstract void SetTime(float seconds);
        public abstract float GetTime();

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
        public IObservable<Box<bool>> PlayStatusChanged => _playStatusChanged;
        internal Task CreateAwaitStop(CancellationToken ct)
        {
            // Completes on the first false status. Because of the replay, this includes a false
            // that was pushed before the call.
            return _playStatusChanged.Where(x => !x.Value).ToFirstTask(ct, true);
        }

        public AudioEngine AudioEngine { get; }
        public AudioCategory Category { get; }

        public bool IsPlaying
        {
            get => _isPlaying;
            protected set
            {
                // Only real changes are published, so calling Stop on an idle channel emits
                // nothing new.
                if(_isPlaying == value) return;
                _isPlaying = value;
                OnPlayStatusChanged();
            }
        }

        /// <summary>
        /// True from Initialize or Play until Stop. AudioChannelBuffer hands out only channels
        /// where this is false.
        /// </summary>
        public bool IsUsing { get; private set; }

        public CancellationToken? FadeCt => _fadeCts?.Token;

        /// <summary>
        /// Set only by FadeOut and cleared by StopFade, so any new fade, SetVolume or Stop ends it.
        /// </summary>
        public bool IsFadingOut => _fadeOutTask != null;

        public AudioData AudioData { get; protected set; }

        public AudioChannel(AudioEngine engine, AudioCategory category)
        {
            AudioEngine = engine;
            Category = category;
        }

        internal void Initialize() => OnInitialized();
        protected virtual void OnInitialized()
        {
            SetVolume(1.0f);
            IsUsing = true;
        }

        /// <summary>
        /// IsPlaying is set before waiting, so the replayed true is filtered out and the wait lasts
        /// until a later false. If ct is already cancelled, Register runs Stop at once, the
        /// replayed false ends the wait and the method returns immediately.
        /// </summary>
        public virtual async Task Play(AudioData data, TimeSpan interval, CancellationToken ct)
        {
            IsUsing = true;
            IsPlaying = true;
            AudioData = data;
            using(ct.Register(()=>Stop()))
            {
                await CreateAwaitStop(ct);
            }
        }

        public virtual void Stop()
        {
            // Cancels any fade first, so a FadeOut that is awaiting its animation ends with a
            // cancellation instead of reaching its own Stop.
            StopFade();
            IsUsing = false;
            IsPlaying = false;
            AudioData = null;
        }

        protected virtual void OnPlayStatusChanged()
        {
            _playStatusChanged?.OnNext(IsPlaying ? Box.True : Box.False);
        }

        protected virtual void OnVolumeChanged()
        {
            _volumeChanged.OnNext(Volume);
        }

        public virtual void Dispose()
        {
            Stop();
            _disposables?.Dispose();
            _disposables = null;
        }

        private void StopFade()
        {
            // Cleared before the null check, so IsFadingOut turns false even when no source
            // exists.
            _fadeOutTask = null;
            if(_fadeCts == null) return;
            _fadeCts.CancelAndDispose();
            _fadeCts = null;
        }

        public void SetVolume(float volume)
        {
            StopFade();
            Volume = volume;
        }

        public async Task FadeIn(TimeSpan duration, float targetVolume)
        {
            StopFade();
            await Fade(duration, 0.0f, targetVolume);
        }

        public async Task Fade(TimeSpan duration, float targetVolume)
        {
            StopFade();
            await Fade(duration, Volume, targetVolume);
        }

        public async Task FadeOut(TimeSpan duration)
        {
            StopFade();
            // Stored before awaiting, so IsFadingOut is true for the whole fade. If another fade,
            // SetVolume or Stop cancels it, the await throws and the Stop below is skipped.
            _fadeOutTask = Fade(duration, Volume, 0.0f);
            await _fadeOutTask;
            Stop();
        }

        /// <summary>
        /// A zero duration sets the target at once and creates no source. Otherwise a new source is
        /// created after the caller has run StopFade. On a channel that is not playing yet, the
        /// fade waits for the next true status before it starts animating.
        /// </summary>
        private async Task Fade(TimeSpan duration, float fromVolume, float toVolume)
        {
            if(duration == TimeSpan.Zero)
            {
                Volume = toVolume;
                return;
            }
            _fadeCts = new CancellationTokenSource();
            var ct = FadeCt.Value;
            if(!IsPlaying) await PlayStatusChanged.Where(x => x.Value).ToFirstTask(ct, false);
            await this.Fade(duration, fromVolume, toVolume, ct);
        }

        public void Rewind() => SetTime(0.0f);
    }

    public class AudioChannelBuffer<T> : IDisposable
        where T : AudioChannel
    {
        private System.Collections.Generic.Dictionary<AudioCategory, System.Collections.Generic.List<T>> _dictionary
            = new System.Collections.Generic.Dictionary<AudioCategory, System.Collections.Generic.List<T>>();

        public AudioChannelBuffer(Func<AudioCategory, T> createChannel)
        {
            CreateChannel = createChannel;
        }

        public Func<AudioCategory, T> CreateChannel { get; }

        /// <summary>
        /// Takes the first idle channel. Failing that, it creates one while the category is under
        /// its limit, or else stops and reuses the first entry. Example: SoundEffect allows 16, so
        /// a 17th request while all 16 are in use stops list[0] and returns it. A limit of zero or
        /// below makes First throw on the empty list.
        /// </summary>
        public T GetBlankChannel(AudioCategory category)
        {
            var list = GetChannels(category);
            foreach(var channel in list)
            {
                if(!channel.IsUsing) return channel;
            }
            if(list.Count < category.Channels)
            {
                var channel = CreateChannel(category);
                list.Add(channel);
                return channel;
            }
            else
            {
                var channel = list.First();
                channel.Stop();
                return channel;
            }
        }

        /// <summary>
        /// Creates and stores an empty list on first use, so every category passed in gets an
        /// entry.
        /// </summary>
        public System.Collections.Generic.List<T> GetChannels(AudioCategory category)
        {
            var list = default(System.Collections.Generic.List<T>);
            if(_dictionary.TryGetValue(category, out list))
            {
                return list;
            }
            else
            {
                var newList = new System.Collections.Generic.List<T>();
                _dictionary.Add(category, newList);
                return newList;
            }
        }

        public void Clear()
        {
            foreach(var value in _dictionary.Values)
            {
                foreach(var item in value)
                {
                    item.Dispose();
                }
                value.Clear();
            }
            _dictionary.Clear();
        }

        /// <summary>
        /// Disposes the category's channels but leaves its now empty list in the dictionary, unlike
        /// Clear.
        /// </summary>
        public void Remove(AudioCategory category)
        {
            var list = default(System.Collections.Generic.List<T>);
            if(_dictionary.TryGetValue(category, out list))
            {
                foreach(var item in list)
                {
                    item.Dispose();
                }
                list.Clear();
            }
        }

        public void Dispose() => Clear();
    }

    public static class AudioChannelExtensions
    {
        /// <summary>
        /// Sets fromVolume before starting, so the jump to the start value happens even if the
        /// animation never steps. The animation's IsActive test turns false once ct is cancelled or
        /// the channel stops playing. The final check turns a cancelled fade into an
        /// OperationCanceledException, which is what makes FadeOut skip its Stop.
        /// </summary>
        public static async Task Fade(this AudioChannel channel, TimeSpan duration, float fromVolume, float toVolume, CancellationToken ct)
        {
            var timeline = new FloatAnimation
            {
                From = fromVolume,
                To = toVolume,
                Duration = new Duration(duration),
                IsActive = () => !ct.IsCancellationRequested && channel.IsPlaying,
            };
                
            channel.Volume = fromVolume;
            await timeline.StartAsync(() => channel.Volume = timeline.Value, ct);
            ct.ThrowIfCancellationRequested();
        }
    }
}
