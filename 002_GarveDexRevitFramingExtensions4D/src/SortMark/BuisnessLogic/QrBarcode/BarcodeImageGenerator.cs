/*
 * Renders a text message as a CODE_128 barcode bitmap whose pixel size is fixed when the generator
 * is built. The bitmap has no margin and no caption text.
 */
using System;
using System.Drawing;

using ZXing;
using ZXing.OneD;
using ZXing.Rendering;
using ZXing.Windows.Compatibility;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.QrBarcode {

    public class BarcodeImageGenerator {

        private int _w = 600;
        private int _h = 200;

        /// <summary>
        /// The width and height passed in always replace the 600 by 200 field values, so those
        /// initial values never reach a barcode.
        /// </summary>
        public BarcodeImageGenerator(int w, int h) {
            _w = w;
            _h = h;
        }

        public Bitmap GenerateBarcode(string codedMessage) {
            Bitmap image = null;
            try {
                // A new writer is built on each call from the stored size. PureBarcode set to true
                // draws only the bars. Margin 0 lets the bars run to the bitmap edges. Any
                // encoding failure from Write, such as content CODE_128 cannot hold, propagates to
                // the caller.
                var barcodeWriter = new BarcodeWriter<Bitmap>() {
                    Format = BarcodeFormat.CODE_128,
                    Renderer = new BitmapRenderer(),
                    Options = new Code128EncodingOptions() { 
                        Height = _h,
                        Width = _w,
                        Margin = 0,
                        PureBarcode = true
                    }
                };
                return barcodeWriter.Write(codedMessage);
            } catch(Exception) {
                throw;
            }
            return image;
        }
    }
}
