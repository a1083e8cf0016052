using System;
using BrateVo.Bcl;

namespace BrateVo.Drama.ViewModels
{
    public class Color : NotificationObject
    {
        private byte _a, _r, _g, _b;
        public byte A { get => _a; set => Set(ref _a, value); }
        public byte R { get => _r; set => Set(ref _r, value); }
        public byte G { get => _g; set => Set(ref _g, value); }
        public byte B { get => _b; set => Set(ref _b, value); }

        public Color() { }
        public Color(byte a, byte r, byte g, byte b) { _a = a; _r = r; _g = g; _b = b; }
    }

    /// <summary>
    /// Position in pixels; y grows downward.
    /// </summary>
    public class Point : NotificationObject
    {
        private double _x, _y;
        public double X { get => _x; set => Set(ref _x, value); }
        public double Y { get => _y; set => Set(ref _y, value); }

        public Point() { }
        public Point(double x, double y) { _x = x; _y = y; }
    }

    public class Size : NotificationObject
    {
        /// <summary>
        /// The size given by the layout (the views leave it unbound).
        /// </summary>
        public static readonly Size Auto = new Size(double.NaN, double.NaN);

        private double _width, _height;
        public double Width { get => _width; set => Set(ref _width, value); }
        public double Height { get => _height; set => Set(ref _height, value); }

        public Size() { }
        public Size(double width, double height) { _width = width; _height = height; }
    }

    /// <summary>
    /// Scale about Center (null: the middle of the element).
    /// </summary>
    public class Scale : NotificationObject
    {
        private double _scaleX = 1, _scaleY = 1;
        private Point _center;
        public double ScaleX { get => _scaleX; set => Set(ref _scaleX, value); }
        public double ScaleY { get => _scaleY; set => Set(ref _scaleY, value); }
        public Point Center { get => _center; set => Set(ref _center, value); }

        public Scale() { }
        public Scale(double scaleX, double scaleY) { _scaleX = scaleX; _scaleY = scaleY; }
    }

    public abstract class Rotation : NotificationObject
    {
        public abstract Quaternion ToQuaternion();

        // 角度(度)と軸から
        protected static Quaternion FromAngleAxis(double angle, double x, double y, double z)
        {
            var l = Math.Sqrt(x * x + y * y + z * z);
            var half = angle * Math.PI / 360;
            var s = l == 0 ? 0 : Math.Sin(half) / l;
            return new Quaternion(x * s, y * s, z * s, Math.Cos(half));
        }
    }

    public class RotationQuaternion : Rotation
    {
        private Quaternion _value = new Quaternion(0, 0, 0, 1);
        public Quaternion Value { get => _value; set => Set(ref _value, value); }

        public RotationQuaternion() { }
        public RotationQuaternion(Quaternion value) { _value = value; }

        public override Quaternion ToQuaternion() => Value;
    }

    /// <summary>
    /// Angle in degrees about the axis (AxisX, AxisY, AxisZ).
    /// </summary>
    public class RotationAngleAxis : Rotation
    {
        private double _angle, _axisX, _axisY, _axisZ;
        public double Angle { get => _angle; set => Set(ref _angle, value); }
        public double AxisX { get => _axisX; set => Set(ref _axisX, value); }
        public double AxisY { get => _axisY; set => Set(ref _axisY, value); }
        public double AxisZ { get => _axisZ; set => Set(ref _axisZ, value); }

        public RotationAngleAxis(double angle, double axisX, double axisY, double axisZ)
        {
            _angle = angle; _axisX = axisX; _axisY = axisY; _axisZ = axisZ;
        }

        public override Quaternion ToQuaternion() => FromAngleAxis(Angle, AxisX, AxisY, AxisZ);
    }

    /// <summary>
    /// Angle in degrees in the screen plane, about Center (null: the middle of the element).
    /// </summary>
    public class Rotation2D : Rotation
    {
        private double _angle;
        private Point _center;
        public double Angle { get => _angle; set => Set(ref _angle, value); }
        public Point Center { get => _center; set => Set(ref _center, value); }

        public override Quaternion ToQuaternion() => FromAngleAxis(Angle, 0, 0, 1);
    }

    public class Thickness : NotificationObject
    {
        private double _left, _top, _right, _bottom;
        public double Left { get => _left; set => Set(ref _left, value); }
        public double Top { get => _top; set => Set(ref _top, value); }
        public double Right { get => _right; set => Set(ref _right, value); }
        public double Bottom { get => _bottom; set => Set(ref _bottom, value); }

        public Thickness(double left, double top, double right, double bottom)
        {
            _left = left; _top = top; _right = right; _bottom = bottom;
        }
    }

    /// <summary>
    /// A colour (null: transparent) under an image drawn at Opacity.
    /// </summary>
    public class Background : NotificationObject
    {
        private Color _color;
        private Uri _image;
        private double _opacity = 1;
        public Color Color { get => _color; set => Set(ref _color, value); }
        public Uri Image { get => _image; set => Set(ref _image, value); }
        public double Opacity { get => _opacity; set => Set(ref _opacity, value); }
    }
}
