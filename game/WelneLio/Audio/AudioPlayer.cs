/*
 * Applies an EnsembleMode to decide two things: whether a playlist request reuses a running
 * sequencer or starts a new one, and which running sequencers are faded out or stopped. Fades are
 * started without awaiting, so Play returns the chosen sequencer immediately. A zero duration
 * means an immediate stop or volume set instead of a fade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using GeneratedCommon.Tasks;

namespace WelneLio.Audio
{
    public class AudioPlayer
    {
        AudioEngine Engine { get; }

        public IEnumerable<AudioSequencer> AudioSequencers => Engine.AudioSequencers;

        public AudioPlayer(AudioEngine engine)
        {
            Engine = engine;
        }

        public AudioSequencer Play(IPlayList playList, EnsembleMode mode)
            => Play(playList, mode, TimeSpan.Zero, TimeSpan.Zero, 1.0f);
        public AudioSequencer Play(IPlayList playList, EnsembleMode mode, TimeSpan fadeDuration, float volume = 1.0f)
            => Play(playList, mode, fadeDuration, fadeDuration, volume);

        /// <summary>
        /// Replace fades out the running sequencers with an equal playlist, then starts a new one.
        /// ReplaceInCategory does the same for every sequencer of the category. Ignore and Rewind
        /// reuse an equal running sequencer, and Rewind also rewinds it. IgnoreInCategory reuses
        /// any sequencer of the category, even one playing a different playlist. Any mode that
        /// finds nothing to reuse falls through to FadeIn.
        /// </summary>
        public AudioSequencer Play(IPlayList playList, EnsembleMode mode, TimeSpan fadeInDuration, TimeSpan fadeOutDuration, float volume = 1.0f)
        {
            switch(mode)
            {
                case EnsembleMode.Replace:
                    foreach(var sequencer in Engine.AudioSequencers)
                    {
                        if(sequencer.PlayList.Equals(playList)) FadeOut(sequencer, fadeOutDuration);
                    }
                    break;
                case EnsembleMode.ReplaceInCategory:
                    foreach(var sequencer in Engine.AudioSequencers)
                    {
                        if(sequencer.PlayList.Category == playList.Category) FadeOut(sequencer, fadeOutDuration);
                    }
                    break;
                case EnsembleMode.Ignore:
                case EnsembleMode.Rewind:
                    foreach(var sequencer in Engine.AudioSequencers)
                    {
                        if(sequencer.PlayList.Equals(playList))
                        {
                            if(mode == EnsembleMode.Rewind) sequencer.Channel.Rewind();
                            return Fade(sequencer, fadeInDuration, volume);
                        }
                    }
                    break;
                case EnsembleMode.IgnoreInCategory:
                    foreach(var sequencer in Engine.AudioSequencers)
                    {
                        if(sequencer.PlayList.Category == playList.Category) return Fade(sequencer, fadeInDuration, volume);
                    }
                    break;
                case EnsembleMode.IgnoreOrReplaceInCategory:
                case EnsembleMode.RewindInCategory:
                    // Keeps an equal playlist and fades out the rest of the category. When several
                    // are equal, the last one in the list is kept.
                    AudioSequencer same = null;
                    foreach(var sequencer in Engine.AudioSequencers)
                    {
                        if(sequencer.PlayList.Category == playList.Category)
                        {
                            if(sequencer.PlayList.Equals(playList)) same = sequencer;
                            else FadeOut(sequencer, fadeOutDuration);
                        }
                    }
                    if(same != null)
                    {
                        if(mode == EnsembleMode.RewindInCategory) same.Channel.Rewind();
                        return Fade(same, fadeInDuration, volume);
                    }
                    break;
            }
            return FadeIn(playList, fadeInDuration, volume);
        }

        private void FadeOut(AudioSequencer sequencer, TimeSpan fadeDuration)
        {
            // Skips sequencers whose channel is already fading out, so repeated requests do not
            // restart that fade.
            if(fadeDuration == TimeSpan.Zero) sequencer.Stop();
            else if(!sequencer.Channel.IsFadingOut) sequencer.FadeOut(fadeDuration).FireAndForget();
        }

        private AudioSequencer Fade(AudioSequencer sequencer, TimeSpan fadeDuration, float volume)
        {
            // SetVolume also cancels any running fade on the channel, including a fade-out, so the
            // reused sequencer keeps playing.
            if(fadeDuration == TimeSpan.Zero) sequencer.Channel.SetVolume(volume);
            else sequencer.Fade(fadeDuration, volume).FireAndForget();
            return sequencer;
        }

        private AudioSequencer FadeIn(IPlayList playList, TimeSpan fadeDuration, float volume)
        {
            // Starts with no cancellation token, so this playback ends only through Stop, a
            // fade-out or the playlist finishing.
            var sequencer = Engine.Play(playList, default(CancellationToken));
            if(fadeDuration == TimeSpan.Zero) sequencer.Channel.SetVolume(volume);
            else sequencer.FadeIn(fadeDuration, volume).FireAndForget();
            return sequencer;
        }

        public Task FadeOut(AudioCategory category, TimeSpan duration)
        {
            // A null category selects every playing sequencer; otherwise categories match by Name.
            // The returned task finishes when all the selected fade-outs finish.
            return Task.WhenAll(
                Engine.AudioSequencers
                    .Where(x => (category == null || x.PlayList.Category.Name == category.Name) && x.IsPlaying)
                    .Select(x => x.FadeOut(duration)));
        }

        public Task FadeOutAll(TimeSpan duration) => FadeOut((AudioCategory)null, duration);

        public virtual void Stop(AudioCategory category) => Engine.Stop(category);

        public virtual void StopAll() => Engine.StopAll();
    }
}
