using System.Collections.Generic;

namespace WelneLio.Collections
{
    public static class ListExtensions
    {
        /// <summary>
        /// Replaces the whole content of the list with the given items.
        /// </summary>
        public static void Reset<T>(this IList<T> list, IEnumerable<T> items)
        {
            var copy = new List<T>(items);
            list.Clear();
            foreach (var item in copy) list.Add(item);
        }
    }
}
