using UnityEngine;

namespace WelneLio.Extensions
{
    public static class RectExtensions
    {
        /// <summary>
        /// The nearest point inside the rect.
        /// </summary>
        public static Vector2 Clip(this Rect rect, Vector2 point)
            => new Vector2(Mathf.Clamp(point.x, rect.xMin, rect.xMax), Mathf.Clamp(point.y, rect.yMin, rect.yMax));
    }
}
