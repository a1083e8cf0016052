namespace WelneLio.Timeline
{
    /// <summary>
    /// Playback states of a timeline: stopped, playing, or paused.
    /// </summary>
    public enum TimelineState
    {
        Stop,
        Playing,
        Pause,
    }
}
