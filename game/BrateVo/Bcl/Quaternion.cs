using System;

namespace BrateVo.Bcl
{
    /// <summary>
    /// Rotation quaternion (X, Y, Z: vector part, W: scalar part).
    /// </summary>
    public struct Quaternion
    {
        public double X, Y, Z, W;

        public Quaternion(double x, double y, double z, double w)
        {
            X = x; Y = y; Z = z; W = w;
        }

        /// <summary>
        /// Blends a to b by t along the shorter way and normalises the result, as Unity's Quaternion.Lerp does.
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, double t)
        {
            var s = a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W < 0 ? -t : t;
            var q = new Quaternion(a.X * (1 - t) + b.X * s, a.Y * (1 - t) + b.Y * s, a.Z * (1 - t) + b.Z * s, a.W * (1 - t) + b.W * s);
            var l = Math.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
            return l == 0 ? q : new Quaternion(q.X / l, q.Y / l, q.Z / l, q.W / l);
        }
    }
}
