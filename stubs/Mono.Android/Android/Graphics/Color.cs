// Stands in for Mono.Android's Android.Graphics.Color: a 32-bit ARGB colour.
namespace Android.Graphics
{
    public struct Color
    {
        public static readonly Color Transparent = new Color(0, 0, 0, 0);

        public static readonly Color Black = new Color(0, 0, 0, 255);

        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public int ToArgb()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }
    }
}
