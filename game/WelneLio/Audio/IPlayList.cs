/*
 * A named playlist with a category and ordered tracks, comparable to other playlists.
 */
using System;
using System.Collections.Generic;

namespace WelneLio.Audio
{
    public interface IPlayList : IEquatable<IPlayList>
    {
        string Name { get; }
        AudioCategory Category { get; }
        IEnumerable<ITrack> Tracks { get; }
    }
}
