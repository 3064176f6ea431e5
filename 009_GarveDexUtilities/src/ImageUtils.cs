using System.Drawing;

namespace GarveDex.Utilities
{
    public static partial class ImageUtils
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
    }
}
