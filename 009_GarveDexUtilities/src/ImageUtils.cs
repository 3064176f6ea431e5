using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace GarveDex.Utilities
{
    public static class ImageUtils
    {
        /// <summary>
        /// Draws the update mark <paramref name="updateImage"/> over <paramref name="image"/>, stretched to its
        /// size; <paramref name="image"/> becomes the marked copy.
        /// </summary>
        public static void AddUpdateImage(ref Image image, Bitmap updateImage)
        {
            var marked = new Bitmap(image);
            using (var graphics = Graphics.FromImage(marked))
            {
                graphics.DrawImage(updateImage, 0, 0, marked.Width, marked.Height);
            }
            image = marked;
        }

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
