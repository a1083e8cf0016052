namespace BrateVo.Drama.Generator
{
    /// <summary>
    /// Colour of an instruction, one byte per channel.
    /// </summary>
    public class Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public Color(byte a, byte r, byte g, byte b)
        {
            A = a; R = r; G = g; B = b;
        }
    }
}
