/*
 * Plays a playlist's tracks one after another on a single channel lent by the engine. Play starts
 * PlayRoutine, which loads the track data, waits each track's Interval, plays the track on the
 * channel and waits until the channel reports that it stopped. Stop sets IsStopping and stops the
 * channel, which ends the current wait, so the loop exits at its next check. Each track that
 * starts is announced through Playing.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace WelneLio.Audio
{
    public class AudioSequencerEventArgs : EventArgs
    {
        public AudioChannel AudioChannel { get; }

        public AudioSequencerEventArgs(AudioChannel channel)
        {
            AudioChannel = channel;
        }
    }

    public abstract class AudioSequencer
    {
        protected struct ChannelAndTask
        {
            public AudioChannel Channel { get; }
            public Task AwaitStop { get; }

            public ChannelAndTask(AudioChannel channel, Task awaitStop)
            {
                Channel = channel;
                AwaitStop = awaitStop;
            }
        }
        
        private Subject<AudioSequencerEventArgs> _playing = new Subject<AudioSequencerEventArgs>();

        private Task _playTask;

        public AudioSequencer(AudioEngine engine, IPlayList playList)
        {
            this.AudioEngine = engine;
            this.PlayList = playList;
        }

        public AudioEngine AudioEngine { get; }
        public IPlayList PlayList { get; }

        public Task Task => _playTask;

        // まだ再生中なら true
        public bool IsPlaying { get; protected set; }
        protected bool IsStopping { get; set; }

        public IObservable<AudioSequencerEventArgs> Playing => _playing;

        // Play される時に, 有効な Channel が入れられる
        // 再生中も, そのチャンネルが他の BGM で使われないように管理してるので
        // Channel を直接操作するのが不健全ではない
        public AudioChannel Channel { get; private set; }

        private IEnumerable<Task<AudioData>> LoadData(IPlayList playList)
            => playList.Tracks.Select(x => LoadData(x));

        protected abstract Task<AudioData> LoadData(ITrack playList);

        internal void SetChannel(AudioChannel channel) => Channel = channel;

        public Task Play(CancellationToken ct)
        {
            // An empty playlist completes at once, and IsPlaying stays false.
            if(PlayList.Tracks.Count() == 0)
            {
                _playTask = Task.CompletedTask;
                return _playTask;
            }
            IsPlaying = true;
            _playTask = PlayRoutine(ct);
            return _playTask;
        }

        private async Task PlayRoutine(CancellationToken token)
        {
            if(!IsPlaying || IsStopping) return;
            // With several tracks, all are loaded concurrently before the first one plays, so
            // playback starts only after the slowest load. A single track skips that.
            bool singleTrackMode = PlayList.Tracks.Count() == 1;
            if(singleTrackMode)
            {
                var data = await LoadData(PlayList.Tracks.First());
                // Stop may have been called during loading; in that case nothing plays.
                if(IsPlaying && !IsStopping)
                {
                    if(data.Track.Interval > TimeSpan.Zero)
                        await Task.Delay(data.Track.Interval, token);
                    // The interval is passed to the channel as zero because it has already been
                    // waited here.
                    var ch = PlayChannel(data, Channel, token);
                    var args = new AudioSequencerEventArgs(ch.Channel);
                    OnPlaying(args);
                    // Ends when the channel's play status turns false.
                    await ch.AwaitStop;
                }
            }
            else
            {
                var array = await Task.WhenAll(LoadData(PlayList));
                foreach(var data in array)
                {
                    // Checked before each track, so a Stop during one track prevents the rest from
                    // starting.
                    if(!IsPlaying || IsStopping) break;
                    if(data.Track.Interval > TimeSpan.Zero)
                        await Task.Delay(data.Track.Interval, token);
                    var ch = PlayChannel(data, Channel, token);
                    var args = new AudioSequencerEventArgs(ch.Channel);
                    OnPlaying(args);
                    await ch.AwaitStop;
                }
            }
            // Reached only when the routine ends without an exception. A cancelled delay skips
            // this reset.
            IsPlaying = false;
            IsStopping = false;
            Channel = null;
        }
        
        public virtual void Stop()
        {
            IsStopping = true;
            // Stopping the channel completes the AwaitStop that PlayRoutine is waiting on, letting
            // it reach its IsStopping check.
            if(Channel?.IsPlaying ?? false) Channel?.Stop();
        }

        private ChannelAndTask PlayChannel(AudioData data, AudioChannel channel, CancellationToken ct)
        {
            return new ChannelAndTask(channel, channel.Play(data, TimeSpan.Zero, ct));
        }

        protected virtual void OnPlaying(AudioSequencerEventArgs e)
        {
            _playing.OnNext(e);
        }
    }
}
