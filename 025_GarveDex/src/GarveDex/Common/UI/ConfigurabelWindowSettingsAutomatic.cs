using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml.Linq;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Common.UI
{
    public static class ConfigurabelWindowSettingsAutomatic
    {
        /// <summary>
        /// Restores the window's size and location kept in the file in the tool's settings folder (when
        /// saveSizeAndLocation), and keeps them there again when it closes (when saveStateOnClose). A missing or
        /// unreadable file leaves the window as it is.
        /// </summary>
        public static void BindWindowSettingsToFile(this Window window, string fileName, bool saveSizeAndLocation, bool saveStateOnClose)
        {
            string path = ApplicationData.GetFileName(fileName, false);
            try
            {
                if (File.Exists(path))
                {
                    XElement settings = XDocument.Load(path).Root;
                    double Read(string name) => double.Parse(settings.Element(name).Value, CultureInfo.InvariantCulture);
                    if (saveSizeAndLocation)
                    {
                        window.Width = Read("Width");
                        window.Height = Read("Height");
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = Read("Left");
                        window.Top = Read("Top");
                    }
                }
            }
            catch
            {
            }

            if (!saveStateOnClose)
            {
                return;
            }
            window.Closing += (sender, e) =>
            {
                Rect bounds = window.RestoreBounds;
                new XDocument(new XElement("WindowSettings",
                    new XElement("Left", bounds.Left.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Top", bounds.Top.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Width", bounds.Width.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Height", bounds.Height.ToString(CultureInfo.InvariantCulture)))).Save(path);
            };
        }
    }
}
