/*
 * Immutable ITrack whose values are fixed at construction through a chain of constructors, each
 * shorter one filling in a default and forwarding to the next.
 */
using System;

namespace WelneLio.Audio
{
    public class Track : ITrack
    {
        public string Name { get; }
        public float Volume { get; }
        public TimeSpan Interval { get; }
        public LoopCount LoopCount { get; }
        public StorageType StorageType { get; }
        public int Priority { get; }

        public Track(string name) : this(name, 1f) { }
        public Track(string name, float volume) : this(name, volume, TimeSpan.Zero) { }
        /// <summary>
        /// The wait argument becomes the Interval property.
        /// </summary>
        public Track(string name, float volume, TimeSpan wait) : this(name, volume, wait, LoopCount.Once) { }
        public Track(string name, float volume, TimeSpan wait, LoopCount loopCount) : this(name, volume, wait, loopCount, StorageType.InMemory) { }
        public Track(string name, float volume, TimeSpan wait, LoopCount loopCount, StorageType storageType) : this(name, volume, wait, loopCount, storageType, 0) { }
        /// <summary>
        /// The full constructor stores every value as given; via the chain, new Track("a", 0.5f)
        /// yields volume 0.5, a zero interval, LoopCount.Once, in-memory storage and priority 0.
        /// </summary>
        public Track(string name, float volume, TimeSpan wait, LoopCount loopCount, StorageType storageType, int priority)
        {
            Name = name;
            Volume = volume;
            Interval = wait;
            LoopCount = loopCount;
            StorageType = storageType;
            Priority = priority;
        }
    }
}
