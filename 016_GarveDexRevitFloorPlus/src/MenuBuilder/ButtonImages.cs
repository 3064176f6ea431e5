using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.MenuBuilder
{
    /// <summary>
    /// Gives ribbon buttons their images, turned into the WPF images the ribbon shows.
    /// </summary>
    internal static class ButtonImages
    {
        // Where WPF imaging can't be loaded (the host example under Mono) buttons get no image, asked once.
        private static readonly bool WpfImaging = Type.GetType("System.Windows.Media.Imaging.BitmapImage, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;

        internal static void Set(ButtonData data, Image large, Image small)
        {
            if (!WpfImaging)
            {
                return;
            }
            try
            {
                SetImages(data, large, small);
            }
            catch
            {
                // no WPF imaging where the ribbon is not shown: the button keeps no image
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetImages(ButtonData data, Image large, Image small)
        {
            data.LargeImage = ToImageSource(large);
            data.Image = ToImageSource(small);
        }

        private static ImageSource ToImageSource(Image image)
        {
            if (image == null)
            {
                return null;
            }
            var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            return bitmap;
        }
    }
}
