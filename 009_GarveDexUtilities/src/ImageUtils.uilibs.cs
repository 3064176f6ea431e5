using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace GarveDex.Utilities
{
    public static partial class ImageUtils
    {
        /// <summary>
        /// The image as a 16 x 16 Windows icon.
        /// </summary>
        public static Icon ToIcon16(BitmapSource image)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                using (var bitmap = new Bitmap(new Bitmap(stream), 16, 16))
                {
                    return Icon.FromHandle(bitmap.GetHicon());
                }
            }
        }
    }
}
