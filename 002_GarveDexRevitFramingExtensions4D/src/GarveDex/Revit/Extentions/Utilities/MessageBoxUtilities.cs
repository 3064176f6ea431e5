/*
 * Lets callers pass WinForms MessageBoxIcon values and get back a DialogResult, while the dialog
 * shown is always a Revit TaskDialog. ShowMessage1 shows an Ok-only notice, and ShowMessageYesNo
 * turns the task dialog's answer back into a DialogResult.
 */
using System.Windows.Forms;
using Autodesk.Revit.UI;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.Extentions.Utilities
{
    /// <summary>
    /// Messages to the user, shown as Revit task dialogs under the name of the running component.
    /// </summary>
    public static partial class MessageBoxUtilities
    {
        /// <summary>
        /// Only Warning and Error get their own task dialog icons; every other MessageBoxIcon,
        /// Question included, shows the information icon.
        /// </summary>
        public static void ShowMessage1(string message, MessageBoxIcon icon = MessageBoxIcon.Information, bool useAnimation = false,
            bool isNotWindow = false, bool onTop = false, bool modal = false)
        {
            // Show waits until the user closes the dialog, and its result is not read because only
            // Ok is offered.
            new TaskDialog(ConfigAppDomain.GetComponentDisplayName())
            {
                MainInstruction = message,
                MainIcon = icon == MessageBoxIcon.Warning ? TaskDialogIcon.TaskDialogIconWarning
                    : icon == MessageBoxIcon.Error ? TaskDialogIcon.TaskDialogIconError
                    : TaskDialogIcon.TaskDialogIconInformation,
                CommonButtons = TaskDialogCommonButtons.Ok
            }.Show();
        }

        public static DialogResult ShowMessageYesNo(string message)
        {
            var result = new TaskDialog(ConfigAppDomain.GetComponentDisplayName())
            {
                MainInstruction = message,
                CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No
            }.Show();
            // Any answer other than Yes, including closing the dialog, becomes DialogResult.No.
            return result == TaskDialogResult.Yes ? DialogResult.Yes : DialogResult.No;
        }
    }
}
