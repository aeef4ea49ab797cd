// Stand-in for Android.Graphics: colours.
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            ToArgb = argb;
        }

        public int ToArgb { get; private set; }

        /// <summary>
        /// Reads "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            // Colour names such as "red", which Android accepts, fail here.
            var argb = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber);
            if (colorString.Length == 7)
            {
                argb |= 0xFF000000;
            }
            return new Color(unchecked((int)argb));
        }
    }
}
