/*
 * Renders a string into a QR code Bitmap through ZXing, at the width and height given to the
 * constructor, with no margin and the highest error-correction level.
 */
#region NameSpaces

using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Utilities.FileUtils;
using Autodesk.Revit.DB;
using System;
using System.Drawing;
using ZXing;
using ZXing.Windows.Compatibility;
using ZXing.QrCode.Internal;
using Image = System.Drawing.Image;

#endregion

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.QrBarcode;

public class QrImageGenerator
{
    private int _w = 200; // default w
    private int _h = 200; // default h

    /// <summary>
    /// The constructor values always replace the 200-pixel defaults.
    /// </summary>
    public QrImageGenerator(int w, int h)
    {
        _w = w;
        _h = h;
    }

    /// <summary>
    /// Creates an image which contains the QR code of the given message
    /// </summary>

    public Bitmap GenerateQrCode(string codedMessage)
    {
        Bitmap qrCodeImage = null;
        try
        {
            var barcodeWriter = new BarcodeWriter<Bitmap>
            {
                Format = BarcodeFormat.QR_CODE,
                Renderer = new BitmapRenderer
                {
                }
            };

            // Level H keeps the code readable with roughly 30 percent of it damaged, and Margin 0
            // leaves no blank border around the modules.
            barcodeWriter.Options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Margin = 0,
                Height = _h,
                Width = _w,
                ErrorCorrection = ErrorCorrectionLevel.H
            };

            qrCodeImage = barcodeWriter.Write(codedMessage);
            return qrCodeImage;
        }
        catch (Exception)
        {
            // Encoding errors, such as text too long for the chosen level, reach the caller, whose
            // per-element catch records them.
            throw;
        }

        return qrCodeImage;
    }
}
