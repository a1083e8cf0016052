/*
 * Read-only description of one playable sound: name, volume, interval, looping, storage and
 * priority.
 */
using System;

namespace WelneLio.Audio
{
    public interface ITrack
    {
        string Name { get; }
        float Volume { get; }
        TimeSpan Interval { get; }
        LoopCount LoopCount { get; }
        StorageType StorageType { get; }
        int Priority { get; }
    }
}
