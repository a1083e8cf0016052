/*
 * Extension methods that convert view-model colours, points, rotations, scales and sizes into
 * Unity values.
 */
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    using ViewModels;

    public static class ColorExtensions
    {
        /// <summary>
        /// Maps a byte channel to the range 0 to 1; for example, 255 gives 1 and 51 gives 0.2.
        /// </summary>
        private static float ToFloat(byte b) => b / 255.0f;

        public static UnityEngine.Color ToUnityColor(this ViewModels.Color color) => new UnityEngine.Color(ToFloat(color.R), ToFloat(color.G), ToFloat(color.B), ToFloat(color.A));
    }

    public static class PositionExtensions
    {
        /// <summary>
        /// Y is negated so that a downward model offset becomes negative on Unity's upward-positive
        /// axis: (10, 20) gives (10, -20).
        /// </summary>
        public static Vector2 ToUnityPosition(this Point point) => new Vector2((float)point.X, -(float)point.Y);

        public static Vector2 ToUnityVector2(this Point point) => new Vector2((float)point.X, (float)point.Y);

        public static Vector2 ToUnityVector2(this Point point, Vector2 size) => point.ToUnityVector2(size.x, size.y);

        /// <summary>
        /// Divides by the size and flips Y so the top edge is 1: point (50, 25) in a 100 by 100
        /// area gives (0.5, 0.75). A zero width or height yields infinity or NaN from the double
        /// division.
        /// </summary>
        public static Vector2 ToUnityVector2(this Point point, double width, double height) => new Vector2((float)(point.X / width), 1.0f - (float)(point.Y / height));
    }

    public static class RotationExtensions
    {
        public static Quaternion ToUnityQuaternion(this RotationQuaternion rot) => new Quaternion((float)rot.Value.X, (float)rot.Value.Y, (float)rot.Value.Z, (float)rot.Value.W);

        public static Quaternion ToUnityQuaternion(this RotationAngleAxis rot) => Quaternion.AngleAxis((float)rot.Angle, new Vector3((float)rot.AxisX, (float)rot.AxisY, (float)rot.AxisZ));

        /// <summary>
        /// Quaternion.Euler takes degrees, so the angle turns about the Z axis only.
        /// </summary>
        public static Quaternion ToUnityQuaternion(this Rotation2D rot) => Quaternion.Euler(0.0f, 0.0f, (float)rot.Angle);
    }

    public static class ScaleExtensions
    {
        public static Vector2 ToUnityVector2(this Scale scale) => new Vector2((float)scale.ScaleX, (float)scale.ScaleY);

        /// <summary>
        /// The Z scale is fixed at 1, so depth is left unchanged.
        /// </summary>
        public static Vector3 ToUnityVector3(this Scale scale) => new Vector3((float)scale.ScaleX, (float)scale.ScaleY, 1.0f);
    }

    public static class SizeExtensions
    {
        public static Vector2 ToUnityVector2(this Size size) => new Vector2((float)size.Width, (float)size.Height);
    }
}
