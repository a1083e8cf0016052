using UnityEngine;

namespace WelneLio.Support.Unity
{
    /// <summary>
    /// Instantiation of prefabs under a parent, and layer changes over a hierarchy.
    /// </summary>
    public static class GameObjectExtensions
    {
        public static GameObject Create(this GameObject prefab, Transform parent, bool worldPositionStays = false)
            => Object.Instantiate(prefab, parent, worldPositionStays);

        public static GameObject Create(this GameObject prefab, GameObject parent, bool worldPositionStays = false)
            => prefab.Create(parent != null ? parent.transform : null, worldPositionStays);

        /// <summary>
        /// The component is taken from the new instance's root.
        /// </summary>
        public static T Create<T>(this GameObject prefab, GameObject parent) where T : Component
            => prefab.Create(parent).GetComponent<T>();

        public static void SetLayerRecursively(this GameObject obj, int layer)
        {
            obj.layer = layer;
            foreach (Transform child in obj.transform)
            {
                child.gameObject.SetLayerRecursively(layer);
            }
        }
    }
}
