/*
 * Options for a content cache; the sync cache map passes ClearDataContextRecursive.
 */
using UnityEngine;

namespace WelneLio.UI.Cache
{
    public enum ContentCacheReleaseMode
    {
        ClearDataContextRecursive,
        ClearDataContext,
        IgnoreDataContext,
    }
}
