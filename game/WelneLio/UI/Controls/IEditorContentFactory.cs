/*
 * Lets callers add prefabs to a factory one at a time.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public interface IEditorContentFactory
    {
        void AddPrefab(GameObject prefab);
    }
}
