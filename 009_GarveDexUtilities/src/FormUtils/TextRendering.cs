/*
 * Switches a whole control tree to GDI-based text drawing by setting UseCompatibleTextRendering to
 * false on buttons, labels, group boxes, checked list boxes, link labels and property grids. Set
 * is the entry point, and SetRecursive handles the given control first and then every child at any
 * depth.
 */
using System.Windows.Forms;

/// http://stackoverflow.com/questions/11879067/resizing-an-tab-page-and-tabcontrol-to-fit-controls-at-runtime

namespace GarveDex.Utilities.FormUtils
{
    public class TextRendering
    {
        public static void Set(Control container)
        {
            SetRecursive(container);
        }

        private static void SetRecursive(Control ctrl)
        {
            if (ctrl is ButtonBase)
            {
                (ctrl as ButtonBase).UseCompatibleTextRendering = false;
            }           
            else if (ctrl is Label)
            {
                (ctrl as Label).UseCompatibleTextRendering = false;
            }
            else if (ctrl is GroupBox)
            {
                (ctrl as GroupBox).UseCompatibleTextRendering = false;
            }
            else if (ctrl is CheckedListBox)
            {
                (ctrl as CheckedListBox).UseCompatibleTextRendering = false;
            }
            else if (ctrl is LinkLabel)
            {
                (ctrl as LinkLabel).UseCompatibleTextRendering = false;
            }
            else if (ctrl is PropertyGrid)
            {
                (ctrl as PropertyGrid).UseCompatibleTextRendering = false;
            }

            // The recursion runs for every control, not only the matched types, so controls nested
            // in panels or tab pages are reached too.
            foreach (Control c in ctrl.Controls)
            {
                SetRecursive(c);
            }
        }
    }
}
