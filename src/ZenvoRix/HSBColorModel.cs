using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Colours given by hue, saturation and brightness (HSB, also called HSV).
    /// </summary>
    public static class HSBColorModel
    {
        /// <summary>
        /// The colour with the given alpha (0 to 255), hue (degrees, 0 to 360), saturation and
        /// brightness (0 to 1).
        /// </summary>
        public static Color FromAhsb(int alpha, float hue, float saturation, float brightness)
        {
            float sector = Mathf.Repeat(hue, 360f) / 60f;
            float chroma = brightness * saturation;
            float second = chroma * (1f - Mathf.Abs(sector % 2f - 1f));
            float red = 0f;
            float green = 0f;
            float blue = 0f;
            switch ((int)sector)
            {
                case 0: red = chroma; green = second; break;
                case 1: red = second; green = chroma; break;
                case 2: green = chroma; blue = second; break;
                case 3: green = second; blue = chroma; break;
                case 4: red = second; blue = chroma; break;
                default: red = chroma; blue = second; break;
            }
            float lightest = brightness - chroma;
            return new Color(red + lightest, green + lightest, blue + lightest, Mathf.Clamp01(alpha / 255f));
        }
    }
}
