using System.Drawing;
using System.Globalization;
using System.Resources;

namespace GarveDex.Revit.SortAndCope.Properties
{
    /// <summary>
    /// SortAndCope's resources (Resources.resx): its images and texts.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("GarveDex.Revit.SortAndCope.Properties.Resources", typeof(Resources).Assembly);

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap SC => (Bitmap)ResourceManager.GetObject("SC", Culture);

        internal static Bitmap RecommendedUpdate32 => (Bitmap)ResourceManager.GetObject("RecommendedUpdate32", Culture);

        internal static string SoftwareName => ResourceManager.GetString("SoftwareName", Culture);

        internal static string ApplicationData_ProductH40 => ResourceManager.GetString("ApplicationData_ProductH40", Culture);

        internal static string ApplicationData_SubProductH40 => ResourceManager.GetString("ApplicationData_SubProductH40", Culture);
    }
}
