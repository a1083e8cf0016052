using System.Collections;
using UnityEngine;

namespace WelneLio
{
    public static class CoroutineExtensions
    {
        /// <summary>
        /// Ends the iteration quietly, before its next step, once obj is destroyed.
        /// </summary>
        public static IEnumerator TakeUntilDestroyed(this IEnumerator iterator, MonoBehaviour obj)
        {
            while (obj != null && iterator.MoveNext())
            {
                yield return iterator.Current;
            }
        }
    }
}
