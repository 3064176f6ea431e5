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
            if (A > 1.0)
            {
                A = 1.0;
            }
            double num;
            double num2 = L;
            double num3 = L;
            double num4 = L;
            num = ((!(L <= 0.5)) ? (L + S - L * S) : (L * (1.0 + S)));
            if (num > 0.0)
            {
                double num5 = L + L - num;
                double num6 = (num - num5) / num;
                H *= 6.0;
                int num7 = (int)H;
                double num8 = H - (double)num7;
                double num9 = num * num6 * num8;
                double num10 = num5 + num9;
                double num11 = num - num9;
                switch (num7)
                {
                    case 0:
                        num2 = num;
                        num3 = num10;
                        num4 = num5;
                        break;
                    case 1:
                        num2 = num11;
                        num3 = num;
                        num4 = num5;
                        break;
                    case 2:
                        num2 = num5;
                        num3 = num;
                        num4 = num10;
                        break;
                    case 3:
                        num2 = num5;
                        num3 = num11;
                        num4 = num;
                        break;
                    case 4:
                        num2 = num10;
                        num3 = num5;
                        num4 = num;
                        break;
                    case 5:
                        num2 = num;
                        num3 = num5;
                        num4 = num11;
                        break;
                    default:
                        break;
                }
            }
            return new ColorRGB
            {
                R = Convert.ToByte(num2 * 255.0),
                G = Convert.ToByte(num3 * 255.0),
                B = Convert.ToByte(num4 * 255.0),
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
