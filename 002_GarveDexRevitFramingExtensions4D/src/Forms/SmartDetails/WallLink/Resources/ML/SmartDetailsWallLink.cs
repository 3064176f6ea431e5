using System.Globalization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.Resources.ML
{
    /// <summary>
    /// The localized texts of the wall link views; Culture sets the culture they are looked up in.
    /// </summary>
    public class SmartDetailsWallLink
    {
        public static CultureInfo Culture { get; set; }
    }
}
