/*
 * Holds a mutable RGBA colour as four byte fields and converts it to and from
 * System.Drawing.Color: implicitly toward Color, explicitly back. FromHSLA builds one from hue,
 * saturation and lightness given as fractions, and the H, S and L properties go back the other way
 * by building a Color each time and reading its hue, saturation and brightness, with hue scaled
 * from degrees to 0..1.
 */
namespace GarveDex.Utilities.ColorUtilities
{
    using System;
    using System.Drawing;

    public class ColorRGB
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;
        
        /// <summary>
        /// Starts as opaque white, with every channel at 255.
        /// </summary>
        public ColorRGB()
        {
            this.R = 255;
            this.G = 255;
            this.B = 255;
            this.A = 255;
        }

        public ColorRGB(Color value)
        {
            this.R = value.R;
            this.G = value.G;
            this.B = value.B;
            this.A = value.A;
        }

        //
        // Summary:
        //     Converts a ColorRGB to a System.Drawing.Color
        public static implicit operator Color(ColorRGB rgb)
        {
            return Color.FromArgb(rgb.A, rgb.R, rgb.G, rgb.B);
        }
        //
        // Summary:
        //     Converts a System.Drawing.Color to a ColorRGB
        public static explicit operator ColorRGB(Color c)
        {
            return new ColorRGB(c);
        }
        //
        // Summary:
        //     Converts the "Hue, Saturation, Lightness" model to a ColorRGB
        //
        // Parameters:
        //   H: Hue
        //
        //   S: Saturation
        //
        //   L: Lightness
        public static ColorRGB FromHSL(double H, double S, double L)
        {
            return FromHSLA(H, S, L, 1.0);
        }
        //
        // Summary:
        //     Converts the "Hue, Saturation, Lightness" model to a ColorRGB
        //
        // Parameters:
        //   H: Hue
        //
        //   S: Saturation
        //
        //   L: Lightness
        //
        //   A: Alpha component
        public static ColorRGB FromHSLA(double H, double S, double L, double A)
        {
            // Alpha is capped at 1 so that A * 255 cannot exceed a byte.
            if (A > 1.0)
            {
                A = 1.0;
            }
            double max;
            double red = L;
            double green = L;
            double blue = L;
            // The highest channel value: L(1+S) up to mid lightness, L+S-LS above it. For example,
            // S=1 and L=0.5 give max=1.
            max = ((!(L <= 0.5)) ? (L + S - L * S) : (L * (1.0 + S)));
            // With max zero (L=0), all channels stay at L, which is black.
            if (max > 0.0)
            {
                // The lowest channel mirrors max around L. For example, L=0.5 and max=1 give
                // min=0.
                double min = L + L - max;
                double saturationOfMax = (max - min) / max;
                H *= 6.0;
                int sextant = (int)H;
                double fraction = H - sextant;
                // max * saturationOfMax equals max - min, so step grows linearly from 0 to max -
                // min across one sixth of the hue circle.
                double step = max * saturationOfMax * fraction;
                double rising = min + step;
                double falling = max - step;
                // Each sextant holds one channel at max, one at min and one rising or falling. For
                // example, H=0, S=1, L=0.5 gives sextant 0 with red 1 and green and blue 0, which
                // is pure red.
                switch (sextant)
                {
                    case 0:
                        red = max;
                        green = rising;
                        blue = min;
                        break;
                    case 1:
                        red = falling;
                        green = max;
                        blue = min;
                        break;
                    case 2:
                        red = min;
                        green = max;
                        blue = rising;
                        break;
                    case 3:
                        red = min;
                        green = falling;
                        blue = max;
                        break;
                    case 4:
                        red = rising;
                        green = min;
                        blue = max;
                        break;
                    case 5:
                        red = max;
                        green = min;
                        blue = falling;
                        break;
                    default:
                        break;
                }
            }
            // Convert.ToByte rounds to the nearest integer and throws OverflowException for
            // results outside 0..255.
            return new ColorRGB
            {
                R = Convert.ToByte(red * 255.0),
                G = Convert.ToByte(green * 255.0),
                B = Convert.ToByte(blue * 255.0),
                A = Convert.ToByte(A * 255.0)
            };
        }
        //
        // Summary:
        //     Gets the hue-saturation-lightness (HSL) Hue component (0.0 to 1.0)
        public float H => System.Drawing.Color.FromArgb(A, R, G, B).GetHue() / 360f;
        //
        // Summary:
        //     Gets the hue-saturation-lightness (HSL) saturation component (0.0 to 1.0).
        public float S => System.Drawing.Color.FromArgb(A, R, G, B).GetSaturation();
        //
        // Summary:
        //     Gets the hue-saturation-lightness (HSL) lightness component (0.0 to 1.0).
        public float L => System.Drawing.Color.FromArgb(A, R, G, B).GetBrightness();
    }

}
