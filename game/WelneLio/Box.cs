namespace WelneLio
{
    /// <summary>
    /// A value in a reference, so it can travel where a class is needed.
    /// </summary>
    public class Box<T>
    {
        public T Value { get; }

        public Box(T value) => Value = value;
    }

    /// <summary>
    /// Cached boxes of the two bools, so sending a state allocates nothing.
    /// </summary>
    public static class Box
    {
        public static readonly Box<bool> True = new Box<bool>(true);
        public static readonly Box<bool> False = new Box<bool>(false);
    }
}
