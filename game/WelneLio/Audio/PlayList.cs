/*
 * Mutable playlist whose category is fixed at construction, defaulting to AudioCategories.Default,
 * with tracks held in a list.
 */
using System.Collections.Generic;

namespace WelneLio.Audio
{
    public class PlayList : IPlayList
    {
        public string Name { get; set; }
        public AudioCategory Category { get; }
        public IList<ITrack> Tracks => _tracks;

        public PlayList() : this(AudioCategories.Default) { }

        private readonly List<ITrack> _tracks = new List<ITrack>();

        public PlayList(AudioCategory category)
        {
            Category = category;
        }

        /// <summary>
        /// The interface view returns the same list object, not a copy.
        /// </summary>
        IEnumerable<ITrack> IPlayList.Tracks => Tracks;

        /// <summary>
        /// Names compare by string value while categories compare by reference, and tracks are
        /// ignored, so two playlists with equal names and the same category object are equal.
        /// </summary>
        public bool Equals(IPlayList value) => value != null && Name == value.Name && (object)Category == (object)value.Category;
    }
}
