using System;
using System.Collections.ObjectModel;
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama.ViewModels
{
    /// <summary>
    /// An element of a scene; a higher ZIndex is drawn above its siblings.
    /// </summary>
    public abstract class Element : NotificationObject
    {
        private object _tag;
        private Point _position = new Point();
        private Size _size = new Size();
        private Scale _scale = new Scale();
        private Rotation _rotation = new RotationQuaternion();
        private int _zIndex;
        private double _opacity = 1;
        private bool _isVisible = true;

        public object Tag { get => _tag; set => Set(ref _tag, value); }
        public Point Position { get => _position; set => Set(ref _position, value); }
        public Size Size { get => _size; set => Set(ref _size, value); }
        public Scale Scale { get => _scale; set => Set(ref _scale, value); }
        public Rotation Rotation { get => _rotation; set => Set(ref _rotation, value); }
        public int ZIndex { get => _zIndex; set => Set(ref _zIndex, value); }
        public double Opacity { get => _opacity; set => Set(ref _opacity, value); }
        public bool IsVisible { get => _isVisible; set => Set(ref _isVisible, value); }
    }

    public class Panel : Element
    {
        public ObservableCollection<Element> Children { get; } = new ObservableCollection<Element>();
    }

    public class Image : Element
    {
        private Uri _source, _mask;
        public Uri Source { get => _source; set => Set(ref _source, value); }
        public Uri Mask { get => _mask; set => Set(ref _mask, value); }
    }

    public class Message : Element
    {
        private string _text;
        private bool _isTyping;
        private double _fontSize;
        private Color _textColor = new Color(255, 0, 0, 0);
        private Thickness _margin;
        private HorizontalAlignment _horizontalTextAlignment;
        private VerticalAlignment _verticalTextAlignment;
        private Background _background = new Background();

        public string Text { get => _text; set => Set(ref _text, value); }
        public bool IsTyping { get => _isTyping; set => Set(ref _isTyping, value); }
        public double FontSize { get => _fontSize; set => Set(ref _fontSize, value); }
        public Color TextColor { get => _textColor; set => Set(ref _textColor, value); }
        public Thickness Margin { get => _margin; set => Set(ref _margin, value); }
        public HorizontalAlignment HorizontalTextAlignment { get => _horizontalTextAlignment; set => Set(ref _horizontalTextAlignment, value); }
        public VerticalAlignment VerticalTextAlignment { get => _verticalTextAlignment; set => Set(ref _verticalTextAlignment, value); }
        public Background Background { get => _background; set => Set(ref _background, value); }
    }

    /// <summary>
    /// The stage a drama plays on: its root Element over a Background.
    /// </summary>
    public class Scene : NotificationObject
    {
        private string _name;
        private Point _position = new Point();
        private Size _size = Size.Auto;
        private Background _background = new Background();
        private Element _element;

        public string Name { get => _name; set => Set(ref _name, value); }
        public Point Position { get => _position; set => Set(ref _position, value); }
        public Size Size { get => _size; set => Set(ref _size, value); }
        public Background Background { get => _background; set => Set(ref _background, value); }
        public Element Element { get => _element; set => Set(ref _element, value); }
    }
}
