/*
 * Shows the modal About dialog for a tool. It adds a note naming that tool and its CNC Exporter
 * requirement, and it sets the window caption to the given title.
 */
using GarveDex.CommonControls.About;
using Ac.Products;

namespace GarveDex.Revit.FramingExtensions4D.Forms.About
{
    /// <summary>
    /// takes care about show frm About
    /// </summary>
    public static class FramingToolAndCncAbout
    {
        public static void ShowAboutInfo(InstalledPackageBase ip, Package p, string cid, string defaultAboutText, string currentToolName, string title)
        {
             // currentToolName fills the {0} slot. For example, "Framing" produces "Note: This
             // Framing release requires…".
             string additionalAboutText = string.Format(@"Note: This {0} release requires the latest release of CNC Exporter", currentToolName);

            FormAbout frmAbout = new FormAbout(ip, p, cid, additionalAboutText)
            {
                Text = title
            };
                 frmAbout.ShowDialog();
        }
    }


}
