using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.ElementTypeUtils
{
    public static class ElementTypePreviewUtils
    {
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// The type's preview, drawn at imageSize and shown at previewSize; null when the type has no preview.
        /// </summary>
        public static BitmapSource GetPreviewImage(this ElementType elementType, System.Drawing.Size imageSize, System.Drawing.Size previewSize)
        {
            using (var image = elementType.GetPreviewImage(imageSize))
            {
                if (image == null)
                    return null;
                // The GDI handle is not freed by the garbage collector: it is deleted once the pixels are copied.
                var hBitmap = image.GetHbitmap();
                try
                {
                    return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
                        BitmapSizeOptions.FromWidthAndHeight(previewSize.Width, previewSize.Height));
                }
                finally
                {
                    DeleteObject(hBitmap);
                }
            }
        }
    }
}
