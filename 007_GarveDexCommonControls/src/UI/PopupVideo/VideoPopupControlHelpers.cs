/*
 * Keeps a small XML file in the user-specific settings folder that stores the last version
 * recorded when the video popup was dismissed. Whether the popup shows again is decided from that
 * file.
 */
using GarveDex.Utilities.AppDomainUtils;
using System.IO;
using System.Xml.Linq;

namespace GarveDex.CommonControls.UI.PopupVideo
{
    public class VideoPopupControlHelpers
    {
        public const string FileName = "PopupWindowHelper.xml";
        private const string WindowSettingsPathName = "Window Settings";

        public static bool ShouldShowPopup(int versionMinor)
        {
            try
            {
                // A missing file, a missing LastShownVersion element or any exception while
                // reading all mean the popup should be shown. Example: a stored 3 with version 3
                // gives false; version 4 gives true.
                string path = Path.Combine(ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsH40.SpecialFolderForUserSpecificFiles"), WindowSettingsPathName, FileName);
                if (!File.Exists(path))
                {
                    return true;
                }
                XDocument doc = XDocument.Load(path);
                return (int?)doc.Root.Element("LastShownVersion") != versionMinor;
            }
            catch
            {
                return true;
            }
            return false;
        }

        public static void SaveShownPopup(int versionMinor)
        {
            string path = Path.Combine(ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsH40.SpecialFolderForUserSpecificFiles"), WindowSettingsPathName, FileName);
            string directoryPath = Path.GetDirectoryName(path);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // Overwrites the whole file with a single Data/LastShownVersion element; I/O
            // exceptions are not caught here and reach the caller.
            XDocument doc = new XDocument(new XElement("Data",
                                    new XElement("LastShownVersion", versionMinor)));
            doc.Save(path);
        }
    }
}
