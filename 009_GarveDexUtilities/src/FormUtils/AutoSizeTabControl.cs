/*
 * Resizes a TabControl so its pages fit their contents, and widens top-level panels and group
 * boxes to fill a page. AutoSize finds the largest right and bottom edge of any control on any
 * page, then adds the TabControl's own border around the selected page. StretchInnerControls reads
 * each page's current size, so calling it after AutoSize fills the resized pages.
 */
using System.Linq;
using System.Windows.Forms;

/// http://stackoverflow.com/questions/11148799/how-to-fit-tabcontrol-to-width-and-height-of-tabpage-width-can-be-resized-at-run
namespace GarveDex.Utilities.FormUtils
{
    public class AutoSizeTabControl
    {
        public static void AutoSize(TabControl tabControl)
        {
            int width = 0;

            int height = 0;
            //Measure Tabs
            foreach (TabPage tab in tabControl.TabPages)
            {
                int tabPageWidth = 0;

                int tabPageHeight = 0;

                foreach (Control ctr in tab.Controls)
                {
                    // This is the right edge including the control's margin and the page's
                    // padding, e.g. X 10 + width 100 + margin 3 + padding 3 = 116.
                    int ctrWidth = ctr.Location.X + ctr.Size.Width + ctr.Margin.Right + tab.Padding.Right;

                    int ctrHeight = ctr.Location.Y + ctr.Size.Height + ctr.Margin.Bottom + tab.Padding.Bottom;

                    tabPageWidth = System.Math.Max(tabPageWidth, ctrWidth);

                    tabPageHeight = System.Math.Max(tabPageHeight, ctrHeight);
                }

                width = System.Math.Max(width, tabPageWidth);

                height = System.Math.Max(height, tabPageHeight);
            }
            //Autosize TabControl
            tabControl.Width = width + (tabControl.Width - tabControl.SelectedTab.Width);

            // The TabControl's size minus the selected page's size is the tab strip and border,
            // and it is added back around the measured content for both width and height. With no
            // pages, SelectedTab is null and these lines throw.
            tabControl.Height = height + (tabControl.Height - tabControl.SelectedTab.Height);


            //Autosize Tabs
            foreach (TabPage tab in tabControl.TabPages)
            {
                // Every page takes the selected page's new size, so switching tabs shows the same
                // fitted area.
                tab.Size = tabControl.SelectedTab.Size;
            }
        }

        // https://stackoverflow.com/questions/11787304/how-to-make-controls-in-c-sharp-to-automatically-extent-to-fill-up-its-parent
        public static void StretchInnerControls(TabControl tabControl)
        {
            foreach (TabPage tab in tabControl.TabPages)
            {
                foreach (Control ctr in tab.Controls)
                {
                   if (ctr is TableLayoutPanel)
                    {
                        var tableLayoutPanel = ctr as TableLayoutPanel;

                        // The minimum width runs from the panel's left edge to the page's right
                        // padding, and a height of 0 leaves the height unconstrained.
                        var tableMinWidth = tab.Size.Width - tableLayoutPanel.Location.X - tableLayoutPanel.Margin.Right - tab.Padding.Right;

                        tableLayoutPanel.MinimumSize = new System.Drawing.Size(tableMinWidth , 0);
                    } else if (ctr is GroupBox)
                    {
                        var groupBox = ctr as GroupBox;

                        var tableMinWidth = tab.Size.Width - groupBox.Location.X - groupBox.Margin.Right - tab.Padding.Right;

                        groupBox.MinimumSize = new System.Drawing.Size(tableMinWidth, 0);
                    }
                }
            }
        }
    }
}
