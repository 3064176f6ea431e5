/*
 * Makes clicks on passive controls move keyboard focus to one chosen control. The constructor
 * walks the container's control tree once and hooks Click on each GroupBox, TableLayoutPanel,
 * PictureBox, Form or Label below it. The container itself is not hooked, and neither are controls
 * added later.
 */
using System;
using System.Windows.Forms;

namespace GarveDex.Utilities.FormUtils
{
    // http://stackoverflow.com/questions/1513051/winforms-set-focus-to-control-on-mouse-over
    public class AutoFocusControl
    {

        private Control _container;

        private Control _focusControl;

        public AutoFocusControl(Control container, Control focusControl)
        {
            _container = container;

            _focusControl = focusControl;

            BindClickEventHandlersToChildControls(_container);
        }

        public static void Bind(Control container, Control focusControl)
        {
            // The instance is not stored, but it stays reachable through the Click delegates it
            // registered.
            var focuser = new AutoFocusControl(container, focusControl);
        }

        private void BindClickEventHandlersToChildControls(Control container)
        {
            foreach (Control ctrl in container.Controls)
            {
                if (ctrl is GroupBox || ctrl is TableLayoutPanel || ctrl is PictureBox || ctrl is Form || ctrl is Label)
                {
                    ctrl.Click += new EventHandler(AutoFocusControlEventHandler);
                }

                BindClickEventHandlersToChildControls(ctrl);
            }
        }

        private void AutoFocusControlEventHandler(object sender, EventArgs e)
        {
            _focusControl.Focus();
        }
    }
}
