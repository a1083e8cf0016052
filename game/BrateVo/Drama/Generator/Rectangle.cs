/*
 * Mutable integer rectangle: an X, Y position plus Width and Height.
 */
namespace BrateVo.Drama.Generator
{
    public struct Rectangle
    {
        public int X, Y;
        public int Width, Height;
    }
}
