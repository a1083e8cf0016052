/*
 * Adds awaitable fade helpers to AudioSequencer that pass straight through to its Channel's
 * FadeIn, FadeOut and Fade, but only while the sequencer reports it is playing.
 */
namespace WelneLio.Audio
{
    public static class AudioSequencerExtensions
    {
        public static async System.Threading.Tasks.Task FadeIn(this AudioSequencer seq, System.TimeSpan duration, float targetVolume)
        {
            // When not playing, each helper returns at once without touching the channel, so
            // awaiting it completes immediately.
            if (!seq.IsPlaying) return;
            await seq.Channel.FadeIn(duration, targetVolume);
        }

        public static async System.Threading.Tasks.Task FadeOut(this AudioSequencer seq, System.TimeSpan duration)
        {
            if (!seq.IsPlaying) return;
            await seq.Channel.FadeOut(duration);
        }

        public static async System.Threading.Tasks.Task Fade(this AudioSequencer seq, System.TimeSpan duration, float targetVolume)
        {
            if (!seq.IsPlaying) return;
            await seq.Channel.Fade(duration, targetVolume);
        }
    }
}
